/*
 * A tree view node that also carries a name and a full path, both null until set.
 */
using System.Windows.Controls;

internal sealed class FolderTreeItem : TreeViewItem
{
	private string name;

	private string fullPath;

	public string GetName()
	{
		return name;
	}

	public void SetName(string value)
	{
		name = value;
	}

	public string GetFullPath()
	{
		return fullPath;
	}

	public void SetFullPath(string value)
	{
		fullPath = value;
	}
}
