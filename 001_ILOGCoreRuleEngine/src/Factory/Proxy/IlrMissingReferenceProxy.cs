/*
 * Gives the rule engine a class object for a reference that carries no members of its own. Every
 * member lookup returns null, an empty list, an empty array or an iterator over an empty list.
 * Superclass questions resolve to the object class of the reflect model returned by GetReflect().
 * Assignability and casting are decided mostly by reference identity. A few queries that need real
 * type information throw NotSupportedException naming the class, while the enum members read the
 * native System.Type returned by GetNativeClass(). The class keeps no mutable state of its own:
 * its setters discard their input, and its shared empty arrays have no slots to write.
 */
namespace ILOG.CoreRuleEngine.Factory.Proxy
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.IO;

    using ILOG.CoreRuleEngine.Bom;
    using ILOG.CoreRuleEngine.Bom.Util;
    using ILOG.CoreRuleEngine.Util;
    using ILOG.J2CsMapping.Collections;

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrMissingReferenceProxy : IlrAbstractClassProxy, IlrReflectClass, IlrMissingReference
    {
        #region Construction
        #region Constructors

        /// <summary>
        /// Internal, so only code in this assembly can create one. The composite model and the
        /// IlrClass go straight to the base proxy, which the inherited lookups (GetReflect,
        /// GetNativeClass, GetFullyQualifiedName) later rely on.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrMissingReferenceProxy(IlrCompositeReflect compositeModel, IlrClass clazz)
            : base(compositeModel, clazz)
        {
        }

        #endregion
        #endregion
        #region Methods

        /// <summary>
        /// Returns the inherited realClass field as the properties source rather than building a
        /// separate properties object here.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal override IlrProperties GetRealProperties()
        {
#line 445 "IlrMissingReferenceProxy.java"
            return realClass;
        }

        /// <summary>
        /// Possible-instance tests on this class are refused outright rather than answered false.
        /// Any caller must expect NotSupportedException, whose message is "ref proxy " followed by
        /// the fully qualified name. IsCastableFrom and IsApplicable(Type) below behave the same
        /// way.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool IsPossibleInstanceOf(IlrReflectClass valueType)
        {
#line 626 "IlrMissingReferenceProxy.java"
            throw new System.NotSupportedException("ref proxy " + GetFullyQualifiedName());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool IsCastableFrom(IlrReflectClass initialType)
        {
#line 630 "IlrMissingReferenceProxy.java"
            throw new System.NotSupportedException("ref proxy " + GetFullyQualifiedName());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool IsApplicable(Type argument)
        {
#line 634 "IlrMissingReferenceProxy.java"
            throw new System.NotSupportedException("ref proxy " + GetFullyQualifiedName());
        }

        /// <summary>
        /// Unlike the throwing checks above, the extended applicability test is answered by the
        /// shared IlrXomUtilities routine, with this proxy passed as the target type.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IlrReflectClass_Constants.Applicable IsApplicableExtended(IlrType argument)
        {
#line 643 "IlrMissingReferenceProxy.java"
            return IlrXomUtilities.IsApplicableExtended(this, argument);
        }

        /// <summary>
        /// The reflect-level assignability check, which also receives the runtime value, is
        /// delegated to IlrXomUtilities. The IlrType overload further down has its own
        /// identity-and-superclass logic instead.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool IsAssignableFrom(IlrReflectClass rightType, object rightValue)
        {
#line 656 "IlrMissingReferenceProxy.java"
            return IlrXomUtilities.IsAssignableFrom(
                this, rightType, rightValue);
        }

        /// <summary>
        /// A zero-length array has no elements to overwrite, so the same instance can be returned
        /// on every call without one caller's use affecting another.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly IlrReflectField[] NO_FIELD =
                    new IlrReflectField[]
                    {
                }
                    ;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IlrReflectField[] GetAllFields()
        {
#line 698 "IlrMissingReferenceProxy.java"
            return NO_FIELD;
        }

        /// <summary>
        /// Shared empty result for GetAllProperties, reused on every call in the same way as
        /// NO_FIELD.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly IlrReflectComponentProperty[] NO_PROPERTY =
                    new IlrReflectComponentProperty[]
                    {
                }
                    ;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IlrReflectComponentProperty[] GetAllProperties()
        {
#line 712 "IlrMissingReferenceProxy.java"
            return NO_PROPERTY;
        }

        /// <summary>
        /// Declared with the proxy element type but returned from GetAllIndexedProperties as
        /// IlrReflectIndexedComponentProperty[] through array covariance. This works only because
        /// that proxy type is assignable to the interface. It holds no elements, so nothing can be
        /// stored into it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly IlrIndexedComponentPropertyProxy[] NO_INDEXER =
                    new IlrIndexedComponentPropertyProxy[]
                    {
                }
                    ;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IlrReflectIndexedComponentProperty[] GetAllIndexedProperties()
        {
#line 722 "IlrMissingReferenceProxy.java"
            return NO_INDEXER;
        }

        /// <summary>
        /// Shared empty result for both GetAllMethods and GetAllOperators, whatever name is asked
        /// for.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly IlrReflectMethod[] NO_METHOD =
                    new IlrReflectMethod[]
                    {
                }
                    ;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IlrReflectMethod[] GetAllMethods(string name)
        {
#line 734 "IlrMissingReferenceProxy.java"
            return NO_METHOD;
        }

        /// <summary>
        /// Operators are looked up by name elsewhere, but here every name gets the same empty
        /// method array as GetAllMethods.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IlrReflectMethod[] GetAllOperators(string name)
        {
#line 738 "IlrMissingReferenceProxy.java"
            return NO_METHOD;
        }

        /// <summary>
        /// Shared empty result for GetAllConstructors.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly IlrReflectConstructor[] NO_CONSTRUCTOR =
                    new IlrReflectConstructor[]
                    {
                }
                    ;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IlrReflectConstructor[] GetAllConstructors()
        {
#line 750 "IlrMissingReferenceProxy.java"
            return NO_CONSTRUCTOR;
        }

        /// <summary>
        /// Single-member lookups return null rather than an empty object. Callers must null-check
        /// the results of this and the following property, field, constructor and method getters.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IlrReflectComponentProperty GetReflectComponentProperty(string propName)
        {
#line 754 "IlrMissingReferenceProxy.java"
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IlrReflectIndexedComponentProperty GetIndexedComponentProperty(string name, IlrReflectClass[] args)
        {
#line 760 "IlrMissingReferenceProxy.java"
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IlrReflectField GetField(string fieldName)
        {
#line 764 "IlrMissingReferenceProxy.java"
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IlrReflectConstructor GetDefaultConstructor()
        {
#line 768 "IlrMissingReferenceProxy.java"
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IlrReflectConstructor GetConstructor(IlrReflectClass[] args)
        {
#line 772 "IlrMissingReferenceProxy.java"
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IlrReflectConstructor GetConstructor(string signature)
        {
#line 776 "IlrMissingReferenceProxy.java"
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IlrReflectConstructor GetVarargsConstructor(
            IlrReflectClass[] args)
        {
#line 781 "IlrMissingReferenceProxy.java"
            return null;
        }

        /// <summary>
        /// Every GetMethod, GetVarArgsMethod and GetOperator overload ignores its name, argument
        /// types, type arguments and match kind and returns null, so overload resolution on this
        /// class never finds a candidate.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IlrReflectMethod GetMethod(string name, IlrReflectClass[] args)
        {
#line 785 "IlrMissingReferenceProxy.java"
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IlrReflectMethod GetMethod(
            string name,
            IlrReflectClass[] args,
            IlrReflectArgument.MatchKind matchKind)
        {
#line 790 "IlrMissingReferenceProxy.java"
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IlrReflectMethod GetMethod(
            string name,
            IlrReflectClass[] args,
            IlrReflectClass[] typeArgs,
            IlrReflectArgument.MatchKind matchKind)
        {
#line 798 "IlrMissingReferenceProxy.java"
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IlrReflectMethod GetMethod(
            string name,
            IlrReflectClass[] args,
            IlrReflectClass[] typeArgs)
        {
#line 804 "IlrMissingReferenceProxy.java"
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IlrReflectMethod GetVarArgsMethod(
            string name,
            IlrReflectClass[] args)
        {
#line 808 "IlrMissingReferenceProxy.java"
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IlrReflectMethod GetVarArgsMethod(
            string name,
            IlrReflectClass[] args,
            IlrReflectClass[] typeArgs)
        {
#line 813 "IlrMissingReferenceProxy.java"
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IlrReflectMethod GetOperator(
            string name,
            IlrReflectClass[] args)
        {
#line 817 "IlrMissingReferenceProxy.java"
            return null;
        }

        /// <summary>
        /// Lookup by signature string also returns null, with no parsing of the signature.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IlrReflectMethod GetMethod(string name, string signature)
        {
#line 821 "IlrMissingReferenceProxy.java"
            return null;
        }

        /// <summary>
        /// Always false. The matching setter discards its value, so calling SetUsingEquals(true)
        /// and then IsUsingEquals() still yields false. The hasher and finder flags below follow
        /// the same pattern.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool IsUsingEquals()
        {
#line 826 "IlrMissingReferenceProxy.java"
            return false;
        }

        /// <summary>
        /// Intentionally empty. The flag is not stored anywhere.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SetUsingEquals(bool value_ren)
        {
#line 830 "IlrMissingReferenceProxy.java"
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool IsUsingHashers()
        {
#line 834 "IlrMissingReferenceProxy.java"
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SetUsingHashers(bool value_ren)
        {
#line 838 "IlrMissingReferenceProxy.java"
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool IsUsingFinders()
        {
#line 842 "IlrMissingReferenceProxy.java"
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SetUsingFinders(bool value_ren)
        {
#line 846 "IlrMissingReferenceProxy.java"
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SetPrimaryKey(string value_ren)
        {
#line 850 "IlrMissingReferenceProxy.java"
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SetFinders(string[] value_ren)
        {
#line 854 "IlrMissingReferenceProxy.java"
        }

        /// <summary>
        /// Writes nothing to the supplied writer and reports no primary-key field.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IlrReflectField ParsePrimaryKey(System.IO.TextWriter writer)
        {
#line 860 "IlrMissingReferenceProxy.java"
            return null;
        }

        /// <summary>
        /// Returns a new empty finder array on each call instead of a shared static one like the
        /// member arrays above. Either way the caller gets zero finders.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IlrReflectFinder[] ParseFinders(System.IO.TextWriter writer)
        {
#line 866 "IlrMissingReferenceProxy.java"
            return new IlrReflectFinder[] { };
        }

        /// <summary>
        /// Both the arrival delay and the matching horizon are reported as null, so callers must
        /// treat a null value as "not set".
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override object GetArrivalDelay()
        {
#line 871 "IlrMissingReferenceProxy.java"
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override object GetMatchingHorizon()
        {
#line 875 "IlrMissingReferenceProxy.java"
            return null;
        }

        /// <summary>
        /// The only superclass this proxy reports is the object class of its reflect model.
        /// GetFirstSuperclass and GetFirstVisibleSuperclass return the same thing, even though
        /// GetSuperclasses and AllSuperclasses yield nothing.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IlrReflectClass GetSuperClass()
        {
#line 880 "IlrMissingReferenceProxy.java"
            return GetReflect().ObjectClass();
        }

        /// <summary>
        /// Climbs the superclass chain until it reaches a class whose IsPublic() is true. If this
        /// proxy is itself public, it returns itself without climbing.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IlrReflectClass GetPublicSuperClass()
        {
#line 887 "IlrMissingReferenceProxy.java"
            // The walk starts at this proxy, so a public proxy is its own public superclass.
            IlrReflectClass result = this;
#line 889 "IlrMissingReferenceProxy.java"
            // Each step casts the current class to IlrClass to call IsPublic. Any class in the
            // chain that does not implement IlrClass would make the cast throw
            // InvalidCastException.
            while (((IlrClass)result).IsPublic () ==false)
            {
#line 893 "IlrMissingReferenceProxy.java"
                // From this proxy the first step lands on the object class from GetSuperClass.
                // After that, each further step uses that class's own GetSuperClass.
                result = result.GetSuperClass();
            }
#line 896 "IlrMissingReferenceProxy.java"
            return result;
        }

        /// <summary>
        /// Returned lists come from the shared Collections.EMPTY_LIST, so no per-call allocation is
        /// made. Callers should only read them.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IList GetSuperclasses()
        {
#line 901 "IlrMissingReferenceProxy.java"
            return Collections.EMPTY_LIST;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IlrNamespace GetNamespace(string name)
        {
#line 905 "IlrMissingReferenceProxy.java"
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IList GetNestedClasses()
        {
#line 909 "IlrMissingReferenceProxy.java"
            return Collections.EMPTY_LIST;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IList GetConstructors()
        {
#line 913 "IlrMissingReferenceProxy.java"
            return Collections.EMPTY_LIST;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IList GetMethods()
        {
#line 917 "IlrMissingReferenceProxy.java"
            return Collections.EMPTY_LIST;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IList GetMethods(string name)
        {
#line 921 "IlrMissingReferenceProxy.java"
            return Collections.EMPTY_LIST;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IList GetAttributes()
        {
#line 925 "IlrMissingReferenceProxy.java"
            return Collections.EMPTY_LIST;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IList GetComponentProperties()
        {
#line 929 "IlrMissingReferenceProxy.java"
            return Collections.EMPTY_LIST;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IList GetIndexedComponentProperties()
        {
#line 933 "IlrMissingReferenceProxy.java"
            return Collections.EMPTY_LIST;
        }

        /// <summary>
        /// Always false, consistent with the empty superclass iterator. It stays false even for the
        /// object class that GetSuperClass reports.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool IsSubclassOf(IlrClass otherClass)
        {
#line 937 "IlrMissingReferenceProxy.java"
            return false;
        }

        /// <summary>
        /// Delegates to GetSuperClass, so the result is the reflect model's object class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IlrClass GetFirstSuperclass()
        {
#line 941 "IlrMissingReferenceProxy.java"
            return GetSuperClass();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IlrClass GetFirstVisibleSuperclass()
        {
#line 945 "IlrMissingReferenceProxy.java"
            return GetSuperClass();
        }

        /// <summary>
        /// Each All* and member iterator wraps a fresh enumerator over the shared empty list in an
        /// IteratorAdapter. Every call therefore gets its own independent iterator over nothing.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IIterator AllSuperclasses()
        {
#line 949 "IlrMissingReferenceProxy.java"
            return new IteratorAdapter(
                Collections.EMPTY_LIST.GetEnumerator());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IIterator AllMethods()
        {
#line 954 "IlrMissingReferenceProxy.java"
            return new IteratorAdapter(
                Collections.EMPTY_LIST.GetEnumerator());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IIterator AllAttributes()
        {
#line 959 "IlrMissingReferenceProxy.java"
            return new IteratorAdapter(
                Collections.EMPTY_LIST.GetEnumerator());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IIterator AllComponentProperties()
        {
#line 964 "IlrMissingReferenceProxy.java"
            return new IteratorAdapter(
                Collections.EMPTY_LIST.GetEnumerator());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IIterator AllIndexedComponentProperties()
        {
#line 969 "IlrMissingReferenceProxy.java"
            return new IteratorAdapter(
                Collections.EMPTY_LIST.GetEnumerator());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IIterator Interfaces()
        {
#line 974 "IlrMissingReferenceProxy.java"
            return new IteratorAdapter(
                Collections.EMPTY_LIST.GetEnumerator());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IIterator AllInterfaces()
        {
#line 979 "IlrMissingReferenceProxy.java"
            return new IteratorAdapter(
                Collections.EMPTY_LIST.GetEnumerator());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IIterator AllInheritedMethods()
        {
#line 984 "IlrMissingReferenceProxy.java"
            return new IteratorAdapter(
                Collections.EMPTY_LIST.GetEnumerator());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IIterator AllInheritedAttributes()
        {
#line 989 "IlrMissingReferenceProxy.java"
            return new IteratorAdapter(
                Collections.EMPTY_LIST.GetEnumerator());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IIterator Neighbours()
        {
#line 994 "IlrMissingReferenceProxy.java"
            return new IteratorAdapter(
                Collections.EMPTY_LIST.GetEnumerator());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IIterator Members()
        {
#line 999 "IlrMissingReferenceProxy.java"
            return new IteratorAdapter(
                Collections.EMPTY_LIST.GetEnumerator());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IIterator AllMembers()
        {
#line 1004 "IlrMissingReferenceProxy.java"
            return new IteratorAdapter(
                Collections.EMPTY_LIST.GetEnumerator());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IIterator AllInheritedMembers()
        {
#line 1009 "IlrMissingReferenceProxy.java"
            return new IteratorAdapter(
                Collections.EMPTY_LIST.GetEnumerator());
        }

        /// <summary>
        /// The comparator and selector are ignored, since there are no members to sort or filter.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IIterator MembersSorted(IComparer comparator)
        {
#line 1014 "IlrMissingReferenceProxy.java"
            return new IteratorAdapter(
                Collections.EMPTY_LIST.GetEnumerator());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IIterator AllMembersSorted(IComparer comparator)
        {
#line 1019 "IlrMissingReferenceProxy.java"
            return new IteratorAdapter(
                Collections.EMPTY_LIST.GetEnumerator());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IIterator MembersSorted(
            IComparer comparator,
            IlrSelector selector)
        {
#line 1024 "IlrMissingReferenceProxy.java"
            return new IteratorAdapter(
                Collections.EMPTY_LIST.GetEnumerator());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IIterator AllMembersSorted(
            IComparer comparator,
            IlrSelector selector)
        {
#line 1029 "IlrMissingReferenceProxy.java"
            return new IteratorAdapter(
                Collections.EMPTY_LIST.GetEnumerator());
        }

        /// <summary>
        /// The IlrType-based lookups for constructors, methods, attributes and component properties
        /// return null, like the reflect-level lookups above.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IlrConstructor GetConstructor(IlrType[] arguments)
        {
#line 1034 "IlrMissingReferenceProxy.java"
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IlrMethod GetMethod(string name, IlrType[] arguments)
        {
#line 1038 "IlrMissingReferenceProxy.java"
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IlrMethod GetMethod(string name, IList arguments)
        {
#line 1042 "IlrMissingReferenceProxy.java"
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IlrAttribute GetAttribute(string name)
        {
#line 1046 "IlrMissingReferenceProxy.java"
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IlrComponentProperty GetComponentProperty(string name)
        {
#line 1050 "IlrMissingReferenceProxy.java"
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IlrIndexedComponentProperty GetIndexedComponentProperty(
            string name,
            IlrType[] arguments)
        {
#line 1054 "IlrMissingReferenceProxy.java"
            return null;
        }

        /// <summary>
        /// Neither a domain nor a local domain is defined, so value-domain checks against this
        /// class receive null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IlrDomain GetDomain()
        {
#line 1058 "IlrMissingReferenceProxy.java"
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IlrDomain GetLocalDomain()
        {
#line 1062 "IlrMissingReferenceProxy.java"
            return null;
        }

        /// <summary>
        /// A type is assignable to this proxy only if it is this very object, or a class whose
        /// superclass iterator yields this object. For example, a class whose AllSuperclasses
        /// yields [X, this] returns true on the second element. A non-class type that is not this
        /// proxy returns false.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool IsAssignableFrom(IlrType otherType)
        {
#line 1066 "IlrMissingReferenceProxy.java"
            // Reference comparison through Object, so no Equals override on either side takes
            // part.
            if ((Object) otherType == (Object) this)
            {
#line 1068 "IlrMissingReferenceProxy.java"
                return true;
            }
#line 1070 "IlrMissingReferenceProxy.java"
            // Only class types have a superclass chain to search, so other kinds of type skip
            // straight to false.
            if (otherType.IsClass())
            {
#line 1072 "IlrMissingReferenceProxy.java"
                // otherType is known to be a class here, so casting it through object to IlrClass
                // is expected to succeed before its superclasses are asked for.
                IIterator it = ((IlrClass)(object) otherType).AllSuperclasses();
#line 1073 "IlrMissingReferenceProxy.java"
                // A class may hand back no iterator at all. Null is treated as having no
                // superclasses rather than being dereferenced.
                if (it != null)
                {
#line 1075 "IlrMissingReferenceProxy.java"
                    // The search stops at the first match and returns true. The iterator is not
                    // drained further.
                    while (it.HasNext())
                    {
#line 1079 "IlrMissingReferenceProxy.java"
                        // Identity again: a superclass that merely has the same name as this proxy
                        // does not count.
                        if ((Object) this == (Object) it.Next())
                        {
#line 1081 "IlrMissingReferenceProxy.java"
                            return true;
                        }
                    }
                }
            }
#line 1088 "IlrMissingReferenceProxy.java"
            return false;
        }

        /// <summary>
        /// Decides whether a value of the given type can be passed where this proxy's type is
        /// expected. A null argument stands for a null value: it fits unless this type is
        /// primitive. Otherwise the answer is IsAssignableFrom(argument).
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool IsApplicable(IlrType argument)
        {
#line 1094 "IlrMissingReferenceProxy.java"
            IlrType argumentType = this;
#line 1095 "IlrMissingReferenceProxy.java"
            // Null is handled before IsAssignableFrom is called, because that method calls
            // argument.IsClass() and needs a non-null type.
            if (argument == null)
            {
#line 1101 "IlrMissingReferenceProxy.java"
                return !argumentType.IsPrimitiveType();
            }
#line 1103 "IlrMissingReferenceProxy.java"
            // For example, if argument is a class whose superclasses include this proxy, the call
            // returns true. If argument is an unrelated class, the call returns false.
            if (argumentType.IsAssignableFrom(argument))
            {
#line 1105 "IlrMissingReferenceProxy.java"
                return true;
            }
#line 1107 "IlrMissingReferenceProxy.java"
            return false;
        }

        /// <summary>
        /// Casting is allowed only to this same object. Every other target, including the object
        /// class, gives false.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool IsCastableTo(IlrType otherClass)
        {
#line 1111 "IlrMissingReferenceProxy.java"
            return (Object) otherClass == (Object) this;
        }

        /// <summary>
        /// Generic instantiation checks are handed to IlrClassUtilities together with the caller's
        /// bindings map.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool IsInstantiableTo(IDictionary bindings, IlrType otherType)
        {
#line 1115 "IlrMissingReferenceProxy.java"
            return IlrClassUtilities.IsInstantiable(this, bindings, otherType);
        }

        /// <summary>
        /// Nested lookups by name, including generic ones by raw name and type-parameter count,
        /// find nothing.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IlrClass GetClass(string name)
        {
#line 1119 "IlrMissingReferenceProxy.java"
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IlrClass GetGenericClass(
            string rawClassName,
            int numberOfTypeParameters)
        {
#line 1123 "IlrMissingReferenceProxy.java"
            return null;
        }

        /// <summary>
        /// Returns null, not an empty list like the other list getters, so a caller iterating the
        /// result must check for null first.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IList GetClasses()
        {
#line 1127 "IlrMissingReferenceProxy.java"
            return null;
        }

        /// <summary>
        /// The name cannot be changed. Both this and GetLineNumber throw NotSupportedException
        /// built from the current fully qualified name.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void SetFullyQualifiedName(string fqn)
        {
#line 1131 "IlrMissingReferenceProxy.java"
            throw new System.NotSupportedException("ref proxy " + GetFullyQualifiedName());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual int GetLineNumber()
        {
#line 1135 "IlrMissingReferenceProxy.java"
            throw new System.NotSupportedException("ref proxy " + GetFullyQualifiedName());
        }

        /// <summary>
        /// Reported as not sealed. No flag is consulted.
        /// </summary>
        public bool IsSealed()
        {
#line 1141 "IlrMissingReferenceProxy.java"
            return false;
        }

        #endregion
        #region Properties

        /// <summary>
        /// Reads IsEnum on the System.Type from GetNativeClass(), so the answer comes from the
        /// native type rather than from any member of this proxy.
        /// </summary>
        public override bool IsNativeEnum
        {
            get
            {
                return GetNativeClass().IsEnum;
            }
        }

        #endregion
        #region Additional methods

        /// <summary>
        /// Maps the enum's underlying integral type into the reflect model. For an enum declared as
        /// byte, Enum.GetUnderlyingType returns System.Byte, and MapClass turns that into the
        /// model's class for it.
        /// </summary>
        public override IlrReflectClass GetNativeEnumType()
        {
#line 152 "IlrNativeEnumReflectClass.java"
            Type clazz = GetNativeClass();
#line 153 "IlrNativeEnumReflectClass.java"
            // Non-enum native types return null here. Enum.GetUnderlyingType would throw
            // ArgumentException for them.
            if (clazz.IsEnum ==false)
            {
#line 155 "IlrNativeEnumReflectClass.java"
                return null;
            }
#line 157 "IlrNativeEnumReflectClass.java"
            return GetReflect().MapClass(Enum.GetUnderlyingType(clazz));
        }

        /// <summary>
        /// Unlike GetNativeEnumType, there is no IsEnum check. For a non-enum native type,
        /// Enum.GetNames throws ArgumentException, so callers should test IsNativeEnum first.
        /// </summary>
        public override string[] GetNativeEnumNames()
        {
#line 168 "IlrNativeEnumReflectClass.java"
            return Enum.GetNames(GetNativeClass());
        }

        /// <summary>
        /// Enum.GetValues also requires an enum type and throws ArgumentException otherwise. The
        /// returned Array holds the boxed enum values.
        /// </summary>
        public override Array GetNativeEnumValues()
        {
#line 172 "IlrNativeEnumReflectClass.java"
            return Enum.GetValues(GetNativeClass());
        }

        #endregion

        /// <summary>
        /// Lookup by alternate name, for methods and for attributes, throws a plain
        /// System.Exception on every call rather than returning null. Callers cannot rely on it to
        /// report "not found".
        /// </summary>
        public override IlrMethod GetMethodByAlternateName(string alternateName, IlrType[] arguments)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override IlrAttribute GetAttributeByAlternateName(string alternateName)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }
}
