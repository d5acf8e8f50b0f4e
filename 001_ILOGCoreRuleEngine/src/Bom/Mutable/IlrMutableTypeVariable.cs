/*
 * A mutable type variable, the parameter type of CreateGenericDefinition and
 * IlrMutableMethod.SetTypeParameters; its declaring element can be any IlrModelElement.
 */
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Bom.Mutable
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrMutableTypeVariable : IlrMutableType, IlrTypeVariable
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetDeclaringElement(IlrModelElement element);
    }
}
