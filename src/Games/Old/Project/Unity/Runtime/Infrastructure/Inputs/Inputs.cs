using System;

public static class Inputs
{
    /// <summary>
    /// Starts at 1 so that a cached version initialised to 0 always reads as stale.
    /// </summary>
    static int m_version = 1;

    /// <summary>
    /// Event raised when the input version changes
    /// </summary>
    public static event Action Changed;
    
    /// <summary>
    /// Returns the current version. We can cache the version and check for changes later.
    /// </summary>
    public static int  Version => m_version;

    /// <summary>
    /// Explicitly tell that the input system has changed
    /// </summary>
    public static void RaiseChanged()
    {
        // Increment before invoking so that handlers reading Version see the new value.
        m_version++;
        Changed?.Invoke();
    }
}
