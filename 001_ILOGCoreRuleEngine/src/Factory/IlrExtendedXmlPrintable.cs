using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Factory
{
    /// <summary>
    /// Prints an extended value in XML form; set on an extended value beside its text printer.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrExtendedXmlPrintable
    {
    }
}
