/*
 * Turns JSON tokens into property values and writes them into a property transaction. SetProperty
 * picks the value kind from the token's type. For objects it calls CreateDictionaryFromJson, which
 * recurses through CreatePropertyValue so nested objects at any depth become nested object values.
 */
using RennoRo.Sdk.Properties;
using Newtonsoft.Json.Linq;

namespace QuavaVia.SDK;

public static class PropertyTransactionExtensions
{
    /// <summary>
    /// Returns an empty dictionary for any token that is not a JSON object, such as an array or a
    /// plain value; otherwise maps each property name to its converted value.
    /// </summary>
    public static Dictionary<string, PropertyValue> CreateDictionaryFromJson(JToken json)
    {
        var dict = new Dictionary<string, PropertyValue>(); 
        if (json.Type == JTokenType.Object)
        {
            foreach (var prop in ((JObject)json).Properties())
            {
                dict[prop.Name] = CreatePropertyValue(prop.Value);
            }
        }
        return dict;
    }

    private static PropertyValue CreatePropertyValue(JToken token)
    {
        // For {"a":{"b":1}} the outer call builds an object value holding a, which in turn holds
        // an integer value 1 under b.
        if (token.Type == JTokenType.Object)
        {
            var subDict = new Dictionary<string, PropertyValue>();
            foreach (var prop in ((JObject)token).Properties())
            {
                subDict[prop.Name] = CreatePropertyValue(prop.Value);
            }
            return new ObjectPropertyValue(subDict);
        } 
        // Leaves map as in SetProperty: integers and booleans keep their type, the rest are text.
        return token.Type switch
        {
            JTokenType.Integer => new IntegerPropertyValue((int)token),
            JTokenType.Boolean => new BooleanPropertyValue((bool)token),
            _ => new StringPropertyValue(token.Value<string>() ?? "")
        };
    }

    public static void SetProperty(this IPropertyTransaction transaction, string propertyName, JToken value) {
        // Integers and booleans keep their type; objects become nested values.
        switch (value.Type) {
            case JTokenType.Integer:
                transaction.Set(propertyName, new IntegerPropertyValue((int)value));
                break;
            case JTokenType.Object:
                var dict = CreateDictionaryFromJson(value);
                transaction.Set(propertyName, new ObjectPropertyValue(dict));
                break;
            case JTokenType.Boolean:
                transaction.Set(propertyName, new BooleanPropertyValue((bool)value));
                break;
            // Floats, strings and other leaf tokens become text; a JSON null gives a null string,
            // which is stored as an empty string.
            default:
                var stringValue = value.Value<string>() ?? "";
                transaction.Set(propertyName, new StringPropertyValue(stringValue));
                break;
        }
    }
}
