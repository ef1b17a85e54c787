/*
 * Exercises the String wrapper over GLib's growable string, along with StringChunk and
 * StrvBuilder. EditingAGString runs every append, prepend, insert, overwrite and case change,
 * checking the text after each group. EndingAGString covers the ways of freeing a string,
 * including into a GBytes, and the va_list formatting calls, for which VaList builds a va_list by
 * hand. The chunk and builder tests check the stored strings and their release.
 */
using System;
using System.Runtime.InteropServices;
using Xunit;

namespace GLib.Tests;

public class StringTests
{
    /// <summary>
    /// Reads the contents of the GBytes that FreeToBytes returns.
    /// </summary>
    [DllImport("libglib-2.0.so.0")]
    static extern nint g_bytes_get_data(nint bytes, out nuint size);

    [Fact]
    public void EditingAGString()
    {
        using var s = String.New("b");
        Assert.Equal(s, s.Append("c"));
        s.AppendC((sbyte)'d');
        s.AppendLen("efgh", 2);
        s.AppendUnichar('é');
        s.AppendUriEscaped("a b", "", false);
        s.Prepend("a");
        s.PrependC((sbyte)'<');
        s.PrependLen("[]", 1);
        s.PrependUnichar('ü');
        // Trace: b, bc, bcd, bcdef (2 bytes of efgh), bcdefé, then a%20b for "a b". The prepends
        // add a, <, [ (1 byte of []) and ü. Len counts UTF-8 bytes, and ü and é take 2 each, so 15
        // characters give 17.
        Assert.Equal("ü[<abcdefé" + "a%20b", s.Str);
        Assert.Equal((nuint)17, s.Len);

        using var t = String.New("hello");
        t.Insert(0, ">");
        t.Insert(-1, "!");
        t.InsertC(1, (sbyte)'_');
        t.InsertLen(-1, "xyz", 1);
        t.InsertUnichar(0, '*');
        // Position -1 means the end: hello, >hello, >hello!, >_hello!, >_hello!x, *>_hello!x.
        Assert.Equal("*>_hello!x", t.Str);
        t.Overwrite(0, "#");
        t.OverwriteLen(1, "ABCD", 2);
        // Overwrite replaces in place without moving the rest: # goes over *, then AB over >_.
        Assert.Equal("#ABhello!x", t.Str);
        // Erase(0, 3) drops #AB and leaves hello!x, and Truncate(5) then keeps hello.
        t.Erase(0, 3);
        t.Truncate(5);
        Assert.Equal("hello", t.Str);
        t.SetSize(2);
        Assert.Equal((nuint)2, t.Len);
        t.Assign("aXbXc");
        // The limit of 1 replaces only the first X, and the return value is the number of
        // replacements made.
        Assert.Equal(1u, t.Replace("X", "-", 1));
        Assert.Equal("a-bXc", t.Str);
        t.Up();
        Assert.Equal("A-BXC", t.Str);
        t.Down();
        t.AsciiUp();
        Assert.Equal("A-BXC", t.Str);
        t.AsciiDown();
        Assert.Equal("a-bxc", t.Str);
        Assert.Equal(t, t.Append("d").Append("e").Prepend(">"));
        Assert.Equal(">a-bxcde", t.Str);
        Assert.Equal("a-bxc", t.Erase(0, 1).Truncate(5).Str);

        // é is 2 UTF-8 bytes, so a length of 2 takes the whole character.
        Assert.Equal((nuint)2, String.NewLen("é", 2).Len);
        Assert.Equal("", String.SizedNew(64).Str);
        Assert.Equal("taken", String.NewTake("taken").Str);
        using var managed = new String();
        Assert.Equal((nuint)0, managed.Len);
        managed.Str = "set";
        managed.Len = 3;
        Assert.Equal("set", managed.Str);

        using var copy = t.Copy();
        // The wrappers compare unequal, while Equal compares the text.
        Assert.NotEqual(t, copy);
        Assert.True(t.Equal(copy));
        Assert.Equal(t.Hash(), copy.Hash());
        copy.Append("!");
        Assert.False(t.Equal(copy));
        Assert.Equal("a-bxc", t.Str);
    }

