using GLib.Internal;

namespace GLib;

/// <summary>
/// Wrapper over a native static mutex record, as the record arrays hand it out.
/// </summary>
public sealed class StaticMutex
{
    public StaticMutexOwnedHandle Handle { get; }

    public StaticMutex(StaticMutexOwnedHandle handle)
    {
        Handle = handle;
    }
}
