/*
 * Binds GLib's strv builder and wraps builder pointers in owned and unowned SafeHandles. Strings
 * are added one at a time or from a vector, and End or UnrefToStrv return the result as a
 * Utf8StringArrayNullTerminatedOwnedHandle, which g_strfreev frees on dispose. Owned handles hold
 * a boxed copy of the builder and release it with BoxedFree, while unowned handles only borrow the
 * pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace GLib.Internal;

public class StrvBuilder
{
	[DllImport("GObject", EntryPoint = "g_strv_builder_get_type")]
	public static extern nuint GetGType();

	[DllImport("GLib", EntryPoint = "g_strv_builder_new")]
	public static extern StrvBuilderOwnedHandle New();

	[DllImport("GLib", EntryPoint = "g_strv_builder_add")]
	public static extern void Add(StrvBuilderHandle builder, NonNullableUtf8StringHandle value);

	[DllImport("GLib", EntryPoint = "g_strv_builder_addv")]
	public static extern void Addv(StrvBuilderHandle builder, Utf8StringArrayNullTerminatedOwnedHandle value);

	[DllImport("GLib", EntryPoint = "g_strv_builder_take")]
	public static extern void Take(StrvBuilderHandle builder, NonNullableUtf8StringHandle value);

	[DllImport("GLib", EntryPoint = "g_strv_builder_end")]
	public static extern Utf8StringArrayNullTerminatedOwnedHandle End(StrvBuilderHandle builder);

	[DllImport("GLib", EntryPoint = "g_strv_builder_ref")]
	public static extern StrvBuilderOwnedHandle Ref(StrvBuilderHandle builder);

	[DllImport("GLib", EntryPoint = "g_strv_builder_unref")]
	public static extern void Unref(StrvBuilderHandle builder);

	[DllImport("GLib", EntryPoint = "g_strv_builder_unref_to_strv")]
	public static extern Utf8StringArrayNullTerminatedOwnedHandle UnrefToStrv(StrvBuilderHandle builder);
}

public abstract class StrvBuilderHandle : SafeHandle, IEquatable<StrvBuilderHandle>
{
	public sealed override bool IsInvalid
		=> handle == nint.Zero;

	protected StrvBuilderHandle(bool ownsHandle): base(nint.Zero, ownsHandle)
	{
	}

	/// <summary>
	/// Both copies call BoxedCopy in the same way and differ only in whether the new handle
	/// releases what it received.
	/// </summary>
	public StrvBuilderOwnedHandle OwnedCopy()
		=> new(GObject.Internal.Functions.BoxedCopy(StrvBuilder.GetGType(), handle));

	/// <summary>
	/// A new reference (a boxed copy) for a native call that releases one.
	/// </summary>
	public StrvBuilderUnownedHandle UnownedCopy()
		=> new(GObject.Internal.Functions.BoxedCopy(StrvBuilder.GetGType(), handle));

	/// <summary>
	/// Two handles are equal when they wrap the same native pointer, whether they are owned or
	/// unowned; GetHashCode hashes that pointer, so equal handles share a hash.
	/// </summary>
	public bool Equals(StrvBuilderHandle? other)
		=> other is not null && (ReferenceEquals(this, other) || handle.Equals(other.handle));

	public override bool Equals(object? obj)
		=> obj is StrvBuilderHandle other && Equals(other);

	public override int GetHashCode()
		=> handle.GetHashCode();
}

public class StrvBuilderOwnedHandle : StrvBuilderHandle
{
	internal StrvBuilderOwnedHandle(): base(true)
	{
	}

	public StrvBuilderOwnedHandle(nint ptr): base(true)
	=> SetHandle(ptr);

	/// <summary>
	/// For a pointer borrowed from native code, this takes its own boxed copy, so disposing the
	/// result releases only that copy and leaves the lender's reference alone.
	/// </summary>
	public static StrvBuilderOwnedHandle FromUnowned(nint ptr)
		=> new(GObject.Internal.Functions.BoxedCopy(StrvBuilder.GetGType(), ptr));

	internal void SetMemoryPressure()
	{
	}

	protected override bool ReleaseHandle()
	{
		GObject.Internal.Functions.BoxedFree(StrvBuilder.GetGType(), handle);
		return true;
	}
}

public class StrvBuilderUnownedHandle : StrvBuilderHandle
{
	internal StrvBuilderUnownedHandle(): base(false)
	{
	}

	public StrvBuilderUnownedHandle(nint ptr): base(false)
	=> SetHandle(ptr);

	/// <summary>
	/// SafeHandle never reaches this, since the handle is constructed with ownsHandle false.
	/// </summary>
	protected override bool ReleaseHandle()
	=> throw new Exception("UnownedHandle must not be freed");
}
