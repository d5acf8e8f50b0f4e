namespace ILOG.Rules.Office.Word.Utilities {

  using System.Xml;
  using ILOG.Rules.Blx.Office;

  /// <summary>
  /// Writes and changes WordprocessingML: the elements and attributes of the <b>w</b> namespace.
  /// </summary>
  internal static class WordMLUtilities {

    public static void StartWElement(XmlWriter writer, string localName) {
      writer.WriteStartElement("w", localName, WordDocumentUtilities.WordMLNamespace);
    }

    public static void WriteWAttribute(XmlWriter writer, string localName, string value) {
      writer.WriteAttributeString("w", localName, WordDocumentUtilities.WordMLNamespace, value);
    }

    /// <summary>
    /// An empty element with one attribute, such as &lt;w:tag w:val="..."/&gt;.
    /// </summary>
    public static void WriteWElementWithAttribute(XmlWriter writer, string localName, string attributeName, string value) {
      StartWElement(writer, localName);
      WriteWAttribute(writer, attributeName, value);
      writer.WriteEndElement();
    }

    public static void StartParagraph(XmlWriter writer) {
      StartWElement(writer, "p");
    }

    public static void StartRun(XmlWriter writer) {
      StartWElement(writer, "r");
    }

    public static void EndRun(XmlWriter writer) {
      writer.WriteEndElement();
    }

    /// <summary>
    /// Gives a content control element (w:sdt) the tag, adding the tag element when it has none.
    /// </summary>
    public static void SetContentControlTag(XmlElement control, string tag) {
      XmlNamespaceManager namespaces = new XmlNamespaceManager(control.OwnerDocument.NameTable);
      namespaces.AddNamespace("w", WordDocumentUtilities.WordMLNamespace);
      XmlElement properties = (XmlElement)control.SelectSingleNode("w:sdtPr", namespaces);
      XmlElement tagElement = (XmlElement)properties.SelectSingleNode("w:tag", namespaces)
        ?? (XmlElement)properties.AppendChild(control.OwnerDocument.CreateElement("w", "tag", WordDocumentUtilities.WordMLNamespace));
      tagElement.SetAttribute("val", WordDocumentUtilities.WordMLNamespace, tag);
    }
  }
}
