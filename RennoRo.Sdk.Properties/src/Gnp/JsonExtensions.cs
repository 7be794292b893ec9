/*
 * Converts a JSON number to a GNP address via Address.Get.
 */
using RennoRo.Sdk.LanvaRen;
using System.Text.Json.Nodes;

namespace RennoRo.Sdk.Properties.Gnp;

static class JsonExtensions
{
    public static Address ToGnpAddress(this JsonNode value) =>
        Address.Get((int)value);
}
