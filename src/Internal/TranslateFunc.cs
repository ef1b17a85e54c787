using System.Runtime.InteropServices;

namespace GLib.Internal;

/// <summary>
/// Takes str as a UTF-8 pointer, as native code can call it, and returns a UTF-8 pointer to its
/// translation.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate nint TranslateFunc(nint str, nint data);
