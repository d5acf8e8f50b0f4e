/*
 * Declares a class or interface of the model: its modifiers, generic info, superclasses and
 * interfaces, and its constructors, methods, attributes, component properties, indexed component
 * properties and destructor. Direct members come back as ILists, while the All..., Inherited...
 * and Members families return IIterator walks. Members can be sorted by an IComparer and filtered
 * by an IlrSelector, and single members are found by name plus argument IlrTypes.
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
    public interface IlrClass : IlrType, IlrNamespace, IlrModelElement, IlrProperties, 
                                IlrTransientProperties
    {
        /// <summary>
        /// Returns the nested IlrClass_Constants.IlrGenericClassInfo type rather than the
        /// IlrGenericInfo interface declared in these files.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrClass_Constants.IlrGenericClassInfo GetGenericInfo();
        /// <summary>
        /// These modifier flags are separate booleans; nothing in this contract makes IsPublic,
        /// IsPrivate and IsProtected exclusive.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool IsInterface();
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool IsStatic();
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool IsPublic();
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool IsPrivate();
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool IsProtected();
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool IsSealed();
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool IsAbstract();
        [EditorBrowsable(EditorBrowsableState.Never)]
        IList GetSuperclasses();
        [EditorBrowsable(EditorBrowsableState.Never)]
        IList GetNestedClasses();
        [EditorBrowsable(EditorBrowsableState.Never)]
        IList GetConstructors();
        [EditorBrowsable(EditorBrowsableState.Never)]
        IList GetMethods();
        /// <summary>
        /// Overloads can share a name, so the by-name lookup still returns an IList rather than one
        /// IlrMethod.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IList GetMethods(String name);
        [EditorBrowsable(EditorBrowsableState.Never)]
        IList GetAttributes();
        [EditorBrowsable(EditorBrowsableState.Never)]
        IList GetComponentProperties();
        [EditorBrowsable(EditorBrowsableState.Never)]
        IList GetIndexedComponentProperties();
        /// <summary>
        /// Only one destructor is exposed: GetDestructor returns a single IlrDestructor, not a
        /// list.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrDestructor GetDestructor();
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool IsImplicit();
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool Visit(IlrObjectModel_Constants.Visitor visitor);
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool IsSubclassOf(IlrClass otherClass);
        /// <summary>
        /// GetFirstSuperclass and GetFirstVisibleSuperclass each return one IlrClass, where
        /// GetSuperclasses returns the whole list.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrClass GetFirstSuperclass();
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrClass GetFirstVisibleSuperclass();
        [EditorBrowsable(EditorBrowsableState.Never)]
        IIterator AllSuperclasses();
        [EditorBrowsable(EditorBrowsableState.Never)]
        IIterator AllMethods();
        [EditorBrowsable(EditorBrowsableState.Never)]
        IIterator AllAttributes();
        [EditorBrowsable(EditorBrowsableState.Never)]
        IIterator AllComponentProperties();
        [EditorBrowsable(EditorBrowsableState.Never)]
        IIterator AllIndexedComponentProperties();
        [EditorBrowsable(EditorBrowsableState.Never)]
        IIterator Interfaces();
        [EditorBrowsable(EditorBrowsableState.Never)]
        IIterator AllInterfaces();
        [EditorBrowsable(EditorBrowsableState.Never)]
        IIterator AllInheritedMethods();
        [EditorBrowsable(EditorBrowsableState.Never)]
        IIterator AllInheritedAttributes();
        [EditorBrowsable(EditorBrowsableState.Never)]
        IIterator Neighbours();
        [EditorBrowsable(EditorBrowsableState.Never)]
        IIterator Members();
        [EditorBrowsable(EditorBrowsableState.Never)]
        IIterator AllMembers();
        [EditorBrowsable(EditorBrowsableState.Never)]
        IIterator AllInheritedMembers();
        /// <summary>
        /// The sorted iterators order members with the given IComparer; the selector overloads also
        /// take an IlrSelector that chooses which members appear.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IIterator MembersSorted(IComparer comparator);
        [EditorBrowsable(EditorBrowsableState.Never)]
        IIterator AllMembersSorted(IComparer comparator);
        [EditorBrowsable(EditorBrowsableState.Never)]
        IIterator MembersSorted(IComparer comparator, IlrSelector selector);
        [EditorBrowsable(EditorBrowsableState.Never)]
        IIterator AllMembersSorted(IComparer comparator, IlrSelector selector);
        /// <summary>
        /// Because of params, GetConstructor() passes an empty IlrType array and GetConstructor(a,
        /// b) passes a two-element one; GetMethod's params overload works the same way after the
        /// name.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrConstructor GetConstructor(params IlrType[] arguments);
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrMethod GetMethod(String name, params IlrType[] arguments);
        /// <summary>
        /// Takes the argument types as an IList, for callers that hold a list rather than an array.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrMethod GetMethod(String name, IList arguments);
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrAttribute GetAttribute(String name);
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrComponentProperty GetComponentProperty(String name);
        /// <summary>
        /// Indexed properties need index argument types besides the name, while attributes and
        /// plain component properties are found by name alone.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrIndexedComponentProperty GetIndexedComponentProperty(String name, params IlrType[] arguments);
    }
}
