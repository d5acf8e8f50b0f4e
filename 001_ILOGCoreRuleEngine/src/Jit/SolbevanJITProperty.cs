
/*
 * Reflected property view: type, name, index parameters, and getter and setter methods.
 */
namespace ILOG.CoreRuleEngine.Jit {
    public interface SolbevanJITProperty: SolbevanJITMember, SolbevanJITReflectElement, SolbevanJITAnnotatedElement {
        int GetAccessModifiers();
        /// <summary>
        /// Through a reference typed as this interface, GetType() returns a SolbevanJITType;
        /// through an object reference, it is System.Object.GetType.
        /// </summary>
        SolbevanJITType GetType();
        string GetName();
        int GetIndexParameterCount();
        SolbevanJITType GetIndexParameterTypeAt(int index);
        SolbevanJITMethod GetGetMethod();
        SolbevanJITMethod GetSetMethod();
        bool IsIndexedBy(SolbevanJITType[] indexTypes);
    }
}
