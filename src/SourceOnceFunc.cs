namespace GLib;

/// <summary>
/// Called once from a source; the user data stays with the native caller.
/// </summary>
public delegate void SourceOnceFunc();
