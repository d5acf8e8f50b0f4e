/*
 * Edits a package's contents. Nested packages, enums and classes can be replaced from non-generic
 * ILists, removed or moved out, and nested packages and classes can also be added one at a time.
 * The enclosing package is set through its own setter.
 */
using System.Collections;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Bom.Mutable
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrMutablePackage : IlrBomPackage, IlrMutableModelElement
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrMutablePackage MakePackage(string relName);

        [EditorBrowsable(EditorBrowsableState.Never)]
        bool RemovePackage(IlrBomPackage pkg);

        [EditorBrowsable(EditorBrowsableState.Never)]
        bool RemoveEnum(IlrEnum enumeration);

        [EditorBrowsable(EditorBrowsableState.Never)]
        bool RemoveClass(IlrClass aClass);

        /// <summary>
        /// The three MoveOut overloads are chosen by the argument's static type; an argument typed
        /// as more than one of IlrBomPackage, IlrEnum and IlrClass makes the call ambiguous at
        /// compile time.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool MoveOut(IlrBomPackage pkg);

        [EditorBrowsable(EditorBrowsableState.Never)]
        bool MoveOut(IlrEnum enumeration);

        [EditorBrowsable(EditorBrowsableState.Never)]
        bool MoveOut(IlrClass clazz);

        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetEnclosingPackage(IlrBomPackage enclosingPackage);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetNestedPackages(IList nestedPackages);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        void AddNestedPackage(IlrBomPackage nestedPackage);
        
        /// <summary>
        /// Enums have SetEnums and RemoveEnum but no Add method here.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetEnums(IList enums);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetClasses(IList classes);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        void AddClass(IlrClass clazz);
    }
}
