using System;
using System.Runtime.InteropServices;

namespace GLib.Internal;

public class Error
{
	[DllImport("GLib", EntryPoint = "g_error_free")]
	public static extern void Free(nint error);
}

/// <summary>
/// GError's fields in order: domain, code, message.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct ErrorData
{
	public uint Domain;
	public int Code;
	public nint Message;
}

public abstract class ErrorHandle : SafeHandle
{
	public sealed override bool IsInvalid
		=> handle == nint.Zero;

	protected ErrorHandle(bool ownsHandle): base(nint.Zero, ownsHandle)
	{
	}
}

/// <summary>
/// Receives the GError a native call sets; zero when the call succeeded.
/// </summary>
public class ErrorOwnedHandle : ErrorHandle
{
	internal ErrorOwnedHandle(): base(true)
	{
	}

	public ErrorOwnedHandle(nint ptr): base(true)
	=> SetHandle(ptr);

	protected override bool ReleaseHandle()
	{
		Error.Free(handle);
		return true;
	}
}
