/*
 * Native cleanup callback, cdecl, called when the data pointer is released.
 */
using System.Runtime.InteropServices;

namespace GLib.Internal;

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate void DestroyNotify(nint data);
