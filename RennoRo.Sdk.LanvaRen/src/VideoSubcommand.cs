/*
 * Lists the subcommands of Command.Video as fixed static instances, each pairing a numeric id with
 * a wire name and the packet types it accepts. Only this class can create instances, and it does
 * so only in these fields. Ids run from 0x00 to 0x45 with gaps, and most entries accept Read,
 * Write and Reply together; the exceptions are noted at their fields. Each wire name is the
 * field's identifier in upper snake case. The order within a supported-type list varies between
 * entries, as with WhiteBalanceLim.
 */
namespace RennoRo.Sdk.LanvaRen
{
    public class VideoSubcommand : Subcommand
    {
        /// <summary>
        /// The id 0x00 entry. Its _LIM partner sits at the next id, a pattern repeated for
        /// Brightness, Contrast, Gain and others.
        /// </summary>
        public static readonly VideoSubcommand Backlight = new VideoSubcommand(Command.Video, 0x00, "BACKLIGHT", PacketType.Read, PacketType.Write, PacketType.Reply);
        public static readonly VideoSubcommand BacklightLim = new VideoSubcommand(Command.Video, 0x01, "BACKLIGHT_LIM", PacketType.Read, PacketType.Write, PacketType.Reply);
        /// <summary>
        /// No entry here uses id 0x02, so Brightness follows BacklightLim at 0x03.
        /// </summary>
        public static readonly VideoSubcommand Brightness = new VideoSubcommand(Command.Video, 0x03, "BRIGHTNESS", PacketType.Read, PacketType.Write, PacketType.Reply);
        public static readonly VideoSubcommand BrightnessLim = new VideoSubcommand(Command.Video, 0x04, "BRIGHTNESS_LIM", PacketType.Read, PacketType.Write, PacketType.Reply);
        public static readonly VideoSubcommand Contrast = new VideoSubcommand(Command.Video, 0x05, "CONTRAST", PacketType.Read, PacketType.Write, PacketType.Reply);
        public static readonly VideoSubcommand ContrastLim = new VideoSubcommand(Command.Video, 0x06, "CONTRAST_LIM", PacketType.Read, PacketType.Write, PacketType.Reply);
        /// <summary>
        /// Id 0x07 is skipped between ContrastLim and Gain.
        /// </summary>
        public static readonly VideoSubcommand Gain = new VideoSubcommand(Command.Video, 0x08, "GAIN", PacketType.Read, PacketType.Write, PacketType.Reply);
        public static readonly VideoSubcommand GainLim = new VideoSubcommand(Command.Video, 0x09, "GAIN_LIM", PacketType.Read, PacketType.Write, PacketType.Reply);
        public static readonly VideoSubcommand Hdr = new VideoSubcommand(Command.Video, 0x0A, "HDR", PacketType.Read, PacketType.Write, PacketType.Reply);
        /// <summary>
        /// The first entry to add Event to Read, Write and Reply.
        /// </summary>
        public static readonly VideoSubcommand Mode = new VideoSubcommand(Command.Video, 0x0B, "MODE", PacketType.Read, PacketType.Write, PacketType.Reply, PacketType.Event);
        public static readonly VideoSubcommand PanTiltAbsolute = new VideoSubcommand(Command.Video, 0x0C, "PAN_TILT_ABSOLUTE", PacketType.Read, PacketType.Write, PacketType.Reply);
        /// <summary>
        /// Unlike the earlier _LIM entries, this one accepts only Read and Reply, not Write.
        /// </summary>
        public static readonly VideoSubcommand PanTiltAbsoluteLim = new VideoSubcommand(Command.Video, 0x0D, "PAN_TILT_ABSOLUTE_LIM", PacketType.Read, PacketType.Reply);
        /// <summary>
        /// Accepts Write only, so no Read or Reply is defined for it; ZoomRelative follows the same
        /// pattern.
        /// </summary>
        public static readonly VideoSubcommand PanTiltRelative = new VideoSubcommand(Command.Video, 0x0E, "PAN_TILT_RELATIVE", PacketType.Write);
        public static readonly VideoSubcommand PanTiltRelativeLim = new VideoSubcommand(Command.Video, 0x0F, "PAN_TILT_RELATIVE_LIM", PacketType.Read, PacketType.Reply);
        /// <summary>
        /// The first entry here that allows only Event packets. From this id, 0x10, through 0x1C
        /// the ids run without gaps.
        /// </summary>
        public static readonly VideoSubcommand RoomDefault = new VideoSubcommand(Command.Video, 0x10, "ROOM_DEFAULT", PacketType.Event);
        public static readonly VideoSubcommand Saturation = new VideoSubcommand(Command.Video, 0x11, "SATURATION", PacketType.Read, PacketType.Write, PacketType.Reply);
        public static readonly VideoSubcommand SaturationLim = new VideoSubcommand(Command.Video, 0x12, "SATURATION_LIM", PacketType.Read, PacketType.Write, PacketType.Reply);
        public static readonly VideoSubcommand Sharpness = new VideoSubcommand(Command.Video, 0x13, "SHARPNESS", PacketType.Read, PacketType.Write, PacketType.Reply);
        public static readonly VideoSubcommand SharpnessLim = new VideoSubcommand(Command.Video, 0x14, "SHARPNESS_LIM", PacketType.Read, PacketType.Write, PacketType.Reply);
        public static readonly VideoSubcommand TransitionStyle = new VideoSubcommand(Command.Video, 0x15, "TRANSITION_STYLE", PacketType.Read, PacketType.Write, PacketType.Reply);
        public static readonly VideoSubcommand WhiteBalance = new VideoSubcommand(Command.Video, 0x16, "WHITE_BALANCE", PacketType.Read, PacketType.Write, PacketType.Reply);
        /// <summary>
        /// Has the same supported set as the other read-write entries, just listed with Reply
        /// before Write.
        /// </summary>
        public static readonly VideoSubcommand WhiteBalanceLim = new VideoSubcommand(Command.Video, 0x17, "WHITE_BALANCE_LIM", PacketType.Read, PacketType.Reply, PacketType.Write);
        public static readonly VideoSubcommand WhiteboardZoom = new VideoSubcommand(Command.Video, 0x18, "WHITEBOARD_ZOOM", PacketType.Read, PacketType.Write, PacketType.Reply);
        public static readonly VideoSubcommand ZoomAbsolute = new VideoSubcommand(Command.Video, 0x19, "ZOOM_ABSOLUTE", PacketType.Read, PacketType.Write, PacketType.Reply);
        /// <summary>
        /// Read and Reply only, matching PanTiltAbsoluteLim rather than the writable _LIM entries.
        /// </summary>
        public static readonly VideoSubcommand ZoomAbsoluteLim = new VideoSubcommand(Command.Video, 0x1A, "ZOOM_ABSOLUTE_LIM", PacketType.Read, PacketType.Reply);
        public static readonly VideoSubcommand ZoomRelative = new VideoSubcommand(Command.Video, 0x1B, "ZOOM_RELATIVE", PacketType.Write);
        public static readonly VideoSubcommand ZoomRelativeLim = new VideoSubcommand(Command.Video, 0x1C, "ZOOM_RELATIVE_LIM", PacketType.Read, PacketType.Reply);
        /// <summary>
        /// Id 0x1D is skipped, and lowercase hex here is the same value as uppercase elsewhere.
        /// Accepts Read, Reply and Event but not Write.
        /// </summary>
        public static readonly VideoSubcommand PeopleCount = new VideoSubcommand(Command.Video, 0x1e, "PEOPLE_COUNT", PacketType.Read, PacketType.Reply, PacketType.Event);
        /// <summary>
        /// Read, Write and Reply without Event, unlike PeopleCount above.
        /// </summary>
        public static readonly VideoSubcommand StartStopPeopleCountEvent = new VideoSubcommand(Command.Video, 0x1f, "START_STOP_PEOPLE_COUNT_EVENT", PacketType.Read, PacketType.Write, PacketType.Reply);
        /// <summary>
        /// Write plus Event, with no Read or Reply.
        /// </summary>
        public static readonly VideoSubcommand PtzPreset = new VideoSubcommand(Command.Video, 0x20, "PTZ_PRESET", PacketType.Write, PacketType.Event);
        /// <summary>
        /// Ids run without gaps here from 0x1E through 0x2A.
        /// </summary>
        public static readonly VideoSubcommand IntelligentZoomLatency = new VideoSubcommand(Command.Video, 0x21, "INTELLIGENT_ZOOM_LATENCY", PacketType.Read, PacketType.Write, PacketType.Reply);
        /// <summary>
        /// This and the next two entries, ids 0x22 to 0x24, accept Event only.
        /// </summary>
        public static readonly VideoSubcommand NextIntelligentZoom = new VideoSubcommand(Command.Video, 0x22, "NEXT_INTELLIGENT_ZOOM", PacketType.Event);
        public static readonly VideoSubcommand NextWhiteboard = new VideoSubcommand(Command.Video, 0x23, "NEXT_WHITEBOARD", PacketType.Event);
        public static readonly VideoSubcommand WhiteboardDetect = new VideoSubcommand(Command.Video, 0x24, "WHITEBOARD_DETECT", PacketType.Event);
        public static readonly VideoSubcommand PipMode = new VideoSubcommand(Command.Video, 0x25, "PIP_MODE", PacketType.Read, PacketType.Write, PacketType.Reply);
        /// <summary>
        /// This entry and ImageControlDefault pair Event with Write, with no Read or Reply.
        /// </summary>
        public static readonly VideoSubcommand PtzDefault = new VideoSubcommand(Command.Video, 0x26, "PTZ_DEFAULT", PacketType.Event, PacketType.Write);
        public static readonly VideoSubcommand ImageControlDefault = new VideoSubcommand(Command.Video, 0x27, "IMAGE_CONTROL_DEFAULT", PacketType.Event, PacketType.Write);
        /// <summary>
        /// This entry and ConnectionState are read-only: Read and Reply, no Write.
        /// </summary>
        public static readonly VideoSubcommand DebugCounters = new VideoSubcommand(Command.Video, 0x28, "DEBUG_COUNTERS", PacketType.Read, PacketType.Reply);
        public static readonly VideoSubcommand ConnectionState = new VideoSubcommand(Command.Video, 0x29, "CONNECTION_STATE", PacketType.Read, PacketType.Reply);
        public static readonly VideoSubcommand SensorMode = new VideoSubcommand(Command.Video, 0x2A, "SENSOR_MODE", PacketType.Read, PacketType.Write, PacketType.Reply);
        /// <summary>
        /// Ids 0x2B to 0x2F are skipped; from here through 0x38 they run without gaps.
        /// </summary>
        public static readonly VideoSubcommand SensorRegions = new VideoSubcommand(Command.Video, 0x30, "SENSOR_REGIONS", PacketType.Read, PacketType.Reply);
        /// <summary>
        /// Write-only, like PanTiltRelative and ZoomRelative.
        /// </summary>
        public static readonly VideoSubcommand MipiTx = new VideoSubcommand(Command.Video, 0x31, "MIPI_TX", PacketType.Write);
        public static readonly VideoSubcommand BackgroundSegmentation = new VideoSubcommand(Command.Video, 0x32, "BACKGROUND_SEGMENTATION", PacketType.Read, PacketType.Write, PacketType.Reply);
        /// <summary>
        /// Read, Reply and Event, the same set as PeopleCount.
        /// </summary>
        public static readonly VideoSubcommand VideoDebug = new VideoSubcommand(Command.Video, 0x33, "VIDEO_DEBUG", PacketType.Read, PacketType.Reply, PacketType.Event);
        public static readonly VideoSubcommand RoomBoundary = new VideoSubcommand(Command.Video, 0x34, "ROOM_BOUNDARY", PacketType.Read, PacketType.Write, PacketType.Reply);
        public static readonly VideoSubcommand PrivacyCover = new VideoSubcommand(Command.Video, 0x35, "PRIVACY_COVER", PacketType.Read, PacketType.Write, PacketType.Reply);
        public static readonly VideoSubcommand SourceMode = new VideoSubcommand(Command.Video, 0x36, "SOURCE_MODE", PacketType.Read, PacketType.Write, PacketType.Reply);
        public static readonly VideoSubcommand PlazaModeDcPano = new VideoSubcommand(Command.Video, 0x37, "PLAZA_MODE_DC_PANO", PacketType.Read, PacketType.Write, PacketType.Reply);
        /// <summary>
        /// The last entry before the next gap; like DebugCounters it accepts only Read and Reply.
        /// </summary>
        public static readonly VideoSubcommand CamCalibParams = new VideoSubcommand(Command.Video, 0x38, "CAM_CALIB_PARAMS", PacketType.Read, PacketType.Reply);
        /// <summary>
        /// Ids jump from 0x38 to 0x40, and 0x39 to 0x3F are not used here.
        /// </summary>
        public static readonly VideoSubcommand StreamName = new VideoSubcommand(Command.Video, 0x40, "STREAM_NAME", PacketType.Read, PacketType.Reply);
        /// <summary>
        /// Read and Reply only, as with StreamName.
        /// </summary>
        public static readonly VideoSubcommand ModeConfig = new VideoSubcommand(Command.Video, 0x41, "MODE_CONFIG", PacketType.Read, PacketType.Reply);
        /// <summary>
        /// From 0x40 to 0x45 the ids again run without gaps.
        /// </summary>
        public static readonly VideoSubcommand ImageCorrectionMode = new VideoSubcommand(Command.Video, 0x42, "IMAGE_CORRECTION_MODE", PacketType.Read, PacketType.Write, PacketType.Reply);
        public static readonly VideoSubcommand ScreenDetection = new VideoSubcommand(Command.Video, 0x43, "SCREEN_DETECTION", PacketType.Read, PacketType.Write, PacketType.Reply);
        public static readonly VideoSubcommand ReflectionDetection = new VideoSubcommand(Command.Video, 0x44, "REFLECTION_DETECTION", PacketType.Read, PacketType.Write, PacketType.Reply);
        /// <summary>
        /// The highest id in the list, 0x45.
        /// </summary>
        public static readonly VideoSubcommand SingleStreamProtocol = new VideoSubcommand(Command.Video, 0x45, "SINGLE_STREAM_PROTOCOL", PacketType.Read, PacketType.Write, PacketType.Reply);

        /// <summary>
        /// Private, so the fields above are the only instances this class ever makes.
        /// </summary>
        private VideoSubcommand(Command command, int id, string name, params PacketType[] supportedAttributes) :
            base(command, id, name, supportedAttributes)
        {
        }
    }
}