    static nint VaList(nint args)
    {
        // A va_list whose arguments all lie in args, 8 bytes a slot: on x86_64 the register save
        // area counts as used up (gp_offset 48, fp_offset 304), on aarch64 gr_offs/vr_offs are 0.
        var va = Marshal.AllocHGlobal(32);
        // The 32 bytes are zeroed first, so any field not written below stays zero.
        Marshal.Copy(new byte[32], 0, va, 32);
        if (RuntimeInformation.ProcessArchitecture == Architecture.X64)
        {
            Marshal.WriteInt32(va, 0, 48);
            Marshal.WriteInt32(va, 4, 304);
            // On x86_64 the overflow area pointer sits at offset 8, after the two offsets. On
            // aarch64 the stack pointer field comes first.
            Marshal.WriteIntPtr(va, 8, args);
        }
        else
        {
            Assert.Equal(Architecture.Arm64, RuntimeInformation.ProcessArchitecture);
            Marshal.WriteIntPtr(va, 0, args);
        }
        return va;
    }

    [Fact]
    public void EndingAGString()
    {
        Assert.Equal("kept", String.New("kept").Free(false));
        Assert.Null(String.New("gone").Free(true));
        Assert.Equal("stolen", String.New("stolen").FreeAndSteal());
        var bytes = String.New("in bytes").FreeToBytes();
        var data = g_bytes_get_data(bytes.Handle.DangerousGetHandle(), out var size);
        Assert.Equal("in bytes", Marshal.PtrToStringUTF8(data, (int)size));

        var text = Marshal.StringToCoTaskMemUTF8("x");
        var args = Marshal.AllocHGlobal(16);
        // Slot 0 holds the int 42 for %d, and slot 1 holds the pointer to the text for %s.
        Marshal.WriteInt64(args, 0, 42);
        Marshal.WriteIntPtr(args, 8, text);
        var va = VaList(args);
        var s = String.New("old");
        s.Vprintf("%d-%s", va);
        Assert.Equal("42-x", s.Str);
        Marshal.FreeHGlobal(va);
        // A va_list is used up by the call that reads it, so a fresh one is built for the second
        // format.
        va = VaList(args);
        s.AppendVprintf("/%d-%s", va);
        Assert.Equal("42-x/42-x", s.Str);
        Marshal.FreeHGlobal(va);
        Marshal.FreeHGlobal(args);
        Marshal.FreeCoTaskMem(text);
        s.Dispose();
        GC.Collect();
        GC.WaitForPendingFinalizers();
    }

    [Fact]
    public void StringChunks()
    {
        var chunk = StringChunk.New(16);
        Assert.Equal("abc", chunk.Insert("abc"));
        Assert.Equal("abc", chunk.Insert("abc"));
        // InsertConst returns the same string for equal input, and InsertLen stores only the first
        // 3 bytes.
        Assert.Equal("same", chunk.InsertConst("same"));
        Assert.Equal("same", chunk.InsertConst("same"));
        Assert.Equal("pre", chunk.InsertLen("prefix", 3));
        chunk.Clear();
        Assert.Equal("again", chunk.Insert("again"));
        chunk.Free();
        Assert.True(chunk.Handle.IsInvalid || chunk.Handle.IsClosed);
        StringChunk.New(8);
        GC.Collect();
        GC.WaitForPendingFinalizers();
    }

    [Fact]
    public void StrvBuilders()
    {
        using var builder = StrvBuilder.New();
        builder.Add("a");
        builder.Addv(new[] { "b", "c" });
        builder.Take("d");
        Assert.Equal(new[] { "a", "b", "c", "d" }, builder.End());
        Assert.NotEqual(0u, (uint)StrvBuilder.GetGType().Value);

        var other = builder.Ref();
        Assert.Equal(builder, other);
        other.Add("e");
        other.Unref();
        other.Dispose();
        // End handed out the strings and left the builder empty. other is the same native builder,
        // so only e remains.
        Assert.Equal(new[] { "e" }, builder.UnrefToStrv());
        GC.Collect();
        GC.WaitForPendingFinalizers();
    }
}
