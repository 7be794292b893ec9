/*
 * NoOngoingCalls keeps having no call apart from being not on hold.
 */
namespace RennoRo.Sdk.Modules.EasyCallControl.Types;

public enum HoldState { OnHold, NotOnHold, NoOngoingCalls }
