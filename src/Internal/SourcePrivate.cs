/*
 * Wraps a native pointer whose structure has no managed members, so the empty class carries no
 * data. The unowned handle never owns its pointer, so SafeHandle never calls its ReleaseHandle.
 * The owned handle cannot copy or free its pointer, and both methods throw NotSupportedException.
 */
using System;
using System.Runtime.InteropServices;

namespace GLib.Internal;

public class SourcePrivate
{

}

public abstract class SourcePrivateHandle : SafeHandle
{
	/// <summary>
	/// A zero pointer counts as invalid, and this is the state the parameterless constructors leave
	/// a handle in.
	/// </summary>
	public sealed override bool IsInvalid
		=> handle == nint.Zero;

	protected SourcePrivateHandle(bool ownsHandle): base(nint.Zero, ownsHandle)
	{
	}
}

public class SourcePrivateUnownedHandle : SourcePrivateHandle
{
	private static SourcePrivateUnownedHandle? nullHandle;
	/// <summary>
	/// Created on first use and then reused, so every caller gets the same zero-pointer handle.
	/// </summary>
	public static SourcePrivateUnownedHandle NullHandle => nullHandle ??=new SourcePrivateUnownedHandle();

	internal SourcePrivateUnownedHandle(): base(false)
	{
	}

	public SourcePrivateUnownedHandle(nint ptr): base(false)
	=> SetHandle(ptr);

	protected override bool ReleaseHandle()
	=> throw new Exception("UnownedHandle must not be freed");
}

public class SourcePrivateOwnedHandle : SourcePrivateHandle
{
	internal SourcePrivateOwnedHandle(): base(true)
	{
	}

	public SourcePrivateOwnedHandle(nint ptr): base(true)
	=> SetHandle(ptr);

	public static SourcePrivateOwnedHandle FromUnowned(nint ptr)
	{
		throw new NotSupportedException("Can't create a copy of this handle");
	}

	protected override bool ReleaseHandle()
	{
		throw new NotSupportedException("Can't free this handle");
	}
}
