using System.Runtime.InteropServices;

namespace GLib.Internal;

public class TestSuite
{
	[DllImport("GLib", EntryPoint = "g_test_suite_add")]
	public static extern void Add(TestSuiteHandle suite, TestCaseHandle testCase);

	[DllImport("GLib", EntryPoint = "g_test_suite_add_suite")]
	public static extern void AddSuite(TestSuiteHandle suite, TestSuiteHandle nestedsuite);

	[DllImport("GLib", EntryPoint = "g_test_suite_free")]
	public static extern void Free(TestSuiteHandle suite);
}

public abstract class TestSuiteHandle : SafeHandle
{
	public sealed override bool IsInvalid
		=> handle == nint.Zero;

	protected TestSuiteHandle(bool ownsHandle): base(nint.Zero, ownsHandle)
	{
	}
}

/// <summary>
/// Frees the suite, with its cases and nested suites, unless it was freed or nested in another
/// suite, which marks this handle invalid.
/// </summary>
public class TestSuiteOwnedHandle : TestSuiteHandle
{
	public TestSuiteOwnedHandle(nint ptr): base(true)
	=> SetHandle(ptr);

	[DllImport("GLib", EntryPoint = "g_test_suite_free")]
	private static extern void Free(nint pointer);

	protected override bool ReleaseHandle()
	{
		Free(handle);
		return true;
	}
}
