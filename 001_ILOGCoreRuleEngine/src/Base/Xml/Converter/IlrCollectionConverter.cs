/*
 * Serializes a collection as one XML element whose child elements are its items, each written and
 * read back through the marshalling context. A subclass supplies the element name, the supported
 * types and, through CreateInstance, the concrete collection to fill when reading.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Xml;
using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Base.Xml.Converter {

  /// <summary>
  /// Reading calls CreateInstance first and then adds each decoded child to the new collection in
  /// document order.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public abstract class IlrCollectionConverter : IlrXmlConverter {

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected internal abstract ICollection CreateInstance(int initialCapacity);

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
      // Collections report true here, while the primitive converters report false.
      return true;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void WriteObject(object obj0, XmlElement element, IlrXmlMarshallingContext context) {
      // Writes the collection as a sequence of children
      ICollection collection = (ICollection)obj0;
      // Items are written in enumeration order, each one handed to the context as a child of this
      // element.
      IIterator it = new IteratorAdapter(collection.GetEnumerator());
      while (it.HasNext()) {
        object o = it.Next();
        context.WriteObject(o, element);
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual object ReadObject(XmlElement element, IlrXmlUnmarshallingContext context) {
      // Creates a collection and read children
      XmlNodeList children = element.ChildNodes;
      // ChildNodes also counts whitespace and comment nodes, so the capacity can be larger than
      // the number of items actually added.
      ICollection result = CreateInstance(children.Count);
      for (int i = 0;i < children.Count;i++) {
        XmlNode node = (XmlNode)children.Item(i);
        // Only element children become items. Text and other node kinds between them are skipped.
        if (node is XmlElement) {
          // The collection under construction is passed to the context along with the child
          // element.
          Collections.Add(result, context.ReadObject(result, (XmlElement)node));
        }
      }
      return result;
    }
  }
}
