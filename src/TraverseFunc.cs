namespace GLib;

/// <summary>
/// Called with each key and value of a tree walk; returning true stops the walk.
/// </summary>
public delegate bool TraverseFunc(nint key, nint value, nint data);
