using RennoRo.Sdk.Core;

namespace RennoRo.Sdk.Modules.EasyCallControl;

/// <summary>
/// Provides initial state configuration for a <see cref="MultiCallControl"/> instance that starts with calls. 
/// </summary>
public sealed class MultiInitialState
{
    /// <summary>
    /// Gets the number of calls that should be active when the <see cref="MultiCallControl"/> instance is initialized.
    /// </summary>
    public uint OngoingCalls { get; }

    /// <summary>
    /// Gets a value indicating whether the calls should start muted or unmuted. 
    /// </summary>
    public bool IsMuted { get; }

    /// <summary>
    /// Gets a value indicating if the calls should start on hold or not.
    /// </summary>
    public bool IsOnHold { get; }

    /// <summary>
    /// Initializes a new instance of the <see cref="MultiInitialState"/> class.
    /// </summary>
    /// <param name="ongoingCalls">The number of calls that are active when the created <see cref="MultiCallControl"/> instance is initialized.</param>
    /// <param name="isMuted">Determines if the calls are initialized as muted or unmuted. Can only be true if ongoingCalls is greater than zero.</param>
    /// <param name="isOnHold">Determines if the calls are initialized as on-hold or not on hold. Can only be true if ongoingCalls is greater than zero.</param>
    /// <exception cref="SdkUsageException">If <paramref name="isMuted"/> is true and <paramref name="ongoingCalls"/> is 0.</exception>
    /// <exception cref="SdkUsageException">If <paramref name="isOnHold"/> is true and <paramref name="ongoingCalls"/> is 0.</exception>
    public MultiInitialState(uint ongoingCalls = 0, bool isMuted = false, bool isOnHold = false)
    {
        // Any count is stored; SetInitialState later starts that many calls one by one.
        OngoingCalls = ongoingCalls;
        IsMuted      = isMuted;
        IsOnHold     = isOnHold;

        // The checks are separate so each message names its flag. isMuted is checked first, so (0,
        // true, true) reports isMuted.
        if (ongoingCalls == 0 && IsMuted)
        {
            throw new SdkUsageException($"Invalid parameter: {nameof(isMuted)} cannot be true if {nameof(ongoingCalls)} is zero.");
        }

        // The check uses the stored property, so it runs after assignment; a throwing constructor
        // still yields no instance.
        if (ongoingCalls == 0 && IsOnHold)
        {
            throw new SdkUsageException($"Invalid parameter: {nameof(isOnHold)} cannot be true if {nameof(ongoingCalls)} is zero.");
        }
    }
}
