// Stands in for the Office host's core object model (Microsoft.Office.Core), in memory.
using System;
using System.Collections.Generic;
using System.Xml;

namespace Microsoft.Office.Core
{
	/// <summary>Raised after a node has been inserted into a custom XML part.</summary>
	public delegate void _CustomXMLPartEvents_NodeAfterInsertEventHandler(CustomXMLNode NewNode, bool InUndoRedo);

	/// <summary>Raised after a node has been deleted from a custom XML part.</summary>
	public delegate void _CustomXMLPartEvents_NodeAfterDeleteEventHandler(CustomXMLNode OldNode, CustomXMLNode OldParentNode, CustomXMLNode OldNextSibling, bool InUndoRedo);

	/// <summary>Raised after a node of a custom XML part has been replaced.</summary>
	public delegate void _CustomXMLPartEvents_NodeAfterReplaceEventHandler(CustomXMLNode OldNode, CustomXMLNode NewNode, bool InUndoRedo);

	/// <summary>
	/// A custom XML part of a document: a real XML document with XPath selection and node events.
	/// </summary>
	public class CustomXMLPart
	{
		private readonly CustomXMLParts _parts;
		private readonly Dictionary<XmlNode, CustomXMLNode> _nodes = new Dictionary<XmlNode, CustomXMLNode>();
		private XmlDocument _document = new XmlDocument();
		private XmlNode _removedParent, _removedNext;
		private int _muted;

		internal CustomXMLPart(CustomXMLParts parts)
		{
			_parts = parts;
			Id = "{" + Guid.NewGuid().ToString().ToUpperInvariant() + "}";
			NamespaceManager = new CustomXMLPrefixMappings();
			Hook();
		}

		public event _CustomXMLPartEvents_NodeAfterInsertEventHandler NodeAfterInsert;
		public event _CustomXMLPartEvents_NodeAfterDeleteEventHandler NodeAfterDelete;
		public event _CustomXMLPartEvents_NodeAfterReplaceEventHandler NodeAfterReplace;

		public string Id { get; internal set; }

		public CustomXMLPrefixMappings NamespaceManager { get; private set; }

		public string NamespaceURI
		{
			get { return _document.DocumentElement == null ? string.Empty : _document.DocumentElement.NamespaceURI; }
		}

		public string XML
		{
			get { return _document.OuterXml; }
		}

		public CustomXMLNode DocumentElement
		{
			get { return Wrap(_document.DocumentElement); }
		}

		/// <summary>Replaces the content of an empty part; false when the text is not well-formed XML.</summary>
		public bool LoadXML(string XML)
		{
			XmlDocument document = new XmlDocument();
			try
			{
				document.LoadXml(XML);
			}
			catch (XmlException)
			{
				return false;
			}
			_document = document;
			_nodes.Clear();
			Hook();
			NamespaceManager.AddDeclaredNamespaces(document.DocumentElement);
			return true;
		}

		public void Delete()
		{
			_parts.Remove(this);
		}

		public CustomXMLNodes SelectNodes(string XPath)
		{
			return Select(_document, XPath);
		}

		public CustomXMLNode SelectSingleNode(string XPath)
		{
			CustomXMLNodes nodes = Select(_document, XPath);
			return nodes.Count == 0 ? null : nodes[1];
		}

		public void AddNode(CustomXMLNode Parent, string Name = "", string NamespaceURI = "", CustomXMLNode NextSibling = null, MsoCustomXMLNodeType NodeType = MsoCustomXMLNodeType.msoCustomXMLNodeElement, string NodeValue = "")
		{
			Parent.InsertNodeBefore(Name, NamespaceURI, NodeType, NodeValue, NextSibling);
		}

		internal CustomXMLNode SelectSingleNode(string xpath, XmlNamespaceManager manager)
		{
			return Wrap(_document.SelectSingleNode(xpath, manager));
		}

		internal XmlDocument Document
		{
			get { return _document; }
		}

		internal CustomXMLNodes Select(XmlNode context, string xpath)
		{
			List<CustomXMLNode> result = new List<CustomXMLNode>();
			foreach (XmlNode node in context.SelectNodes(xpath, NamespaceManager.Manager))
			{
				result.Add(Wrap(node));
			}
			return new CustomXMLNodes(result);
		}

		internal CustomXMLNode Wrap(XmlNode node)
		{
			if (node == null)
			{
				return null;
			}
			CustomXMLNode wrapper;
			if (!_nodes.TryGetValue(node, out wrapper))
			{
				wrapper = new CustomXMLNode(this, node);
				_nodes.Add(node, wrapper);
			}
			return wrapper;
		}

		/// <summary>Runs a replacement with the insert and delete events muted, then raises NodeAfterReplace.</summary>
		internal void Replace(CustomXMLNode oldNode, Func<XmlNode> action)
		{
			_muted++;
			XmlNode newNode;
			try
			{
				newNode = action();
			}
			finally
			{
				_muted--;
			}
			if (NodeAfterReplace != null)
			{
				NodeAfterReplace(oldNode, Wrap(newNode), false);
			}
		}

		private void Hook()
		{
			_document.NodeInserted += OnNodeInserted;
			_document.NodeRemoving += OnNodeRemoving;
			_document.NodeRemoved += OnNodeRemoved;
			_document.NodeChanged += OnNodeChanged;
		}

		private bool InTree(XmlNode node)
		{
			while (node != null && !(node is XmlDocument))
			{
				node = node is XmlAttribute ? ((XmlAttribute)node).OwnerElement : node.ParentNode;
			}
			return node != null;
		}

		private void OnNodeInserted(object sender, XmlNodeChangedEventArgs e)
		{
			if (_muted == 0 && NodeAfterInsert != null && InTree(e.Node))
			{
				NodeAfterInsert(Wrap(e.Node), false);
			}
		}

		/// <summary>A value changed in place (text or attribute): the host reports it as a replacement.</summary>
		private void OnNodeChanged(object sender, XmlNodeChangedEventArgs e)
		{
			if (_muted == 0 && NodeAfterReplace != null && InTree(e.Node))
			{
				NodeAfterReplace(Wrap(e.Node), Wrap(e.Node), false);
			}
		}

		private void OnNodeRemoving(object sender, XmlNodeChangedEventArgs e)
		{
			_removedParent = InTree(e.Node) ? e.OldParent : null;
			_removedNext = e.Node.NextSibling;
		}

		private void OnNodeRemoved(object sender, XmlNodeChangedEventArgs e)
		{
			if (_muted == 0 && NodeAfterDelete != null && _removedParent != null)
			{
				NodeAfterDelete(Wrap(e.Node), Wrap(_removedParent), Wrap(_removedNext), false);
			}
		}
	}
}
