/*
 * Maps the "action" field of an incoming JSON message to a concrete ActionBase subclass on the
 * Device Connector side. SwitchConverter reads the discriminator, finds its factory in
 * ActionMakers and deserializes the object as that factory product's runtime type. Names not in
 * the table become ActionUnknown, which carries the name and the JSON.
 */
using RennoRo.Sdk.DeviceConnector.Protocol.Actions;
using RennoRo.Sdk.DeviceConnector.Protocol.Actions.CallControl;
using System;
using System.Collections.Generic;
using System.Text.Json;


namespace RennoRo.Sdk.DeviceConnector.Protocol.Serializer
{

    /// <summary>
    /// Each factory runs only so its runtime type can be read, and the created instance is then
    /// discarded. Each lambda must therefore be cheap to construct and return the subclass meant
    /// for its key. Keys use the default case-sensitive string comparison.
    /// </summary>
    internal class JsonActionConverter : SwitchConverter<ActionBase>
    {
        // Commands that the Device Connector will receive
        private static readonly Dictionary<string, Func<ActionBase>> ActionMakers = new()
        {
            ["hid-output"] = () => new ActionHidOutput(),
            ["release-gnp-lock"] = () => new ActionReleaseGnpLock(),
            ["release-call-lock"] = () => new ActionReleaseCallLock(),
            ["request-call-lock"] = () => new ActionRequestCallLock(),
            ["request-gnp-lock"] = () => new ActionRequestGnpLock(),
            ["request-hid-feature"] = () => new ActionRequestHidFeature(),
            ["set-hid-feature"] = () => new ActionSetHidFeature(),
            ["set-softphone-info"] = () => new ActionSetSoftphoneInfo(),
            ["use-gnp"] = () => new ActionUseGnp(),
            ["gnp-output"] = () => new ActionGnpOutput(),
            // Call Control: SDK → DCP
            ["accept-incoming-call"] = () => new AcceptIncomingCallAction(),
            ["end-all-calls"] = () => new EndAllCallsAction(),
            ["end-call"] = () => new EndCallAction(),
            ["hold"] = () => new HoldAction(),
            ["mute"] = () => new MuteAction(),
            ["reject-incoming-call"] = () => new RejectIncomingCallAction(),
            ["resume"] = () => new ResumeAction(),
            ["signal-incoming-call"] = () => new SignalIncomingCallAction(),
            ["start-call"] = () => new StartCallAction(),
            ["unmute"] = () => new UnmuteAction(),
        };

        /// <summary>
        /// Every instance shares the static table; a key repeated in the indexer initializer would
        /// silently overwrite the earlier entry.
        /// </summary>
        public JsonActionConverter() : base("action", ActionMakers) { }

        protected override ActionBase MakeDefault(string key, string jsonString) => new ActionUnknown(key, jsonString);
    }

}
