using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Util;
using ILOG.J2CsMapping.Collections.Generics;
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Factory
{
    /// <summary>
    /// This class represents a "collect" value.
    /// </summary>
    /// <remarks>
    /// A "collect" value is defined by a
    /// container, a collected type, a clause, a source, object variables and
    /// object tests. The container is the collector, the collected type is the
    /// type of elements that will be added to the container, the clause
    /// is a string followed by a header with a variable name on an element, the
    /// source is an IlrValue object used to compute a collection on which the
    /// the clause is executed. Finally, the object variable names and object
    /// tests are names and test concerning the collected elements.
    /// <p>Example:</p>
    /// <p>Container: collector = <code>java.util.Vector</code></p>
    /// <p>Collected type: Employee</p>
    /// <p>Clause: Employee e</p>
    /// <p>Source: project.getMembers()</p>
    /// </remarks>
	[EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrCollectInSourceValue:IlrValue
    {
		/// <summary>
		/// Value that builds the collector; a null passed to the second constructor is replaced by
		/// a new ArrayList.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        private IlrValue container;
		[EditorBrowsable(EditorBrowsableState.Never)]
        private IlrReflectClass collectedType;
		[EditorBrowsable(EditorBrowsableState.Never)]
        private IlrObjectValue collectedObject;
		[EditorBrowsable(EditorBrowsableState.Never)]
        private IlrObjectValue containerObject;

		/// <summary>
		/// Null until SetTests runs, so the getters and HasWhereClause throw when nothing was set.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        private System.Collections.IList objectTests;  // IlrTests
		/// <summary>
		/// Null until SetTests runs; HasWhereClause reads its Count without a null check.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        private System.Collections.IList collectionTests;//IlrTests

		[EditorBrowsable(EditorBrowsableState.Never)]
        private IlrInFromEnumerator enumerator;
		/// <summary>
		/// Starts as an empty list, but SetBindings may swap in any list, including null.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        private System.Collections.IList objectBindings;//IlrVariables
		[EditorBrowsable(EditorBrowsableState.Never)]
        private System.Collections.IList collectionBindings; // IlrVariables

		/// <summary>
		/// Decides whether the one-argument SetTests and AddBinding target the object lists (true)
		/// or the collection lists (false).
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public bool objectExploration;

		/// <summary>
		/// Records whether the container was supplied by the caller or created as a default.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        private bool defaultContainer;

		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrCollectInSourceValue(IlrReflect reflect,
                                              IlrValue container, 
                                              IlrObjectValue collectedObject, 
                                              IlrObjectValue containerObject,
                                              IlrReflectClass type, 
                                              System.String clause,
                                              IlrValue source,
                                              bool defaultContainer)
            : base(reflect)
        {
            // Starts in collection mode, so the one-argument SetTests and AddBinding fill the
            // collection lists until this flag is set to true.
            objectExploration = false;
            collectionBindings = new System.Collections.ArrayList();
            objectBindings = new System.Collections.ArrayList();
            this.container = container;
            this.collectedObject = collectedObject;
            this.containerObject = containerObject;
            this.collectedType = type;
            // The clause and source go to the enumerator; a null clause drops it, and GetClause
            // and GetSource then return null.
            enumerator = new IlrInFromEnumerator(type, clause, source);
            if (enumerator.GetClause() == null) enumerator = null;
            this.defaultContainer = defaultContainer;
        }

        /// <summary>
        /// Constructs a new IlrCollectInSourceValue.
        /// </summary>
        /// <param name="container">Specifies the container to gather the
        ///  collected objects (collector).</param>
        /// <param name="collectedType">Specifies the element reflect type.</param>
        /// <param name="clause">Specifies the condition used to collect objects.</param>
        /// <param name="source">The source of the collection.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrCollectInSourceValue(IlrValue container,
                                              ILOG.CoreRuleEngine.Bom.IlrType collectedType, 
                                              System.String clause,
                                              IlrValue source)
            : base((IlrReflect)collectedType.GetObjectModel())
        {
            // Same starting state as the other constructor: collection mode with empty binding
            // lists.
            objectExploration = false;
            collectionBindings = new System.Collections.ArrayList();
            objectBindings = new System.Collections.ArrayList();
            this.container = container;
            // A null container is replaced by a no-argument new ArrayList, and the default flag
            // records that substitution.
            if (container == null)
            {
                defaultContainer = true;
                IlrReflectClass type = reflect.ArrayListClass();
                this.container = 
                    new IlrNewInstanceValue(type, (IlrValue[])null);
            }
            else
            {
                defaultContainer = false;
            }
            // Read from this.container, not the parameter, so the substituted default container is
            // used when none was given.
            IlrReflectClass containerType = this.container.GetReflectType();
            containerObject = new IlrObjectValue(containerType);
            // The collected type is mapped into the reflect taken from its own object model, so
            // both must belong to the same model.
            this.collectedType = reflect.MapClass(collectedType);
            this.collectedObject = new IlrObjectValue(this.collectedType);
            // Unlike the other constructor, the enumerator is kept even when its clause is null.
            enumerator = new IlrInFromEnumerator(this.collectedType,
                                                        clause, 
                                                        source);
        }

        /// <summary>
        /// Adds the "if" section to the collect condition.
        /// </summary>
        /// <param name="objectTests">A list of IlrTest instances.</param>
        /// <param name="collectionTests">A list of IlrTest instances.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public void SetTests(System.Collections.IList objectTests,
                                   System.Collections.IList collectionTests)
        {
            // Replaces both lists outright, leaving no earlier tests in place; the lists are
            // stored, not copied.
            this.objectTests = objectTests;
            this.collectionTests = collectionTests;
        }

        /// <summary>
        /// Sets the variables of the object and of the collection.
        /// </summary>
        /// <param name="objectBindings">A list of IlrVariable instances.</param>
        /// <param name="collectionBindings">A list of IlrVariable instances.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public void SetBindings(System.Collections.IList objectBindings,
                                      System.Collections.IList collectionBindings)
        {
            // Stores the caller's lists, so later AddBinding calls add to those same lists.
            this.objectBindings = objectBindings;
            this.collectionBindings = collectionBindings;
        }

        /// <summary>
        /// Adds the "if" section to the collect condition.
        /// </summary>
        /// <param name="tests">A list of IlrTest instances.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public void SetTests(System.Collections.IList tests)
        {
            // Fills only one of the two lists, the one chosen by objectExploration; the other
            // keeps its value.
            if (objectExploration)
                objectTests = tests;
            else
                collectionTests = tests;
        }

        /// <summary>
        /// Adds a variable to the object or to the collection.
        /// </summary>
        /// <param name="binding">An IlrVariable.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public void AddBinding(IlrVariable binding)
        {
            // Appends to the list chosen by objectExploration.
            ILOG.J2CsMapping.Collections.Collections.Add(objectExploration ? objectBindings : collectionBindings, binding);
        }

        /// <summary>
        /// Returns the variables for the object.
        /// </summary>
        /// <returns>An array of IlrVariable objects.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrVariable[] GetObjectBindings()
        {
            // The array is sized from the current count, so it is a snapshot and later additions
            // do not appear in it.
            int n = objectBindings.Count;
            IlrVariable[] bindings = new IlrVariable[n];
            ILOG.J2CsMapping.Collections.Collections.ToArray(objectBindings, bindings);			
            return bindings;
        }

        /// <summary>
        /// Returns the iterator of variables for the object.
        /// </summary>
        /// <returns>An iterator of IlrVariable objects.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IIterator EnumerateObjectBindings()
        {
            return new IteratorAdapter(objectBindings.GetEnumerator());
        }

        /// <summary>
        /// Returns the tests applied to the object.
        /// </summary>
        /// <returns>An array of IlrTest elements.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrTest[] GetObjectTests()
        {
            // Throws when no object tests were set, because objectTests starts as null.
            int n = objectTests.Count;
            IlrTest[] tests = new IlrTest[n];
            ILOG.J2CsMapping.Collections.Collections.ToArray(objectTests, tests);
            return tests;
        }

        /// <summary>
        /// Returns the iterator of tests applied to the object.
        /// </summary>
        /// <returns>An iterator of IlrTest elements.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IIterator EnumerateObjectTests()
        {
            return new IteratorAdapter(objectTests.GetEnumerator());
        }

        /// <summary>
        /// Returns the variables for the collection.
        /// </summary>
        /// <returns>An array of IlrVariable objects.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrVariable[] GetCollectionBindings()
        {
            int n = collectionBindings.Count;
            IlrVariable[] bindings = new IlrVariable[n];
            ILOG.J2CsMapping.Collections.Collections.ToArray(collectionBindings, bindings);
            return bindings;
        }

        /// <summary>
        /// Returns the iterator of variables for the collection.
        /// </summary>
        /// <returns>An iterator of IlrVariable objects.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IIterator EnumerateCollectionBindings()
        {
            return new IteratorAdapter(collectionBindings.GetEnumerator());
        }

        /// <summary>
        /// Returns the tests applied to the collection.
        /// </summary>
        /// <returns>An array of IlrTest elements.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrTest[] GetCollectionTests()
        {
            // Throws when no collection tests were set, because collectionTests starts as null.
            int n = collectionTests.Count;
            IlrTest[] tests = new IlrTest[n];
            ILOG.J2CsMapping.Collections.Collections.ToArray(collectionTests, tests);
            return tests;
        }

        /// <summary>
        /// Returns the iterator of tests applied to the collection.
        /// </summary>
        /// <returns>An iterator of IlrTest elements.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IIterator EnumerateCollectionTests()
        {
            return new IteratorAdapter(collectionTests.GetEnumerator());
        }

        /// <summary>
        /// Returns the reference to the container (collector).
        /// </summary>
        /// <returns>An IlrValue object</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrValue GetContainer()
        {
            return container;
        }

        /// <summary>
        /// Returns the reference to the collected object.
        /// </summary>
        /// <returns>An IlrObjectValue object.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrObjectValue GetCollectedObject()
        {
            return collectedObject;
        }

        /// <summary>
        /// Returns the reference to the container (collector) object.
        /// </summary>
        /// <returns>An IlrObjectValue object.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrObjectValue GetContainerObject()
        {
            return containerObject;
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
        public override IlrReflectClass GetReflectType()
        {
            // The value's type is always the general collection class, whatever container was
            // given.
            return reflect.CollectionClass();
        }

        /// <summary>
        /// Returns the native class tested by the condition.
        /// </summary>
        /// <returns>The collected native class.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectClass GetCollectedType()
        {
            return collectedType;
        }

        /// <summary>
        /// Returns the XOM class of the type of the objects tested by the
        /// condition.
        /// </summary>
        /// <returns>The collected XOM class.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public ILOG.CoreRuleEngine.Bom.IlrType GetXOMCollectedType()
        {
            IlrReflectClass collectedType = GetCollectedType();
            // Returns null when no collected type was set.
            return collectedType != null?collectedType.GetXOMClass():null;
        }

        /// <summary>
        /// Returns the clause.
        /// </summary>
        /// <returns>A string specifying the clause.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public string GetClause()
        {
            return enumerator == null ? null : enumerator.GetClause();
        }

        /// <summary>
        /// Returns the source of the collection.
        /// </summary>
        /// <returns>An IlrValue object describing the source of the collection.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrValue GetSource()
        {
            return enumerator == null ? null : enumerator.GetValue();
        }

        /// <summary>
        /// Returns true if the default container is used.
        /// </summary>
        /// <returns>
        /// True if the default container (that is, an ArrayList) is used,
        /// false if the container is specified.
        /// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public bool GetDefaultContainer()
        {
            return defaultContainer;
        }

        /// <summary>
        /// Returns true if the collect contains where clauses.
        /// </summary>
        /// <returns>A boolean value.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        internal bool HasWhereClause()
        {
            // A where clause exists when any collection-side test or binding is present;
            // object-side entries do not count.
            return collectionTests.Count != 0 || collectionBindings.Count != 0;
        }

		/// <summary>
		/// Double dispatch: the explorer picks its overload from IlrCollectInSourceValue.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public override System.Object ExploreValue(IlrFactoryExplorer explorer)
        {
            return explorer.ExploreValue(this);
        }
    }
}
