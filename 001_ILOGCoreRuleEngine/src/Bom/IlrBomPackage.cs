/*
 * Declares a package in the model tree: it may be the default package, knows its enclosing
 * package, and holds nested packages, enums and classes. Direct contents come back as ILists or
 * are found by simple name, while Types and the All... methods return an IIterator instead, which
 * is stepped through rather than indexed.
 */
#define NETFX_CORE
#define REFEMIT
#define SILVERLIGHT

namespace ILOG.CoreRuleEngine.Bom
{
    using System;
    using System.ComponentModel;
    using System.Collections;
    using ILOG.J2CsMapping.Collections;
    using ILOG.CoreRuleEngine.Util;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrBomPackage : IlrNamespace, IlrModelElement, IlrProperties, 
                                     IlrTransientProperties, IlrVisitable
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool IsDefaultPackage();
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrBomPackage GetEnclosingPackage();
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool Visit(IlrObjectModel_Constants.Visitor visitor);
        [EditorBrowsable(EditorBrowsableState.Never)]
        IList GetNestedPackages();
        [EditorBrowsable(EditorBrowsableState.Never)]
        IList GetEnums();
        [EditorBrowsable(EditorBrowsableState.Never)]
        IList GetClasses();
        [EditorBrowsable(EditorBrowsableState.Never)]
        IIterator Types();
        /// <summary>
        /// Each of the three lookups takes a String name and returns a single nested package, enum
        /// or class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrBomPackage GetNestedPackage(String name);
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrEnum GetEnum(String name);
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrClass GetClass(String name);
        [EditorBrowsable(EditorBrowsableState.Never)]
        IIterator AllPackages();
        [EditorBrowsable(EditorBrowsableState.Never)]
        IIterator AllEnums();
        [EditorBrowsable(EditorBrowsableState.Never)]
        IIterator AllClasses();
    }
}
