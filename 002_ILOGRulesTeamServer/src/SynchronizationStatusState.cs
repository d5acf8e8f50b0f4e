/*
 * Four synchronization states; Uninitialized, being 0, is the enum's default value.
 */
using System.ComponentModel;

namespace ILOG.Rules.TeamServer
{
    /// <summary>
    /// Hides the enum from IntelliSense.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum SynchronizationStatusState
    {
        Uninitialized = 0,
        Created = 1,
        Modified = 2,
        Synchronized = 3
    }
}
