/*
 * Converts Json.NET tokens into the SDK's property values and writes them into a property
 * transaction. SetProperty picks a typed value for each token kind. Objects go through
 * CreateDictionaryFromJson, which recurses via CreatePropertyValue, so nesting of any depth
 * becomes nested ObjectPropertyValue instances.
 */
using System.Collections.Generic;
using RennoRo.Sdk.Properties;
using Newtonsoft.Json.Linq;

public static class PropertyTransactionExtensions
{
    public static Dictionary<string, PropertyValue> CreateDictionaryFromJson(JToken json)
    {
        var result = new Dictionary<string, PropertyValue>();
        // Non-object input, such as an array or a number, yields an empty dictionary instead of an
        // error.
        if (json.Type is JTokenType.Object)
        {
            var obj = json as JObject;
            foreach (var prop in obj.Properties())
            {
                var propValue = CreatePropertyValue(prop.Value);
                result[prop.Name] = propValue;
            }
        }
        return result;
    }

    private static PropertyValue CreatePropertyValue(JToken token)
    {
        if (token.Type is JTokenType.Object)
        {
            var obj = token as JObject;
            var nestedDict = new Dictionary<string, PropertyValue>();
            foreach (var prop in obj.Properties())
            {
                // Recursion turns {"a":{"b":true}} into an object holding "a", which is an object
                // holding "b" as BooleanPropertyValue(true).
                nestedDict[prop.Name] = CreatePropertyValue(prop.Value);
            }
            return new ObjectPropertyValue(nestedDict);
        }
        else
        {
            // Leaves map as in SetProperty: integers and booleans keep their type, the rest are text.
            return token.Type switch
            {
                JTokenType.Integer => new IntegerPropertyValue((int)token),
                JTokenType.Boolean => new BooleanPropertyValue((bool)token),
                _ => new StringPropertyValue(token.Value<string>() ?? "")
            };
        }
    }

    public static void SetProperty(this IPropertyTransaction transaction, string propertyName, JToken value)
    {
        // Only integers and booleans keep their types. Every other value becomes text, so 1.5
        // becomes "1.5" and a JSON null becomes "" through the ?? fallback.
        switch (value.Type)
        {
            case JTokenType.Integer:
                transaction.Set(propertyName, new IntegerPropertyValue((int)value));
                break;
            case JTokenType.Object:
                    //this is slow, but we prioritize usage
                var dict = CreateDictionaryFromJson(value);
                transaction.Set(propertyName, new ObjectPropertyValue(dict));
                break;

            case JTokenType.Boolean:
                transaction.Set(propertyName, new BooleanPropertyValue((bool)value));
                break;
            default:
                var valueAsString = value.Value<string>() ?? "";
                transaction.Set(propertyName, new StringPropertyValue(valueAsString));
                break;

        }
    }

}
