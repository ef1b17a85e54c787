using System;
using System.Runtime.InteropServices;

namespace GLib.Internal;

public class Source
{
	[DllImport("GObject", EntryPoint = "g_source_get_type")]
	public static extern nuint GetGType();
}

/// <summary>
/// GSource's fields in order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct SourceData
{
	public nint CallbackData;
	public nint CallbackFuncs;
	public nint SourceFuncs;
	public uint RefCount;
	public nint Context;
	public int Priority;
	public uint Flags;
	public uint SourceId;
	public nint PollFds;
	public nint Prev;
	public nint Next;
	public nint Name;
	public nint Priv;
}

public abstract class SourceHandle : SafeHandle
{
	public sealed override bool IsInvalid
		=> handle == nint.Zero;

	protected SourceHandle(bool ownsHandle): base(nint.Zero, ownsHandle)
	{
	}

	/// <summary>
	/// A new reference (g_source_ref through the boxed type) in an owned handle.
	/// </summary>
	public SourceOwnedHandle OwnedCopy()
		=> new(GObject.Internal.Functions.BoxedCopy(Source.GetGType(), handle));
}
