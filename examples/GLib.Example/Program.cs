// Prints a key file: each group with its comment, then each key with its value.
using System;
using GLib;

if (args.Length != 1)
{
    Console.Error.WriteLine("usage: GLib.Example FILE");
    return 2;
}

using var keyFile = KeyFile.New();
try
{
    keyFile.LoadFromFile(args[0], KeyFileFlags.KeepComments);
}
catch (GException e)
{
    Console.Error.WriteLine(e.Message);
    return 1;
}

foreach (var group in keyFile.GetGroups(out _))
{
    Console.WriteLine($"[{group}]");
    var comment = keyFile.GetComment(group, null);
    if (!string.IsNullOrEmpty(comment))
        Console.WriteLine($"  comment: {comment.Trim()}");
    foreach (var key in keyFile.GetKeys(group, out _))
        Console.WriteLine($"  {key} = {keyFile.GetValue(group, key)}");
}
return 0;
