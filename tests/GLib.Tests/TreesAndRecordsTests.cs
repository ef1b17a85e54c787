/*
 * Exercises the balanced tree, callback adapter, trash stack, tuples and record array bindings. It
 * calls libglib directly to make the idle sources, relations, option contexts and log handlers
 * they work on. AllHandlers builds 20 cases, four handler kinds for each of five managed
 * callbacks, and two tests run them. One checks that each native delegate passes its result back;
 * the other checks that a throwing callback is reported on stderr and rethrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using GLib.Internal;
using Xunit;

namespace GLib.Tests;

public class TreesAndRecordsTests
{
    [DllImport("libglib-2.0.so.0")]
    static extern nint g_idle_source_new();

    [DllImport("libglib-2.0.so.0")]
    static extern void g_source_unref(nint source);

    [DllImport("libglib-2.0.so.0")]
    static extern nint g_relation_new(int fields);

    [DllImport("libglib-2.0.so.0")]
    static extern void g_relation_index(nint relation, int field, nint hashFunc, nint keyEqualFunc);

    [DllImport("libglib-2.0.so.0")]
    static extern void g_relation_insert(nint relation, nint first, nint second);

    [DllImport("libglib-2.0.so.0")]
    static extern nint g_relation_select(nint relation, nint key, int field);

    [DllImport("libglib-2.0.so.0")]
    static extern void g_relation_destroy(nint relation);

    [DllImport("libglib-2.0.so.0")]
    static extern nint g_option_context_new([MarshalAs(UnmanagedType.LPUTF8Str)] string parameterString);

    [DllImport("libglib-2.0.so.0")]
    static extern void g_option_context_set_summary(nint context, [MarshalAs(UnmanagedType.LPUTF8Str)] string summary);

    [DllImport("libglib-2.0.so.0")]
    static extern void g_option_context_set_translate_func(nint context, Internal.TranslateFunc func, nint data, nint destroyNotify);

    [DllImport("libglib-2.0.so.0")]
    static extern nint g_option_context_get_help(nint context, bool mainHelp, nint group);

    [DllImport("libglib-2.0.so.0")]
    static extern void g_option_context_free(nint context);

    delegate void LogFunc(nint domain, int level, nint message, nint data);

    [DllImport("libglib-2.0.so.0")]
    static extern uint g_log_set_handler([MarshalAs(UnmanagedType.LPUTF8Str)] string domain, int levels, LogFunc func, nint data);

    [DllImport("libglib-2.0.so.0")]
    static extern void g_log_remove_handler([MarshalAs(UnmanagedType.LPUTF8Str)] string domain, uint id);

    /// <summary>
    /// Keys and values are stored directly in the pointers, so comparing them as ints orders the
    /// tree; it is static so the delegate stays reachable while trees use it.
    /// </summary>
    static readonly CompareFunc ByKey = (a, b) => ((int)a).CompareTo((int)b);

    /// <summary>
    /// Reads a node's key pointer back as the int stored in it.
    /// </summary>
    static int Key(TreeNodeHandle node) => (int)Internal.TreeNode.Key(node);

    [Fact]
    public void BalancedTrees()
    {
        using var tree = Tree.New(ByKey);
        foreach (var key in new[] { 5, 3, 8, 1, 4, 7 })
            Tree.Insert(tree, key, key * 10);
        Assert.Equal(30, (int)Tree.Lookup(tree, 3));
        Assert.True(Tree.LookupExtended(tree, 4, out var origKey, out var value));
        Assert.Equal((4, 40), ((int)origKey, (int)value));
        Assert.False(Tree.LookupExtended(tree, 6, out _, out _));
        Assert.Equal(6, Tree.Nnodes(tree));
        // Six nodes give a balanced height of 3.
        Assert.Equal(3, Tree.Height(tree));
        Assert.True(Tree.Remove(tree, 1));
        // Key 1 is gone after the first Remove, so the second returns false; Steal then takes key
        // 8 out too.
        Assert.False(Tree.Remove(tree, 1));
        Assert.True(Tree.Steal(tree, 8));
        Tree.Replace(tree, 5, 55);
        Assert.Equal(55, (int)Tree.Lookup(tree, 5));
        // The search callback gets the node key first and the target second, and returns the
        // target's order against the key; key 7 holds 70.
        Assert.Equal(70, (int)Tree.Search(tree, (k, target) => ((int)target).CompareTo((int)k), 7));

        var keys = new List<int>();
        Tree.Foreach(tree, new TraverseFuncCallHandler((k, v, d) => { keys.Add((int)k); return false; }).NativeCallback, 0);
        // Keys come in order after 1 was removed and 8 stolen; returning false keeps the walk
        // going.
        Assert.Equal(new[] { 3, 4, 5, 7 }, keys);
        keys.Clear();
        // Returning true on the second value stops the in-order walk after 30 and 40.
        Tree.Traverse(tree, new TraverseFuncCallHandler((k, v, d) => { keys.Add((int)v); return keys.Count == 2; }).NativeCallback, TraverseType.InOrder, 0);
        Assert.Equal(new[] { 30, 40 }, keys);

        var nodes = new List<(int, int)>();
        Tree.ForeachNode(tree, new TraverseNodeFuncCallHandler((node, d) =>
        {
            nodes.Add((Key(node.Handle), (int)Internal.TreeNode.Value(node.Handle)));
            return false;
        }).NativeCallback, 0);
        // The node walk sees the value 55 that Replace put on key 5.
        Assert.Equal(new[] { (3, 30), (4, 40), (5, 55), (7, 70) }, nodes);

        // The lower bound is the first key not below 4, so 4 itself; the upper bound is the first
        // key above 4, so 5.
        Assert.Equal(4, Key(Tree.LowerBound(tree, 4)));
        Assert.Equal(5, Key(Tree.UpperBound(tree, 4)));
        Assert.Equal(3, Key(Tree.NodeFirst(tree)));
        var last = Tree.NodeLast(tree);
        Assert.Equal(7, Key(last));
        Assert.Equal(5, Key(Internal.TreeNode.Previous(last)));
        // The last node has no successor, so Next gives an invalid handle.
        Assert.True(Internal.TreeNode.Next(last).IsInvalid);
        Assert.Equal(9, Key(Tree.InsertNode(tree, 9, 90)));
        Assert.Equal(90, (int)Internal.TreeNode.Value(Tree.LookupNode(tree, 9)));
        // ReplaceNode returns the node carrying the new value.
        Assert.Equal(99, (int)Internal.TreeNode.Value(Tree.ReplaceNode(tree, 9, 99)));
        Assert.Equal(4, Key(Tree.SearchNode(tree, (k, target) => ((int)target).CompareTo((int)k), 4)));
        Tree.RemoveAll(tree);
        Assert.Equal(0, Tree.Nnodes(tree));

        Tree.Insert(tree, 1, 1);
        // The handle from Ref is disposed at once. Unref and Destroy get unowned copies, and the
        // tree reads empty after Destroy.
        Tree.Ref(tree).Dispose();
        Tree.Unref(tree.UnownedCopy());
        Tree.Destroy(tree.UnownedCopy());
        Assert.Equal(0, Tree.Nnodes(tree));
        GC.KeepAlive(ByKey);
    }

    // Each handler kind of each callback, made around the managed callback.
    static IEnumerable<Func<Delegate>> Handlers<TManaged>(TManaged managed,
        Func<TManaged, Delegate> call, Func<TManaged, Delegate> async, Func<TManaged, Delegate> forever, Func<TManaged, Delegate> notified)
        => new[] { call, async, forever, notified }.Select(make => (Func<Delegate>)(() => make(managed)));

    /// <summary>
    /// Yields, for four handler kinds of each managed callback, the callback name, a factory for a
    /// fresh native delegate and an invoker that returns its result. The managed callbacks call
    /// Once, which throws fail()'s exception when there is one and otherwise records the name. The
    /// once and setup invokers return whether their name was recorded, proving the managed callback
    /// ran. Enumeration is lazy, so node must stay valid while the cases are used.
    /// </summary>
    static IEnumerable<(string, Func<Delegate>, Func<Delegate, object>)> AllHandlers(nint node, Func<Exception> fail)
    {
        var ran = new List<string>();
        object Once(string name) { if (fail() is { } e) throw e; ran.Add(name); return null; }
        GLib.SourceOnceFunc once = () => Once("once");
        GLib.SpawnChildSetupFunc setup = d => Once("setup");
        // Once returns null unless it throws, so translation falls through to upper case: "grün"
        // becomes "GRÜN".
        GLib.TranslateFunc translate = (s, d) => (string)Once("translate") ?? s.ToUpperInvariant();
        // True for the invoker's arguments, since 2 + 3 == 5.
        GLib.TraverseFunc traverse = (k, v, d) => Once("traverse") is null && k + v == d;
        // True when the node's key equals the data; the invoker passes the key-6 node and 6.
        GLib.TraverseNodeFunc traverseNode = (n, d) => Once("node") is null && Key(n.Handle) == (int)d;
        foreach (var h in Handlers(once, m => new SourceOnceFuncCallHandler(m).NativeCallback, m => new SourceOnceFuncAsyncHandler(m).NativeCallback, m => new SourceOnceFuncForeverHandler(m).NativeCallback, m => new SourceOnceFuncNotifiedHandler(m).NativeCallback))
            yield return ("once", h, n => { ((Internal.SourceOnceFunc)n)(0); return ran.Remove("once"); });
        foreach (var h in Handlers(setup, m => new SpawnChildSetupFuncCallHandler(m).NativeCallback, m => new SpawnChildSetupFuncAsyncHandler(m).NativeCallback, m => new SpawnChildSetupFuncForeverHandler(m).NativeCallback, m => new SpawnChildSetupFuncNotifiedHandler(m).NativeCallback))
            yield return ("setup", h, n => { ((Internal.SpawnChildSetupFunc)n)(0); return ran.Remove("setup"); });
        foreach (var h in Handlers(translate, m => new TranslateFuncCallHandler(m).NativeCallback, m => new TranslateFuncAsyncHandler(m).NativeCallback, m => new TranslateFuncForeverHandler(m).NativeCallback, m => new TranslateFuncNotifiedHandler(m).NativeCallback))
            yield return ("translate", h, n =>
            {
                // A failing callback is called directly: its exception can't pass through GLib.
                if (fail() is not null)
                {
                    using var text = NonNullableUtf8StringOwnedHandle.Create("grün");
                    // Expected to throw before returning, since the managed callback fails.
                    return ((Internal.TranslateFunc)n)(text.DangerousGetHandle(), 0);
                }
                // GLib translates the context's summary through the handler once per help text.
                var context = g_option_context_new(null);
                g_option_context_set_summary(context, "grün");
                // The context calls this native delegate, which must stay alive until the context
                // is freed, hence the KeepAlive below.
                g_option_context_set_translate_func(context, (Internal.TranslateFunc)n, 0, 0);
                var help = g_option_context_get_help(context, true, 0);
                var result = Marshal.PtrToStringUTF8(help);
                // The help text is freed with GLib.Functions.Free once it has been copied into a
                // managed string.
                GLib.Functions.Free(help);
                g_option_context_free(context);
                GC.KeepAlive(n);
                // The translated summary appears on its own line; on a miss the whole help text is
                // returned, so the failed assertion shows it.
                return result.Contains("\nGRÜN\n") ? "GRÜN" : result;
            });
        foreach (var h in Handlers(traverse, m => new TraverseFuncCallHandler(m).NativeCallback, m => new TraverseFuncAsyncHandler(m).NativeCallback, m => new TraverseFuncForeverHandler(m).NativeCallback, m => new TraverseFuncNotifiedHandler(m).NativeCallback))
            yield return ("traverse", h, n => ((Internal.TraverseFunc)n)(2, 3, 5));
        foreach (var h in Handlers(traverseNode, m => new TraverseNodeFuncCallHandler(m).NativeCallback, m => new TraverseNodeFuncAsyncHandler(m).NativeCallback, m => new TraverseNodeFuncForeverHandler(m).NativeCallback, m => new TraverseNodeFuncNotifiedHandler(m).NativeCallback))
            yield return ("node", h, n => ((Internal.TraverseNodeFunc)n)(node, 6));
    }

    [Fact]
    public void CallbackAdaptersPassResultsBack()
    {
        using var tree = Tree.New(ByKey);
        // A real key-6 node whose pointer the node invoker passes; the tree stays alive for the
        // whole loop.
        var node = Tree.InsertNode(tree, 6, 60).DangerousGetHandle();
        var expected = new Dictionary<string, object> { ["once"] = true, ["setup"] = true, ["translate"] = "GRÜN", ["traverse"] = true, ["node"] = true };
        var count = 0;
        foreach (var (name, make, invoke) in AllHandlers(node, () => null))
        {
            Assert.Equal(expected[name], invoke(make()));
            count++;
        }
        // Five callbacks times four handler kinds.
        Assert.Equal(20, count);
    }

    [Fact]
    public void CallbackAdaptersReportAndRethrow()
    {
        var error = Console.Error;
        var report = new StringWriter();
        // UnhandledException.Raise writes to Console.Error, so stderr is captured here and
        // restored in finally.
        Console.SetError(report);
        try
        {
            // Node 0 is never read: Once throws before the key check.
            foreach (var (name, make, invoke) in AllHandlers(0, () => new InvalidOperationException("callback failed")))
            {
                Assert.Equal("callback failed", Assert.Throws<InvalidOperationException>(() => invoke(make())).Message);
                Assert.Contains("callback failed", report.ToString());
                // Cleared so each case's report is checked on its own.
                report.GetStringBuilder().Clear();
            }
        }
        finally
        {
            Console.SetError(error);
        }
    }

    [Fact]
    public void NotifiedHandlersFromNullAndTheirRelease()
    {
        // A notified handler built from null has a null callback and a null destroy notify.
        Assert.Null(new SourceOnceFuncNotifiedHandler(null).NativeCallback);
        Assert.Null(new SpawnChildSetupFuncNotifiedHandler(null).DestroyNotify);
        var translate = new TranslateFuncNotifiedHandler(null);
        Assert.Null(translate.NativeCallback);
        Assert.Null(translate.DestroyNotify);
        Assert.Null(new TraverseFuncNotifiedHandler(null).DestroyNotify);
        Assert.Null(new TraverseNodeFuncNotifiedHandler(null).NativeCallback);

        var notified = new TraverseFuncNotifiedHandler((k, v, d) => true);
        notified.DestroyNotify(0);
        // A destroy notify may run once; a second call throws.
        Assert.Throws<InvalidOperationException>(() => notified.DestroyNotify(0));
    }

    [Fact]
    public void TrashStacksAndTuples()
    {
        var head = new GLib.TrashStack(TrashStackOwnedHandle.Create());
        // Each element needs room for the link the stack keeps in its first word.
        var first = GLib.Functions.Malloc(16);
        var second = GLib.Functions.Malloc(16);
        Internal.TrashStack.Push(head.Handle, first);
        Internal.TrashStack.Push(head.Handle, second);
        Assert.Equal(2u, Internal.TrashStack.Height(head.Handle));
        // The last element pushed is on top, and the head's Next points at it.
        Assert.Equal(second, Internal.TrashStack.Peek(head.Handle));
        Assert.Equal(second, head.Handle.GetNext());
        Assert.Equal(second, Internal.TrashStack.Pop(head.Handle));
        Assert.Equal(first, Internal.TrashStack.Pop(head.Handle));
        Assert.Equal(0u, Internal.TrashStack.Height(head.Handle));
        // The popped elements are freed by the test itself.
        GLib.Functions.Free(first);
        GLib.Functions.Free(second);

        var glib = NativeLibrary.Load("libglib-2.0.so.0");
        var relation = g_relation_new(2);
        // Field 0 is indexed with direct hash and equality, so select can look up key 1 by its
        // pointer value.
        g_relation_index(relation, 0, NativeLibrary.GetExport(glib, "g_direct_hash"), NativeLibrary.GetExport(glib, "g_direct_equal"));
        g_relation_insert(relation, 1, 10);
        g_relation_insert(relation, 1, 11);
        g_relation_insert(relation, 2, 20);
        var tuples = new TuplesUnownedHandle(g_relation_select(relation, 1, 0));
        Assert.Equal(2u, tuples.GetLen());
        var seconds = new[] { Internal.Tuples.Index(tuples, 0, 1), Internal.Tuples.Index(tuples, 1, 1) };
        // Sorted so the check doesn't depend on the order select returns the tuples in.
        Assert.Equal(new nint[] { 10, 11 }, seconds.Order());
        Assert.Equal((nint)1, Internal.Tuples.Index(tuples, 1, 0));
        // The tuples are destroyed before the relation they came from.
        Internal.Tuples.Destroy(tuples);
        g_relation_destroy(relation);
    }

    [Fact]
    public void RecordArrays()
    {
        var sources = new[] { g_idle_source_new(), g_idle_source_new() };
        var wrapped = sources.Select(s => new GLib.Source(new SourceOwnedHandle(s))).ToArray();
        using (var array = SourceArrayOwnedHandle.Create(wrapped))
        {
            // Reads the two packed GSource records back as separate handles; their funcs, priority
            // and name must match the originals.
            var copies = new SourceArrayUnownedHandle(array.DangerousGetHandle(), 2).ToArray(2);
            for (int i = 0; i < 2; i++)
            {
                var original = Marshal.PtrToStructure<SourceData>(sources[i]);
                var copy = Marshal.PtrToStructure<SourceData>(copies[i].Handle.DangerousGetHandle());
                Assert.Equal((original.SourceFuncs, original.Priority, original.Name), (copy.SourceFuncs, copy.Priority, copy.Name));
                // Each copy is disposed on its own, and the originals after the array is gone.
                copies[i].Handle.Dispose();
            }
        }
        foreach (var source in wrapped)
            source.Handle.Dispose();

        // A record this library allocated is freed as plain memory, not unref'd as a GSource.
        var criticals = 0;
        LogFunc count = (_, _, _, _) => criticals++;
        // 1 << 3 is GLib's critical level; the handler counts criticals the GLib domain logs while
        // a managed source record is created and disposed.
        var id = g_log_set_handler("GLib", 1 << 3, count, 0);
        SourceManagedHandle.Create().Dispose();
        g_log_remove_handler("GLib", id);
        // Keeps the log delegate alive until the handler is removed.
        GC.KeepAlive(count);
        Assert.Equal(0, criticals);

        var stacks = new[] { new GLib.TrashStack(TrashStackOwnedHandle.Create()), new GLib.TrashStack(TrashStackOwnedHandle.Create()) };
        stacks[0].Handle.SetNext(7);
        stacks[1].Handle.SetNext(9);
        using (var array = TrashStackArrayOwnedHandle.Create(stacks))
        {
            var copies = new TrashStackArrayUnownedHandle(array.DangerousGetHandle(), 2).ToArray(2);
            // Each trash stack record read back from the array keeps its Next value.
            Assert.Equal(new nint[] { 7, 9 }, copies.Select(c => c.Handle.GetNext()));
        }

        // A null array handle reads as null through ToNullableArray, while ToArray refuses it with
        // InvalidOperationException.
        Assert.Null(SourceArrayUnownedHandle.NullHandle.ToNullableArray(1));
        Assert.Throws<InvalidOperationException>(() => SourceArrayUnownedHandle.NullHandle.ToArray(1));
        Assert.Null(TrashStackArrayUnownedHandle.NullHandle.ToNullableArray(1));
        Assert.Throws<InvalidOperationException>(() => TrashStackArrayUnownedHandle.NullHandle.ToArray(1));
    }
}
