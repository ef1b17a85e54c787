using System;
using System.Runtime.InteropServices;
using GLib.Internal;

namespace GLib;

/// <summary>
/// Record for one decoded test log message: counts and pointers to its strings and numbers.
/// </summary>
public sealed class TestLogMsg
{
    public TestLogMsgOwnedHandle Handle { get; }

    public TestLogMsg(TestLogMsgOwnedHandle handle)
    {
        Handle = handle;
    }

    public TestLogMsg() : this(TestLogMsgOwnedHandle.Create())
    {
    }

    public TestLogType LogType
    {
        get => Handle.GetLogType();
        set => Handle.SetLogType(value);
    }

    public uint NStrings
    {
        get => Handle.GetNStrings();
        set => Handle.SetNStrings(value);
    }

    /// <summary>
    /// The native field is a NULL-terminated array of strings: only the first is read, and the
    /// setter stores a new array holding value alone, which g_test_log_msg_free frees.
    /// </summary>
    public string Strings
    {
        get => Marshal.PtrToStringUTF8(Handle.GetStrings() == 0 ? 0 : Marshal.ReadIntPtr(Handle.GetStrings()));
        set => Handle.SetStrings(StringHelper.StringArrayToPtrUtf8(new[] { value }));
    }

    public uint NNums
    {
        get => Handle.GetNNums();
        set => Handle.SetNNums(value);
    }

    /// <summary>
    /// Raw pointer to NNums numbers; no bounds are checked here.
    /// </summary>
    public nint Nums
    {
        get => Handle.GetNums();
        set => Handle.SetNums(value);
    }

    public void Free()
    {
        Internal.TestLogMsg.Free(Handle);
        // GLib freed the record: the handle must not free it again.
        Handle.SetHandleAsInvalid();
    }

    public bool Equals(TestLogMsg other)
    {
        if (other == null)
        {
            return false;
        }

        if (ReferenceEquals(this, other))
        {
            return true;
        }

        return Handle.Equals(other.Handle);
    }

    public override bool Equals(object obj)
    {
        return this == obj || obj is TestLogMsg other && Equals(other);
    }

    public override int GetHashCode()
    {
        return Handle.GetHashCode();
    }
}
