namespace GLib;

/// <summary>
/// Called in the child process before it runs the new program.
/// </summary>
public delegate void SpawnChildSetupFunc(nint data);
