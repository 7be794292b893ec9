using RennoRo.Sdk.Core;

namespace RennoRo.Sdk.Modules.EasyCallControl;

/// <summary>
/// Provides initial state configuration for a <see cref="SingleCallControl"/> instance that starts with a call.
/// </summary>
public sealed class SingleInitialState
{
    /// <summary>
    /// Gets a value indicating if a call should be active when the <see cref="SingleCallControl"/> instance is initialized.
    /// </summary>
    public bool CallActive { get; }

    /// <summary>
    /// Gets a value indicating whether the call should start muted or unmuted. 
    /// </summary>
    public bool IsMuted { get; }

    /// <summary>
    /// Initializes a new instance of the <see cref="SingleInitialState"/> class.
    /// </summary>
    /// <param name="callActive">If true, the instance will be initialized as if an ongoing call exists.</param>
    /// <param name="isMuted">Determines if the instance is initialized as muted or unmuted. Can only be true if CallActive is true.</param>
    /// <exception cref="SdkUsageException">If <paramref name="isMuted"/> is true and <paramref name="callActive"/> is false.</exception>
    public SingleInitialState(bool callActive = false, bool isMuted = false)
    {
        CallActive = callActive;
        IsMuted    = isMuted;

        // Only a muted state without a call is rejected: (false, true) throws, and the other three
        // combinations pass.
        if (!CallActive && IsMuted)
        {
            throw new SdkUsageException($"Invalid parameter: {nameof(isMuted)} cannot be true if {nameof(callActive)} is false.");
        }
    }
}
