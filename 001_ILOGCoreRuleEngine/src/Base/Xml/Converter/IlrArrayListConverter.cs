/*
 * Reads and writes an ArrayList as an "arrayList" element, using the child-by-child logic it
 * inherits from IlrCollectionConverter.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Xml;

namespace ILOG.CoreRuleEngine.Base.Xml.Converter {

  [EditorBrowsable(EditorBrowsableState.Never)]
  public class IlrArrayListConverter : IlrCollectionConverter {
    [EditorBrowsable(EditorBrowsableState.Never)]
    static readonly IlrQName XML_ELEMENT = new IlrQName("arrayList");

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override Type[] GetSupportedClasses() {
      return new Type[] { (typeof(ArrayList)) };
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override IlrQName GetXmlElement() {
      return XML_ELEMENT;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected internal override ICollection CreateInstance(int initialCapacity) {
      // The capacity passed in is the child node count of the element being read.
      return new ArrayList(initialCapacity);
    }
  }
}
