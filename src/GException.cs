using System;
using System.Runtime.InteropServices;
using GLib.Internal;

namespace GLib;

/// <summary>
/// A GError turned into an exception: its message, domain and code are read, then the GError
/// is freed.
/// </summary>
public sealed class GException : Exception
{
	public Quark Domain { get; }
	public int Code { get; }

	public GException(ErrorOwnedHandle error)
		: this(Marshal.PtrToStructure<ErrorData>(error.DangerousGetHandle()))
	{
		error.Dispose();
	}

	private GException(ErrorData data)
		: base(Marshal.PtrToStringUTF8(data.Message))
	{
		Domain = data.Domain;
		Code = data.Code;
	}
}
