using System;
using System.Collections;
using System.ComponentModel;
using System.Text;
using ILOG.CoreRuleEngine.Bom.Util.Platform;
using ILOG.CoreRuleEngine.Util;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Text;

namespace ILOG.CoreRuleEngine.Bom.Util
{
    /// <summary>
    /// The top-level helpers here are static and take the class or type they inspect as an
    /// argument; EditorBrowsable(Never) keeps this type and its members out of IntelliSense
    /// listings.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrClassUtilities
    {
        #region Fields

        /// <summary>
        /// Shared zero-length array returned by GetParameterTypes for members without parameters;
        /// one instance can be handed to every caller without a new allocation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static readonly IlrType[] NO_PARAMETERS = new IlrType[0];

        #endregion

        #region Methods

        /// <summary>
        /// Returns the first superclass of a class that is not an interface.
        /// </summary>
        /// <param name="aClass"> the class to inspect.</param>
        /// <returns> the first superclass or<code>null</code> if this class has
        /// no superclass.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        static public IlrClass GetFirstSuperclass(IlrClass aClass)
        {
            // Direct superclasses come back as one list that can mix a base class with interfaces;
            // a null list means none are declared.
            IList supers = aClass.GetSuperclasses();
            if (supers != null)
            {
                // Scans in declared order and stops at the first entry that is not an interface;
                // if every entry is an interface the loop ends and null is returned.
                for (int i = 0; i < supers.Count; i++)
                {
                    IlrClass sup = (IlrClass)supers[i];
                    if (!sup.IsInterface())
                        return sup;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the firstVisibleSuperclass of a class.
        /// </summary>
        /// <param name="aClass"> the class to inspect.</param>
        /// <returns> the first superclass or <code>null</code> if this class has no
        /// superclass.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        static public IlrClass GetFirstVisibleSuperclass(IlrClass aClass)
        {
            // The class itself is never a candidate, even when visible: the walk starts at its
            // first superclass and climbs one level at a time through each class's own
            // GetFirstSuperclass until a visible class or the top of the chain (null) is reached.
            aClass = aClass.GetFirstSuperclass();
            while (aClass != null && !aClass.IsVisible())
            {
                aClass = aClass.GetFirstSuperclass();
            }
            return aClass;
        }

        /// <summary>
        /// Get the .Net class that should be used to represent instances of this
        /// type at run-time. We expect that this will not be a pure primitive type Ie
        /// given an IlrClass that represents int this method should return Integer
        /// only These primitive types are genuine .Net Types, so if this were a
        /// straight call to getNativeClass for an IlrClass that represented a
        /// primitive type, then this method would return .Net primitive types.
        /// </summary>
        /// <param name="type"></param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        static public Type GetInheritedNativeClass(IlrType type)
        {
            // The object model decides which mapping applies: business models resolve classes
            // through their native binding, other models use each class's own native class.
            bool isBusinessType = type.GetObjectModel().IsBusiness();
            if (type.IsPrimitiveType())
            {
                // For a business primitive, the type code of the underlying native class is cast
                // to int and handed to IlrNativeBinding.GetPrimitiveClass, which picks the runtime
                // class; the cast to IlrClass throws if the primitive type is not an IlrClass.
                if (isBusinessType)
                {
                    return
                        IlrNativeBinding.GetPrimitiveClass(
                            (int)Type.GetTypeCode(((IlrClass)
                                            type).GetNativeClass()));
                }
                else
                {
                    return type.GetNativeClass();
                }
            }
            // Non-primitive classes climb the hierarchy until some class resolves to a native
            // type; a type that is neither primitive nor an IlrClass falls through to null.
            if (type is IlrClass)
            {
                IlrClass clazz = (IlrClass)type;
                while (clazz != null)
                {
                    if (isBusinessType)
                    {
                        // Business models ask the binding by class and fully qualified name; a
                        // null answer means keep climbing.
                        Type result = type.GetObjectModel().GetNativeBinding().GetClassFromIlrClass(clazz, 
                            clazz.GetFullyQualifiedName());
                        if (result != null)
                        {
                            return result;
                        }
                    }
                    else if (clazz.GetNativeClass() != null)
                    {
                        return clazz.GetNativeClass();
                    }
                    // Only the first superclass is followed, except that the object class is
                    // skipped in favour of the second entry. Example: supers [Object, Base]
                    // continues with Base; supers [Object] alone ends with null, so the object
                    // class itself is never resolved by this loop.
                    IList supers = clazz.GetSuperclasses();
                    if (supers != null && supers.Count > 0)
                    {
                        IlrClass parent = (IlrClass)supers[0];
                        if (type.GetObjectModel().IsObjectClass(parent))
                        {
                            if (supers.Count > 1)
                            {
                                clazz =
                                    (IlrClass)supers[1];
                            }
                            else
                            {
                                return null;
                            }
                        }
                        else
                        {
                            clazz = parent;
                        }
                    }
                    else
                    {
                        // end of recursion, we found nothing
                        return null;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the list of all the superclasses of a class, nearest first.
        /// </summary>
        /// <param name="aClass">the class to inspect</param>
        /// <returns>the list of the superclasses</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        static public ArrayList GetAllSuperClasses(IlrClass aClass)
        {
            // A null superclass list gives a fresh empty list rather than null, so callers can
            // iterate without a check.
            if (aClass.GetSuperclasses() == null)
            {
                return new ArrayList();
            }
            // allSuperclasses is only a membership test while res keeps the order; the direct
            // superclasses are copied first, in their declared order.
            ISet allSuperclasses = new HashedSet();
            ArrayList res = new ArrayList();
            IList superclasses = aClass.GetSuperclasses();
            for (int i = 0; i < superclasses.Count; i++)
            {
                object superClass = superclasses[i];
				Collections.Add(res, superClass);
                Collections.Add(allSuperclasses, superClass);
            }
            // Breadth-first walk: res grows while it is being scanned, so i keeps reaching classes
            // appended in earlier rounds, and the set stops a class reachable by two paths from
            // being added twice. Example: C with supers [B, I] and B with supers [A, I] yields [B,
            // I, A].
            for (int i = 0; i < res.Count; i++)
            {
                IlrClass actClass = (IlrClass)res[i];
                IList newSupers = actClass.GetSuperclasses();
                if (newSupers != null) 
                {
                    for (int j = 0; j < newSupers.Count; j++) 
                    {
                        object newSuper = newSupers[j];
                        if (!allSuperclasses.Contains(newSuper) ) 
                        {
                            Collections.Add(res, newSuper);
                            Collections.Add(allSuperclasses, newSuper);
                        }
                    }
                }
            }

            return res;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        static public IIterator AllSuperclasses(IlrClass aClass)
        {
            // Lazy counterpart of GetAllSuperClasses: nothing is computed until the iterator is
            // consumed, and traversal order and repeat handling are whatever IlrRecursiveIterator
            // does with the nodes supplied below.
            IIterator it = new SuperclassTreeIterator(aClass);
            return it;
        }

        /// <summary>
        /// Supplies IlrRecursiveIterator with the hierarchy: the root's direct superclasses start
        /// the walk and each visited class expands to its own direct superclasses.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        sealed class SuperclassTreeIterator : IlrRecursiveIterator
        {
            protected internal override IIterator GetRootIterator()
            {
                // The root iterator is built from the root class's direct superclasses, not from
                // the root class itself.
                return GetSubIterator(rootClass);
            }

            protected internal override IIterator GetSubIterator(Object node)
            {
                IlrClass uponClass = (IlrClass)node;
                // A class with no superclass list contributes no sub-iterator (null) rather than
                // an empty one.
                IList superClasses = uponClass.GetSuperclasses();
                if (superClasses != null)
                {
                    return new IteratorAdapter(superClasses.GetEnumerator());
                }
                else
                {
                    return null;
                }
            }
            public SuperclassTreeIterator(IlrClass aClass)
            {
                rootClass = aClass;
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            private readonly IlrClass rootClass;
        }

        /// <summary>
        /// Iterates over the members of a class and of its superclasses.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        abstract class AllMemberIterator : IIterator
        {
            /// <summary>
            /// Moves memberIter to the next class that still has members, or sets it to null once
            /// every class is used up. shouldAdvance is true after construction and after every
            /// Next, so HasNext and Next advance lazily, at most once per element;
            /// memberIterNotCreated makes the root class's members come first, and only the
            /// constructor taking a bare root class sets it.
            /// </summary>
            public void Advance()
            {
                shouldAdvance = false;
                // Deferring the root's member iterator to the first advance means it is built
                // after a subclass constructor, such as NamedMethodsIterator's, has stored the
                // fields GetMemberIterator reads.
                if (memberIterNotCreated)
                {
                    memberIterNotCreated = false;
                    memberIter = GetMemberIterator(rootClass);
                }
                // Skips classes whose member iterator is null or empty. Example: if the root has
                // no members, the first superclass none and the second two, the loop moves past
                // two classes and stops on the second superclass's members.
                while ((memberIter == null || /*no more elements avalaible*/
                   !memberIter.HasNext()) && (allSupers != null) &&
                   /*search the allSupers*/allSupers.HasNext())
                {
                    IlrClass supClass = (IlrClass)allSupers.Next();
                    memberIter =
                        GetMemberIterator(supClass);
                }
                // Dropping used-up iterators to null lets HasNext rely on memberIter alone:
                // non-null means at least one member is pending.
                if (allSupers != null && !allSupers.HasNext())
                {
                    allSupers = null;
                }
                if (memberIter != null && !memberIter.HasNext())
                {
                    memberIter = null;
                }
            }

            /// <summary>
            /// Repeated HasNext calls advance only once, because Advance clears shouldAdvance.
            /// </summary>
            public bool HasNext()
            {
                if (shouldAdvance)
                {
                    Advance();
                }
                return !(memberIter == null);
            }

            abstract internal IIterator GetMemberIterator(IlrClass aClass);

            /// <summary>
            /// Once nothing is left Next returns null instead of throwing; after a value is taken,
            /// the following HasNext or Next moves on.
            /// </summary>
            public object Next()
            {
                if (shouldAdvance)
                {
                    Advance();
                }
                IlrMember result = memberIter == null ? null : (IlrMember)memberIter.Next();
                shouldAdvance = true;
                return result;
            }

            virtual public void Remove()
            {
                throw new NotSupportedException();
            }

            internal IlrClass GetRootClass()
            {
                return rootClass;
            }

            /// <summary>
            /// The bare-root constructor takes the class sequence from rootClass.AllSuperclasses()
            /// and marks the root's own members as still to be listed.
            /// </summary>
            internal AllMemberIterator(IlrClass rootClass)
            {
                this.rootClass = rootClass;
                allSupers = rootClass.AllSuperclasses();
                memberIterNotCreated = true;
                shouldAdvance = true;
            }

            /// <summary>
            /// Constructors that receive a class iterator leave memberIterNotCreated false, so no
            /// root members are prepended and only classes yielded by that iterator are visited;
            /// rootClass may be null here, and subclasses see that through GetRootClass.
            /// </summary>
            internal AllMemberIterator(IIterator classes) : this(null, classes)
            {
            }

            internal AllMemberIterator(IlrClass rootClass, IIterator classes)
                : this(rootClass, classes, null)
            {
            }

            /// <summary>
            /// A memberIter passed in is drained before any class from the iterator is visited.
            /// </summary>
            internal AllMemberIterator(IlrClass rootClass, IIterator classes, IIterator memberIter)
            {
                this.rootClass = rootClass;
                allSupers = classes;
                this.memberIter = memberIter;
                shouldAdvance = true;
            }

            /// <summary>
            /// Class whose members start the walk, and the identity subclasses compare against to
            /// tell it apart from inherited classes.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            private IlrClass rootClass;
            /// <summary>
            /// Classes still to visit; null once exhausted.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            private IIterator allSupers;
            /// <summary>
            /// Members of the class being visited; null when none is pending.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            private IIterator memberIter;
            /// <summary>
            /// True when the current position is stale and must be advanced before reading.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            private bool shouldAdvance;
            /// <summary>
            /// True until the root's member iterator has been built.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            private bool memberIterNotCreated;
        }

        /// <summary>
        /// Root class's methods first, then the methods of each class from its AllSuperclasses
        /// walk, with no removal of repeated or overriding signatures.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        static public IIterator AllMethods(IlrClass aClass)
        {
            IIterator methodIter = new AllMethodsIterator(aClass);
            return methodIter;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        sealed class AllMethodsIterator : AllMemberIterator
        {
            /// <summary>
            /// A class without a method list gives null, which the base Advance loop skips.
            /// </summary>
            override internal IIterator GetMemberIterator(IlrClass supClass)
            {
                if (supClass.GetMethods() == null)
                {
                    return null;
                }
                return new IteratorAdapter(supClass.GetMethods().GetEnumerator());
            }
            public AllMethodsIterator(IlrClass rootClass) : base(rootClass)
            {
            }
        }

        /// <summary>
        /// Same walk as AllMethods, but each class contributes only what GetMethods(name) returns
        /// for it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        static public IIterator AllMethods(IlrClass aClass, string name)
        {
            IIterator methodIter = new NamedMethodsIterator(aClass, name);
            return methodIter;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        sealed class NamedMethodsIterator : AllMemberIterator
        {
            override internal IIterator GetMemberIterator(IlrClass supClass)
            {
                if (supClass.GetMethods(methodName) == null)
                {
                    return null;
                }
                return new IteratorAdapter(supClass.GetMethods(methodName).GetEnumerator());
            }
            /// <summary>
            /// methodName is stored after the base constructor has run, which works because the
            /// base defers GetMemberIterator to the first advance.
            /// </summary>
            public NamedMethodsIterator(IlrClass rootClass, string name) : base(rootClass)
            {
                methodName = name;
            }

            private readonly string methodName;
        }

        /// <summary>
        /// Attributes of the class, then of every class its superclass walk yields.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        static public IIterator AllAttributes(IlrClass aClass)
        {
            IIterator methodIter = new AllAttributesIterator(aClass);
            return methodIter;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        sealed class AllAttributesIterator : AllMemberIterator
        {
            override internal IIterator GetMemberIterator(IlrClass supClass)
            {
                if (supClass.GetAttributes() == null)
                {
                    return null;
                }
                return new IteratorAdapter(supClass.GetAttributes().GetEnumerator());
            }
            public AllAttributesIterator(IlrClass rootClass) : base(rootClass)
            {
            }
        }

        /// <summary>
        /// Component properties of the class, then of every class its superclass walk yields.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        static public IIterator AllComponentProperties(IlrClass aClass)
        {
            IIterator methodIter = new AllComponentPropertiesIterator(aClass);
            return methodIter;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        sealed class AllComponentPropertiesIterator : AllMemberIterator
        {
            override internal IIterator GetMemberIterator(IlrClass supClass)
            {
                if (supClass.GetComponentProperties() == null)
                {
                    return null;
                }
                return new IteratorAdapter(supClass.GetComponentProperties().GetEnumerator());
            }
            public AllComponentPropertiesIterator(IlrClass rootClass) : base(rootClass)
            {
            }
        }

        /// <summary>
        /// Indexed component properties of the class, then of every class its superclass walk
        /// yields.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        static public IIterator AllIndexedComponentProperties(IlrClass aClass)
        {
            IIterator methodIter = new AllIndexedComponentPropertiesIterator(aClass);
            return methodIter;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        sealed class AllIndexedComponentPropertiesIterator : AllMemberIterator
        {
            override internal IIterator GetMemberIterator(IlrClass supClass)
            {
                if (supClass.GetIndexedComponentProperties() == null)
                {
                    return null;
                }
                return new IteratorAdapter(supClass.GetIndexedComponentProperties().GetEnumerator());
            }
            public AllIndexedComponentPropertiesIterator(IlrClass rootClass) : base(rootClass)
            {
            }
        }

        /// <summary>
        /// The class's own method list is not prepended: only classes yielded by
        /// aClass.AllSuperclasses() contribute methods.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        static public IIterator AllInheritedMethods(IlrClass aClass)
        {
            IIterator methodIter = new InheritedMethodsIterator(aClass.AllSuperclasses());
            return methodIter;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        sealed class InheritedMethodsIterator : AllMemberIterator
        {
            override internal IIterator GetMemberIterator(IlrClass supClass)
            {
                if (supClass.GetMethods() == null)
                {
                    return null;
                }
                return new IteratorAdapter(supClass.GetMethods().GetEnumerator());
            }
            public InheritedMethodsIterator(IIterator classes) : base(classes)
            {
            }
        }

        /// <summary>
        /// As AllInheritedMethods, but for attributes: only classes yielded by
        /// aClass.AllSuperclasses() contribute.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        static public IIterator AllInheritedAttributes(IlrClass aClass)
        {
            IIterator methodIter = new InheritedAttributesIterator(aClass.AllSuperclasses());
            return methodIter;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        sealed class InheritedAttributesIterator : AllMemberIterator
        {
            override internal IIterator GetMemberIterator(IlrClass supClass)
            {
                if (supClass.GetAttributes() == null)
                {
                    return null;
                }
                return new IteratorAdapter(supClass.GetAttributes().GetEnumerator());
            }
            public InheritedAttributesIterator(IIterator classes) : base(classes)
            {
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        static public IIterator Neighbours(IlrClass aClass)
        {
            // Wraps the single class in a one-element iterator and asks an IlrCoherentSelector
            // over the whole object model (IlrSelectors.AllElements) for the types it needs; the
            // result is whatever NeededTypes yields.
            ArrayList list = new ArrayList();
            list.Add(aClass);
            IlrCoherentSelector neededTypes = new IlrCoherentSelector(aClass.GetObjectModel(), IlrSelectors.AllElements, new IteratorAdapter(list.GetEnumerator()));
            return neededTypes.NeededTypes();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        static public IIterator Members(IlrClass aClass)
        {
            // Concatenation order is fixed: attributes, component properties, indexed component
            // properties, constructors, the destructor as a single item, then methods.
            IlrConcatenationList list = new IlrConcatenationList();
            list.AddSubList(aClass.GetAttributes());
            list.AddSubList(aClass.GetComponentProperties());
            list.AddSubList(aClass.GetIndexedComponentProperties());
            list.AddSubList(aClass.GetConstructors());
            list.AddItem(aClass.GetDestructor());
            list.AddSubList(aClass.GetMethods());
            return new IteratorAdapter(list.GetEnumerator());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        static internal IIterator AttributesAndMethods(IlrClass aClass)
        {
            // Inherited view of a class: no constructors or destructor, and methods come before
            // indexed component properties, unlike Members.
            IlrConcatenationList list = new IlrConcatenationList();
            list.AddSubList(aClass.GetAttributes());
            list.AddSubList(aClass.GetComponentProperties());
            list.AddSubList(aClass.GetMethods());
            list.AddSubList(aClass.GetIndexedComponentProperties());
            return new IteratorAdapter(list.GetEnumerator());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        static public IIterator AllMembers(IlrClass aClass)
        {
            // The root class contributes Members(), each superclass only AttributesAndMethods, so
            // constructors and destructors of ancestors never appear.
            IIterator list = new AllMembersIterator(aClass);
            return list;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        sealed class AllMembersIterator : AllMemberIterator
        {
            override internal IIterator GetMemberIterator(IlrClass supClass)
            {
                // Reference comparison with the root decides which member view applies.
                if (supClass != GetRootClass())
                {
                    return IlrClassUtilities.AttributesAndMethods(supClass);
                }
                else
                {
                    return supClass.Members();
                }
            }
            public AllMembersIterator(IlrClass rootClass) : base(rootClass)
            {
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        static public IIterator AllInheritedMembers(IlrClass aClass)
        {
            // aClass is passed as root but only classes from AllSuperclasses are visited, so the
            // Members() branch applies only if that iterator yields aClass itself.
            IIterator methodIter = new InheritedMembersIterator(aClass, aClass.AllSuperclasses());
            return methodIter;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        sealed class InheritedMembersIterator : AllMemberIterator
        {
            override internal IIterator GetMemberIterator(IlrClass supClass)
            {
                if (supClass != GetRootClass())
                {
                    return IlrClassUtilities.AttributesAndMethods(supClass);
                }
                else
                {
                    return supClass.Members();
                }
            }
            public InheritedMembersIterator(IlrClass rootClass, IIterator classes) : base(rootClass, classes)
            {
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        static public IIterator MembersSorted(IlrClass aClass,
            IComparer comparator, IlrSelector selector)
        {
            // Filters before sorting so the comparator only sees selected members;
            // IlrCollections.Sort collects the whole filtered sequence into a list, so this call
            // is not lazy.
            IIterator membersIter = aClass.Members();
            // Select the usefull methods first.
            if (selector != null)
            {
                membersIter = IlrSelectors.Select(membersIter, selector);
            }
            IList membersList = IlrCollections.Sort(membersIter, comparator);
            return new IteratorAdapter(membersList.GetEnumerator());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        static internal IIterator AttributesAndMethodsSorted(IlrClass aClass,
            IComparer comparator, IlrSelector selector)
        {
            // Same steps as MembersSorted, over the narrower AttributesAndMethods view.
            IIterator membersIter = AttributesAndMethods(aClass);
            // Select the usefull methods first.
            if (selector != null)
            {
                membersIter = IlrSelectors.Select(membersIter, selector);
            }
            IList membersList = IlrCollections.Sort(membersIter, comparator);
            return new IteratorAdapter(membersList.GetEnumerator());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        static public IIterator AllMembersSorted(IlrClass aClass,
            IComparer comparator, IlrSelector selector)
        {
            // One sequence of classes: the class itself followed by its superclasses.
            IIterator it = new IlrConcatenationIterator().AddItem(aClass).AddSubIterator(aClass.AllSuperclasses());
            // Select the usefull methods first.
            if (selector != null)
            {
                // The selector is applied to the classes here, so a rejected superclass
                // contributes nothing; SortedMembersIterator passes it on again for each class's
                // members.
                it = IlrSelectors.Select(it, selector);
            }
            IIterator iter = new SortedMembersIterator(it, aClass, comparator, selector);
            return iter;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        sealed class SortedMembersIterator : IlrTreeLeafIterator
        {
            /// <summary>
            /// Each class is expanded into its own sorted member list, so sorting happens within
            /// each class, not across classes. The root gets the full Members view including
            /// constructors, other classes only attributes and methods; items that are not classes
            /// produce no sub-iterator.
            /// </summary>
            public override IIterator GetSubIterator(Object item)
            {
                if (item == rootClass)
                {
                    return ((IlrClass)item).MembersSorted(comparator, selector);
                }
                if (item is IlrClass)
                {
                    return IlrClassUtilities.AttributesAndMethodsSorted((IlrClass)item, comparator, selector);
                }
                else
                {
                    return null;
                }
            }
            public SortedMembersIterator(IIterator root, IlrClass aClass, System.Collections.IComparer comparator, IlrSelector selector) : base(root)
            {
                rootClass = aClass;
                this.comparator = comparator;
                this.selector = selector;
            }
            private readonly IlrClass rootClass;
            private readonly System.Collections.IComparer comparator;
            private readonly IlrSelector selector;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        static private bool ArgListMatches(IList parameters,
            IlrType[] arguments)
        {
            // Strict rule: same count and, at each position, the very same IlrType object as the
            // parameter's type, by reference, with no subtyping or generic instantiation. Overload
            // resolution picks this version whenever the arguments are an IlrType[].
            int argc = IlrCollections.GetSize(arguments);
            if (IlrCollections.GetSize(parameters) != argc)
            {
                return false;
            }
            for (int i = 0; i < argc; i++)
            {
                if (arguments[i] != ((IlrParameter)parameters[i])
                        .GetParameterType())
                {
                    return false;
                }
            }
            return true;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        static public IlrMethod GetInheritedMethod(IlrClass clazz,
            string methodName, IList expectedParameters)
        {
            // expectedParameters is an IList, so the lenient ArgListMatches applies. The class's
            // own methods of that name are checked before those of its superclasses and the first
            // match is returned, so a declaration in the class hides an inherited one with
            // compatible parameters; null if none matches.
            IIterator methodIter = AllMethods(clazz, methodName);
            while (methodIter.HasNext())
            {
                IlrMethod method = (IlrMethod)methodIter.Next();
                IList parameters = method.GetParameters();
                if (ArgListMatches(parameters, expectedParameters))
                {
                    return method;
                }
            }
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        static public IlrType[] GetParameterTypes(IlrMemberWithParameter memberWithParameter)
        {
            IList parameters = memberWithParameter.GetParameters();
            // Null and empty parameter lists both give the shared NO_PARAMETERS, so callers cannot
            // tell the two apart.
            if (parameters == null || parameters.Count == 0)
            {
                return NO_PARAMETERS;
            }
            IlrType[] result = new IlrType[parameters.Count];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = ((IlrParameter)parameters[i]).GetParameterType();
            }
            return result;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        static public bool ArgListMatches(IList parameters,
            IList arguments)
        {
            // Lenient rule used by every IList overload. Each entry of either list may be an
            // IlrType or an IlrParameter, whose type is used; any other object makes the cast
            // throw.
            int argc = IlrCollections.GetSize(arguments);
            if (IlrCollections.GetSize(parameters) != argc)
            {
                return false;
            }
            // One bindings table is shared across all positions, so whatever IsInstantiableTo
            // records in it for one argument is visible when the next is checked.
            IDictionary bindings = new Hashtable();
            for (int i = 0; i < argc; i++)
            {
                IlrType argument;
                object arg = arguments[i];
                if (arg is IlrType)
                {
                    argument = (IlrType)arg;
                }
                else
                {
                    argument = ((IlrParameter)arg)
                                .GetParameterType();
                }

                IlrType parameter;
                object param = parameters[i];
                if (param is IlrType)
                {
                    parameter = (IlrType)param;
                }
                else
                {
                    parameter = ((IlrParameter)param)
                                .GetParameterType();
                }

                // Direction matters: the argument type must be instantiable to the parameter type,
                // not the reverse.
                if (!argument.IsInstantiableTo(bindings, parameter))
                {
                    return false;
                }
            }
            return true;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        static public string GetArgsAsString(IlrType[] args)
        {
            // Writes a parenthesised, comma-separated list of fully qualified names without
            // spaces. Example: types named a.B and c.D give (a.B,c.D); a zero-length array gives
            // ().
            int argc = IlrCollections.GetSize(args);
            if (argc == 0)
            {
                return "()";
            }
            // argc * 15 is only the initial capacity; StringBuilder grows as needed.
            StringBuilder sb = new StringBuilder(argc * 15);
            sb.Append("(");
            for (int i = 0; i < argc; i++)
            {
                if (i > 0)
                {
                    sb.Append(",");
                }
                sb.Append(args[i].GetFullyQualifiedName());
            }
            sb.Append(")");
            return sb.ToString();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        static public string GetArgsAsString(IList args)
        {
            // Like the array version, but entries may also be strings, written unchanged, or
            // IlrParameters, written as their type's name. Example: ["T", a type a.B] gives
            // (T,a.B).
            int argc = IlrCollections.GetSize(args);
            if (argc == 0)
            {
                return "()";
            }
            StringBuilder sb = new StringBuilder(argc * 15);
            sb.Append("(");
            for (int i = 0; i < argc; i++)
            {
                if (i > 0)
                {
                    sb.Append(",");
                }
                object arg = args[i];
                if (arg is string)
                {
                    sb.Append(arg.ToString());
                }
                else
                {
                    IlrType argType;
                    if (arg is IlrType)
                    {
                        argType = (IlrType)arg;
                    }
                    else
                    {
                        argType = ((IlrParameter)arg)
                                    .GetParameterType();
                    }
                    sb.Append(argType.GetFullyQualifiedName());
                }
            }
            sb.Append(")");
            return sb.ToString();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        static public IlrConstructor GetConstructor(IList constructorList,
            IlrType[] arguments)
        {
            // A null name makes every entry a candidate whatever its name; the result passes
            // through GetMethod's IlrMethod cast before this IlrConstructor cast, so a match must
            // satisfy both.
            return (IlrConstructor) GetMethod(constructorList,
                                              null,
                                              arguments);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        static public IlrIndexedComponentProperty GetIndexedComponentProperty(
            IList propertyList, string name,
            IlrType[] arguments)
        {
            // Uses the strict IlrType[] matching rule; a match that is not an
            // IlrIndexedComponentProperty makes the cast throw.
            return (IlrIndexedComponentProperty) GetMemberWithParameter(
                propertyList, name,
                arguments);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        static public IlrMemberWithParameter GetMemberWithParameter(
            IList memberList, string name, IlrType[] arguments)
        {
            // Returns the first entry in list order whose name equals name (any name when name is
            // null) and whose parameter types are exactly the argument types; null for a null list
            // or no match. Every entry must be an IlrMemberWithParameter or the cast throws.
            if (memberList != null)
            {
                for (int i = 0; i < memberList.Count; i++)
                {
                    IlrMemberWithParameter member =
                        (IlrMemberWithParameter) memberList[i];
                    if (name == null || name.Equals(member.GetName()))
                    {
                        IList parameters = member.GetParameters();
                        if (ArgListMatches(parameters, arguments))
                        {
                            return member;
                        }
                    }
                }
            }
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        static public IlrMemberWithParameter GetMemberWithParameter(
            IList memberList, string name,
            IList parameters)
        {
            // Same scan as the array overload, but with the lenient IList matching rule.
            if (memberList != null)
            {
                for (int i = 0; i < memberList.Count; i++)
                {
                    IlrMemberWithParameter member =
                        (IlrMemberWithParameter) memberList[i];
                    if (name == null || name.Equals(member.GetName()))
                    {
                        IList memberParameters = member.GetParameters();
                        if (ArgListMatches(memberParameters, parameters))
                        {
                            return member;
                        }
                    }
                }
            }
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        static public IlrMemberWithParameter GetMemberWithParameter(
            IList memberList,
            IlrType[] arguments)
        {
            // Name-free variant: the first entry whose parameters match is returned, which under
            // the strict rule means identical parameter types.
            if (memberList != null)
            {
                for (int i = 0; i < memberList.Count; i++)
                {
                    IlrMemberWithParameter member =
                        (IlrMemberWithParameter) memberList[i];
                    IList parameters = member.GetParameters();
                    if (ArgListMatches(parameters, arguments))
                    {
                        return member;
                    }
                }
            }
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        static public IlrMemberWithParameter GetMemberWithParameter(
            IList memberList,
            IList parameters)
        {
            // Name-free variant with the lenient IList matching rule.
            if (memberList != null)
            {
                for (int i = 0; i < memberList.Count; i++)
                {
                    IlrMemberWithParameter member =
                        (IlrMemberWithParameter) memberList[i];
                    IList memberParameters = member.GetParameters();
                    if (ArgListMatches(memberParameters, parameters))
                    {
                        return member;
                    }
                }
            }
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        static public IlrIndexedComponentProperty GetIndexedComponentProperty(IList propertyList, string name, IList parameters)
        {
            // Lenient counterpart of the IlrType[] overload above.
            return (IlrIndexedComponentProperty)
                   GetMemberWithParameter(propertyList, name, parameters);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        static public IlrMethod GetMethod(IList methodList,
            string name,
            IlrType[] arguments)
        {
            // Strict-matching lookup by name; a match that is not an IlrMethod makes the cast
            // throw.
            return (IlrMethod) GetMemberWithParameter(methodList,
                                                      name,
                                                      arguments);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        static public IlrMethod GetMethod(IList methodList,
            string name,
            IList parameters)
        {
            // Lenient-matching lookup by name; a match that is not an IlrMethod makes the cast
            // throw.
            return (IlrMethod) GetMemberWithParameter(methodList,
                                                      name,
                                                      parameters);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        static public IlrMethod GetMethod(IIterator methodIter,
            string name,
            IlrType[] arguments)
        {
            // Consumes the iterator: on return it sits just past the match, or is exhausted. With
            // a name, IlrModelUtilities.NextModelElement supplies the next element of that name; a
            // null from it is skipped and HasNext decides whether to try again.
            if (methodIter != null)
            {
                while (methodIter.HasNext())
                {
                    IlrMethod method =
                        name != null
                            ? (IlrMethod) IlrModelUtilities.NextModelElement(methodIter, name)
                            : (IlrMethod) methodIter.Next();
                    if (method != null)
                    {
                        IList parameters = method.GetParameters();
                        if (ArgListMatches(parameters, arguments))
                        {
                            return method;
                        }
                    }
                }
            }
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        static public IlrMethod GetMethod(IIterator methodIter,
            string name,
            IList parameters)
        {
            // Same search with lenient matching; GetOverloadedMethod calls it with a method's own
            // parameter list.
            if (methodIter != null)
            {
                while (methodIter.HasNext())
                {
                    IlrMethod method =
                        name != null
                            ? (IlrMethod) IlrModelUtilities.NextModelElement(methodIter, name)
                            : (IlrMethod) methodIter.Next();
                    if (method != null)
                    {
                        IList methodParameters = method.GetParameters();
                        if (ArgListMatches(methodParameters, parameters))
                        {
                            return method;
                        }
                    }
                }
            }
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        static public IlrMethod GetOverloadedMethod(IlrMethod method,
            IlrSelector selector)
        {
            // Only a member whose IsMethod() is true is looked up; anything else yields null. The
            // search covers the methods of classes yielded by the declaring class's
            // AllSuperclasses, in that order, and returns the first with the same name whose
            // parameters pass the lenient rule.
            if (method.IsMethod())
            {
                IlrClass methodClass = method.GetDeclaringClass();
                IIterator it = methodClass.AllSuperclasses();
                // Select the usefull methods first.
                if (selector != null)
                {
                    // Filtering classes first avoids expanding the methods of superclasses the
                    // selector rejects; the second filter then acts on the methods themselves.
                    it = IlrSelectors.Select(it, selector);
                }
                IIterator reduceIt = new ClassMethodsIterator(it);
                // Select the usefull methods first.
                if (selector != null)
                {
                    reduceIt = IlrSelectors.Select(reduceIt, selector);
                }
                IIterator methodsIterator = reduceIt;
                return GetMethod(methodsIterator,
                                 method.GetName(),
                                 method.GetParameters());
            }
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        sealed class ClassMethodsIterator : IlrTreeLeafIterator
        {
            /// <summary>
            /// A class becomes an iterator over its methods, or an empty one when it has none;
            /// non-class items give no sub-iterator.
            /// </summary>
            public override IIterator GetSubIterator(Object item)
            {
                if (item is IlrClass)
                {
                    IlrClass clazz = (IlrClass)item;
                    if (clazz.GetMethods() == null)
                    {
                        return new IteratorAdapter(Collections.EMPTY_LIST.GetEnumerator());
                    }
                    return new IteratorAdapter(clazz.GetMethods().GetEnumerator());
                }
                return null;
            }
            public ClassMethodsIterator(IIterator root) : base(root)
            {
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        static public IlrMethod GetUppermostOverloadedMethod(IlrMethod method,
            IlrSelector selector)
        {
            // Follows GetOverloadedMethod results upward and returns the last link of the chain.
            // Example: C.m matched by B.m, which is matched by A.m, returns A.m; if C.m has no
            // match, the first call gives null and so does the result.
            method = method.GetOverloadedMethod(selector);
            IlrMethod upper;
            while (method != null)
            {
                upper = method.GetOverloadedMethod(selector);
                if (upper == null)
                {
                    return method;
                }
                method = upper;
            }
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        static public IIterator GetUniqueMethods(IlrClass aClass,
            IlrSelector selector)
        {
            // The class itself comes first, so its methods are yielded before inherited ones and
            // take precedence in UniqueMethodIterator.
            IlrConcatenationIterator concatIter = new IlrConcatenationIterator();
            concatIter.AddItem(aClass);
            concatIter.AddSubIterator(aClass.AllSuperclasses());
            IIterator it = concatIter;
            // Select the usefull methods first.
            if (selector != null)
            {
                // The selector filters both the classes and their methods, as in
                // GetOverloadedMethod.
                it = IlrSelectors.Select(it, selector);
            }
            IIterator reduceIt = new HierarchyMethodsIterator(it);
            // Select the usefull methods first.
            if (selector != null)
            {
                reduceIt = IlrSelectors.Select(reduceIt, selector);
            }
            return new UniqueMethodIterator(reduceIt);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        sealed class HierarchyMethodsIterator : IlrTreeLeafIterator
        {
            /// <summary>
            /// Same expansion as ClassMethodsIterator: a class becomes its methods or an empty
            /// iterator, anything else null.
            /// </summary>
            public override IIterator GetSubIterator(Object item)
            {
                if (item is IlrClass)
                {
                    IlrClass clazz = (IlrClass)item;
                    if (clazz.GetMethods() == null)
                    {
                        return new IteratorAdapter(Collections.EMPTY_LIST.GetEnumerator());
                    }
                    return new IteratorAdapter(clazz.GetMethods().GetEnumerator());
                }
                return null;
            }
            public HierarchyMethodsIterator(IIterator root) : base(root)
            {
            }
        }

        #endregion
        
        /// <summary>
        /// Writes generic signatures in the Java-like form with ?, extends, super and &amp;. Text
        /// accumulates across calls and ToString returns everything written so far; alreadyWritten
        /// lives as long as the writer, so a type variable of refElement is defined with its bounds
        /// only the first time it appears.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public class GenericSignatureWriter
        {
            /// <summary>
            /// Generic signatures may contains variables definition (<x>) and variable
            /// types (x). We only describe variables if the refElement argument is
            /// null or if the declaring element of the variable is refELement. If
            /// refElement is not this generic signature is relative to another one
            /// therefore we do not need to redefine the variables.
            /// </summary>
            /// <param name="refElement"></param>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public GenericSignatureWriter(IlrModelElement refElement) : this(refElement, new StringBuilder())
            {
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public GenericSignatureWriter(IlrModelElement refElement, StringBuilder buffer)
            {
                // The buffer is only appended to, so a caller-supplied StringBuilder keeps its
                // earlier contents and sees every write.
                this.refElement = refElement;
                this.buffer = buffer;
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public override System.String ToString()
            {
                return buffer.ToString();
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public void Write(IlrType[] typeParameters)
            {
                // Writes <A, B> with a comma and space between entries; a zero-length array still
                // writes <>.
                buffer.Append("<");
                for (int i = 0; i < typeParameters.Length; i++)
                {
                    if (i > 0)
                    {
                        buffer.Append(", ");
                    }
                    IlrType typeParameter = typeParameters[i];
                    WriteType(typeParameter);
                }
                buffer.Append(">");
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public void WriteType(IlrType bound)
            {
                // Checks type variables, then classes, then wildcards; any other kind of type is
                // written by its fully qualified name.
                if (bound is IlrTypeVariable)
                {
                    WriteTypeVariable((IlrTypeVariable)bound);
                }
                else if (bound is IlrClass)
                {
                    WriteClass((IlrClass)bound);
                }
                else if (bound is IlrWildcardType)
                {
                    WriteWildcardType((IlrWildcardType)bound);
                }
                else
                {
                    buffer.Append(bound.GetFullyQualifiedName());
                }
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public void WriteClass(IlrClass clazz)
            {
                // Generic classes are written as raw name plus their type parameters through
                // Write, e.g. raw name Map with parameters [K, V] gives Map<K, V>; other classes
                // use the fully qualified name.
                if (clazz.GetGenericInfo() != null)
                {
                    IlrGenericInfo genericInfo = clazz.GetGenericInfo();
                    buffer.Append(clazz.GetRawName());
                    Write(genericInfo.GetTypeParameters());
                }
                else
                {
                    buffer.Append(clazz.GetFullyQualifiedName());
                }
            }


            [EditorBrowsable(EditorBrowsableState.Never)]
            public void WriteTypeVariable(IlrTypeVariable typeVariable)
            {
                // A variable gets its full definition, name plus extends-bounds, only when a
                // non-null refElement declares it and it has not been defined yet; otherwise only
                // its name. It is recorded before its bounds are written, so a bound mentioning
                // the same variable, as in T extends Comparable<T>, prints just T the second time
                // and the recursion ends.
                if (refElement != null && typeVariable.GetDeclaringElement() == refElement && !Collections.Contains(typeVariable, alreadyWritten))
                {
                    Collections.Add(alreadyWritten, typeVariable);
                    buffer.Append(typeVariable.GetRawName());
                    IlrType[] bounds = typeVariable.GetBounds();
                    WriteBounds(bounds, "extends");
                }
                else
                {
                    buffer.Append(typeVariable.GetRawName());
                }
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public void WriteWildcardType(IlrWildcardType wildcard)
            {
                // Writes ? followed by any upper bounds after extends and any lower bounds after
                // super. Example: upper [N] and null lower bounds give ? extends N.
                IlrType[] bounds = wildcard.GetUpperBounds();
                buffer.Append("?");
                WriteBounds(bounds, "extends");
                bounds = wildcard.GetLowerBounds();
                WriteBounds(bounds, "super");
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public void WriteBounds(IlrType[] bounds, string keyWord)
            {
                if (bounds != null)
                {
                    // A single bound equal to the model's object class, compared by fully
                    // qualified raw name, is left out, so a variable bounded only by it prints
                    // just its name.
                    if (bounds.Length == 1 && bounds[0].IsClass() && bounds[0].GetObjectModel().GetObjectClassname().Equals(bounds[0].GetFullyQualifiedRawName()))
                    {
                        return;
                    }
                    // The first bound is preceded by the keyword, later ones by &. Example: bounds
                    // [A, B] with extends give " extends A & B".
                    for (int i = 0; i < bounds.Length; i++)
                    {
                        if (i == 0)
                        {
                            buffer.Append(" ").Append(keyWord).Append(" ");
                        }
                        else
                        {
                            buffer.Append(" & ");
                        }
                        IlrType bound = bounds[i];
                        WriteType(bound);
                    }
                }
            }

            /// <summary>
            /// Element whose type variables this signature defines; when null, no variable is
            /// written with bounds.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal IlrModelElement refElement;
            /// <summary>
            /// Output buffer; may be shared with the caller through the second constructor.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal StringBuilder buffer;
            /// <summary>
            /// Type variables already defined in this writer's output.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal ISet alreadyWritten = new HashedSet();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static bool IsEnumClass(IlrType clazz_0)
        {
            // A type counts as an enum class when its domain is enumerated, non-empty, and its
            // first value is an IlrStaticReference; only the first value is inspected.
            IlrDomain domain = clazz_0.GetDomain();
            if (domain is IlrEnumeratedDomain)
            {
                IlrEnumeratedDomain eDomain = (IlrEnumeratedDomain)domain;
                IList values = eDomain.GetValues();
                if (values == null || values.Count == 0)
                {
                    return false;
                }
                if (values[0] is IlrStaticReference)
                {
                    return true;
                }
            }
            return false;
        }

        public static bool IsRawClass(IlrType clazz)
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        static public bool IsRawMethod(IlrMethod method)
        {
            // Reads the transient property ilog.rules.bom.methodKind; the method must be an
            // IlrTransientProperties or the cast throws. Comparing from the literal side makes a
            // missing (null) value give false.
            return "raw".Equals(((IlrTransientProperties)method).GetPropertyValue("ilog.rules.bom.methodKind"));
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        static public bool IsInstantiable(IlrClass thisClass, IDictionary bindings, IlrType otherType)
        {
            // A null on either side is never instantiable; the very same object always is.
            if (thisClass == null || otherType == null)
            {
                return false;
            }
            if (thisClass == otherType)
            {
                return true;
            }
            // Arrays are compared through their component types, recursively via IsInstantiableTo
            // with the same bindings.
            if (thisClass.IsArray() && otherType.IsArray())
            {
                return thisClass.GetComponentType().IsInstantiableTo(bindings, otherType.GetComponentType());
            }
            // Two generic instantiations match only when they share a generic definition, have as
            // many type arguments, and each argument is instantiable to the other's at the same
            // position. Example: G<X> against G<Y> succeeds exactly when X is instantiable to Y.
            // No subclass relation is checked, so every other case returns false.
            if (thisClass.GetGenericInfo() != null && otherType.IsClass())
            {
                // IsClass() being true is taken to mean otherType is an IlrClass; otherwise this
                // cast throws.
                IlrClass_Constants.IlrGenericClassInfo genericInfo = ((IlrClass)otherType).GetGenericInfo();
                if (genericInfo != null && thisClass.GetGenericInfo().GetGenericDefinition() == genericInfo.GetGenericDefinition())
                {
                    IlrType[] actualType = thisClass.GetGenericInfo().GetTypeParameters();
                    IlrType[] typeParameters = genericInfo.GetTypeParameters();
                    if (actualType.Length == typeParameters.Length)
                    {
                        for (int i = 0; i < actualType.Length; i++)
                        {
                            if (!actualType[i].IsInstantiableTo(bindings, typeParameters[i]))
                            {
                                return false;
                            }
                        }
                        return true;
                    }
                }
            }
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal sealed class SuperClassIterator : IIterator
        {
            /// <summary>
            /// Walks the single chain of first superclasses, starting above the class itself; clazz
            /// is the next class to return and null at the end.
            /// </summary>
            internal IlrClass clazz;

            internal SuperClassIterator(IlrClass aClass)
            {
                clazz = aClass.GetFirstSuperclass();
            }

            public bool HasNext()
            {
                return clazz != null;
            }

            public Object Next()
            {
                // Past the end, Next returns null rather than throwing.
                if (clazz != null)
                {
                    Object ret = clazz;
                    clazz = clazz.GetFirstSuperclass();
                    return ret;
                }
                return null;
            }

            public void Remove()
            {
                throw new NotSupportedException();
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal sealed class UniqueMethodIterator : IIterator
        {
            /// <summary>
            /// Maps a method name to the first method yielded with that name, or to a list of
            /// methods once a second, non-matching signature with that name has appeared.
            /// </summary>
            private IDictionary seen;
            private IIterator methodIter;
            /// <summary>
            /// Method found by Advance but not yet returned; null when none is pending.
            /// </summary>
            private IlrMethod nextMethod;

            public UniqueMethodIterator(IIterator methodIter_0)
            {
                nextMethod = null;
                seen = new Hashtable();
                methodIter = methodIter_0;
            }

            /// <summary>
            /// Pulls from the source until a method with a new name-and-signature pair is found or
            /// the source ends; it does nothing while a method is pending, so HasNext and Next can
            /// both call it.
            /// </summary>
            internal void Advance()
            {
                while (nextMethod == null && methodIter.HasNext())
                {
                    IlrMethod method = (IlrMethod)methodIter.Next();
                    // Hashtable returns null for an absent key, which marks the name as new.
                    Object obj = seen[method.GetName()];
                    if (obj == null)
                    {
                        seen[method.GetName()] = method;
                        nextMethod = method;
                    }
                    else if (obj is IlrMethod)
                    {
                        // The earlier method's parameter types are checked as instantiable to the
                        // new method's, by the lenient ArgListMatches. Example: m(A) then a
                        // non-matching m(B) turns the entry into the list [m(A), m(B)] and yields
                        // m(B); a later m(A) from a superclass matches and is skipped.
                        if (!ArgListMatches(method.GetParameters(), ((IlrMethod)obj).GetParameters()))
                        {
                            IList methodList = new ArrayList();
                            methodList.Add(obj);
                            methodList.Add(method);
                            seen[method.GetName()] = methodList;
                            nextMethod = method;
                        }
                    }
                    else
                    {
                        // A name already holding several signatures: the new method is appended
                        // and yielded only if it matches none of them.
                        IList methods = (IList)obj;
                        int n = methods.Count;
                        bool match = false;
                        for (int i = 0; i < n; i++)
                        {
                            IlrMethod md = (IlrMethod)methods[i];
                            if (ArgListMatches(method.GetParameters(), md.GetParameters()))
                            {
                                match = true;
                                break;
                            }
                        }
                        if (!match)
                        {
                            methods.Add(method);
                            nextMethod = method;
                        }
                    }
                }
            }

            public bool HasNext()
            {
                Advance();
                return (nextMethod != null);
            }

            public Object Next()
            {
                // nextMethod is cleared after being handed out so the following Advance looks for
                // a new one; once the source is exhausted Next returns null.
                Advance();
                Object result = nextMethod;
                nextMethod = null;
                return result;
            }

            public void Remove()
            {
                throw new System.NotSupportedException();
            }


        }

        /// <summary>
        /// Instances carry no state; every helper of the outer class is static.
        /// </summary>
        public IlrClassUtilities()
        {
        }
    }
}
