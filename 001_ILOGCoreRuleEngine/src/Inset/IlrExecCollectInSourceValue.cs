/*
 * Builds the result of a collect expression. It fills a container collection with the source
 * elements that are instances of the collected type and pass the per-object bindings and tests. It
 * then runs the collection-level bindings and tests against the filled container and empties it if
 * any test fails. The "in" clause walks a collection, iterator or array returned by the source,
 * and any other clause treats the source value as one candidate. SetBindings and SetTests fill the
 * object-level or the collection-level slot according to objectExploration at call time, and both
 * test arrays must be set before GetValue reads their Length.
 */
namespace ILOG.CoreRuleEngine.Inset {
    using System;
    using System.ComponentModel;
    using System.Collections;
    using ILOG.CoreRuleEngine.Engine;
    using ILOG.CoreRuleEngine.Factory;
    using ILOG.CoreRuleEngine.Util.Prefs;
    using ILOG.J2CsMapping.Collections;
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrExecCollectInSourceValue : IlrExecValue {
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrReflectClass collectedType;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrClassDriver_Constants.ClassTester collectedTypeTester;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrExecValue container;
		/// <summary>
		/// Receives each candidate element before the object-level bindings and tests run against
		/// it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrExecLocationValue collectedObject;
		/// <summary>
		/// Receives the container before the collection-level bindings and tests run.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrExecLocationValue containerObject;
		/// <summary>
		/// Compared with "in" by ordinal Equals; any other string, including a different case,
		/// selects the from-clause behaviour.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal string clause;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrExecValue source;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool objectExploration;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal ArrayList objectBindings;
		/// <summary>
		/// Captured when the list is set, so later changes to the list's size are not seen by
		/// EvaluateBindings.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int objectBindingSize;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrExecTest[] objectTests;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal ArrayList collectionBindings;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int collectionBindingSize;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrExecTest[] collectionTests;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecCollectInSourceValue(IlrReflectClass collectedType, IlrExecValue container, IlrExecLocationValue collectedObject, IlrExecLocationValue containerObject, string clause, IlrExecValue source) {
            objectExploration = false;
            this.container = container;
            this.source = source;
            this.clause = clause;
            this.collectedType = collectedType;
            collectedTypeTester = collectedType.GetTester();
            this.collectedObject = collectedObject;
            this.containerObject = containerObject;
        }
		[EditorBrowsable(EditorBrowsableState.Never)]
        public void SetBindings(ArrayList bindings) {
            if (objectExploration) {
                objectBindings = bindings;
                objectBindingSize = bindings.Count;
            } else {
                collectionBindings = bindings;
                collectionBindingSize = bindings.Count;
            }
        }
		[EditorBrowsable(EditorBrowsableState.Never)]
        public void SetTests(IlrExecTest[] tests) {
            if (objectExploration) {
                objectTests = tests;
            } else {
                collectionTests = tests;
            }
        }
		[EditorBrowsable(EditorBrowsableState.Never)]
        public override object GetValue(IlrMatchContext env) {
            // A container value that is not an ICollection fails this cast with
            // InvalidCastException.
            ICollection theContainer = (ICollection) container.GetValue(env);
            // A null container raises a NullReferenceException carrying the messages.Collect.0
            // text.
            if (theContainer == null) {
                String message = IlrMessages.GetMessage("messages.Collect.0");
                throw new NullReferenceException(message);
            }
            if (clause.Equals("in")) {
                InClause(env, theContainer);
            } else {
                FromClause(env, theContainer);
            }
            // The container is bound before the collection bindings run so that they can read it.
            containerObject.SetValue(theContainer, env);
            EvaluateBindings(env, collectionBindings, collectionBindingSize);
            containerObject.SetValue(theContainer, env);
            bool pass = EvaluateTests(env, collectionTests);
            // When a collection-level test fails, the container is cleared rather than replaced,
            // so the caller receives the same collection, now empty.
            if (!pass) {
                Collections.Clear(theContainer);
            }
            return theContainer;
        }
		[EditorBrowsable(EditorBrowsableState.Never)]
        private bool EvaluateTests(IlrMatchContext env, IlrExecTest[] tests) {
            // Tests run in array order and stop at the first false; an empty array yields true.
            bool result = true;
            int size = tests.Length;
            for (int i = 0; i < size; i++) {
                if (!tests[i].Evaluate(env)) {
                    result = false;
                    break;
                }
            }
            return result;
        }
		[EditorBrowsable(EditorBrowsableState.Never)]
        private void EvaluateBindings(IlrMatchContext env, ArrayList bindings, int nbBindings) {
            // Only the first nbBindings entries run, in list order, each cast to IlrExecVariable.
            for (int i = 0; i < nbBindings; i++) {
                IlrExecVariable var = ((IlrExecVariable) bindings[i]);
                var.Execute(env);
            }
        }
		[EditorBrowsable(EditorBrowsableState.Never)]
        private void FromClause(IlrMatchContext env, ICollection theContainer) {
            // The from clause treats the whole source value as one candidate, even when that value
            // is itself a collection.
            object argO = source.GetValue(env);
            CheckCollectedObject(env, theContainer, argO);
        }
		[EditorBrowsable(EditorBrowsableState.Never)]
        private void InClause(IlrMatchContext env, ICollection theContainer) {
            Object argO = source.GetValue(env);
            // A null source adds nothing, and a value that is not a collection, an iterator or an
            // array is ignored.
            if (argO == null) {
                return;
            } else if (argO is ICollection) {
                ICollection col = ((ICollection) argO);
                InClauseInCollection(env, theContainer, col);
            } else if (argO is IIterator) {
                IIterator enumeration = (IIterator) argO;
                InClauseInEnumeration(env, theContainer, enumeration);
            } else if (argO.GetType().IsArray) {
                Object[] arg_0 = ToArray(argO);
                InClauseInArray(env, theContainer, arg_0);
            }
        }
		[EditorBrowsable(EditorBrowsableState.Never)]
        private void InClauseInCollection(IlrMatchContext env, ICollection theContainer, ICollection theSource) {
            // The adapter lets collections share the HasNext/Next loop used for iterators.
            IIterator enumeration = new IteratorAdapter(theSource.GetEnumerator());
            while (enumeration.HasNext()) {
                Object obj = enumeration.Next();
                CheckCollectedObject(env, theContainer, obj);
            }
        }
		[EditorBrowsable(EditorBrowsableState.Never)]
        private void InClauseInEnumeration(IlrMatchContext env, ICollection theContainer, IIterator theSource) {
            while (theSource.HasNext()) {
                Object obj = theSource.Next();
                CheckCollectedObject(env, theContainer, obj);
            }
        }
		[EditorBrowsable(EditorBrowsableState.Never)]
        private void InClauseInArray(IlrMatchContext env, ICollection theContainer, Object[] theSource) {
            int arraySize = theSource.Length;
            for (int i = 0; i < arraySize; i++) {
                Object obj = theSource[i];
                CheckCollectedObject(env, theContainer, obj);
            }
        }
		[EditorBrowsable(EditorBrowsableState.Never)]
        private void CheckCollectedObject(IlrMatchContext env, ICollection theContainer, Object o) {
            // Null elements are skipped before the type check, so they never reach the bindings,
            // the tests or the container.
            if (o == null) {
                return;
            }
            if (collectedTypeTester.IsInstance(o)) {
                collectedObject.SetValue(o, env);
                // For each element, the code binds the candidate, runs the object bindings and
                // then the tests; passing elements are added in source order.
                EvaluateBindings(env, objectBindings, objectBindingSize);
                bool pass = EvaluateTests(env, objectTests);
                if (pass) {
                    Collections.Add(theContainer, o);
                }
            }
        }
		[EditorBrowsable(EditorBrowsableState.Never)]
        private Object[] ToArray(Object arg) {
            Object[] result = null;
            // An IlrDynamicArray is unwrapped to its GetData result, which is then cast to
            // object[].
            if (arg is IlrDynamicArray) {
                result = (Object[]) ((IlrDynamicArray) arg).GetData();
            } else {
                result = (Object[]) arg;
            }
            return result;
        }
		[EditorBrowsable(EditorBrowsableState.Never)]
        public override object Explore(IlrExecValueExplorer explorer) {
            return explorer.ExploreValue(this);
        }
	}
}
