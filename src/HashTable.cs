namespace GLib;

/// <summary>
/// A GHashTable that GLib filled; its keys and values are read natively.
/// </summary>
public sealed class HashTable
{
	public Internal.HashTableOwnedHandle Handle { get; }

	public HashTable(Internal.HashTableOwnedHandle handle)
	{
		Handle = handle;
	}
}
