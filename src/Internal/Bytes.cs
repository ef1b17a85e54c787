/*
 * Native side of GBytes: an owned handle drops its reference through g_boxed_free, using the
 * GBytes GType that GetGType fetches from the GObject library.
 */
using System.Runtime.InteropServices;

namespace GLib.Internal;

public class Bytes
{
	[DllImport("GObject", EntryPoint = "g_bytes_get_type")]
	public static extern nuint GetGType();
}

public abstract class BytesHandle : SafeHandle
{
	public sealed override bool IsInvalid
		=> handle == nint.Zero;

	protected BytesHandle(bool ownsHandle): base(nint.Zero, ownsHandle)
	{
	}
}

public class BytesOwnedHandle : BytesHandle
{
	internal BytesOwnedHandle(): base(true)
	{
	}

	public BytesOwnedHandle(nint ptr): base(true)
	=> SetHandle(ptr);

	protected override bool ReleaseHandle()
	{
		// A zero pointer never gets here, because IsInvalid makes SafeHandle skip the release.
		GObject.Internal.Functions.BoxedFree(Bytes.GetGType(), handle);
		return true;
	}
}
