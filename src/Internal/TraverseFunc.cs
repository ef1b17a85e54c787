/*
 * Native-callable callback given a key, a value and user data.
 */
using System.Runtime.InteropServices;

namespace GLib.Internal;

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate bool TraverseFunc(nint key, nint value, nint data);
