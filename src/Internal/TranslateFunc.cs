using System.Runtime.InteropServices;

namespace GLib.Internal;

/// <summary>
/// Returns a UTF-8 pointer to the translation of str.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate nint TranslateFunc(NonNullableUtf8StringHandle str, nint data);
