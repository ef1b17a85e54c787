/*
 * Manages native GLib Source structures through SafeHandle subclasses. The unowned handle borrows
 * a pointer; the owned handle frees through BoxedFree with the Source GType, and FromUnowned gets
 * its pointer from BoxedCopy. The managed handle allocates a zeroed SourceData block with Malloc
 * and releases it with Free. The array handles treat a block as consecutive SourceData records:
 * the unowned one turns each record into a Source, and the owned one packs the structs of given
 * Source objects into one MallocN block freed in a single call.
 */
using System;
using System.Runtime.InteropServices;

namespace GLib.Internal;

public class SourceUnownedHandle : SourceHandle
{
	private static SourceUnownedHandle? nullHandle;
	public static SourceUnownedHandle NullHandle => nullHandle ??=new SourceUnownedHandle();

	internal SourceUnownedHandle(): base(false)
	{
	}

	public SourceUnownedHandle(nint ptr): base(false)
	=> SetHandle(ptr);

	protected override bool ReleaseHandle()
	=> throw new Exception("UnownedHandle must not be freed");
}

public class SourceOwnedHandle : SourceHandle
{
	internal SourceOwnedHandle(): base(true)
	{
	}

	public SourceOwnedHandle(nint ptr): base(true)
	=> SetHandle(ptr);

	public static SourceOwnedHandle FromUnowned(nint ptr)
	{
		// The owned handle wraps what BoxedCopy returns rather than ptr, so its later BoxedFree
		// never releases the caller's pointer.
		return new SourceOwnedHandle(GObject.Internal.Functions.BoxedCopy(Source.GetGType(), ptr));
	}

	protected override bool ReleaseHandle()
	{
		// Uses the same GType as FromUnowned, so copy and free go through one boxed type.
		GObject.Internal.Functions.BoxedFree(Source.GetGType(), handle);
		return true;
	}
}

public class SourceManagedHandle : SourceOwnedHandle
{
	private SourceManagedHandle(nint handle): base(handle)
	{
	}

	public static unsafe SourceManagedHandle Create()
	{
		var ptr = GLib.Functions.Malloc((nuint)Marshal.SizeOf<SourceData>());
		// Writing default(SourceData) zeroes every field of the fresh Malloc block before it is
		// wrapped.
		Marshal.StructureToPtr(default(SourceData), ptr, false);
		return new SourceManagedHandle(ptr);
	}

	protected override bool ReleaseHandle()
	{
		// The block came from Malloc in Create, not from BoxedCopy, so it is returned with Free
		// instead of BoxedFree.
		GLib.Functions.Free(handle);
		return true;
	}
}

public abstract class SourceArrayHandle : SafeHandle
{
	public sealed override bool IsInvalid
		=> handle==nint.Zero;

	protected SourceArrayHandle(bool ownsHandle): base(nint.Zero, ownsHandle)
	{
	}
}


public class SourceArrayUnownedHandle : SourceArrayHandle
{
	private static SourceArrayUnownedHandle? nullHandle;
	public static SourceArrayUnownedHandle NullHandle => nullHandle ??= new SourceArrayUnownedHandle();

	private int length;

	internal SourceArrayUnownedHandle()
	: base(false)
	{
	}

	public SourceArrayUnownedHandle(nint ptr, int length)
	: base(false)
	{
		this.length = length;
		SetHandle(ptr);
	}

	public GLib.Source[] ToArray(int length)
	=>
		ToNullableArray(length)
			?? throw new InvalidOperationException("Handle is invalid");
	/// <summary>
	/// Element i is read at handle plus i times Marshal.SizeOf&lt;SourceData&gt;(); the length
	/// argument, not the stored field, sets the count.
	/// </summary>
	public unsafe GLib.Source[]? ToNullableArray(int length)
	{
		// An invalid handle yields null here, and ToArray turns that null into
		// InvalidOperationException.
		if (IsInvalid)
			return null;
		var result = new GLib.Source[length];
		var ptr = handle;
		for (int i=0;i<length; i++) {
			var sh = new GLib.Internal.SourceUnownedHandle(ptr);
			// Each Source wraps what OwnedCopy returns rather than the borrowed pointer into this
			// array.
			var oh = sh.OwnedCopy();
			result[i] = new GLib.Source(oh);
			ptr += Marshal.SizeOf<SourceData>();
		}
		return result;
	}

	protected override bool ReleaseHandle()
	=> throw new Exception("UnownedHandle must not be freed");
}

public class SourceArrayOwnedHandle : SourceArrayHandle
{
	private SourceArrayOwnedHandle(nint ptr)
	: base(true)
	{
		SetHandle(ptr);
	}

	public static unsafe SourceArrayOwnedHandle Create(GLib.Source[] data)
	{
		var size1 = Marshal.SizeOf<SourceData>();
		// One block of data.Length times the struct size; an empty input array asks MallocN for
		// zero elements.
		var ptr = (SourceData*)GLib.Functions.MallocN((nuint)data.Length, (nuint)size1);
		var ptr1 = ptr;
		for (int i = 0; i<data.Length; i++) {
			var size2 = (nuint)size1;
			var handle = data[i].Handle;
			var ptr2 = (SourceData*)handle.DangerousGetHandle();
			// Copies the struct bytes of each Source into the block, so the Source objects keep
			// their own memory.
			Buffer.MemoryCopy(ptr2, ptr1, size2, size2);
			ptr1++;
		}
		return new SourceArrayOwnedHandle((nint)ptr);
	}

	protected override bool ReleaseHandle()
	{
		// The whole packed block is freed at once; the elements were copied in and have no
		// separate allocations here.
		GLib.Functions.Free(handle);
		return true;
	}
}
