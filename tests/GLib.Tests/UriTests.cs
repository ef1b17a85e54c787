using System;
using System.Runtime.InteropServices;
using Xunit;

namespace GLib.Tests;

public class UriTests
{
    [DllImport("libglib-2.0.so.0")]
    static extern nint g_hash_table_lookup(nint table, [MarshalAs(UnmanagedType.LPUTF8Str)] string key);

    [DllImport("libglib-2.0.so.0")]
    static extern nint g_bytes_get_data(nint bytes, out nuint size);

    const UriFlags WithUser = UriFlags.HasPassword | UriFlags.HasAuthParams;

    [Fact]
    public void ParseAndInspect()
    {
        using var uri = Uri.Parse("https://alice:secret;auth=x@example.com:8080/a/b?q=1#top", WithUser);
        Assert.Equal("https", uri.GetScheme());
        Assert.Equal("alice:secret;auth=x", uri.GetUserinfo());
        Assert.Equal("alice", uri.GetUser());
        Assert.Equal("secret", uri.GetPassword());
        Assert.Equal("auth=x", uri.GetAuthParams());
        Assert.Equal("example.com", uri.GetHost());
        Assert.Equal(8080, uri.GetPort());
        Assert.Equal("/a/b", uri.GetPath());
        Assert.Equal("q=1", uri.GetQuery());
        Assert.Equal("top", uri.GetFragment());
        Assert.Equal(WithUser, uri.GetFlags());
        Assert.Equal("https://alice:secret;auth=x@example.com:8080/a/b?q=1#top", $"{uri}");
        Assert.Equal("https://alice;auth=x@example.com:8080/a/b?q=1#top", uri.ToStringPartial(UriHideFlags.Password));
        using (var relative = uri.ParseRelative("../c", UriFlags.None))
            Assert.Equal("/c", relative.GetPath());
        Assert.True(Uri.IsValid("http://example.com/", UriFlags.None));
        Assert.NotEqual(0u, (uint)Uri.GetGType().Value);

        var other = uri.Ref();
        Assert.Equal(uri, other);
        other.Unref();
        other.Dispose();
        GC.Collect();
        GC.WaitForPendingFinalizers();
        Assert.Equal("example.com", uri.GetHost());

        var parseError = Assert.Throws<GException>(() => Uri.Parse("http://[bad", UriFlags.None));
        Assert.Equal(Uri.ErrorQuark(), parseError.Domain);
        Assert.Contains("[bad", parseError.Message);
        var validError = Assert.Throws<GException>(() => Uri.IsValid("no scheme", UriFlags.None));
        Assert.Equal(Uri.ErrorQuark(), validError.Domain);
    }

    [Fact]
    public void BuildAndJoin()
    {
        using var built = Uri.Build(UriFlags.None, "http", "bob", "host", 81, "/p", "a=b", "f");
        Assert.Equal("http://bob@host:81/p?a=b#f", built.ToString());
        using var withUser = Uri.BuildWithUser(UriFlags.HasPassword, "ftp", "bob", "pw", null, "host", -1, "/", null, null);
        Assert.Equal("pw", withUser.GetPassword());
        Assert.Equal("ftp://bob:pw@host/", withUser.ToString());
        Assert.Equal("http://host/x?q", Uri.Join(UriFlags.None, "http", null, "host", -1, "/x", "q", null));
        Assert.Equal("http://bob:pw@host:99/#frag", Uri.JoinWithUser(UriFlags.None, "http", "bob", "pw", null, "host", 99, "/", null, "frag"));
    }

    [Fact]
    public void SplitAndResolve()
    {
        Assert.True(Uri.Split("http://u:p@h:81/p?q#f", UriFlags.None, out var scheme, out var userinfo, out var host, out var port, out var path, out var query, out var fragment));
        Assert.Equal(("http", "u:p", "h", 81, "/p", "q", "f"), (scheme, userinfo, host, port, path, query, fragment));
        Assert.True(Uri.SplitWithUser("http://u:p@h/p", UriFlags.HasPassword, out scheme, out var user, out var password, out var auth, out host, out port, out path, out query, out fragment));
        Assert.Equal(("u", "p", null, -1, null), (user, password, auth, port, query));
        Assert.True(Uri.SplitNetwork("https://example.org:8443/x", UriFlags.None, out scheme, out host, out port));
        Assert.Equal(("https", "example.org", 8443), (scheme, host, port));
        Assert.Throws<GException>(() => Uri.SplitNetwork("/relative", UriFlags.None, out _, out _, out _));

        Assert.Equal("HTTP", Uri.ParseScheme("HTTP://x"));
        Assert.Null(Uri.ParseScheme("not a uri"));
        Assert.Equal("http", Uri.PeekScheme("HTTP://x"));
        Assert.Equal("http://h/c", Uri.ResolveRelative("http://h/a/b", "../c", UriFlags.None));
        Assert.Equal(new[] { "http://a/", "http://b/" }, Uri.ListExtractUris("# comment\r\nhttp://a/\r\n\r\nhttp://b/\r\n"));
    }

    [Fact]
    public void Escaping()
    {
        Assert.Equal("a%20b/c", Uri.EscapeString("a b/c", "/", false));
        Assert.Equal("%C3%A9", Uri.EscapeString("é", null, false));
        Assert.Equal("é", Uri.EscapeString("é", null, true));
        Assert.Equal("a%00b%2F", Uri.EscapeBytes(new byte[] { (byte)'a', 0, (byte)'b', (byte)'/' }, null));
        Assert.Equal("a b", Uri.UnescapeString("a%20b", null));
        Assert.Null(Uri.UnescapeString("a%2Fb", "/"));
        Assert.Equal("xAy", Uri.UnescapeSegment("x%41y", null, null));
        Assert.Equal("abc ", Uri.UnescapeSegment("abc%20def%41", "def%41", null));

        var bytes = Uri.UnescapeBytes("a%00b", -1, null);
        var data = g_bytes_get_data(bytes.Handle.DangerousGetHandle(), out var size);
        var read = new byte[(int)size];
        Marshal.Copy(data, read, 0, read.Length);
        Assert.Equal(new byte[] { (byte)'a', 0, (byte)'b' }, read);
        Assert.Throws<GException>(() => Uri.UnescapeBytes("a%2Fb", -1, "/"));
    }

    [Fact]
    public void Parameters()
    {
        const string query = "a=1&B=x+y&c=%41";
        var flags = UriParamsFlags.CaseInsensitive | UriParamsFlags.WwwForm;
        var table = Uri.ParseParams(query, -1, "&", flags).Handle.DangerousGetHandle();
        Assert.Equal("1", Marshal.PtrToStringUTF8(g_hash_table_lookup(table, "a")));
        Assert.Equal("x y", Marshal.PtrToStringUTF8(g_hash_table_lookup(table, "b")));
        Assert.Equal("A", Marshal.PtrToStringUTF8(g_hash_table_lookup(table, "c")));

        var iter = new UriParamsIter();
        iter.Init(query, -1, "&", flags);
        var noise = new string[64];
        for (int i = 0; i < noise.Length; i++)
            noise[i] = Uri.EscapeString(new string('z', 16), null, false);
        var seen = "";
        while (iter.Next(out var attribute, out var value))
            seen += $"{attribute}={value};";
        Assert.Equal("a=1;B=x y;c=A;", seen);
        Assert.False(iter.Next(out _, out _));
    }
}
