/*
 * Turns text under a "byte" element into a byte through the shared primitive reading and writing
 * logic.
 */
using System;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Base.Xml.Converter {

  [EditorBrowsable(EditorBrowsableState.Never)]
  public class IlrByteConverter : IlrPrimitiveConverter {
    [EditorBrowsable(EditorBrowsableState.Never)]
    static readonly IlrQName XML_ELEMENT = new IlrQName("byte");

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override Type[] GetSupportedClasses() {
      return new Type[] { (typeof(byte)), (typeof(Byte)) };
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override IlrQName GetXmlElement() {
      return XML_ELEMENT;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected internal override object Convert(string text, IlrErrorManager errorManager) {
      // The text is parsed as an int and then narrowed. In an unchecked context "300" becomes 44,
      // because only the low 8 bits are kept.
      return (byte)int.Parse(text);
    }
  }
}
