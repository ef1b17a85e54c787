namespace GLib;

/// <summary>
/// Wrapper over a node of a balanced binary tree; the tree owns it.
/// </summary>
public sealed class TreeNode
{
	public Internal.TreeNodeOwnedHandle Handle { get; }

	public TreeNode(Internal.TreeNodeOwnedHandle handle)
	{
		Handle = handle;
	}
}
