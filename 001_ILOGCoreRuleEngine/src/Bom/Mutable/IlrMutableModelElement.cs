/*
 * Base of the mutable type, member, package and parameter interfaces, giving each editable element
 * a name, a visibility flag, a trim call and a link back to its IlrMutableObjectModel.
 */
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Bom.Mutable
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrMutableModelElement : IlrModelElement
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrMutableObjectModel GetMutableObjectModel();

        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetVisible(bool visibleFlag);

        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetName(string name);

        [EditorBrowsable(EditorBrowsableState.Never)]
        void TrimToSize();
    }
}
