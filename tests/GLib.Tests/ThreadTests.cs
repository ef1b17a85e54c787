/*
 * Tests GLib thread wrappers and the static recursive mutex, reader-writer lock, private slot and
 * mutex records. The thread test's two native workers share Worker, Gate and Started. Each signals
 * Started, then blocks on Gate, so both are alive while Foreach lists threads.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using GLib.Internal;
using Xunit;

namespace GLib.Tests;

public class ThreadTests
{
    delegate nint ThreadFunc(nint data);

    [DllImport("libglib-2.0.so.0")]
    static extern nint g_thread_new(string name, ThreadFunc func, nint data);

    [DllImport("libglib-2.0.so.0")]
    static extern nint g_thread_create_full(ThreadFunc func, nint data, ulong stackSize, bool joinable, bool bound, ThreadPriority priority, nint error);

    /// <summary>
    /// Returns data plus one, so workers given 41 and 10 join with 42 and 11; it is static so the
    /// delegate outlives the native threads that call it.
    /// </summary>
    static readonly ThreadFunc Worker = data => { Started.Release(); Gate.Wait(); return data + 1; };
    static readonly ManualResetEventSlim Gate = new();
    static readonly SemaphoreSlim Started = new(0);
    /// <summary>
    /// Records the old value a slot hands over when its value is replaced.
    /// </summary>
    static readonly DestroyNotify Notify = data => Notified = data;
    static nint Notified;

    [Fact]
    public void Threads()
    {
        using var self = GLib.Thread.Self();
        using var again = GLib.Thread.Self();
        Assert.Equal(self, again);
        var other = self.Ref();
        Assert.Equal(self, other);
        // Unref balances the Ref above before the extra wrapper is disposed.
        other.Unref();
        other.Dispose();
        // Compares with the kernel's name for the calling thread, which ties this test to Linux.
        Assert.Equal(File.ReadAllText("/proc/thread-self/comm").TrimEnd('\n'), self.GetName());

        GLib.Thread.Yield();
        Assert.True(GLib.Thread.GetInitialized());
        GLib.Thread.Init(0);
        GLib.Thread.InitWithErrorcheckMutexes(0);
        self.SetPriority(ThreadPriority.Normal);
        Assert.NotEqual(0u, GLib.Thread.ErrorQuark().Value);
        Assert.NotEqual(0u, (uint)GLib.Thread.GetGType().Value);

        // Reset so the workers block until the test releases them.
        Gate.Reset();
        var listed = g_thread_create_full(Worker, 10, 0, true, false, ThreadPriority.Normal, 0);
        var started = new GLib.Thread(new ThreadOwnedHandle(g_thread_new("worker", Worker, 41)));
        // One wait per worker, so Foreach runs only once both threads are up.
        Started.Wait();
        Started.Wait();
        var seen = false;
        GLib.Thread.Foreach(thread => seen |= thread == listed);
        Assert.True(seen);
        Gate.Set();
        Assert.Equal((nint)42, started.Join());
        Assert.Equal((nint)11, new GLib.Thread(new ThreadOwnedHandle(listed)).Join());

        // Disposes a default-constructed wrapper, drops an undisposed Self wrapper and the started
        // wrapper, then forces finalizers to run before the test ends.
        new GLib.Thread().Dispose();
        GLib.Thread.Self();
        started = null;
        GC.Collect();
        GC.WaitForPendingFinalizers();
    }

    /// <summary>
    /// Runs call on a new managed thread, since a recursive mutex grants Trylock to the thread that
    /// already holds it.
    /// </summary>
    static bool OnOtherThread(Func<bool> call)
    {
        var result = false;
        var thread = new System.Threading.Thread(() => result = call());
        thread.Start();
        thread.Join();
        return result;
    }

    [Fact]
    public void StaticRecursiveMutex()
    {
        var mutex = new StaticRecMutex();
        mutex.Init();
        mutex.Lock();
        mutex.Lock();
        Assert.True(mutex.Trylock());
        Assert.False(OnOtherThread(mutex.Trylock));
        // Depth is 3 after two Locks and a Trylock. UnlockFull releases every level and returns
        // that depth, and LockFull(3) restores it, so three Unlocks come before Free.
        Assert.Equal(3u, mutex.UnlockFull());
        Assert.True(OnOtherThread(() => { var ok = mutex.Trylock(); mutex.Unlock(); return ok; }));
        mutex.LockFull(3);
        Assert.False(OnOtherThread(mutex.Trylock));
        mutex.Unlock();
        mutex.Unlock();
        mutex.Unlock();
        mutex.Free();
    }

    [Fact]
    public void StaticReaderWriterLock()
    {
        var rw = new StaticRWLock();
        rw.Init();
        Assert.True(rw.ReaderTrylock());
        Assert.True(rw.ReaderTrylock());
        // Readers that still hold the lock keep a writer out; once both leave, a writer gets in
        // and readers are refused.
        Assert.False(rw.WriterTrylock());
        rw.ReaderUnlock();
        rw.ReaderUnlock();
        Assert.True(rw.WriterTrylock());
        Assert.False(rw.ReaderTrylock());
        rw.WriterUnlock();
        rw.ReaderLock();
        rw.ReaderUnlock();
        rw.WriterLock();
        rw.WriterUnlock();
        rw.Free();
    }

    [Fact]
    public void StaticPrivateAndStaticMutex()
    {
        var slot = new GLib.StaticPrivate();
        slot.Init();
        Assert.Equal(0, slot.Get());
        Internal.StaticPrivate.Set(slot.Handle, 7, Notify);
        Assert.Equal(7, slot.Get());
        Internal.StaticPrivate.Set(slot.Handle, 8, Notify);
        // Replacing 7 with 8 hands the old 7 to Notify.
        Assert.Equal((nint)7, Notified);
        Assert.Equal(8, slot.Get());
        slot.Free();

        var records = new GLib.StaticMutex[2];
        for (int i = 0; i < records.Length; i++)
        {
            records[i] = new GLib.StaticMutex(StaticMutexOwnedHandle.Create());
            Internal.StaticMutex.Init(records[i].Handle);
            Assert.NotEqual(0, Internal.StaticMutex.GetMutexImpl(records[i].Handle));
        }
        using var array = StaticMutexArrayOwnedHandle.Create(records);
        // Each record read back from the packed array must carry its original's mutex pointer.
        var copies = new StaticMutexArrayUnownedHandle(array.DangerousGetHandle(), 2).ToArray(2);
        for (int i = 0; i < records.Length; i++)
        {
            Assert.Equal(records[i].Handle.GetMutex(), copies[i].Handle.GetMutex());
            Internal.StaticMutex.Free(records[i].Handle);
        }
    }
}
