/*
 * Turns text under a "boolean" element into a bool through the shared primitive reading and
 * writing logic.
 */
using System;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Base.Xml.Converter {

  [EditorBrowsable(EditorBrowsableState.Never)]
  public class IlrBooleanConverter : IlrPrimitiveConverter {
    [EditorBrowsable(EditorBrowsableState.Never)]
    static readonly IlrQName XML_ELEMENT = new IlrQName("boolean");

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override Type[] GetSupportedClasses() {
      // object is listed along with bool among the types this converter reports as supported.
      return new Type[] { typeof(bool), typeof(object) };
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override IlrQName GetXmlElement() {
      return XML_ELEMENT;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected internal override object Convert(string text, IlrErrorManager errorManager) {
      // bool.Parse ignores case and surrounding whitespace, so "True" and " false " parse. Any
      // other text throws a FormatException.
      return bool.Parse(text);
    }
  }
}
