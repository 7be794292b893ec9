/*
 * Maps NACK subcommands to readable text for NackException messages; any NACK missing from the
 * table, including ones the library does not declare, gets the generic unknown-error text.
 */
using System.Collections.Generic;

namespace RennoRo.Sdk.LanvaRen;

internal static class NackReason
{
	private const string UnknownError = "An unknown error occurred on the device";
	private const string UnsupportedFeature = "The device doesn't support this feature";

	/// <summary>
	/// Lookup uses the dictionary's key equality on NackSubcommand, so a NACK gets a specific text
	/// only if it equals one of the keys listed below.
	/// </summary>
	public static string GetReason(NackSubcommand nack) =>
			NackReasons.TryGetValue(nack, out string reason)
			? reason
			: UnknownError;

    /// <summary>
    /// UnknownCmd and UnknownSubCmd share one text, so a NACK of either reads "The device doesn't
    /// support this feature"; the texts are constants, so they exist before this initializer runs
    /// whatever the declaration order.
    /// </summary>
    private static readonly Dictionary<NackSubcommand, string> NackReasons
               = new()
               {
                    { NackSubcommand.BadState, "The current state of the device does not allow the request" },
                    { NackSubcommand.TransmitFailed, "The device could not handle the request due to an internal communication error" },
                    { NackSubcommand.IllegalAddr, "The specified GNP address is not known to the device" },
                    { NackSubcommand.UnknownCmd, UnsupportedFeature},
                    { NackSubcommand.UnknownSubCmd, UnsupportedFeature},
                    { NackSubcommand.FileNotFound, "The requested file does not exist on the device" },
                    { NackSubcommand.InternalError, "The device could not handle the request due to an internal error" },
                    { NackSubcommand.ReplyError, "An error occurred on the device while trying to send the reply" },
                    { NackSubcommand.IllegalParam, "The parameters provided in the request are invalid" },
                    { NackSubcommand.OutOfSequence, "The device could not handle the request as it was send out of sequence" },
                    { NackSubcommand.NoSpace, "No more space available to handle the request" },
                    { NackSubcommand.AccessDenied, "Access was denied by the device" },
                    { NackSubcommand.NoMoreData, "No more data available" },
               };
}
