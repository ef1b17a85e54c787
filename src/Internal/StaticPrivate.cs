/*
 * Exposes the g_static_private functions and handles over a native StaticPrivateData block, which
 * holds one uint, so Marshal.SizeOf gives 4 bytes. Set passes a data pointer and an optional
 * DestroyNotify, and Get returns the stored pointer. Handles compare equal when they hold the same
 * address. Copies are made with Memdup2 over those 4 bytes, and an owned handle frees its block
 * with Free. The array handles treat a block as consecutive 4-byte records: reading 3 visits
 * handle, handle+4 and handle+8, and packing 3 asks MallocN for 3 times 4, which is 12 bytes.
 */
using System;
using System.Runtime.InteropServices;

namespace GLib.Internal;

public class StaticPrivate
{
	[DllImport("GLib", EntryPoint = "g_static_private_free")]
	public extern static void Free(StaticPrivateHandle privateKey);

	[DllImport("GLib", EntryPoint = "g_static_private_get")]
	public extern static nint Get(StaticPrivateHandle privateKey);

	[DllImport("GLib", EntryPoint = "g_static_private_init")]
	public extern static void Init(StaticPrivateHandle privateKey);

	[DllImport("GLib", EntryPoint = "g_static_private_set")]
	public extern static void Set(StaticPrivateHandle privateKey, nint data, DestroyNotify? notify);
}

public abstract class StaticPrivateHandle : SafeHandle
{
	public sealed override bool IsInvalid
		=> handle == nint.Zero;

	protected StaticPrivateHandle(bool ownsHandle): base(nint.Zero, ownsHandle)
	{
	}
    /// <summary>
    /// Compares addresses only, so two keys holding the same index at different addresses are
    /// unequal.
    /// </summary>
    public bool Equals(StaticPrivateHandle? other)
    {
        if (other == null) return false;
        if (object.ReferenceEquals(this, other)) return true;
        return this.handle.Equals(other.handle);
    }

    public override bool Equals(object? obj)
    {
        if (object.ReferenceEquals(this, obj)) return true;
        if (obj is not StaticPrivateHandle other) return false;
        return Equals(other);
    }

    public override int GetHashCode()
    => this.handle.GetHashCode();
}



public class StaticPrivateUnownedHandle : StaticPrivateHandle
{
	private static StaticPrivateUnownedHandle? nullHandle;
	public static StaticPrivateUnownedHandle NullHandle => nullHandle ??=new StaticPrivateUnownedHandle();

	internal StaticPrivateUnownedHandle(): base(false)
	{
	}

	public StaticPrivateUnownedHandle(nint ptr): base(false)
	=> SetHandle(ptr);

	public StaticPrivateOwnedHandle Copy()
	{
		var size = Marshal.SizeOf<StaticPrivateData>();
		// Duplicates the 4-byte record into a block that the new owned handle frees on release.
		return new StaticPrivateOwnedHandle(GLib.Functions.Memdup2(this.handle, (nuint)size));
	}

	protected override bool ReleaseHandle()
	=> throw new Exception("UnownedHandle must not be freed");
}

public class StaticPrivateOwnedHandle : StaticPrivateHandle
{
	internal StaticPrivateOwnedHandle(): base(true)
	{
	}

	public StaticPrivateOwnedHandle(nint ptr): base(true)
	=> SetHandle(ptr);

	public static unsafe StaticPrivateOwnedHandle Create()
	{
		var ptr = GLib.Functions.Malloc((nuint)Marshal.SizeOf<StaticPrivateData>());
		// The new record starts with Index zero; nothing here calls Init.
		Marshal.StructureToPtr(default(StaticPrivateData), ptr, false);
		return new StaticPrivateOwnedHandle(ptr);
	}

	/// <summary>
	/// Overwrites 4 bytes at ptr with this record.
	/// </summary>
	public void CopyTo(nint ptr)
	{
		var data = Marshal.PtrToStructure<StaticPrivateData>(this.handle);
		Marshal.StructureToPtr(data, ptr, false);
	}

