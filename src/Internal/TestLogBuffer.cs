/*
 * Binds GLib's test log buffer functions and describes the buffer record as TestLogBufferData.
 * Unowned handles borrow a native buffer, and Copy turns one into an owned block. Owned handles
 * free their block with g_free, and Create allocates a zeroed record of the same layout.
 */
using System;
using System.Runtime.InteropServices;

namespace GLib.Internal;

public class TestLogBuffer
{
	[DllImport("GLib", EntryPoint = "g_test_log_buffer_new")]
	public static extern TestLogBufferUnownedHandle New();

	[DllImport("GLib", EntryPoint = "g_test_log_buffer_free")]
	public static extern void Free(TestLogBufferHandle tbuffer);

	[DllImport("GLib", EntryPoint = "g_test_log_buffer_pop")]
	public static extern TestLogMsgUnownedHandle Pop(TestLogBufferHandle tbuffer);

	/// <summary>
	/// bytes is passed by reference, so the caller hands over the first byte of a buffer that holds
	/// at least nBytes bytes.
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_test_log_buffer_push")]
	public static extern void Push(TestLogBufferHandle tbuffer, uint nBytes, ref byte bytes);
}

/// <summary>
/// GTestLogBuffer's fields in order: data (a GString), msgs (a GSList).
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct TestLogBufferData
{
	public nint Data;
	public nint Msgs;
}

public abstract class TestLogBufferHandle : SafeHandle
{
	public sealed override bool IsInvalid
		=> handle == nint.Zero;

	protected TestLogBufferHandle(bool ownsHandle): base(nint.Zero, ownsHandle)
	{
	}
}

public class TestLogBufferUnownedHandle : TestLogBufferHandle
{
	internal TestLogBufferUnownedHandle(): base(false)
	{
	}

	public TestLogBufferUnownedHandle(nint ptr): base(false)
	=> SetHandle(ptr);

	/// <summary>
	/// Duplicates the record into a block that the returned owned handle frees.
	/// </summary>
	public TestLogBufferOwnedHandle Copy()
		=> new(GLib.Functions.Memdup2(handle, (nuint)Marshal.SizeOf<TestLogBufferData>()));

	protected override bool ReleaseHandle()
	=> throw new Exception("UnownedHandle must not be freed");
}

public class TestLogBufferOwnedHandle : TestLogBufferHandle
{
	public TestLogBufferOwnedHandle(nint ptr): base(true)
	=> SetHandle(ptr);

	public static TestLogBufferOwnedHandle Create()
	{
		var ptr = GLib.Functions.Malloc((nuint)Marshal.SizeOf<TestLogBufferData>());
		// Both pointer fields start at zero.
		Marshal.StructureToPtr(default(TestLogBufferData), ptr, false);
		return new TestLogBufferOwnedHandle(ptr);
	}

	protected override bool ReleaseHandle()
	{
		// Frees only the record; the GString and the list that Data and Msgs point to are not
		// released here.
		GLib.Functions.Free(handle);
		return true;
	}
}
