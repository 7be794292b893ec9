/*
 * As with HoldState, NoOngoingCalls keeps having no call apart from being unmuted.
 */
namespace RennoRo.Sdk.Modules.EasyCallControl.Types;

public enum MuteState { Muted, Unmuted, NoOngoingCalls }
