/*
 * Gives read and write access to a native GTestConfig record through a SafeHandle. Each getter
 * marshals the whole record into TestConfigData and tests one int field for nonzero. Each setter
 * reads the record, replaces one field and writes all six back. The owned handle can allocate a
 * zeroed record itself and frees it with g_free.
 */
using System;
using System.Runtime.InteropServices;

namespace GLib.Internal;

/// <summary>
/// GTestConfig's six gboolean fields in order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct TestConfigData
{
	public int TestInitialized;
	public int TestQuick;
	public int TestPerf;
	public int TestVerbose;
	public int TestQuiet;
	public int TestUndefined;
}

public abstract class TestConfigHandle : SafeHandle
{
	public sealed override bool IsInvalid
		=> handle == nint.Zero;

	protected TestConfigHandle(bool ownsHandle): base(nint.Zero, ownsHandle)
	{
	}

	// Getters and setters for the fields of the record.
	public bool GetTestInitialized() => Read().TestInitialized != 0;

	/// <summary>
	/// Write does not check the handle, so the setters rely on Read throwing first for a closed or
	/// invalid one. For example, SetTestQuick(true) on a zeroed record writes back 0,1,0,0,0,0.
	/// </summary>
	public void SetTestInitialized(bool value) => Write(Read() with { TestInitialized = value ? 1 : 0 });

	public bool GetTestQuick() => Read().TestQuick != 0;

	public void SetTestQuick(bool value) => Write(Read() with { TestQuick = value ? 1 : 0 });

	public bool GetTestPerf() => Read().TestPerf != 0;

	public void SetTestPerf(bool value) => Write(Read() with { TestPerf = value ? 1 : 0 });

	public bool GetTestVerbose() => Read().TestVerbose != 0;

	public void SetTestVerbose(bool value) => Write(Read() with { TestVerbose = value ? 1 : 0 });

	public bool GetTestQuiet() => Read().TestQuiet != 0;

	public void SetTestQuiet(bool value) => Write(Read() with { TestQuiet = value ? 1 : 0 });

	public bool GetTestUndefined() => Read().TestUndefined != 0;

	public void SetTestUndefined(bool value) => Write(Read() with { TestUndefined = value ? 1 : 0 });

	private TestConfigData Read()
	{
		if (IsClosed || IsInvalid)
			throw new InvalidOperationException("Handle is closed or invalid");
		return Marshal.PtrToStructure<TestConfigData>(handle);
	}

	private void Write(TestConfigData data)
		=> Marshal.StructureToPtr(data, handle, false);
}

public class TestConfigOwnedHandle : TestConfigHandle
{
	public TestConfigOwnedHandle(nint ptr): base(true)
	=> SetHandle(ptr);

	public static TestConfigOwnedHandle Create()
	{
		var ptr = GLib.Functions.Malloc((nuint)Marshal.SizeOf<TestConfigData>());
		// fDeleteOld is false because the fresh block holds no earlier structure to release; the
		// record starts with all six flags false.
		Marshal.StructureToPtr(default(TestConfigData), ptr, false);
		return new TestConfigOwnedHandle(ptr);
	}

	protected override bool ReleaseHandle()
	{
		GLib.Functions.Free(handle);
		return true;
	}
}
