/*
 * Defines a fixed catalogue of Config subcommands. Each public static field is a ConfigSubcommand
 * built once, during type initialisation, from the shared Command.Config value, an integer id, an
 * upper-case name string and an array of the PacketType values that entry lists. The private
 * constructor passes all four values unchanged to the Subcommand base class and keeps no state of
 * its own, so no code outside this class can create further instances. Ids rise strictly in
 * declaration order from 0 to 255, with gaps. Most entries list Read, Write and Reply; some are
 * read-only or write-only, and some also list Event.
 */
namespace RennoRo.Sdk.LanvaRen
{
    /// <summary>
    /// Sealed off from outside construction by the private constructor, so the set of
    /// ConfigSubcommand objects is exactly the static fields declared here. A new setting is added
    /// by appending a field in this class. Give it an id that no existing field uses, because
    /// nothing in this class checks ids for uniqueness. Keeping the ascending order makes a clash
    /// easy to spot by eye.
    /// </summary>
    public class ConfigSubcommand : Subcommand
    {
        /// <summary>
        /// Private, so only the field initialisers below can call it. It does no validation and
        /// stores nothing locally. The command, id, name and supportedAttributes arrive unchanged
        /// at the Subcommand base constructor, and the base class decides how they are kept and
        /// used. Every call in this class passes Command.Config as the command, so each instance
        /// belongs to that one command.
        /// </summary>
        private ConfigSubcommand(
            Command command,
            int id,
            string name,
            PacketType[] supportedAttributes
            ) : base(command, id, name, supportedAttributes)
        {
        }

