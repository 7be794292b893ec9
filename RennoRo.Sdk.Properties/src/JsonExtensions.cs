/*
 * Extension helpers that read typed values out of System.Text.Json nodes and convert between node,
 * element and text forms. Each typed reader turns a failed read into a PropertyValidationException
 * that carries the value's JSON text and a context node, so callers catch one error type. The
 * numeric readers parse the node's JSON text, not its CLR value, so a quoted JSON string never
 * reads as a number.
 */
using System;
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;
using Json.More;


namespace RennoRo.Sdk.Properties
{
    internal static class JsonExtensions
    {
        /// <summary>
        /// The message gives the expected type's short CLR name, such as Int32, followed by the
        /// value's JSON text.
        /// </summary>
        private static PropertyValidationException WrongJsonTypeException<T>(JsonNode value, JsonNode ctx)
        => new("Wrong JSON value type: expected " + typeof(T)
        .Name + ", but found " + value.ToJsonString(), ctx);

        public static int AsInt(this JsonNode value, JsonNode ctx)
        {
            // With NumberStyles.Any and invariant culture, 5.0 reads as 5, while 5.5 fails and
            // throws.
            if (!int.TryParse(value.ToJsonString(), NumberStyles.Any, NumberFormatInfo.InvariantInfo, out var result))
            {
                throw WrongJsonTypeException<int>(value, ctx);
            }

            return result;
        }

        public static double AsDouble(this JsonNode value, JsonNode ctx)
        {
            if (!double.TryParse(value.ToJsonString(), NumberStyles.Any, NumberFormatInfo.InvariantInfo, out var result))
            {
                throw WrongJsonTypeException<double>(value, ctx);
            }

            return result;
        }

        public static long AsLong(this JsonNode value, JsonNode ctx)
        {
            if (!decimal.TryParse(value.ToJsonString(), NumberStyles.Any, NumberFormatInfo.InvariantInfo,out var result))
            {
                throw WrongJsonTypeException<long>(value, ctx);
            }

            // Math.Round rounds half to even by default, so 2.5 gives 2, 3.5 gives 4 and 2.7 gives
            // 3.
            return (long)Math.Round(result);
        }

        public static void CheckType<T>(this JsonNode value, JsonNode src)
        {
            try
            {
                value.GetValue<T>();
            }
            catch (InvalidOperationException)
            {
                throw WrongJsonTypeException<T>(value, src);
            }
        }

        public static T GetVariableAs<T>(this JsonNode node, JsonNode src)
        {
            try
            {
                return node.GetValue<T>();
            }
            catch (InvalidOperationException)
            {
                throw WrongJsonTypeException<T>(node, src);
            }
        }

        public static JsonNode Clone(this JsonNode node)
        { 
            // The copy is parsed again from text, so it has no parent, and a null node comes back
            // as null.
            return JsonNode.Parse(node?.ToJsonString() ?? "null")!;
        }

        public static JsonNode ToJsonNode(this JsonElement json)
        {
            return JsonNode.Parse(LaxJsonSerializer.Write(json))!;
        }

        public static JsonElement ToJsonElement(this JsonNode json)
        {
            return LaxJsonSerializer.ReadJsonDocumentFromText(json.ToJsonString()).RootElement;
        }

        public static JsonNode GetRequiredProperty(this JsonObject jsonObject, string fieldName)
        {
            // The indexer returns null both for a missing key and for an explicit JSON null, so
            // either case is reported as a missing field.
            return jsonObject[fieldName] ??
                   throw PropertyDeclarationException.RequiredFieldMissing(fieldName);
        }

    }
}
