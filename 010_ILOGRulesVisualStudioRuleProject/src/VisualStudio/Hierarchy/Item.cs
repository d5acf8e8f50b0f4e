using System;
using System.IO;

namespace ILOG.Rules.VisualStudio.Hierarchy
{
	/// <summary>
	/// A node of a project hierarchy: the project itself, a folder, a file or a reference.
	/// </summary>
	public abstract class Item
	{
		protected BaseHierarchy hierarchy;
		internal uint itemId;
		internal Item parent;
		internal Item firstChild;
		internal Item nextSibling;

		protected Item(BaseHierarchy hierarchy)
		{
			this.hierarchy = hierarchy;
		}

		public BaseHierarchy Hierarchy
		{
			get { return hierarchy; }
		}

		public uint ItemId
		{
			get { return itemId; }
		}

		public Item Parent
		{
			get { return parent; }
		}

		public Item FirstChild
		{
			get { return firstChild; }
		}

		public Item NextSibling
		{
			get { return nextSibling; }
		}

		/// <summary>The full path of the item's file or folder.</summary>
		public abstract string Name { get; }

		/// <summary>The file name, without its folder.</summary>
		public virtual string Filename
		{
			get { return Path.GetFileName(Name); }
		}

		/// <summary>The unique name the IDE knows the item by: its full path.</summary>
		public virtual string CanonicalName
		{
			get { return Name; }
		}

		/// <summary>The text shown in the solution explorer.</summary>
		public virtual string Caption
		{
			get { return Filename; }
		}

		/// <summary>
		/// Renames the item's file or folder to the new caption, as the item shows it.
		/// </summary>
		public virtual void RenameItem(string newCaption)
		{
			throw new InvalidOperationException("This item cannot be renamed: " + Caption);
		}

		/// <summary>A folder above the item has moved: the item and its children take their paths under the new folder.</summary>
		internal virtual void FolderMoved(string oldFolder, string newFolder)
		{
			for (Item child = firstChild; child != null; child = child.nextSibling)
			{
				child.FolderMoved(oldFolder, newFolder);
			}
		}

		/// <summary>Adds a child at the end of this item's children.</summary>
		public void AddChild(Item child)
		{
			child.parent = this;
			child.nextSibling = null;
			if (firstChild == null)
			{
				firstChild = child;
			}
			else
			{
				Item last = firstChild;
				while (last.nextSibling != null)
				{
					last = last.nextSibling;
				}
				last.nextSibling = child;
			}
			hierarchy.Register(child);
		}

		/// <summary>Removes a child of this item and its subtree.</summary>
		public void RemoveChild(Item child)
		{
			if (firstChild == child)
			{
				firstChild = child.nextSibling;
			}
			else
			{
				for (Item prev = firstChild; prev != null; prev = prev.nextSibling)
				{
					if (prev.nextSibling == child)
					{
						prev.nextSibling = child.nextSibling;
						break;
					}
				}
			}
			child.parent = null;
			child.nextSibling = null;
			hierarchy.Unregister(child);
		}
	}
}
