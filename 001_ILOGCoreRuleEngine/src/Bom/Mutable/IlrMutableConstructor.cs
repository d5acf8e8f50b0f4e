using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Bom.Mutable
{
    /// <summary>
    /// Editable constructor.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrMutableConstructor : IlrConstructor, IlrMutableMethod
    {
    }
}
