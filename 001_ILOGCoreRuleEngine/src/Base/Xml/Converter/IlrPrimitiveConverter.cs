/*
 * Writes a primitive value as the text of its element and reads it back through Convert. An
 * element with no child falls back to GetDefaultValue and records ERROR_XML_014 when that default
 * is null.
 */
using System;
using System.ComponentModel;
using System.Xml;

namespace ILOG.CoreRuleEngine.Base.Xml.Converter {

  [EditorBrowsable(EditorBrowsableState.Never)]
  public abstract class IlrPrimitiveConverter : IlrXmlConverter, IlrXmlBaseConstants {
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected internal abstract object Convert(string text, IlrErrorManager errorManager);

    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract Type[] GetSupportedClasses();

    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract IlrQName GetXmlElement();

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IlrQName GetXmlType() {
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IlrQName GetSchemaLocation() {
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual bool IsReferenceWorthy() {
      // Primitive values report false here, unlike collections.
      return false;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual object GetDefaultValue() {
      // Null means there is no default, so an empty element is reported as an error by ReadObject.
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void WriteObject(object obj0, XmlElement element, IlrXmlMarshallingContext context) {
      // The written text is whatever the value's ToString returns, and Convert must be able to
      // parse it back.
      XmlText text = context.GetDocument().CreateTextNode(obj0.ToString());
      element.AppendChild(text);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual object ReadObject(XmlElement element, IlrXmlUnmarshallingContext context) {
      // The first child is expected to be a text node. An element with no children gives null
      // here.
      XmlText textNode = (XmlText)element.FirstChild;
      if (textNode == null) {
        object defaultValue = GetDefaultValue();
        if (defaultValue == null) {
          // For an empty <boolean/>, the element name "boolean" becomes the message parameter and
          // the key looked up is "xml.data.ERROR_XML_014". The method then returns null.
          context.GetErrorManager().AddError("ERROR_XML_014", new string[] { element.Name }, "xml.data");
        }
        return defaultValue;
      } else {
        // Only the first text node is converted. A failure inside Convert, such as a parse
        // exception, is not caught here.
        return Convert(textNode.Data, context.GetErrorManager());
      }
    }
  }
}
