using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Bom.Mutable
{
    /// <summary>
    /// Editable destructor.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrMutableDestructor : IlrDestructor, IlrMutableMethod
    {
    }
}
