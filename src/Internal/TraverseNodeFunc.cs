/*
 * Native-callable callback given a node pointer and user data.
 */
using System.Runtime.InteropServices;

namespace GLib.Internal;

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate bool TraverseNodeFunc(nint node, nint data);
