/*
 * Describes the native GThreadFunctions table as ThreadFunctionsData and provides an owned
 * SafeHandle that can allocate one with g_malloc and frees it with g_free.
 */
using System;
using System.Runtime.InteropServices;

namespace GLib.Internal;

/// <summary>
/// GThreadFunctions' function pointers in order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct ThreadFunctionsData
{
	public nint MutexNew;
	public nint MutexLock;
	public nint MutexTrylock;
	public nint MutexUnlock;
	public nint MutexFree;
	public nint CondNew;
	public nint CondSignal;
	public nint CondBroadcast;
	public nint CondWait;
	public nint CondTimedWait;
	public nint CondFree;
	public nint PrivateNew;
	public nint PrivateGet;
	public nint PrivateSet;
	public nint ThreadCreate;
	public nint ThreadYield;
	public nint ThreadJoin;
	public nint ThreadExit;
	public nint ThreadSetPriority;
	public nint ThreadSelf;
	public nint ThreadEqual;
}

public abstract class ThreadFunctionsHandle : SafeHandle
{
	public sealed override bool IsInvalid
		=> handle == nint.Zero;

	protected ThreadFunctionsHandle(bool ownsHandle): base(nint.Zero, ownsHandle)
	{
	}
}

public class ThreadFunctionsOwnedHandle : ThreadFunctionsHandle
{
	public ThreadFunctionsOwnedHandle(nint ptr): base(true)
	=> SetHandle(ptr);

	public static ThreadFunctionsOwnedHandle Create()
	{
		var ptr = GLib.Functions.Malloc((nuint)Marshal.SizeOf<ThreadFunctionsData>());
		// Every function pointer starts at zero, so the table holds no callbacks until callers
		// write them into the block.
		Marshal.StructureToPtr(default(ThreadFunctionsData), ptr, false);
		return new ThreadFunctionsOwnedHandle(ptr);
	}

	protected override bool ReleaseHandle()
	{
		// Only the table block is freed; the function pointers in it refer to code, not to memory
		// this handle owns.
		GLib.Functions.Free(handle);
		return true;
	}
}
