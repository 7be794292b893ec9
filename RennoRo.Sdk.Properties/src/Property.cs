using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using RennoRo.Sdk.Core.Types;

namespace RennoRo.Sdk.Properties;

/// <summary>
/// A definition bound to a device. Each run starts from a fresh context; the value travels under
/// "return".
/// </summary>
class Property : IProperty
{
    const string ValueVariable = "return";

    readonly IDevice device;

    public Property(PropertyDefinition definition, IDevice device)
    {
        Definition = definition;
        this.device = device;
    }

    public PropertyDefinition Definition { get; }

    public async Task<PropertyValue> Get() =>
        ToValue(await Run(Operations(Definition.Get, "read"), new Context()).LastAsync());

    public bool IsWatchable => Definition.Watch is not null;

    public IObservable<PropertyValue> Watch =>
        Observable.Defer(() => Run(Operations(Definition.Watch, "watched"), new Context()))
                  .Select(ToValue);

    /// <summary>
    /// Each operation is performed only once the previous one has emitted, since device
    /// operations start their I/O when performed.
    /// </summary>
    public IObservable<Context> Run(IEnumerable<IOperation> operations, Context ctx) =>
        operations.Aggregate(Observable.Return(ctx),
                             (previous, operation) => previous.SelectMany(c => operation.Perform(c, device)));

    public IReadOnlyList<IOperation> Operations(IReadOnlyList<IOperation>? operations, string verb) =>
        operations ?? throw new PropertyDeclarationException("The property '" + Definition.Name + "' cannot be " + verb);

    PropertyValue ToValue(Context ctx) =>
        new JsonPropertyValue(ctx[ValueVariable] ?? throw new PropertyValueException("The property '" + Definition.Name + "' gave no value"));

    public static Context ContextOf(PropertyValue value) => new() { [ValueVariable] = value.ToJsonNode() };
}
