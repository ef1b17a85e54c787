/*
 * Exercises the KeyFile wrapper against GLib's native key file parser. LoadAndRead loads one
 * sample text from memory, a file, a list of directories, the user's data directory and a GBytes,
 * and reads typed values back. WriteAndSave writes each value type, checks the stored text and
 * round-trips it through a file. CommentsAndTranslations keeps comments and localized keys.
 * LifetimeAndErrors checks that failed lookups throw GException in the key file error domain, and
 * that Ref, Unref, Free and finalization leave other instances usable.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Xunit;

namespace GLib.Tests;

public class KeyFileTests
{
    /// <summary>
    /// In this C# literal, \\t and \\n become a backslash and a letter in the text, and the parser
    /// turns them into tab and newline for GetString. Big is beyond int's range and U is beyond
    /// long's range, so they exercise GetInt64 and GetUint64. The [de] keys supply translations for
    /// the locale checks.
    /// </summary>
    const string Sample = "# top\n[First]\nName=a\\tb\\nc\nNum=-42\nBig=9000000000\nU=18000000000000000000\nPi=3.5\nOn=true\nList=x;y;z\nWelcome=Hello\nWelcome[de]=Hallo\nMany[de]=eins;zwei\n[Second]\nK=v\n";

    /// <summary>
    /// Imported straight from the shared library to make a GBytes that holds a copy of an array,
    /// for LoadFromBytes.
    /// </summary>
    [DllImport("libglib-2.0.so.0")]
    static extern nint g_bytes_new(byte[] data, nuint size);

    /// <summary>
    /// The length passed is in UTF-8 bytes, not chars. The default sample is ASCII, so the two
    /// counts agree for it.
    /// </summary>
    static KeyFile Load(string data = Sample, KeyFileFlags flags = KeyFileFlags.None)
    {
        var keyFile = KeyFile.New();
        Assert.True(keyFile.LoadFromData(data, (nuint)Encoding.UTF8.GetByteCount(data), flags));
        return keyFile;
    }

    [Fact]
    public void LoadAndRead()
    {
        using var keyFile = Load();
        Assert.Equal("a\tb\nc", keyFile.GetString("First", "Name"));
        // GetValue returns the stored text with its escapes still in place, whereas GetString
        // above unescaped them.
        Assert.Equal("a\\tb\\nc", keyFile.GetValue("First", "Name"));
        Assert.Equal(-42, keyFile.GetInteger("First", "Num"));
        Assert.Equal(9000000000L, keyFile.GetInt64("First", "Big"));
        Assert.Equal(18000000000000000000UL, keyFile.GetUint64("First", "U"));
        Assert.Equal(3.5, keyFile.GetDouble("First", "Pi"));
        Assert.True(keyFile.GetBoolean("First", "On"));
        Assert.Equal(new[] { "x", "y", "z" }, keyFile.GetStringList("First", "List", out var n));
        Assert.Equal(3u, (uint)n);
        Assert.Equal(new[] { "First", "Second" }, keyFile.GetGroups(out var groups));
        Assert.Equal(2u, (uint)groups);
        Assert.Equal(new[] { "K" }, keyFile.GetKeys("Second", out _));
        Assert.Equal("First", keyFile.GetStartGroup());
        Assert.True(keyFile.HasGroup("Second"));
        Assert.False(keyFile.HasGroup("Third"));
        Assert.True(keyFile.HasKey("Second", "K"));
        Assert.False(keyFile.HasKey("Second", "Nope"));

        var dir = Directory.CreateTempSubdirectory().FullName;
        try
        {
            var path = Path.Combine(dir, "sample.ini");
            File.WriteAllText(path, Sample);
            using var fromFile = KeyFile.New();
            Assert.True(fromFile.LoadFromFile(path, KeyFileFlags.None));
            Assert.Equal("v", fromFile.GetString("Second", "K"));

            using var fromDirs = KeyFile.New();
            // The directories are searched in order. The missing first one is passed over, and
            // found receives the full path of the file in the second.
            Assert.True(fromDirs.LoadFromDirs("sample.ini", new[] { "/nonexistent", dir }, out var found, KeyFileFlags.None));
            Assert.Equal(path, found);
        }
        finally
        {
            Directory.Delete(dir, true);
        }

        // GLib looks in the user's data directory first: $XDG_DATA_HOME, else ~/.local/share.
        var dataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
        if (string.IsNullOrEmpty(dataHome))
            dataHome = Path.Combine(Environment.GetEnvironmentVariable("HOME")!, ".local", "share");
        // A random name keeps this file from matching one already in the data directory or one
        // left by another run. CreateDirectory does nothing when the directory already exists.
        var name = $"glib-tests-{Guid.NewGuid():N}.ini";
        Directory.CreateDirectory(dataHome);
        File.WriteAllText(Path.Combine(dataHome, name), Sample);
        try
        {
            using var fromDataDirs = KeyFile.New();
            Assert.True(fromDataDirs.LoadFromDataDirs(name, out var fullPath, KeyFileFlags.None));
            Assert.Equal(Path.Combine(dataHome, name), fullPath);
        }
        finally
        {
            File.Delete(Path.Combine(dataHome, name));
        }

        var bytes = Encoding.UTF8.GetBytes("[B]\nk=from bytes\n");
        using var fromBytes = KeyFile.New();
        // The owned handle takes over the reference that g_bytes_new returned.
        Assert.True(fromBytes.LoadFromBytes(new Bytes(new Internal.BytesOwnedHandle(g_bytes_new(bytes, (nuint)bytes.Length))), KeyFileFlags.None));
        Assert.Equal("from bytes", fromBytes.GetString("B", "k"));
    }

    [Fact]
    public void WriteAndSave()
    {
        using var keyFile = KeyFile.New();
        keyFile.SetString("G", "s", "tab\there");
        // SetValue stores the text as given, a backslash followed by s. GetString turns the \\s
        // escape into a space and gives "a b", so Substring(1) is " b".
        keyFile.SetValue("G", "raw", "a\\sb");
        keyFile.SetInteger("G", "i", 7);
        keyFile.SetInt64("G", "l", -9000000000);
        keyFile.SetUint64("G", "u", 18000000000000000000);
        keyFile.SetDouble("G", "d", 0.25);
        keyFile.SetBoolean("G", "b", true);
        keyFile.SetStringList("G", "sl", new[] { "p", "q" }, 2);
        // Lists are written with a trailing separator, so 1, -2, 3 is stored as "1;-2;3;".
        keyFile.SetIntegerList("G", "il", new[] { 1, -2, 3 });
        keyFile.SetDoubleList("G", "dl", new[] { 1.5, 2.5 });
        keyFile.SetBooleanList("G", "bl", new[] { true, false, true, true });
        // The separator applies only to lists written after this call. The earlier lists keep ';',
        // and the next list is stored as "m,n,".
        keyFile.SetListSeparator((sbyte)',');
        keyFile.SetStringList("G", "comma", new[] { "m", "n" }, 2);

        Assert.Equal("tab\there", keyFile.GetString("G", "s"));
        Assert.Equal(" b", keyFile.GetString("G", "raw").Substring(1));
        Assert.Equal(-9000000000L, keyFile.GetInt64("G", "l"));
        Assert.Equal(18000000000000000000UL, keyFile.GetUint64("G", "u"));
        Assert.Equal(0.25, keyFile.GetDouble("G", "d"));
        Assert.True(keyFile.GetBoolean("G", "b"));
        Assert.Equal("1;-2;3;", keyFile.GetValue("G", "il"));
        Assert.Equal("1.5;2.5;", keyFile.GetValue("G", "dl"));
        Assert.Equal("true;false;true;true;", keyFile.GetValue("G", "bl"));
        Assert.Equal("m,n,", keyFile.GetValue("G", "comma"));

        Assert.True(keyFile.RemoveKey("G", "raw"));
        Assert.False(keyFile.HasKey("G", "raw"));
        keyFile.SetInteger("Gone", "x", 1);
        Assert.True(keyFile.RemoveGroup("Gone"));
        Assert.False(keyFile.HasGroup("Gone"));

        // length is the byte count of the text, and it is checked against the UTF-8 size of the
        // returned string.
        var data = keyFile.ToData(out var length);
        Assert.StartsWith("[G]\n", data);
        Assert.Equal((nuint)Encoding.UTF8.GetByteCount(data), length);

        var path = Path.Combine(Path.GetTempPath(), $"glib-tests-{Guid.NewGuid():N}.ini");
        try
        {
            Assert.True(keyFile.SaveToFile(path));
            using var reloaded = KeyFile.New();
            reloaded.LoadFromFile(path, KeyFileFlags.None);
            Assert.Equal(7, reloaded.GetInteger("G", "i"));
            // Saving and reloading must give back exactly the same text.
            Assert.Equal(data, reloaded.ToData(out _));
        }
        finally
        {
            File.Delete(path);
        }
    }

    [Fact]
    public void CommentsAndTranslations()
    {
        // KeepComments makes the leading "# top" line readable as the file comment " top", which
        // is the text after the '#'.
        using var keyFile = Load(flags: KeyFileFlags.KeepComments | KeyFileFlags.KeepTranslations);
        Assert.Equal(" top", keyFile.GetComment(null, null));
        // A null key addresses the group's comment. A null group and a null key address the
        // comment at the top of the file.
        Assert.True(keyFile.SetComment("First", null, "group note"));
        Assert.True(keyFile.SetComment("First", "Num", "key note"));
        Assert.EndsWith("group note", keyFile.GetComment("First", null));
        Assert.Equal("key note", keyFile.GetComment("First", "Num"));
        Assert.True(keyFile.RemoveComment("First", "Num"));
        Assert.Null(keyFile.GetComment("First", "Num"));
        Assert.True(keyFile.SetComment(null, null, "file note"));
        Assert.Equal("file note", keyFile.GetComment(null, null));

        Assert.Equal("Hallo", keyFile.GetLocaleString("First", "Welcome", "de"));
        // There is no fr translation, so the untranslated Hello comes back. GetLocaleForKey below
        // returns null in that case, and it matches de_AT to the de entry.
        Assert.Equal("Hello", keyFile.GetLocaleString("First", "Welcome", "fr"));
        Assert.Equal("de", keyFile.GetLocaleForKey("First", "Welcome", "de_AT"));
        Assert.Null(keyFile.GetLocaleForKey("First", "Welcome", "fr"));
        Assert.Equal(new[] { "eins", "zwei" }, keyFile.GetLocaleStringList("First", "Many", "de", out _));

        keyFile.SetLocaleString("First", "Welcome", "fr", "Bonjour");
        keyFile.SetLocaleStringList("First", "Many", "fr", new[] { "un", "deux" }, 2);
        Assert.Equal("Bonjour", keyFile.GetLocaleString("First", "Welcome", "fr"));
        Assert.Equal(new[] { "un", "deux" }, keyFile.GetLocaleStringList("First", "Many", "fr", out var n));
        Assert.Equal(2u, (uint)n);
    }

    [Fact]
    public void LifetimeAndErrors()
    {
        Assert.NotEqual(0u, (uint)KeyFile.GetGType().Value);
        var domain = KeyFile.ErrorQuark();
        using var keyFile = Load();

        // Three cases each throw GException in the key file error domain with the offending name
        // or value in the message: a missing group, a missing key, and a value that is not an
        // integer.
        var missingGroup = Assert.Throws<GException>(() => keyFile.GetString("Nope", "K"));
        Assert.Equal(domain, missingGroup.Domain);
        Assert.Contains("Nope", missingGroup.Message);
        var missingKey = Assert.Throws<GException>(() => keyFile.GetInteger("Second", "Missing"));
        Assert.Equal(domain, missingKey.Domain);
        Assert.Contains("Missing", missingKey.Message);
        var notInteger = Assert.Throws<GException>(() => keyFile.GetInteger("Second", "K"));
        Assert.Equal(domain, notInteger.Domain);
        Assert.Contains("v", notInteger.Message);

        // Ref adds a native reference and Unref takes it away again, and the original must still
        // read afterwards.
        var other = keyFile.Ref();
        Assert.Equal(keyFile, other);
        other.Unref();
        Assert.Equal("v", keyFile.GetString("Second", "K"));
        other.Dispose();

        var freed = Load();
        freed.Free();
        freed.Dispose();
        var unreffed = Load();
        unreffed.Unref();
        // Waiting for finalizers lets the wrappers made above be finalized before the last read.
        // That read checks that keyFile still works.
        GC.Collect();
        GC.WaitForPendingFinalizers();
        Assert.Equal("v", keyFile.GetString("Second", "K"));
    }
}
