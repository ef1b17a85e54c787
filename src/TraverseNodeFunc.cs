namespace GLib;

/// <summary>
/// Called with each node of a tree walk; returning true stops the walk.
/// </summary>
public delegate bool TraverseNodeFunc(TreeNode node, nint data);
