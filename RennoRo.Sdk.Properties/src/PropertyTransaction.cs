/*
 * Queues writes and actions as deferred steps. Set and Execute resolve the property and its
 * operation list at once, and Set also runs the schema check then, so these errors throw before
 * Commit.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Threading.Tasks;

namespace RennoRo.Sdk.Properties;

class PropertyTransaction : IPropertyTransaction
{
    readonly DeviceProperties properties;
    /// <summary>
    /// Never cleared, so a second Commit runs every step again.
    /// </summary>
    readonly List<Func<Task>> steps = new();

    public PropertyTransaction(DeviceProperties properties)
    {
        this.properties = properties;
    }

    public void Set(string propertyName, PropertyValue value)
    {
        var property = properties.Find(propertyName);
        var operations = property.Operations(property.Definition.Set, "written");
        var ctx = Property.ContextOf(value);

        // Validation sees the same JSON that the run will start with.
        property.Definition.Validator?.Validate(value, ctx["return"]);
        steps.Add(async () => await property.Run(operations, ctx).LastAsync());
    }

    public void Execute(string propertyName)
    {
        var property = properties.Find(propertyName);
        var operations = property.Operations(property.Definition.Execute, "executed");

        // An action starts from an empty context, with no "return" value.
        steps.Add(async () => await property.Run(operations, new Context()).LastAsync());
    }

    /// <summary>
    /// Runs the steps one after another, in the order they were added; the first failure stops it.
    /// </summary>
    public async Task Commit()
    {
        foreach (var step in steps)
            await step();
    }
}
