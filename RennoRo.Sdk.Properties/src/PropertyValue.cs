using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace RennoRo.Sdk.Properties;

/// <summary>
/// The value of a property, as read from a device or given to a transaction. ToString gives the
/// value's JSON text (a string without quotes).
/// </summary>
public abstract class PropertyValue : IEquatable<PropertyValue>
{
    internal abstract JsonNode? ToJsonNode();

    public virtual bool Equals(PropertyValue? other) =>
        other is not null && JsonNode.DeepEquals(ToJsonNode(), other.ToJsonNode());

    public override string ToString() => ToJsonNode()?.ToString() ?? "null";
}

public class IntegerPropertyValue(int value) : PropertyValue
{
    public int Value { get; } = value;

    internal override JsonNode ToJsonNode() => JsonValue.Create(Value);
}

public class StringPropertyValue(string value) : PropertyValue
{
    public string Value { get; } = value;

    internal override JsonNode ToJsonNode() => JsonValue.Create(Value);
}

public class BooleanPropertyValue(bool value) : PropertyValue
{
    public bool Value { get; } = value;

    internal override JsonNode ToJsonNode() => JsonValue.Create(Value);
}

public class ObjectPropertyValue(Dictionary<string, PropertyValue> value) : PropertyValue
{
    public Dictionary<string, PropertyValue> Value { get; } = value;

    internal override JsonNode ToJsonNode() =>
        new JsonObject(Value.Select(item => KeyValuePair.Create(item.Key, item.Value.ToJsonNode())));
}
