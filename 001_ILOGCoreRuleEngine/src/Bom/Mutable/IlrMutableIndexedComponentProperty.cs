using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Bom.Mutable
{
    /// <summary>
    /// Editable indexed property: its index parameters are edited as the parameter list.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrMutableIndexedComponentProperty : IlrIndexedComponentProperty, IlrMutableComponentProperty,
                                                          IlrMutableMemberWithParameter
    {
    }
}
