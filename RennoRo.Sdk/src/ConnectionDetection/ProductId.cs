/*
 * PanaCast 20 PIDs are the inclusive range 0x3020 to 0x302F.
 */
namespace RennoRo.Sdk.ConnectionDetection;

internal class ProductId
{
    public static bool IsPanaCast20(int productId)
    {
        return productId is >= 0x3020 and <= 0x302F;
    }
}
