/*
 * Native comparator, cdecl, that also receives the caller's user data pointer.
 */
using System.Runtime.InteropServices;

namespace GLib.Internal;

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate int CompareDataFunc(nint a, nint b, nint userData);
