/*
 * Defines a fixed catalogue of device-level subcommands, each a static readonly DeviceSubcommand
 * created once when the class is first initialized. Every entry passes Command.Device, an integer
 * id, an upper-case name and a list of packet types to the Subcommand base constructor. The
 * private constructor means code outside this class cannot create new instances and must use these
 * fields. The static import of PacketType lets the packet types be written bare as Read, Write,
 * Reply and Event, which keeps each initializer on one line; without it none of the initializers
 * below would compile.
 */
using static RennoRo.Sdk.LanvaRen.PacketType;

namespace RennoRo.Sdk.LanvaRen
{

    /// <summary>
    /// Deriving from Subcommand lets each entry be used wherever a Subcommand is expected. The
    /// identical Command.Device argument on every field ties the whole set to one command group, so
    /// only the id, name and packet-type list tell the entries apart.
    /// </summary>
    public class DeviceSubcommand : Subcommand
    {
        /// <summary>
        /// Ids are listed in ascending order but are not contiguous. For example, 21, 24 and 27 are
        /// never assigned, so an entry's id cannot be derived from its position in this list. Each
        /// id and each name appears exactly once in this class. Static field initializers run in
        /// the order written here when the type is first initialized.
        /// </summary>
        public static readonly DeviceSubcommand AttachReq = new DeviceSubcommand(Command.Device, 0, "ATTACH_REQ", Read, Reply);
        /// <summary>
        /// An entry that lists only Event permits no Read, Write or Reply type for its id. The same
        /// single-type pattern recurs for DetachEvent, SearchResult, SearchComplete and the
        /// Gatt*Result entries further down.
        /// </summary>
        public static readonly DeviceSubcommand AttachEvent = new DeviceSubcommand(Command.Device, 1, "ATTACH_EVENT", Event);
        public static readonly DeviceSubcommand DetachEvent = new DeviceSubcommand(Command.Device, 2, "DETACH_EVENT", Event);
        public static readonly DeviceSubcommand QueryAddress = new DeviceSubcommand(Command.Device, 3, "QUERY_ADDRESS", Read, Reply);
        /// <summary>
        /// Pairs Write with Event rather than with Reply. Compare SetSoftButton and
        /// SetEchoSuppressor, which pair Write with Reply instead, so the second type cannot be
        /// predicted from the first.
        /// </summary>
        public static readonly DeviceSubcommand ConnectReq = new DeviceSubcommand(Command.Device, 4, "CONNECT_REQ", Write, Event);
        public static readonly DeviceSubcommand DisconnectReq = new DeviceSubcommand(Command.Device, 5, "DISCONNECT_REQ", Write, Event);
        public static readonly DeviceSubcommand GetWbs = new DeviceSubcommand(Command.Device, 6, "GET_WBS", Read, Reply);
        public static readonly DeviceSubcommand SetWbs = new DeviceSubcommand(Command.Device, 7, "SET_WBS", Write, Event);
        public static readonly DeviceSubcommand GetProfileSupport = new DeviceSubcommand(Command.Device, 8, "GET_PROFILE_SUPPORT", Read, Reply);
        public static readonly DeviceSubcommand GetActualProfile = new DeviceSubcommand(Command.Device, 9, "GET_ACTUAL_PROFILE", Read, Reply);
        public static readonly DeviceSubcommand SetActualProfile = new DeviceSubcommand(Command.Device, 10, "SET_ACTUAL_PROFILE", Read, Reply);
        public static readonly DeviceSubcommand GetSoftButton = new DeviceSubcommand(Command.Device, 11, "GET_SOFT_BUTTON", Read, Reply);
        public static readonly DeviceSubcommand SetSoftButton = new DeviceSubcommand(Command.Device, 12, "SET_SOFT_BUTTON", Write, Reply);
        public static readonly DeviceSubcommand GetSoftButtonFunctions = new DeviceSubcommand(Command.Device, 13, "GET_SOFT_BUTTON_FUNCTIONS", Read, Reply);
        public static readonly DeviceSubcommand SetPairingCommand = new DeviceSubcommand(Command.Device, 14, "SET_PAIRING_COMMAND", Write, Event);
        /// <summary>
        /// Lists Read and Write together with Reply, so one id permits both request types. Params
        /// collects the three arguments into a three-element array in the order written.
        /// </summary>
        public static readonly DeviceSubcommand AutoAudioDetection = new DeviceSubcommand(Command.Device, 15, "AUTO_AUDIO_DETECTION", Read, Write, Reply);
        public static readonly DeviceSubcommand GetPairingStatus = new DeviceSubcommand(Command.Device, 16, "GET_PAIRING_STATUS", Read, Reply);
        public static readonly DeviceSubcommand GetConfigModePermission = new DeviceSubcommand(Command.Device, 17, "GET_CONFIG_MODE_PERMISSION", Read, Reply);
        public static readonly DeviceSubcommand EndConfigMode = new DeviceSubcommand(Command.Device, 18, "END_CONFIG_MODE", Write, Event);
        public static readonly DeviceSubcommand FactoryDefault = new DeviceSubcommand(Command.Device, 19, "FACTORY_DEFAULT", Write, Event);
        public static readonly DeviceSubcommand FeatureMask = new DeviceSubcommand(Command.Device, 20, "FEATURE_MASK", Read, Reply);
        /// <summary>
        /// Id 21 is skipped here, so the next id after FeatureMask's 20 is 22.
        /// </summary>
        public static readonly DeviceSubcommand PrepareRestart = new DeviceSubcommand(Command.Device, 22, "PREPARE_RESTART", Read, Reply);
        /// <summary>
        /// Write is the only type given, so no Reply or Event is listed for this id. PlayRingtone,
        /// PlayFeedbackTone, PlayTune, AudioStreamStart and AudioStreamStop follow the same
        /// Write-only pattern.
        /// </summary>
        public static readonly DeviceSubcommand FactoryDefaultNoBoot = new DeviceSubcommand(Command.Device, 23, "FACTORY_DEFAULT_NO_BOOT", Write);
        public static readonly DeviceSubcommand GetEchoSuppressor = new DeviceSubcommand(Command.Device, 25, "GET_ECHO_SUPPRESSOR", Read, Reply);
        public static readonly DeviceSubcommand SetEchoSuppressor = new DeviceSubcommand(Command.Device, 26, "SET_ECHO_SUPPRESSOR", Write, Reply);
        public static readonly DeviceSubcommand CheckDockedHeadset = new DeviceSubcommand(Command.Device, 28, "CHECK_DOCKED_HEADSET", Read, Reply);
        public static readonly DeviceSubcommand PlayRingtone = new DeviceSubcommand(Command.Device, 29, "PLAY_RINGTONE", Write);
        public static readonly DeviceSubcommand PlayTargetRingtone = new DeviceSubcommand(Command.Device, 30, "PLAY_TARGET_RINGTONE", Write);
        public static readonly DeviceSubcommand PlayFeedbackTone = new DeviceSubcommand(Command.Device, 31, "PLAY_FEEDBACK_TONE", Write);
        public static readonly DeviceSubcommand SearchEnable = new DeviceSubcommand(Command.Device, 32, "SEARCH_ENABLE", Write);
        public static readonly DeviceSubcommand SearchDisable = new DeviceSubcommand(Command.Device, 33, "SEARCH_DISABLE", Write, Event);
        public static readonly DeviceSubcommand SearchResult = new DeviceSubcommand(Command.Device, 34, "SEARCH_RESULT", Event);
        public static readonly DeviceSubcommand SearchComplete = new DeviceSubcommand(Command.Device, 35, "SEARCH_COMPLETE", Event);
        public static readonly DeviceSubcommand ConnectAddr = new DeviceSubcommand(Command.Device, 36, "CONNECT_ADDR", Write, Event);
        public static readonly DeviceSubcommand DisconnectAddr = new DeviceSubcommand(Command.Device, 37, "DISCONNECT_ADDR", Write, Event);
        /// <summary>
        /// The params array keeps the order in which the types are written, here Read, Event,
        /// Reply. Other entries list the same kinds of types in different orders, for example Read,
        /// Reply, Event on PlayTone.
        /// </summary>
        public static readonly DeviceSubcommand Status = new DeviceSubcommand(Command.Device, 38, "STATUS", Read, Event, Reply);
        public static readonly DeviceSubcommand GetDbRecord = new DeviceSubcommand(Command.Device, 40, "GET_DB_RECORD", Read, Reply);
        public static readonly DeviceSubcommand DbRecordChanged = new DeviceSubcommand(Command.Device, 41, "DB_RECORD_CHANGED", Event);
        public static readonly DeviceSubcommand DeleteDbRecord = new DeviceSubcommand(Command.Device, 42, "DELETE_DB_RECORD", Write, Event);
        public static readonly DeviceSubcommand SearchResultName = new DeviceSubcommand(Command.Device, 43, "SEARCH_RESULT_NAME", Event);
        public static readonly DeviceSubcommand PairAddr = new DeviceSubcommand(Command.Device, 48, "PAIR_ADDR", Write, Event);
        public static readonly DeviceSubcommand GetDbName = new DeviceSubcommand(Command.Device, 50, "GET_DB_NAME", Read, Reply);
        public static readonly DeviceSubcommand NfcTouched = new DeviceSubcommand(Command.Device, 52, "NFC_TOUCHED", Event);
        public static readonly DeviceSubcommand CancelPairing = new DeviceSubcommand(Command.Device, 53, "CANCEL_PAIRING", Event);
        public static readonly DeviceSubcommand GetSidetoneCapability = new DeviceSubcommand(Command.Device, 57, "GET_SIDETONE_CAPABILITY", Read, Reply);
        public static readonly DeviceSubcommand CancelUserAcceptance = new DeviceSubcommand(Command.Device, 58, "CANCEL_USER_ACCEPTANCE", Write, Event);
        public static readonly DeviceSubcommand SearchResultMeetingRoom = new DeviceSubcommand(Command.Device, 59, "SEARCH_RESULT_MEETING_ROOM", Read, Reply);
        public static readonly DeviceSubcommand GattDiscoverPrimaryResult = new DeviceSubcommand(Command.Device, 61, "GATT_DISCOVER_PRIMARY_RESULT", Event);
        public static readonly DeviceSubcommand GattDiscoverCharResult = new DeviceSubcommand(Command.Device, 63, "GATT_DISCOVER_CHAR_RESULT", Event);
        public static readonly DeviceSubcommand GattDiscoverCharDescResult = new DeviceSubcommand(Command.Device, 65, "GATT_DISCOVER_CHAR_DESC_RESULT", Event);
        public static readonly DeviceSubcommand GattReadCharResult = new DeviceSubcommand(Command.Device, 67, "GATT_READ_CHAR_RESULT", Event);
        public static readonly DeviceSubcommand GattWriteCharResult = new DeviceSubcommand(Command.Device, 69, "GATT_WRITE_CHAR_RESULT", Event);
        public static readonly DeviceSubcommand GattData = new DeviceSubcommand(Command.Device, 70, "GATT_DATA", Event);
        public static readonly DeviceSubcommand PlayTune = new DeviceSubcommand(Command.Device, 71, "PLAY_TUNE", Write);
        public static readonly DeviceSubcommand ChargePause = new DeviceSubcommand(Command.Device, 75, "CHARGE_PAUSE", Event);
        /// <summary>
        /// Lists all four packet types, so every kind is permitted for id 76. Several later entries
        /// also list all four, sometimes in a different order, such as WlanScanning, which starts
        /// with Write.
        /// </summary>
        public static readonly DeviceSubcommand Events = new DeviceSubcommand(Command.Device, 76, "EVENTS", Read, Reply, Write, Event);
        public static readonly DeviceSubcommand VoiceAssistant = new DeviceSubcommand(Command.Device, 77, "VOICE_ASSISTANT", Read, Reply, Write, Event);
        public static readonly DeviceSubcommand AudioStreamStart = new DeviceSubcommand(Command.Device, 78, "AUDIO_STREAM_START", Write);
        public static readonly DeviceSubcommand AudioStreamStop = new DeviceSubcommand(Command.Device, 79, "AUDIO_STREAM_STOP", Write);
        public static readonly DeviceSubcommand RecordToMemory = new DeviceSubcommand(Command.Device, 86, "RECORD_TO_MEMORY", Read, Reply, Event, Write);
        public static readonly DeviceSubcommand PlayTone = new DeviceSubcommand(Command.Device, 87, "PLAY_TONE", Read, Reply, Event, Write);
        /// <summary>
        /// Lists Event and Write without Read or Reply. CancelSealingTest below uses the same two
        /// types.
        /// </summary>
        public static readonly DeviceSubcommand CancelPlayTone = new DeviceSubcommand(Command.Device, 88, "CANCEL_PLAY_TONE", Event, Write);
        public static readonly DeviceSubcommand PlayToneMode = new DeviceSubcommand(Command.Device, 89, "PLAY_TONE_MODE", Read, Reply, Event, Write);
        public static readonly DeviceSubcommand SymmetricCommand = new DeviceSubcommand(Command.Device, 90, "SYMMETRIC_COMMAND", Read, Reply, Event, Write);
        public static readonly DeviceSubcommand SymmetricInitConfiguration = new DeviceSubcommand(Command.Device, 91, "SYMMETRIC_INIT_CONFIGURATION", Read, Reply, Write, Event);
        public static readonly DeviceSubcommand NetworkIp4Parameters = new DeviceSubcommand(Command.Device, 94, "NETWORK_IP4_PARAMETERS", Read, Reply);
        public static readonly DeviceSubcommand PerformSealingTest = new DeviceSubcommand(Command.Device, 95, "PERFORM_SEALING_TEST", Read, Reply, Event, Write);
        public static readonly DeviceSubcommand CancelSealingTest = new DeviceSubcommand(Command.Device, 96, "CANCEL_SEALING_TEST", Event, Write);
        public static readonly DeviceSubcommand SealingTestResult = new DeviceSubcommand(Command.Device, 98, "SEALING_TEST_RESULT", Event);
        public static readonly DeviceSubcommand Temperature = new DeviceSubcommand(Command.Device, 99, "TEMPERATURE", Read, Reply, Write, Event);
        public static readonly DeviceSubcommand FreeSpace = new DeviceSubcommand(Command.Device, 100, "FREE_SPACE", Read, Reply);
        public static readonly DeviceSubcommand WlanScanning = new DeviceSubcommand(Command.Device, 101, "WLAN_SCANNING", Write, Read, Reply, Event);
        public static readonly DeviceSubcommand CertificateMakeRequest = new DeviceSubcommand(Command.Device, 102, "CERTIFICATE_MAKE_REQUEST", Write);
        public static readonly DeviceSubcommand PairSecure = new DeviceSubcommand(Command.Device, 103, "PAIR_SECURE", Event);
        /// <summary>
        /// Lists Read, Reply and Write but not Event, unlike the four-type entries above.
        /// UsbEnumerationControl and SecurityUnlockKey use the same three types in a different
        /// order.
        /// </summary>
        public static readonly DeviceSubcommand PairSecureKey = new DeviceSubcommand(Command.Device, 104, "PAIR_SECURE_KEY", Read, Reply, Write);
        public static readonly DeviceSubcommand GetFuotaModePermission = new DeviceSubcommand(Command.Device, 105, "GET_FUOTA_MODE_PERMISSION", Read, Reply);
        public static readonly DeviceSubcommand EndFuotaMode = new DeviceSubcommand(Command.Device, 106, "END_FUOTA_MODE", Write);
        public static readonly DeviceSubcommand Disconnected = new DeviceSubcommand(Command.Device, 107, "DISCONNECTED", Event);
        public static readonly DeviceSubcommand ClearPairing = new DeviceSubcommand(Command.Device, 108, "CLEAR_PAIRING", Event);
        public static readonly DeviceSubcommand StartPlayRingtone = new DeviceSubcommand(Command.Device, 109, "START_PLAY_RINGTONE", Write);
        public static readonly DeviceSubcommand StopPlayRingtone = new DeviceSubcommand(Command.Device, 110, "STOP_PLAY_RINGTONE", Write);
        public static readonly DeviceSubcommand StartPlayRingtoneOrientation = new DeviceSubcommand(Command.Device, 111, "START_PLAY_RINGTONE_ORIENTATION", Write);
        public static readonly DeviceSubcommand SleepModeTrigger = new DeviceSubcommand(Command.Device, 113, "SLEEP_MODE_TRIGGER", Read, Event, Reply, Write);
        public static readonly DeviceSubcommand WlanConnectionInfo = new DeviceSubcommand(Command.Device, 114, "WLAN_CONNECTION_INFO", Read, Reply);
        public static readonly DeviceSubcommand UsbEnumerationControl = new DeviceSubcommand(Command.Device, 115, "USB_ENUMERATION_CONTROL", Write, Read, Reply);
        /// <summary>
        /// This is the last entry and carries the highest id, 119; ids 116 to 118 are never
        /// assigned in this class. A new entry needs an id and a name not used above, because
        /// nothing in this class checks for duplicates, and adding it after this line keeps the
        /// list in ascending order.
        /// </summary>
        public static readonly DeviceSubcommand SecurityUnlockKey = new DeviceSubcommand(Command.Device, 119, "SECURITY_UNLOCK_KEY", Write, Read, Reply);

        /// <summary>
        /// The constructor is private, so only the static fields above create instances. All
        /// arguments are forwarded to Subcommand unchanged; nothing here checks the id range, the
        /// name text or the packet-type list. The params modifier turns any number of trailing
        /// PacketType arguments into one array, so an entry written with no types at all would pass
        /// an empty array rather than null.
        /// </summary>
        private DeviceSubcommand(Command command, int id, string name, params PacketType[] supportedAttributes)
        : base(command, id, name, supportedAttributes)
        {
        }
    }
}
