/*
 * Wraps a native buffer whose structure has no managed members. The unowned handle borrows its
 * pointer and is never released by SafeHandle. The owned handle can neither copy nor free its
 * pointer, and both methods throw NotSupportedException.
 */
using System;
using System.Runtime.InteropServices;

namespace GLib.Internal;

public class StatBuf
{

}

public abstract class StatBufHandle : SafeHandle
{
	public sealed override bool IsInvalid
		=> handle == nint.Zero;

	/// <summary>
	/// Handles start with a zero pointer, which IsInvalid reports as invalid until SetHandle stores
	/// a real one.
	/// </summary>
	protected StatBufHandle(bool ownsHandle): base(nint.Zero, ownsHandle)
	{
	}
}

public class StatBufUnownedHandle : StatBufHandle
{
	private static StatBufUnownedHandle? nullHandle;
	/// <summary>
	/// Created on first use and reused afterwards, so every caller gets the same zero-pointer
	/// handle.
	/// </summary>
	public static StatBufUnownedHandle NullHandle => nullHandle ??=new StatBufUnownedHandle();

	internal StatBufUnownedHandle(): base(false)
	{
	}

	public StatBufUnownedHandle(nint ptr): base(false)
	=> SetHandle(ptr);

	protected override bool ReleaseHandle()
	=> throw new Exception("UnownedHandle must not be freed");
}

public class StatBufOwnedHandle : StatBufHandle
{
	internal StatBufOwnedHandle(): base(true)
	{
	}

	public StatBufOwnedHandle(nint ptr): base(true)
	=> SetHandle(ptr);

	public static StatBufOwnedHandle FromUnowned(nint ptr)
	{
		throw new NotSupportedException("Can't create a copy of this handle");
	}

	protected override bool ReleaseHandle()
	{
		throw new NotSupportedException("Can't free this handle");
	}
}
