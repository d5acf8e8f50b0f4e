/*
 * Gives the mutable model its default package, package creation by fully qualified name, its
 * IlrModelFactory, a linking flag with getter and setter, and TrimToSize.
 */
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Bom.Mutable
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrMutableObjectModel : IlrObjectModel
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        void TrimToSize();
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrMutablePackage GetDefaultMutablePackage();
        
        /// <summary>
        /// Returns IlrBomPackage, unlike IlrMutablePackage.MakePackage, which returns
        /// IlrMutablePackage for a relative name.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrBomPackage MakePackage(string fullyQualifiedName);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrModelFactory GetModelFactory();
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool IsLinking();
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetLinking(bool linking);
    }
}
