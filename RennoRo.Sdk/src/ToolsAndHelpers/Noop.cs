/*
 * Supplies do-nothing delegates for callbacks whose calls should be ignored.
 */
namespace RennoRo.Sdk.ToolsAndHelpers
{
    internal class Noop
    {
        public static void Void() { }
        public static void Param(object o) { }
    }
}
