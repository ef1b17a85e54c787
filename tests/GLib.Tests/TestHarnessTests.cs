/*
 * Exercises TestLogBuffer, TestLogMsg, TestSuite and TestCase against GLib's test harness. Message
 * encodes log messages in GLib's binary format. DecodeAndFree feeds them to a buffer in two uneven
 * pieces and checks what Pop decodes, using LongDouble to read the native long double numbers.
 * AddAndFree builds suites and cases through directly imported constructors. Both helpers are
 * non-inlined, so their wrappers are unreachable when the tests collect garbage and wait for
 * finalizers.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using Xunit;

namespace GLib.Tests;

public class TestHarnessTests
{
    delegate void TestFunc(nint fixture, nint data);

    [DllImport("libglib-2.0.so.0")]
    static extern nint g_test_create_suite(string suiteName);

    [DllImport("libglib-2.0.so.0")]
    static extern nint g_test_create_case(string testName, nuint dataSize, nint testData, nint dataSetup, TestFunc dataTest, nint dataTeardown);

    /// <summary>
    /// Cases here are only built and freed, never run, so their test function throws if it is ever
    /// called.
    /// </summary>
    static readonly TestFunc Never = (_, _) => throw new InvalidOperationException();

    // One message of GLib's binary test log: length, type, counts, a reserved zero, then each
    // string as length and bytes and each number as a big-endian double.
    static byte[] Message(TestLogType type, string[] strings, double[] nums)
    {
        var body = new List<byte>();
        // BitConverter writes in host order, and reversing gives the big-endian order the log uses
        // on these little-endian targets.
        void Int(uint value) => body.AddRange(BitConverter.GetBytes(BinaryPrimitives.ReverseEndianness(value)));
        Int((uint)type);
        Int((uint)strings.Length);
        Int((uint)nums.Length);
        Int(0);
        foreach (var s in strings)
        {
            Int((uint)Encoding.UTF8.GetByteCount(s));
            body.AddRange(Encoding.UTF8.GetBytes(s));
        }
        foreach (var n in nums)
            body.AddRange(BitConverter.GetBytes(BinaryPrimitives.ReverseEndianness(BitConverter.DoubleToInt64Bits(n))));
        // The leading length counts itself. A StartCase with "/suite/case" has a 16-byte header
        // plus 4 + 11 bytes of string, which is 31, so the message is 35 bytes in all.
        return BitConverter.GetBytes(BinaryPrimitives.ReverseEndianness((uint)body.Count + 4)).Concat(body).ToArray();
    }

    // GTestLogMsg.nums holds long doubles, 16 bytes each: x87 extended on x86_64, IEEE quad on aarch64.
    static double LongDouble(nint nums, int index)
    {
        var lo = (ulong)Marshal.ReadInt64(nums, 16 * index);
        var hi = (ulong)Marshal.ReadInt64(nums, 16 * index + 8);
        if (RuntimeInformation.ProcessArchitecture == Architecture.X64)
            return lo == 0 ? 0 : Math.ScaleB(lo, (int)(hi & 0x7fff) - 16383 - 63);
        var exponent = (int)((hi >> 48) & 0x7fff);
        // In quad form the exponent is bits 48 to 62 of hi, and the top 48 fraction bits are hi's
        // low 48 bits. For 2.5 the exponent is 16384 and the fraction 0.25, giving 1.25 · 2.
        return exponent == 0 ? 0 : Math.ScaleB(1 + Math.ScaleB(hi & 0xffffffffffff, -48), exponent - 16383);
    }

    [Fact]
    public void DecodingATestLog()
    {
        DecodeAndFree();
        GC.Collect();
        GC.WaitForPendingFinalizers();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    static void DecodeAndFree()
    {
        var buffer = TestLogBuffer.New();
        var bytes = Message(TestLogType.StartCase, new[] { "/suite/case" }, new double[0])
            .Concat(Message(TestLogType.StopCase, new[] { "done", "x" }, new[] { 0, 1, 2.5 })).ToArray();
        // The first message is 35 bytes, so the split at 30 falls inside it, and Push has to hold
        // the partial message until the rest arrives.
        var first = bytes[..30];
        var rest = bytes[30..];
        buffer.Push((uint)first.Length, ref first[0]);
        buffer.Push((uint)rest.Length, ref rest[0]);

        var start = buffer.Pop();
        Assert.Equal(TestLogType.StartCase, start.LogType);
        Assert.Equal(1u, start.NStrings);
        // Strings reads the first string of a message, so stop also holds x but reads as done.
        Assert.Equal("/suite/case", start.Strings);
        Assert.Equal(0u, start.NNums);
        var stop = buffer.Pop();
        Assert.Equal(TestLogType.StopCase, stop.LogType);
        Assert.Equal(2u, stop.NStrings);
        Assert.Equal("done", stop.Strings);
        Assert.Equal(3u, stop.NNums);
        Assert.Equal(new[] { 0, 1, 2.5 }, Enumerable.Range(0, 3).Select(i => LongDouble(stop.Nums, i)));
        // Once both messages are out, Pop gives a message whose handle is invalid.
        Assert.True(buffer.Pop().Handle.IsInvalid);

        var made = new TestLogMsg { LogType = TestLogType.Message, Strings = "made here", NStrings = 1 };
        Assert.Equal("made here", made.Strings);

        start.Free();
        stop.Free();
        made.Free();
        buffer.Free();
        foreach (var handle in new SafeHandle[] { start.Handle, stop.Handle, made.Handle, buffer.Handle })
            handle.Dispose();
    }

    /// <summary>
    /// No data for the case, and no setup or teardown functions: size 0 and null pointers.
    /// </summary>
    static TestCase Case(string name) => new(new Internal.TestCaseOwnedHandle(g_test_create_case(name, 0, 0, 0, Never, 0)));

    static TestSuite Suite(string name) => new(new Internal.TestSuiteOwnedHandle(g_test_create_suite(name)));

    [MethodImpl(MethodImplOptions.NoInlining)]
    static void AddAndFree()
    {
        var root = Suite("root");
        var nested = Suite("nested");
        root.Add(Case("one"));
        nested.Add(Case("two"));
        root.AddSuite(nested);
        root.Free();
        Case("alone").Free();
        // These two are left unfreed for the finalizers that SuitesAndCases waits for.
        Case("dropped");
        Suite("unused");
    }

    [Fact]
    public void SuitesAndCases()
    {
        AddAndFree();
        GC.Collect();
        GC.WaitForPendingFinalizers();
    }
}
