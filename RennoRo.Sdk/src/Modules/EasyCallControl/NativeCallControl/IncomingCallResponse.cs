/*
 * Holds one accept-or-reject decision for an incoming call; Accepted is fixed at construction, and
 * Accept and Reject are shared instances.
 */
namespace RennoRo.Sdk.Modules.EasyCallControl.NativeCallControl
{
    internal class IncomingCallResponse
    {
        public static IncomingCallResponse Reject { get; } = new IncomingCallResponse(false);
        public static IncomingCallResponse Accept { get; } = new IncomingCallResponse(true);

        public IncomingCallResponse(bool accepted)
        {
            Accepted = accepted;
        }

        public bool Accepted { get; }
    }
}
