/*
 * Dictionary-style lookup on a JsonObject that returns false both when the key is absent and when
 * it maps to JSON null.
 */
using System.Text.Json.Nodes;

namespace RennoRo.Sdk.DeviceConnector.Protocol.Serializer
{
    internal static class JsonObjectExtensions
    {
        public static bool TryGetValue(this JsonObject jsonObject, string key, out JsonNode node)
        {
            if (!jsonObject.ContainsKey(key))
            {
                node = null;
                return false;
            }

            node = jsonObject[key];
            return node != null;
        }
    }
}
