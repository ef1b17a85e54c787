/*
 * Binds g_test_log_msg_free and exposes a native GTestLogMsg record through SafeHandles. Every
 * getter marshals the whole record into TestLogMsgData and returns one field. Every setter reads
 * the record, replaces that field and writes the record back, after Read has checked that the
 * handle is open and valid. Unowned handles borrow a record and can copy it into an owned block,
 * which is freed with g_free.
 */
using System;
using System.Runtime.InteropServices;

namespace GLib.Internal;

public class TestLogMsg
{
	[DllImport("GLib", EntryPoint = "g_test_log_msg_free")]
	public static extern void Free(TestLogMsgHandle tmsg);
}

/// <summary>
/// GTestLogMsg's fields in order; strings is a NULL-terminated gchar**, nums a long double*.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct TestLogMsgData
{
	public TestLogType LogType;
	public uint NStrings;
	public nint Strings;
	public uint NNums;
	public nint Nums;
}

public abstract class TestLogMsgHandle : SafeHandle
{
	public sealed override bool IsInvalid
		=> handle == nint.Zero;

	protected TestLogMsgHandle(bool ownsHandle): base(nint.Zero, ownsHandle)
	{
	}

	// Getters and setters for the fields of the record.
	public TestLogType GetLogType() => Read().LogType;

	public void SetLogType(TestLogType value) => Write(Read() with { LogType = value });

	public uint GetNStrings() => Read().NStrings;

	public void SetNStrings(uint value) => Write(Read() with { NStrings = value });

	public nint GetStrings() => Read().Strings;

	/// <summary>
	/// Setting Strings or Nums does not touch NStrings or NNums; the counts are separate fields
	/// that callers set themselves.
	/// </summary>
	public void SetStrings(nint value) => Write(Read() with { Strings = value });

	public uint GetNNums() => Read().NNums;

	public void SetNNums(uint value) => Write(Read() with { NNums = value });

	public nint GetNums() => Read().Nums;

	public void SetNums(nint value) => Write(Read() with { Nums = value });

	private TestLogMsgData Read()
	{
		if (IsClosed || IsInvalid)
			throw new InvalidOperationException("Handle is closed or invalid");
		return Marshal.PtrToStructure<TestLogMsgData>(handle);
	}

	private void Write(TestLogMsgData data)
		=> Marshal.StructureToPtr(data, handle, false);
}

public class TestLogMsgUnownedHandle : TestLogMsgHandle
{
	internal TestLogMsgUnownedHandle(): base(false)
	{
	}

	public TestLogMsgUnownedHandle(nint ptr): base(false)
	=> SetHandle(ptr);

	/// <summary>
	/// Duplicates the record into a block that the returned owned handle frees; for a zero
	/// pointer the copy is zero too.
	/// </summary>
	public TestLogMsgOwnedHandle Copy()
		=> new(GLib.Functions.Memdup2(handle, (nuint)Marshal.SizeOf<TestLogMsgData>()));

	protected override bool ReleaseHandle()
	=> throw new Exception("UnownedHandle must not be freed");
}

public class TestLogMsgOwnedHandle : TestLogMsgHandle
{
	public TestLogMsgOwnedHandle(nint ptr): base(true)
	=> SetHandle(ptr);

	public static TestLogMsgOwnedHandle Create()
	{
		var ptr = GLib.Functions.Malloc((nuint)Marshal.SizeOf<TestLogMsgData>());
		// A fresh record has zero counts and zero pointers, so Strings and Nums point to no array.
		Marshal.StructureToPtr(default(TestLogMsgData), ptr, false);
		return new TestLogMsgOwnedHandle(ptr);
	}

	protected override bool ReleaseHandle()
	{
		// Frees only the record block; the arrays that Strings and Nums point to are not released
		// here.
		GLib.Functions.Free(handle);
		return true;
	}
}
