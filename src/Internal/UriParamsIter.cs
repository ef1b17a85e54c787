/*
 * Binds GLib's iterator over the attribute and value pairs of a parameter string, whose state
 * lives in a struct the caller allocates. Create allocates that struct with GLib's allocator and
 * zeroes it. Init then fills it from the string, separators and flags, and Next is called
 * repeatedly to take out one pair at a time. The owned handle frees the memory with GLib's free.
 */
using System;
using System.Runtime.InteropServices;

namespace GLib.Internal;

public class UriParamsIter
{
	[DllImport("GLib", EntryPoint = "g_uri_params_iter_init")]
	public static extern void Init(UriParamsIterHandle iter, NonNullableUtf8StringHandle @params, nint length, NonNullableUtf8StringHandle separators, UriParamsFlags flags);

	/// <summary>
	/// Returns false at the end of the string and also when a pair fails to parse; error is set
	/// only in the second case.
	/// </summary>
	[DllImport("GLib", EntryPoint = "g_uri_params_iter_next")]
	public static extern bool Next(UriParamsIterHandle iter, out NullableUtf8StringOwnedHandle attribute, out NullableUtf8StringOwnedHandle value, out ErrorOwnedHandle error);
}

/// <summary>
/// GUriParamsIter's fields in order; GLib keeps its private state in them.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public unsafe struct UriParamsIterData
{
	public int Dummy0;
	public nint Dummy1;
	public nint Dummy2;
	public fixed byte Dummy3[256];
}

public abstract class UriParamsIterHandle : SafeHandle, IEquatable<UriParamsIterHandle>
{
	public sealed override bool IsInvalid
		=> handle == nint.Zero;

	protected UriParamsIterHandle(bool ownsHandle): base(nint.Zero, ownsHandle)
	{
	}

	public bool Equals(UriParamsIterHandle? other)
		=> other is not null && (ReferenceEquals(this, other) || handle.Equals(other.handle));

	public override bool Equals(object? obj)
		=> obj is UriParamsIterHandle other && Equals(other);

	public override int GetHashCode()
		=> handle.GetHashCode();
}

public class UriParamsIterOwnedHandle : UriParamsIterHandle
{
	internal UriParamsIterOwnedHandle(): base(true)
	{
	}

	public UriParamsIterOwnedHandle(nint ptr): base(true)
	=> SetHandle(ptr);

	public static UriParamsIterOwnedHandle Create()
	{
		// Marshal.SizeOf counts padding. In a 64-bit process that is 4 bytes of int, 4 of padding,
		// two 8-byte pointers and 256 bytes, 280 in all. StructureToPtr of the default value then
		// writes zeros over the block.
		var ptr = GLib.Functions.Malloc((nuint)Marshal.SizeOf<UriParamsIterData>());
		Marshal.StructureToPtr(default(UriParamsIterData), ptr, false);
		return new UriParamsIterOwnedHandle(ptr);
	}

	protected override bool ReleaseHandle()
	{
		GLib.Functions.Free(handle);
		return true;
	}
}

public class UriParamsIterUnownedHandle : UriParamsIterHandle
{
	internal UriParamsIterUnownedHandle(): base(false)
	{
	}

	public UriParamsIterUnownedHandle(nint ptr): base(false)
	=> SetHandle(ptr);

	protected override bool ReleaseHandle()
	=> throw new Exception("UnownedHandle must not be freed");
}
