using System.Xml;

using Microsoft.Office.Interop.Word;

using XmlElement = System.Xml.XmlElement;

namespace ILOG.Rules.Office.Word
{
	using System.Collections;
  using System;
  using System.Collections.Generic;

  public sealed class WordXmlUtilities
  {
		private WordXmlUtilities() { }

		/// <summary>
		/// Gets the child {@link XMLNode} for the specified namespace and name.
		/// </summary>
		/// <param name="namespaceUri">the namespace for the name (may be null)</param>
		/// <returns>the child node, or null if not found</returns>
		public static XMLNode GetChildNode(XMLNodes nodes, string namespaceUri, string name) {
      // Comparisons are ordinal and case-sensitive; the first match in document order is returned.
      foreach (XMLNode node in nodes) {
        if (node.BaseName.Equals(name)) {
          if (namespaceUri == null || node.NamespaceURI.Equals(namespaceUri)) {
            return node;
          }
        }
      }
      return null;
    }

    public static XMLNode GetAttribute(XMLNode node, string attrName) {
      return GetNodeByName(node.Attributes, attrName);
    }

    public static string GetAttributeValue(XMLNode node, string attrName) {
      XMLNode attr = GetAttribute(node, attrName);
      if (attr == null) return null;
      return attr.NodeValue;
    }
    
    public static void SetAttributeValue(XMLNode node, string attrName, string attrValue) {
      XMLNode attr = GetAttribute(node, attrName);
      if (attr == null) {
        object objMissing = System.Type.Missing;
        // A missing attribute is created with no namespace before its value is set.
        attr = node.Attributes.Add(attrName, null, ref objMissing);
      }
      attr.NodeValue = attrValue;
      // Reading the value back detects whether Word stored it unchanged.
      if (attr.NodeValue != attrValue) {
        // Workaround for a Word's Xml model bug:
        // According to MSDN on XMLNode.NodeValue:
        // "If Microsoft Word is unable to determine the datatype of a node from its XML schema,
        // setting the node value to a numeral displays a string of hash marks(####) in the document".
        // The workaround suggested by Microsoft consists in removing & re-creating the node :
        object objMissing = System.Type.Missing;
        // Add is called again for the same name to re-create the attribute before setting the
        // value once more.
        attr = node.Attributes.Add(attrName, null, ref objMissing);
        attr.NodeValue = attrValue;
      }
    }

    private static XMLNode GetNodeByName(XMLNodes nodes, string nodeName) {
      foreach (XMLNode node in nodes) {
        // Matches the base name only, so attributes from different namespaces with the same local
        // name are not told apart.
        if (node.BaseName.Equals(nodeName)) return node;
      }
      return null;
    }

    
    //
    // Returns the position of a node in the sequence of nodes having the
    // same name (and nsPrefix), indexed from 0
    //
    public static int GetPositionInSequence(XMLNode node) {
      // Counts earlier siblings with the same base name and namespace; the first such node gives
      // 0.
      int position = 0;
      
      XMLNode previousNode =  node.PreviousSibling;
      while (previousNode != null) {
        if (previousNode.BaseName == node.BaseName &&
            previousNode.NamespaceURI == node.NamespaceURI) position++;
        
        previousNode = previousNode.PreviousSibling;
      }
      
      return position;
    }

    //
    // The following delete methods are a fix for COM calls errors when
    // calling Delete() on XML nodes, happening somewhat randomly
    //
    public static void DeleteNode(XMLNode node) {
      // first delete all the nodes of root.ChildNodes collection
      // this is to work around a problem with .Delete() below
      // that appears to be insensitive to during the modification
      // of root.ChildNodes collection
      IList nodes = GetChildNodes(node);
      // Children are removed from a snapshot so the live collection is not enumerated while it
      // changes.
      foreach (XMLNode child in nodes) {
        node.RemoveChild(child);
      }

      XMLNode parent = node.ParentNode;
      if (parent != null) {
        // The node is detached through its parent when it has one; only a root is deleted
        // directly.
        parent.RemoveChild(node);
      }
      else {
        // The text is cleared before Delete, so the content of a root node does not remain in the
        // document.
        node.Text = string.Empty;
        node.Delete();
      }
    }
    
    public static void DeleteChildNodes(XMLNode node) {
      IList childNodes = GetChildNodes(node);
      foreach (XMLNode child in childNodes) {
        // Depth-first: grandchildren are deleted before their parent, and the node itself is kept.
        DeleteChildNodes(child);
        child.Delete();
      }
    }
    
    private static IList GetChildNodes(XMLNode node) {
      // Word XMLDocument collections are slow to browse.
      // This method builds a copy of node.ChildNodes.
      
      IList childNodes = new ArrayList();
      // The ArrayList snapshot stays stable while callers remove the nodes it lists.
      foreach (XMLNode child in node.ChildNodes) {
        childNodes.Add(child);
      }
      return childNodes;
    }
    
    public static XMLNamespace FindNamespace(Application appication, string namespaceUri) {
      foreach (XMLNamespace xmlNs in appication.XMLNamespaces) {
        if (xmlNs.URI.Equals(namespaceUri)) return xmlNs;
      }

      return null;
    }

    public static XMLSchemaReference FindSchemaReference(Document wordDoc, string nsURI) {
      if (wordDoc != null) {
        foreach (XMLSchemaReference xsr in wordDoc.XMLSchemaReferences) {
          // Matches by exact, case-sensitive URI; null is returned when the document is null or
          // has no matching schema reference.
          if (xsr.NamespaceURI == nsURI) return xsr;
        }
      }
      return null;
    }

    /// <summary>
    /// Copies the xml attributes (values and names) to the given node
    /// </summary>
    /// <param name="source">The source node of the attributes</param>
    /// <param name="dest">The node to set the attributes</param>
    /// <exception cref="System.ArgumentException">Thrown if source or dest are
    /// null</exception>
    /// <remarks>The copy do not add missing attributes in dest. Not existing
    /// source attributes are not removed from dest</remarks>
    public static void CopyAttributes(XmlElement source, XMLNode dest)
    {
      // Only attributes that already exist on dest are updated, by local name; source namespaces
      // are ignored.
      if (source == null || dest == null) throw new ArgumentException();
      foreach (XmlNode attr in source.Attributes)
      {
        XMLNode destAttr = GetAttribute(dest, attr.LocalName);
        if (destAttr != null)
        {
          SetAttributeValue(dest, attr.LocalName, attr.Value);
        }
      }
    }
  }
}