	public StaticPrivateUnownedHandle UnownedCopy()
	{
		var size = Marshal.SizeOf<StaticPrivateData>();
		// The duplicate is wrapped as unowned, so the returned handle never frees it.
		return new StaticPrivateUnownedHandle(GLib.Functions.Memdup2(this.handle, (nuint)size));
	}

	protected override bool ReleaseHandle()
	{
		GLib.Functions.Free(this.handle);
		return true;
	}
}


public abstract class StaticPrivateArrayHandle : SafeHandle
{
	public sealed override bool IsInvalid
		=> handle==nint.Zero;

	protected StaticPrivateArrayHandle(bool ownsHandle): base(nint.Zero, ownsHandle)
	{
	}
}


public class StaticPrivateArrayUnownedHandle : StaticPrivateArrayHandle
{
	private static StaticPrivateArrayUnownedHandle? nullHandle;
	public static StaticPrivateArrayUnownedHandle NullHandle => nullHandle ??= new StaticPrivateArrayUnownedHandle();

	private int length;

	internal StaticPrivateArrayUnownedHandle()
	: base(false)
	{
	}

	public StaticPrivateArrayUnownedHandle(nint ptr, int length)
	: base(false)
	{
		this.length = length;
		SetHandle(ptr);
	}

	public GLib.StaticPrivate[] ToArray(int length)
	=>
		ToNullableArray(length)
			?? throw new InvalidOperationException("Handle is invalid");
	/// <summary>
	/// Each step moves ptr by the struct size, 4 bytes, and Copy gives every StaticPrivate its own
	/// block.
	/// </summary>
	public unsafe GLib.StaticPrivate[]? ToNullableArray(int length)
	{
		// A zero pointer returns null, which ToArray turns into InvalidOperationException.
		if (IsInvalid)
			return null;
		var result = new GLib.StaticPrivate[length];
		var ptr = handle;
		for (int i=0;i<length; i++) {
			var sh = new GLib.Internal.StaticPrivateUnownedHandle(ptr);
			var oh = sh.Copy();
			result[i] = new GLib.StaticPrivate(oh);
			ptr += Marshal.SizeOf<StaticPrivateData>();
		}
		return result;
	}

	protected override bool ReleaseHandle()
	=> throw new Exception("UnownedHandle must not be freed");
}

public class StaticPrivateArrayOwnedHandle : StaticPrivateArrayHandle
{
	private StaticPrivateArrayOwnedHandle(nint ptr)
	: base(true)
	{
		SetHandle(ptr);
	}

	public static unsafe StaticPrivateArrayOwnedHandle Create(GLib.StaticPrivate[] data)
	{
		var size1 = Marshal.SizeOf<StaticPrivateData>();
		// One allocation of data.Length records; each 4-byte record is copied in below.
		var ptr = (StaticPrivateData*)GLib.Functions.MallocN((nuint)data.Length, (nuint)size1);
		var ptr1 = ptr;
		for (int i = 0; i<data.Length; i++) {
			var size2 = (nuint)size1;
			var handle = data[i].Handle;
			var ptr2 = (StaticPrivateData*)handle.DangerousGetHandle();
			// Copies only the index of each key; the source handles keep their own memory.
			Buffer.MemoryCopy(ptr2, ptr1, size2, size2);
			ptr1++;
		}
		return new StaticPrivateArrayOwnedHandle((nint)ptr);
	}

	protected override bool ReleaseHandle()
	{
		// Frees the whole packed block in one call.
		GLib.Functions.Free(this.handle);
		return true;
	}
}

/// <summary>
/// GStaticPrivate: the index of its slot.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct StaticPrivateData
{
	/// <summary>
	/// The only field, so the 4-byte stride in the array handles comes from this uint alone.
	/// </summary>
	public uint Index;
}
