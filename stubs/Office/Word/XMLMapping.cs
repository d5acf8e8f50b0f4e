// Stands in for the Word host's object model (Microsoft.Office.Interop.Word), in memory.
using System.Text.RegularExpressions;
using System.Xml;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
	/// <summary>
	/// The binding of a content control to a node of a custom XML part: the control shows the node's
	/// text; text written in the control goes to the node, and a change of the part refreshes the control.
	/// </summary>
	public class XMLMapping
	{
		private readonly ContentControl _control;
		private bool _syncing;

		internal XMLMapping(ContentControl control)
		{
			_control = control;
		}

		public bool IsMapped
		{
			get { return CustomXMLPart != null && CustomXMLNode != null; }
		}

		public string XPath { get; private set; }

		public string PrefixMappings { get; private set; }

		public CustomXMLPart CustomXMLPart { get; private set; }

		/// <summary>The node the XPath selects, with the prefixes of PrefixMappings.</summary>
		public CustomXMLNode CustomXMLNode
		{
			get
			{
				if (CustomXMLPart == null || string.IsNullOrEmpty(XPath))
				{
					return null;
				}
				XmlNamespaceManager manager = new XmlNamespaceManager(new NameTable());
				foreach (Match m in Regex.Matches(PrefixMappings ?? string.Empty, @"xmlns:(\w+)\s*=\s*['""]([^'""]*)['""]"))
				{
					manager.AddNamespace(m.Groups[1].Value, m.Groups[2].Value);
				}
				return CustomXMLPart.SelectSingleNode(XPath, manager);
			}
		}

		/// <summary>Binds the control to the node an XPath selects; false when it selects none.</summary>
		public bool SetMapping(string XPath, string PrefixMapping = "", CustomXMLPart Source = null)
		{
			Delete();
			this.XPath = XPath;
			PrefixMappings = PrefixMapping;
			CustomXMLPart = Source ?? (_control.Document.CustomXMLParts.Count > 0 ? _control.Document.CustomXMLParts[1] : null);
			if (!IsMapped)
			{
				this.XPath = null;
				CustomXMLPart = null;
				return false;
			}
			CustomXMLPart.NodeAfterInsert += OnNodeInserted;
			CustomXMLPart.NodeAfterReplace += OnNodeReplaced;
			CustomXMLPart.NodeAfterDelete += OnNodeDeleted;
			Pull();
			return true;
		}

		public void Delete()
		{
			if (CustomXMLPart != null)
			{
				CustomXMLPart.NodeAfterInsert -= OnNodeInserted;
				CustomXMLPart.NodeAfterReplace -= OnNodeReplaced;
				CustomXMLPart.NodeAfterDelete -= OnNodeDeleted;
			}
			CustomXMLPart = null;
			XPath = null;
		}

		/// <summary>Writes the control's text to the node, as ContentControlBeforeStoreUpdate leaves it.</summary>
		internal void Push()
		{
			CustomXMLNode node = _syncing ? null : CustomXMLNode;
			if (node != null && _control.Document.IndexOf(_control.Marker) >= 0)
			{
				_syncing = true;
				try { node.Text = _control.Document.OnBeforeStoreUpdate(_control, _control.Range.Text); }
				finally { _syncing = false; }
			}
		}

		/// <summary>Shows the node's text in the control, as ContentControlBeforeContentUpdate leaves it.</summary>
		private void Pull()
		{
			CustomXMLNode node = _syncing || _control.Document.IndexOf(_control.Marker) < 0 ? null : CustomXMLNode;
			string content = node == null ? null : _control.Document.OnBeforeContentUpdate(_control, node.Text);
			if (node != null && _control.Range.Text != content)
			{
				_syncing = true;
				try
				{
					Range range = _control.Range;
					_control.Document.Replace(range.Start, range.End, content);
				}
				finally { _syncing = false; }
			}
		}

		private void OnNodeInserted(CustomXMLNode newNode, bool inUndoRedo)
		{
			Pull();
		}

		private void OnNodeReplaced(CustomXMLNode oldNode, CustomXMLNode newNode, bool inUndoRedo)
		{
			Pull();
		}

		private void OnNodeDeleted(CustomXMLNode oldNode, CustomXMLNode oldParentNode, CustomXMLNode oldNextSibling, bool inUndoRedo)
		{
			Pull();
		}
	}
}
