using System.Text.Json.Nodes;

namespace RennoRo.Sdk.Properties.Gnp;

/// <summary>
/// A gnpRead's "requestConvert": turns the context variable InputName into the read's payload.
/// </summary>
class RequestConvert
{
    public RequestConvert(string inputName, IByteConverter convert, JsonNode srcJson)
    {
        InputName = inputName;
        Convert = convert;
        SrcJson = srcJson;
    }

    public string InputName { get; }
    public IByteConverter Convert { get; }
    public JsonNode SrcJson { get; }
}
