using System.Runtime.InteropServices;

namespace GLib.Internal;

public class TestCase
{
	[DllImport("GLib", EntryPoint = "g_test_case_free")]
	public static extern void Free(TestCaseHandle testCase);
}

public abstract class TestCaseHandle : SafeHandle
{
	public sealed override bool IsInvalid
		=> handle == nint.Zero;

	protected TestCaseHandle(bool ownsHandle): base(nint.Zero, ownsHandle)
	{
	}
}

/// <summary>
/// Frees the case unless it was freed or handed to a suite, which marks this handle invalid.
/// </summary>
public class TestCaseOwnedHandle : TestCaseHandle
{
	public TestCaseOwnedHandle(nint ptr): base(true)
	=> SetHandle(ptr);

	[DllImport("GLib", EntryPoint = "g_test_case_free")]
	private static extern void Free(nint pointer);

	protected override bool ReleaseHandle()
	{
		Free(handle);
		return true;
	}
}