        /// <summary>
        /// Static readonly fields are initialised in textual order when the type is first
        /// initialised, and each initialiser allocates its own new PacketType array. For AudioType
        /// the traced values are: command Command.Config, id 0, name "AUDIO_TYPE", and a
        /// three-element list of Read, Write and Reply. That triple is the pattern most entries in
        /// this table use. The name string is a literal, not derived from the field name, so
        /// renaming the field leaves the name unchanged.
        /// </summary>
        public static readonly ConfigSubcommand AudioType = new ConfigSubcommand(Command.Config, 0, "AUDIO_TYPE", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand IntellitoneLevel = new ConfigSubcommand(Command.Config, 1, "INTELLITONE_LEVEL", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand TouchAudioFeedback = new ConfigSubcommand(Command.Config, 2, "TOUCH_AUDIO_FEEDBACK", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        /// <summary>
        /// Ids from 0 through 14 follow one another without gaps and all use the same Read, Write,
        /// Reply list. A field inserted in this run must not reuse any of these numbers, since the
        /// compiler accepts duplicate ids without complaint.
        /// </summary>
        public static readonly ConfigSubcommand RingerVolume = new ConfigSubcommand(Command.Config, 3, "RINGER_VOLUME", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        /// <summary>
        /// Same three packet types as its neighbours; nothing in this class treats this entry
        /// differently from the other read-write settings.
        /// </summary>
        public static readonly ConfigSubcommand LoginPassword = new ConfigSubcommand(Command.Config, 4, "LOGIN_PASSWORD", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand PhonePresence = new ConfigSubcommand(Command.Config, 5, "PHONE_PRESENCE", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand VoiceTags = new ConfigSubcommand(Command.Config, 6, "VOICE_TAGS", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand WizardScope = new ConfigSubcommand(Command.Config, 7, "WIZARD_SCOPE", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand CurrentLanguage = new ConfigSubcommand(Command.Config, 8, "CURRENT_LANGUAGE", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand DisplayDimmerDelay = new ConfigSubcommand(Command.Config, 9, "DISPLAY_DIMMER_DELAY", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand DisplayBacklightLevel = new ConfigSubcommand(Command.Config, 10, "DISPLAY_BACKLIGHT_LEVEL", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand EhookProtocol = new ConfigSubcommand(Command.Config, 11, "EHOOK_PROTOCOL", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand TerminationSwitch = new ConfigSubcommand(Command.Config, 12, "TERMINATION_SWITCH", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand MicGain = new ConfigSubcommand(Command.Config, 13, "MIC_GAIN", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        /// <summary>
        /// RfPower is id 14, and the next field, Panic, is id 16. No field in this class uses 15.
        /// Code that walks ids as a contiguous range would find no entry at that value.
        /// </summary>
        public static readonly ConfigSubcommand RfPower = new ConfigSubcommand(Command.Config, 14, "RF_POWER", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        /// <summary>
        /// First entry whose list includes Event, in addition to Read, Reply and Write. Its list
        /// also puts Reply before Write, unlike the entries above. The set is what differs from its
        /// neighbours; if order ever matters to a consumer of supportedAttributes, these mixed
        /// orders would need checking.
        /// </summary>
        public static readonly ConfigSubcommand Panic = new ConfigSubcommand(Command.Config, 16, "PANIC", new[] { PacketType.Read, PacketType.Reply, PacketType.Write, PacketType.Event });
        /// <summary>
        /// Lists the same three packet types as AudioType, only in the order Read, Reply, Write.
        /// The contents of the set match the common pattern even though the sequence does not.
        /// </summary>
        public static readonly ConfigSubcommand FactoryDefault = new ConfigSubcommand(Command.Config, 17, "FACTORY_DEFAULT", new[] { PacketType.Read, PacketType.Reply, PacketType.Write });
        /// <summary>
        /// First entry without Write: its list holds only Read and Reply. A value under this id is
        /// therefore only listed as readable and replied to, never written.
        /// </summary>
        public static readonly ConfigSubcommand CurrentRegion = new ConfigSubcommand(Command.Config, 18, "CURRENT_REGION", new[] { PacketType.Read, PacketType.Reply });
        /// <summary>
        /// Id 19 is followed by SoundMode at 21, so no field here uses 20. SoundMode2 further down
        /// is a separate entry with id 56 and the name "SOUND_MODE_2".
        /// </summary>
        public static readonly ConfigSubcommand HsRinger = new ConfigSubcommand(Command.Config, 19, "HS_RINGER", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand SoundMode = new ConfigSubcommand(Command.Config, 21, "SOUND_MODE", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        /// <summary>
        /// FeatureMask (24) and AvailableFeatures (25) both list only Read and Reply, and no field
        /// uses ids 22 or 23. The pair comes straight after SoundMode at 21.
        /// </summary>
        public static readonly ConfigSubcommand FeatureMask = new ConfigSubcommand(Command.Config, 24, "FEATURE_MASK", new[] { PacketType.Read, PacketType.Reply });
        /// <summary>
        /// In this table every entry that lists Read also lists Reply. The reverse does not hold:
        /// AncGain and FlwCommunicationProtocols list Reply without Read.
        /// </summary>
        public static readonly ConfigSubcommand AvailableFeatures = new ConfigSubcommand(Command.Config, 25, "AVAILABLE_FEATURES", new[] { PacketType.Read, PacketType.Reply });
        public static readonly ConfigSubcommand RecordConversation = new ConfigSubcommand(Command.Config, 26, "RECORD_CONVERSATION", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        /// <summary>
        /// Like Panic, this entry lists Event as a fourth packet type. Here the order is Read,
        /// Write, Reply, Event, the common triple with Event appended.
        /// </summary>
        public static readonly ConfigSubcommand Powersave = new ConfigSubcommand(Command.Config, 27, "POWERSAVE", new[] { PacketType.Read, PacketType.Write, PacketType.Reply, PacketType.Event });
        public static readonly ConfigSubcommand FenlarioTune = new ConfigSubcommand(Command.Config, 28, "FENLARIO_TUNE", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        /// <summary>
        /// Ids 29 and 31 are not used by any field: FenlarioTune is 28, MuteReminderInterval 30 and
        /// UsbHidSettings 32. From 32 the ids run without a break up to 43.
        /// </summary>
        public static readonly ConfigSubcommand MuteReminderInterval = new ConfigSubcommand(Command.Config, 30, "MUTE_REMINDER_INTERVAL", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand UsbHidSettings = new ConfigSubcommand(Command.Config, 32, "USB_HID_SETTINGS", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand AutoOpenHardphone = new ConfigSubcommand(Command.Config, 33, "AUTO_OPEN_HARDPHONE", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand PreferredSoftphone = new ConfigSubcommand(Command.Config, 34, "PREFERRED_SOFTPHONE", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand LastVersion = new ConfigSubcommand(Command.Config, 35, "LAST_VERSION", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand AutoOpenSoftphone = new ConfigSubcommand(Command.Config, 36, "AUTO_OPEN_SOFTPHONE", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand MusicMode = new ConfigSubcommand(Command.Config, 37, "MUSIC_MODE", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand IntellitoneSoundLevel = new ConfigSubcommand(Command.Config, 38, "INTELLITONE_SOUND_LEVEL", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        /// <summary>
        /// Another read-write entry whose list is ordered Read, Reply, Write. It has the same three
        /// members as its neighbours.
        /// </summary>
        public static readonly ConfigSubcommand ButtonFunction = new ConfigSubcommand(Command.Config, 39, "BUTTON_FUNCTION", new[] { PacketType.Read, PacketType.Reply, PacketType.Write });
        public static readonly ConfigSubcommand EmergencyNumber = new ConfigSubcommand(Command.Config, 40, "EMERGENCY_NUMBER", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand VoiceMailNumber = new ConfigSubcommand(Command.Config, 41, "VOICE_MAIL_NUMBER", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand SpeedNumber = new ConfigSubcommand(Command.Config, 42, "SPEED_NUMBER", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand DontUse = new ConfigSubcommand(Command.Config, 43, "DONT_USE", new[] { PacketType.Read, PacketType.Reply });
        /// <summary>
        /// Id 44 is not used here. ExposureLogging starts a run at 45 that continues without gaps
        /// to 53.
        /// </summary>
        public static readonly ConfigSubcommand ExposureLogging = new ConfigSubcommand(Command.Config, 45, "EXPOSURE_LOGGING", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand IncidentLogging = new ConfigSubcommand(Command.Config, 46, "INCIDENT_LOGGING", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand DontUse2 = new ConfigSubcommand(Command.Config, 47, "DONT_USE2", new[] { PacketType.Read, PacketType.Reply });
        public static readonly ConfigSubcommand InfoFromBase = new ConfigSubcommand(Command.Config, 48, "INFO_FROM_BASE", new[] { PacketType.Read, PacketType.Reply });
        /// <summary>
        /// Lists only Read and Reply. By contrast MicGain at id 13 also lists Write, so the two
        /// gain entries differ in whether Write appears.
        /// </summary>
        public static readonly ConfigSubcommand SpkGain = new ConfigSubcommand(Command.Config, 49, "SPK_GAIN", new[] { PacketType.Read, PacketType.Reply });
        public static readonly ConfigSubcommand SingleCallConf = new ConfigSubcommand(Command.Config, 50, "SINGLE_CALL_CONF", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand IdlePowerSave = new ConfigSubcommand(Command.Config, 51, "IDLE_POWER_SAVE", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand Time = new ConfigSubcommand(Command.Config, 52, "TIME", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand HsTouchSensor = new ConfigSubcommand(Command.Config, 53, "HS_TOUCH_SENSOR", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        /// <summary>
        /// Id 54 is not used. This is the only entry whose list holds Reply alone, with neither
        /// Read nor Write. A consumer that expects every Reply-capable entry to also be readable
        /// would find that assumption false here.
        /// </summary>
        public static readonly ConfigSubcommand AncGain = new ConfigSubcommand(Command.Config, 55, "ANC_GAIN", new[] { PacketType.Reply });
        /// <summary>
        /// The name literal "SOUND_MODE_2" has an underscore before the digit, while SpeedNumber2
        /// uses "SPEED_NUMBER2" and DontUse2 uses "DONT_USE2". The names are typed by hand with no
        /// common rule for digits, so any lookup by name string has to match each literal exactly.
        /// </summary>
        public static readonly ConfigSubcommand SoundMode2 = new ConfigSubcommand(Command.Config, 56, "SOUND_MODE_2", new[] { PacketType.Read, PacketType.Reply, PacketType.Write });
        public static readonly ConfigSubcommand Busylight = new ConfigSubcommand(Command.Config, 57, "BUSYLIGHT", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand HsVoicePrompts = new ConfigSubcommand(Command.Config, 58, "HS_VOICE_PROMPTS", new[] { PacketType.Read, PacketType.Reply, PacketType.Write });
        /// <summary>
        /// HsVoicePrompts and HsMotionSensor both use the Read, Reply, Write order. The next field,
        /// AutoRejectBgWaiting, is id 60, continuing the run that began at 55.
        /// </summary>
        public static readonly ConfigSubcommand HsMotionSensor = new ConfigSubcommand(Command.Config, 59, "HS_MOTION_SENSOR", new[] { PacketType.Read, PacketType.Reply, PacketType.Write });
        public static readonly ConfigSubcommand AutoRejectBgWaiting = new ConfigSubcommand(Command.Config, 60, "AUTO_REJECT_BG_WAITING", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand RingtoneType = new ConfigSubcommand(Command.Config, 61, "RINGTONE_TYPE", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand RingOnSecondIncomingCall = new ConfigSubcommand(Command.Config, 62, "RING_ON_SECOND_INCOMING_CALL", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand ButtonSounds = new ConfigSubcommand(Command.Config, 63, "BUTTON_SOUNDS", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand AutoPairing = new ConfigSubcommand(Command.Config, 64, "AUTO_PAIRING", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand AutoActivatedCallAction = new ConfigSubcommand(Command.Config, 65, "AUTO_ACTIVATED_CALL_ACTION", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        /// <summary>
        /// Id 66 is not used. HsVoiceVariant at 67 lists only Read and Reply, unlike
        /// WhiteNoiseLevel at 68 and AcceptCallOnUndock at 69, which also list Write.
        /// </summary>
        public static readonly ConfigSubcommand HsVoiceVariant = new ConfigSubcommand(Command.Config, 67, "HS_VOICE_VARIANT", new[] { PacketType.Read, PacketType.Reply });
        public static readonly ConfigSubcommand WhiteNoiseLevel = new ConfigSubcommand(Command.Config, 68, "WHITE_NOISE_LEVEL", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand AcceptCallOnUndock = new ConfigSubcommand(Command.Config, 69, "ACCEPT_CALL_ON_UNDOCK", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        /// <summary>
        /// Id 70 is not used. Bridging at 71 opens a run that continues to 86 without gaps.
        /// </summary>
        public static readonly ConfigSubcommand Bridging = new ConfigSubcommand(Command.Config, 71, "BRIDGING", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand Conference = new ConfigSubcommand(Command.Config, 72, "CONFERENCE", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        /// <summary>
        /// Lists only Read and Reply, so among the settings around it this is one of the few with
        /// no Write in its list.
        /// </summary>
        public static readonly ConfigSubcommand MobilePhoneDisable = new ConfigSubcommand(Command.Config, 73, "MOBILE_PHONE_DISABLE", new[] { PacketType.Read, PacketType.Reply });
        public static readonly ConfigSubcommand CtrlBusylight = new ConfigSubcommand(Command.Config, 74, "CTRL_BUSYLIGHT", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand G616SoundLevel = new ConfigSubcommand(Command.Config, 75, "G616_SOUND_LEVEL", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand SoftphoneIntegration = new ConfigSubcommand(Command.Config, 76, "SOFTPHONE_INTEGRATION", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand OtaPairing = new ConfigSubcommand(Command.Config, 77, "OTA_PAIRING", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand OutOfRangeWhiteNoise = new ConfigSubcommand(Command.Config, 78, "OUT_OF_RANGE_WHITE_NOISE", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand UsbDeviceType = new ConfigSubcommand(Command.Config, 79, "USB_DEVICE_TYPE", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        /// <summary>
        /// UndockOpenAudioLink, SystemId, AncLed and AncMonitorLed (ids 80 to 83) all list only
        /// Read and Reply. The read-write run then resumes at AudioStreaming, id 84.
        /// </summary>
        public static readonly ConfigSubcommand UndockOpenAudioLink = new ConfigSubcommand(Command.Config, 80, "UNDOCK_OPEN_AUDIO_LINK", new[] { PacketType.Read, PacketType.Reply });
        public static readonly ConfigSubcommand SystemId = new ConfigSubcommand(Command.Config, 81, "SYSTEM_ID", new[] { PacketType.Read, PacketType.Reply });
        public static readonly ConfigSubcommand AncLed = new ConfigSubcommand(Command.Config, 82, "ANC_LED", new[] { PacketType.Read, PacketType.Reply });
        public static readonly ConfigSubcommand AncMonitorLed = new ConfigSubcommand(Command.Config, 83, "ANC_MONITOR_LED", new[] { PacketType.Read, PacketType.Reply });
        public static readonly ConfigSubcommand AudioStreaming = new ConfigSubcommand(Command.Config, 84, "AUDIO_STREAMING", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand HookFilter = new ConfigSubcommand(Command.Config, 85, "HOOK_FILTER", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand BluetoothName = new ConfigSubcommand(Command.Config, 86, "BLUETOOTH_NAME", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        /// <summary>
        /// Id 87 is not used. Vibra at 88 is followed by consecutive ids up to PublicMode at 94.
        /// </summary>
        public static readonly ConfigSubcommand Vibra = new ConfigSubcommand(Command.Config, 88, "VIBRA", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand InEarDetect = new ConfigSubcommand(Command.Config, 89, "IN_EAR_DETECT", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand VoiceDial = new ConfigSubcommand(Command.Config, 90, "VOICE_DIAL", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand AssetTag = new ConfigSubcommand(Command.Config, 91, "ASSET_TAG", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand ButtonSwapFunction = new ConfigSubcommand(Command.Config, 92, "BUTTON_SWAP_FUNCTION", new[] { PacketType.Read, PacketType.Reply, PacketType.Write });
        public static readonly ConfigSubcommand Ndavc = new ConfigSubcommand(Command.Config, 93, "NDAVC", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand PublicMode = new ConfigSubcommand(Command.Config, 94, "PUBLIC_MODE", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        /// <summary>
        /// Ids 95, 99 and 100 are not used by any field. SingleNumberReach is 96,
        /// DisplayDimmedBacklightLevel 97, IdleScreen 98 and TimeDisplayFormat 101.
        /// </summary>
        public static readonly ConfigSubcommand SingleNumberReach = new ConfigSubcommand(Command.Config, 96, "SINGLE_NUMBER_REACH", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand DisplayDimmedBacklightLevel = new ConfigSubcommand(Command.Config, 97, "DISPLAY_DIMMED_BACKLIGHT_LEVEL", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand IdleScreen = new ConfigSubcommand(Command.Config, 98, "IDLE_SCREEN", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand TimeDisplayFormat = new ConfigSubcommand(Command.Config, 101, "TIME_DISPLAY_FORMAT", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand DefaultTarget = new ConfigSubcommand(Command.Config, 102, "DEFAULT_TARGET", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand OpenLinkWhenUndocked = new ConfigSubcommand(Command.Config, 103, "OPEN_LINK_WHEN_UNDOCKED", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand SidetoneLevel = new ConfigSubcommand(Command.Config, 104, "SIDETONE_LEVEL", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand EcoMode = new ConfigSubcommand(Command.Config, 105, "ECO_MODE", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand DockingFeedback = new ConfigSubcommand(Command.Config, 106, "DOCKING_FEEDBACK", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand IndicateAvailable = new ConfigSubcommand(Command.Config, 107, "INDICATE_AVAILABLE", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        /// <summary>
        /// LightIntensityGreen, LightIntensityRed and BusylightHandleKnownAddrDb (108 to 110) list
        /// only Read and Reply. Busylight (57) and CtrlBusylight (74) both also list Write.
        /// </summary>
        public static readonly ConfigSubcommand LightIntensityGreen = new ConfigSubcommand(Command.Config, 108, "LIGHT_INTENSITY_GREEN", new[] { PacketType.Read, PacketType.Reply });
        public static readonly ConfigSubcommand LightIntensityRed = new ConfigSubcommand(Command.Config, 109, "LIGHT_INTENSITY_RED", new[] { PacketType.Read, PacketType.Reply });
        public static readonly ConfigSubcommand BusylightHandleKnownAddrDb = new ConfigSubcommand(Command.Config, 110, "BUSYLIGHT_HANDLE_KNOWN_ADDR_DB", new[] { PacketType.Read, PacketType.Reply });
        public static readonly ConfigSubcommand IgnoreBackgroundWaitingCall = new ConfigSubcommand(Command.Config, 111, "IGNORE_BACKGROUND_WAITING_CALL", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand LowBatteryAudioNotifications = new ConfigSubcommand(Command.Config, 112, "LOW_BATTERY_AUDIO_NOTIFICATIONS", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand OutOfRangeNotification = new ConfigSubcommand(Command.Config, 113, "OUT_OF_RANGE_NOTIFICATION", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        /// <summary>
        /// Lists only Read and Reply. Id 115 is not used, so the next field, CurrentTunesLanguage,
        /// is 116.
        /// </summary>
        public static readonly ConfigSubcommand EchoCancel = new ConfigSubcommand(Command.Config, 114, "ECHO_CANCEL", new[] { PacketType.Read, PacketType.Reply });
        public static readonly ConfigSubcommand CurrentTunesLanguage = new ConfigSubcommand(Command.Config, 116, "CURRENT_TUNES_LANGUAGE", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand IdleScreenText = new ConfigSubcommand(Command.Config, 117, "IDLE_SCREEN_TEXT", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand HearThrough = new ConfigSubcommand(Command.Config, 118, "HEAR_THROUGH", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand CallIdPrompt = new ConfigSubcommand(Command.Config, 119, "CALL_ID_PROMPT", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand PowerNap = new ConfigSubcommand(Command.Config, 120, "POWER_NAP", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand HidDevice = new ConfigSubcommand(Command.Config, 121, "HID_DEVICE", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        /// <summary>
        /// Ids 122 and 123 are not used. DspSidetone at 124 and Equalizer at 125 both list Event
        /// alongside Read, Write and Reply. Equalizer orders them Read, Reply, Write, Event, while
        /// DspSidetone uses Read, Write, Reply, Event.
        /// </summary>
        public static readonly ConfigSubcommand DspSidetone = new ConfigSubcommand(Command.Config, 124, "DSP_SIDETONE", new[] { PacketType.Read, PacketType.Write, PacketType.Reply, PacketType.Event });
        public static readonly ConfigSubcommand Equalizer = new ConfigSubcommand(Command.Config, 125, "EQUALIZER", new[] { PacketType.Read, PacketType.Reply, PacketType.Write, PacketType.Event });
        /// <summary>
        /// EqualizerEnable lists only the common three types, with no Event. So the enable flag and
        /// the equalizer entry above it do not share the same list.
        /// </summary>
        public static readonly ConfigSubcommand EqualizerEnable = new ConfigSubcommand(Command.Config, 126, "EQUALIZER_ENABLE", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand BleConnectionInterval = new ConfigSubcommand(Command.Config, 127, "BLE_CONNECTION_INTERVAL", new[] { PacketType.Read, PacketType.Reply, PacketType.Write });
        /// <summary>
        /// Id 128 is not used. HearThroughLevel lists Event, while HearThrough at 118 does not.
        /// </summary>
        public static readonly ConfigSubcommand HearThroughLevel = new ConfigSubcommand(Command.Config, 129, "HEAR_THROUGH_LEVEL", new[] { PacketType.Read, PacketType.Write, PacketType.Reply, PacketType.Event });
        public static readonly ConfigSubcommand Speaker = new ConfigSubcommand(Command.Config, 130, "SPEAKER", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand NfmiAutoPauseAndResume = new ConfigSubcommand(Command.Config, 131, "NFMI_AUTO_PAUSE_AND_RESUME", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand HardphoneNarrowbandFilter = new ConfigSubcommand(Command.Config, 132, "HARDPHONE_NARROWBAND_FILTER", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand SidetoneMute = new ConfigSubcommand(Command.Config, 133, "SIDETONE_MUTE", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand HallSensor = new ConfigSubcommand(Command.Config, 134, "HALL_SENSOR", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        /// <summary>
        /// Anc at 135 lists Event in addition to Read, Write and Reply. Ids 136 and 137 are not
        /// used; SelectButtonFunction follows at 138.
        /// </summary>
        public static readonly ConfigSubcommand Anc = new ConfigSubcommand(Command.Config, 135, "ANC", new[] { PacketType.Read, PacketType.Write, PacketType.Reply, PacketType.Event });
        public static readonly ConfigSubcommand SelectButtonFunction = new ConfigSubcommand(Command.Config, 138, "SELECT_BUTTON_FUNCTION", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand SpeedNumber2 = new ConfigSubcommand(Command.Config, 139, "SPEED_NUMBER2", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand EasyPairing = new ConfigSubcommand(Command.Config, 140, "EASY_PAIRING", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand DectEnvMode = new ConfigSubcommand(Command.Config, 141, "DECT_ENV_MODE", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand AutoPauseMusic = new ConfigSubcommand(Command.Config, 142, "AUTO_PAUSE_MUSIC", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand AutoMuteCallAudio = new ConfigSubcommand(Command.Config, 143, "AUTO_MUTE_CALL_AUDIO", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand InactivityInterval = new ConfigSubcommand(Command.Config, 144, "INACTIVITY_INTERVAL", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand AutoAnswerCall = new ConfigSubcommand(Command.Config, 145, "AUTO_ANSWER_CALL", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand OnHeadDetection = new ConfigSubcommand(Command.Config, 146, "ON_HEAD_DETECTION", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand AlwaysOnVoice = new ConfigSubcommand(Command.Config, 147, "ALWAYS_ON_VOICE", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        /// <summary>
        /// Id 148 is not used. AutomaticSpeechRecognition at 149 starts the longest unbroken run in
        /// the table, which continues to UserButtonsContexts at 173.
        /// </summary>
        public static readonly ConfigSubcommand AutomaticSpeechRecognition = new ConfigSubcommand(Command.Config, 149, "AUTOMATIC_SPEECH_RECOGNITION", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand UsbHostWhitelist = new ConfigSubcommand(Command.Config, 150, "USB_HOST_WHITELIST", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand MsteamsFeature = new ConfigSubcommand(Command.Config, 151, "MSTEAMS_FEATURE", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand BoomarmRotationAction = new ConfigSubcommand(Command.Config, 152, "BOOMARM_ROTATION_ACTION", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand StreamPriority = new ConfigSubcommand(Command.Config, 153, "STREAM_PRIORITY", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand UserButtons = new ConfigSubcommand(Command.Config, 154, "USER_BUTTONS", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        /// <summary>
        /// UserButtonsDefault lists Read, Reply, Write in that order, while UserButtons directly
        /// above lists Read, Write, Reply. The members are the same three.
        /// </summary>
        public static readonly ConfigSubcommand UserButtonsDefault = new ConfigSubcommand(Command.Config, 155, "USER_BUTTONS_DEFAULT", new[] { PacketType.Read, PacketType.Reply, PacketType.Write });
        public static readonly ConfigSubcommand MysoundEqualizer = new ConfigSubcommand(Command.Config, 156, "MYSOUND_EQUALIZER", new[] { PacketType.Read, PacketType.Reply, PacketType.Write });
        public static readonly ConfigSubcommand MysoundEqualizerEnable = new ConfigSubcommand(Command.Config, 157, "MYSOUND_EQUALIZER_ENABLE", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand PowerFreq = new ConfigSubcommand(Command.Config, 158, "POWER_FREQ", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand ActiveSpeakerLatency = new ConfigSubcommand(Command.Config, 159, "ACTIVE_SPEAKER_LATENCY", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand AutoWhiteBalance = new ConfigSubcommand(Command.Config, 160, "AUTO_WHITE_BALANCE", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand AutoZoomCropping = new ConfigSubcommand(Command.Config, 161, "AUTO_ZOOM_CROPPING", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand FieldOfView = new ConfigSubcommand(Command.Config, 162, "FIELD_OF_VIEW", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand Hdr = new ConfigSubcommand(Command.Config, 163, "HDR", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand IntelligentZoomLatency = new ConfigSubcommand(Command.Config, 164, "INTELLIGENT_ZOOM_LATENCY", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand ImageControlDefault = new ConfigSubcommand(Command.Config, 165, "IMAGE_CONTROL_DEFAULT", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand VideoMode = new ConfigSubcommand(Command.Config, 166, "VIDEO_MODE", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        /// <summary>
        /// Lists only Write. Its neighbours VideoMode (166) and RoomDefTrigger (168) list Read,
        /// Write and Reply, so this entry differs from the fields around it.
        /// </summary>
        public static readonly ConfigSubcommand PtzPreset = new ConfigSubcommand(Command.Config, 167, "PTZ_PRESET", new[] { PacketType.Write });
        public static readonly ConfigSubcommand RoomDefTrigger = new ConfigSubcommand(Command.Config, 168, "ROOM_DEF_TRIGGER", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand SecondStream = new ConfigSubcommand(Command.Config, 169, "SECOND_STREAM", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand WhiteboardCorners = new ConfigSubcommand(Command.Config, 170, "WHITEBOARD_CORNERS", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand TransitionStyle = new ConfigSubcommand(Command.Config, 171, "TRANSITION_STYLE", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand EarcupMics = new ConfigSubcommand(Command.Config, 172, "EARCUP_MICS", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        /// <summary>
        /// Read and Reply only. Id 174 is not used, so CallBeginTone at 175 follows this field.
        /// </summary>
        public static readonly ConfigSubcommand UserButtonsContexts = new ConfigSubcommand(Command.Config, 173, "USER_BUTTONS_CONTEXTS", new[] { PacketType.Read, PacketType.Reply });
        public static readonly ConfigSubcommand CallBeginTone = new ConfigSubcommand(Command.Config, 175, "CALL_BEGIN_TONE", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        /// <summary>
        /// Ids 177, 178, 181, 182, 184 and 185 are not used. NetworkDhcpEthernet is 176,
        /// NetworkEnabledEthernet 179, NetworkDhcpWlan 180 and NetworkEnabledWlan 183. An Ethernet
        /// entry and its WLAN counterpart therefore differ by 4 in both pairs: 176 and 180, 179 and
        /// 183.
        /// </summary>
        public static readonly ConfigSubcommand NetworkDhcpEthernet = new ConfigSubcommand(Command.Config, 176, "NETWORK_DHCP_ETHERNET", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand NetworkEnabledEthernet = new ConfigSubcommand(Command.Config, 179, "NETWORK_ENABLED_ETHERNET", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand NetworkDhcpWlan = new ConfigSubcommand(Command.Config, 180, "NETWORK_DHCP_WLAN", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand NetworkEnabledWlan = new ConfigSubcommand(Command.Config, 183, "NETWORK_ENABLED_WLAN", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand NetworkRemoteManagementFlag = new ConfigSubcommand(Command.Config, 186, "NETWORK_REMOTE_MANAGEMENT_FLAG", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand SyncPktType = new ConfigSubcommand(Command.Config, 187, "SYNC_PKT_TYPE", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand CallAcceptedSound = new ConfigSubcommand(Command.Config, 188, "CALL_ACCEPTED_SOUND", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        /// <summary>
        /// Id 189 is not used. AncHtSoundSettings at 190 lists Read, Reply, Write.
        /// </summary>
        public static readonly ConfigSubcommand AncHtSoundSettings = new ConfigSubcommand(Command.Config, 190, "ANC_HT_SOUND_SETTINGS", new[] { PacketType.Read, PacketType.Reply, PacketType.Write });
        public static readonly ConfigSubcommand SoundModeLoop = new ConfigSubcommand(Command.Config, 191, "SOUND_MODE_LOOP", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand MysoundAudiograms = new ConfigSubcommand(Command.Config, 192, "MYSOUND_AUDIOGRAMS", new[] { PacketType.Read, PacketType.Reply, PacketType.Write });
        /// <summary>
        /// Lists Event and Write only. It has neither Read nor Reply, unlike MysoundAudiograms at
        /// 192, which lists Read, Reply and Write.
        /// </summary>
        public static readonly ConfigSubcommand MysoundAudiogramsReset = new ConfigSubcommand(Command.Config, 193, "MYSOUND_AUDIOGRAMS_RESET", new[] { PacketType.Event, PacketType.Write });
        public static readonly ConfigSubcommand MysoundCallsEnable = new ConfigSubcommand(Command.Config, 194, "MYSOUND_CALLS_ENABLE", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand RoomCapacityNotification = new ConfigSubcommand(Command.Config, 195, "ROOM_CAPACITY_NOTIFICATION", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand RoomCapacity = new ConfigSubcommand(Command.Config, 196, "ROOM_CAPACITY", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand NotificationStyle = new ConfigSubcommand(Command.Config, 197, "NOTIFICATION_STYLE", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand Notification = new ConfigSubcommand(Command.Config, 198, "NOTIFICATION", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand StitchMode = new ConfigSubcommand(Command.Config, 199, "STITCH_MODE", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand EnableMic = new ConfigSubcommand(Command.Config, 200, "ENABLE_MIC", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand VideoOrientation = new ConfigSubcommand(Command.Config, 201, "VIDEO_ORIENTATION", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand FieldOfViewSingle = new ConfigSubcommand(Command.Config, 202, "FIELD_OF_VIEW_SINGLE", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand PeopleCountEnable = new ConfigSubcommand(Command.Config, 203, "PEOPLE_COUNT_ENABLE", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        /// <summary>
        /// Ids 204 and 205 are not used. ContrastEnh at 206 follows PeopleCountEnable at 203.
        /// </summary>
        public static readonly ConfigSubcommand ContrastEnh = new ConfigSubcommand(Command.Config, 206, "CONTRAST_ENH", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand BtBleEnable = new ConfigSubcommand(Command.Config, 207, "BT_BLE_ENABLE", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand WlanSsid = new ConfigSubcommand(Command.Config, 208, "WLAN_SSID", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand WlanMode = new ConfigSubcommand(Command.Config, 209, "WLAN_MODE", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        /// <summary>
        /// Lists only Write, so neither Read nor Reply is in this entry's list. WlanSsid and
        /// WlanMode just above list all three.
        /// </summary>
        public static readonly ConfigSubcommand WlanPsk = new ConfigSubcommand(Command.Config, 210, "WLAN_PSK", new[] { PacketType.Write });
        /// <summary>
        /// Write-only, like WlanPsk. Id 212 is not used, so EnableDebugFeatures at 213 comes next
        /// after 211.
        /// </summary>
        public static readonly ConfigSubcommand CertificateUpdate = new ConfigSubcommand(Command.Config, 211, "CERTIFICATE_UPDATE", new[] { PacketType.Write });
        /// <summary>
        /// The list starts with Write, followed by Read and Reply. RequestDebugFeatures at 245 uses
        /// the same order. The set matches the common triple.
        /// </summary>
        public static readonly ConfigSubcommand EnableDebugFeatures = new ConfigSubcommand(Command.Config, 213, "ENABLE_DEBUG_FEATURES", new[] { PacketType.Write, PacketType.Read, PacketType.Reply });
        public static readonly ConfigSubcommand PlazaMode = new ConfigSubcommand(Command.Config, 214, "PLAZA_MODE", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        /// <summary>
        /// Write-only, while I8021xAuthenticationMode at 216 lists Read, Write and Reply. The name
        /// literal spells the prefix "I8021X" in upper case, differing from the field name's letter
        /// case.
        /// </summary>
        public static readonly ConfigSubcommand I8021xIdentity = new ConfigSubcommand(Command.Config, 215, "I8021X_IDENTITY", new[] { PacketType.Write });
        public static readonly ConfigSubcommand I8021xAuthenticationMode = new ConfigSubcommand(Command.Config, 216, "I8021X_AUTHENTICATION_MODE", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand PttLock = new ConfigSubcommand(Command.Config, 217, "PTT_LOCK", new[] { PacketType.Read, PacketType.Reply, PacketType.Write });
        public static readonly ConfigSubcommand SmartRinger = new ConfigSubcommand(Command.Config, 218, "SMART_RINGER", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand AutomaticUiSwap = new ConfigSubcommand(Command.Config, 219, "AUTOMATIC_UI_SWAP", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand BackgroundSegmentation = new ConfigSubcommand(Command.Config, 220, "BACKGROUND_SEGMENTATION", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand IotedgeEnable = new ConfigSubcommand(Command.Config, 221, "IOTEDGE_ENABLE", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand NtpsecEnable = new ConfigSubcommand(Command.Config, 222, "NTPSEC_ENABLE", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand Allow4k = new ConfigSubcommand(Command.Config, 223, "ALLOW_4K", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        /// <summary>
        /// Id 224 is not used. NtpsecConfig lists Read, Write and Reply, while IotedgeConfig at 226
        /// lists only Write. IotedgeEnable (221) and NtpsecEnable (222) both list all three.
        /// </summary>
        public static readonly ConfigSubcommand NtpsecConfig = new ConfigSubcommand(Command.Config, 225, "NTPSEC_CONFIG", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand IotedgeConfig = new ConfigSubcommand(Command.Config, 226, "IOTEDGE_CONFIG", new[] { PacketType.Write });
        public static readonly ConfigSubcommand VoiceIndicator = new ConfigSubcommand(Command.Config, 227, "VOICE_INDICATOR", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        /// <summary>
        /// SpatialSound lists Event along with Read, Write and Reply, in that order.
        /// </summary>
        public static readonly ConfigSubcommand SpatialSound = new ConfigSubcommand(Command.Config, 228, "SPATIAL_SOUND", new[] { PacketType.Read, PacketType.Write, PacketType.Reply, PacketType.Event });
        public static readonly ConfigSubcommand SpotifyOneTap = new ConfigSubcommand(Command.Config, 229, "SPOTIFY_ONE_TAP", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand RoomBoundary = new ConfigSubcommand(Command.Config, 230, "ROOM_BOUNDARY", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand SleepModeEnable = new ConfigSubcommand(Command.Config, 231, "SLEEP_MODE_ENABLE", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand PeopleCountLedEnable = new ConfigSubcommand(Command.Config, 232, "PEOPLE_COUNT_LED_ENABLE", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        /// <summary>
        /// Ids 233 and 234 are not used, so SleepModeStatus at 235 follows PeopleCountLedEnable at
        /// 232. Its list is ordered Read, Event, Write, Reply, and it includes Event.
        /// SleepModeEnable at 231 lacks Event.
        /// </summary>
        public static readonly ConfigSubcommand SleepModeStatus = new ConfigSubcommand(Command.Config, 235, "SLEEP_MODE_STATUS", new[] { PacketType.Read, PacketType.Event, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand Timezone = new ConfigSubcommand(Command.Config, 236, "TIMEZONE", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        /// <summary>
        /// Write-only entry with id 237. The entry at 238 that follows lists Read, Reply and Write.
        /// </summary>
        public static readonly ConfigSubcommand Jabrapluscfg = new ConfigSubcommand(Command.Config, 237, "JABRAPLUSCFG", new[] { PacketType.Write });
        public static readonly ConfigSubcommand Netproxycfg = new ConfigSubcommand(Command.Config, 238, "NETPROXYCFG", new[] { PacketType.Read, PacketType.Reply, PacketType.Write });
        /// <summary>
        /// WindAdaptive through SharedDeviceMode (ids 239 to 242) each list Event after Read, Write
        /// and Reply. JabraplusManagementFlag at 243 and MuteBehavior at 244 then return to the
        /// plain triple.
        /// </summary>
        public static readonly ConfigSubcommand WindAdaptive = new ConfigSubcommand(Command.Config, 239, "WIND_ADAPTIVE", new[] { PacketType.Read, PacketType.Write, PacketType.Reply, PacketType.Event });
        public static readonly ConfigSubcommand AutoHtForSingleEarbud = new ConfigSubcommand(Command.Config, 240, "AUTO_HT_FOR_SINGLE_EARBUD", new[] { PacketType.Read, PacketType.Write, PacketType.Reply, PacketType.Event });
        public static readonly ConfigSubcommand AutoVolumeControl = new ConfigSubcommand(Command.Config, 241, "AUTO_VOLUME_CONTROL", new[] { PacketType.Read, PacketType.Write, PacketType.Reply, PacketType.Event });
        public static readonly ConfigSubcommand SharedDeviceMode = new ConfigSubcommand(Command.Config, 242, "SHARED_DEVICE_MODE", new[] { PacketType.Read, PacketType.Write, PacketType.Reply, PacketType.Event });
        public static readonly ConfigSubcommand JabraplusManagementFlag = new ConfigSubcommand(Command.Config, 243, "JABRAPLUS_MANAGEMENT_FLAG", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand MuteBehavior = new ConfigSubcommand(Command.Config, 244, "MUTE_BEHAVIOR", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        public static readonly ConfigSubcommand RequestDebugFeatures = new ConfigSubcommand(Command.Config, 245, "REQUEST_DEBUG_FEATURES", new[] { PacketType.Write, PacketType.Read, PacketType.Reply });
        /// <summary>
        /// SpeakerOutConfig and AuxOutConfig (246 and 247) both list Event. UserFactoryDefault at
        /// 248 lists Read, Reply, Write like FactoryDefault at 17, but under a different id and
        /// name.
        /// </summary>
        public static readonly ConfigSubcommand SpeakerOutConfig = new ConfigSubcommand(Command.Config, 246, "SPEAKER_OUT_CONFIG", new[] { PacketType.Read, PacketType.Write, PacketType.Reply, PacketType.Event });
        public static readonly ConfigSubcommand AuxOutConfig = new ConfigSubcommand(Command.Config, 247, "AUX_OUT_CONFIG", new[] { PacketType.Read, PacketType.Write, PacketType.Reply, PacketType.Event });
        public static readonly ConfigSubcommand UserFactoryDefault = new ConfigSubcommand(Command.Config, 248, "USER_FACTORY_DEFAULT", new[] { PacketType.Read, PacketType.Reply, PacketType.Write });
        public static readonly ConfigSubcommand HostVolumeControl = new ConfigSubcommand(Command.Config, 249, "HOST_VOLUME_CONTROL", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        /// <summary>
        /// Id 250 is not used. LeAudioCisConnections at 251 comes right after HostVolumeControl at
        /// 249.
        /// </summary>
        public static readonly ConfigSubcommand LeAudioCisConnections = new ConfigSubcommand(Command.Config, 251, "LE_AUDIO_CIS_CONNECTIONS", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        /// <summary>
        /// Id 252 is not used. This entry lists Write, Reply and Event but not Read.
        /// </summary>
        public static readonly ConfigSubcommand FlwCommunicationProtocols = new ConfigSubcommand(Command.Config, 253, "FLW_COMMUNICATION_PROTOCOLS", new[] { PacketType.Write, PacketType.Reply, PacketType.Event });
        public static readonly ConfigSubcommand FlwTxNoiseSuppression = new ConfigSubcommand(Command.Config, 254, "FLW_TX_NOISE_SUPPRESSION", new[] { PacketType.Read, PacketType.Write, PacketType.Reply });
        /// <summary>
        /// Highest id in the table, 255. Its list is ordered Read, Event, Write, Reply. Every id
        /// here falls between 0 and 255. An addition above 255 would leave that range, so check how
        /// the id is consumed before adding one.
        /// </summary>
        public static readonly ConfigSubcommand ManualMicrophoneGainAgcOverride = new ConfigSubcommand(Command.Config, 255, "MANUAL_MICROPHONE_GAIN_AGC_OVERRIDE", new[] { PacketType.Read, PacketType.Event, PacketType.Write, PacketType.Reply });
    }
}
