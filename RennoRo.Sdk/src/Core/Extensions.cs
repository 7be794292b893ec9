// Imported by the call-control modules; nothing of it is used.
namespace RennoRo.Sdk.Core.Extensions
{
}
