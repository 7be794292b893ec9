/*
 * Describes one HID usage in a device descriptor: its UsagePage and Usage, report type, value type
 * and report size.
 */
namespace RennoRo.Sdk.DeviceConnector.Protocol.Events
{
    using System.Text.Json.Serialization;

    public enum ReportType
    {
        Input,
        Output,
        Feature
    }

    public enum HidValueType
    {
        Absolute,
        Relative
    }

    public class HidUsage
    {
        public int UsagePage { get; set; }

        public int Usage { get; set; }

        public ReportType ReportType { get; set; }

        /// <summary>
        /// The C# property is HidValueType, but its JSON name is "valueType"; when not set it is
        /// Absolute, the first enum member.
        /// </summary>
        [JsonPropertyName("valueType")]
        public HidValueType HidValueType { get; set; }

        public int ReportSize { get; set; }

        /// <summary>
        /// Readable form for logs, listing every field in declaration order.
        /// </summary>
        public override string ToString() =>
            $"UsagePage: {UsagePage}, Usage: {Usage}, ReportType: {ReportType}, HidValueType: {HidValueType}, " +
            $"ReportSize: {ReportSize}";
    }
}
