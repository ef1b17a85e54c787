namespace GLib;

/// <summary>
/// Returns the translation of str.
/// </summary>
public delegate string TranslateFunc(string str, nint data);
