/*
 * Native cdecl callback given each element plus the caller's user data.
 */
using System.Runtime.InteropServices;

namespace GLib.Internal;

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate void Func(nint data, nint userData);
