/*
 * Makes an actual value editable through two separate setters: one for its value as a plain object
 * and one for its IlrType.
 */
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Bom.Mutable
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrMutableActualValue : IlrActualValue
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetValue(object value_ren);

        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetType(IlrType type);
    }
}
