using System.Runtime.InteropServices;

namespace GLib.Internal;

/// <summary>
/// Negative, zero or positive as a sorts before, with or after b.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate int CompareFunc(nint a, nint b);
