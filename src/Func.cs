namespace GLib;

/// <summary>
/// Called with each element (GFunc); the user data stays with the native caller.
/// </summary>
public delegate void Func(nint data);
