/*
 * Describes a collect-style value whose own type is the reflect's collection class, built from a
 * container value, a source value, object values for the collected item and for the container, a
 * clause string and the collected element type. Bindings and tests are attached afterwards through
 * SetBindings and SetTests, which route each list into an object group or a collection group
 * according to the objectExploration flag, so that flag has to be set before each call.
 * IsEquivalentTo compares the structural fields and both test groups in order, and
 * IlrRtConditionCollector walks the container, source, bindings and tests through ExploreValue.
 */
using System;
using System.Collections;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Factory;
using ILOG.J2CsMapping.Collections;
namespace ILOG.CoreRuleEngine.Engine.Base
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrRtCollectInSourceValue : IlrRtValue
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrRtValue container;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrRtObjectValue collectedObject;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrRtObjectValue containerObject;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectClass collectedType;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public String clause;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrRtValue source;
        /// <summary>
        /// Each of these four lists stays null until SetBindings or SetTests fills it, and the
        /// readers below use them without a null check.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ArrayList objectBindings;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ArrayList collectionBindings;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ArrayList objectTests;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ArrayList collectionTests;
        /// <summary>
        /// Selects the pair of lists that SetBindings and SetTests fill: true targets
        /// objectBindings and objectTests, false the collection lists; it starts false, so a call
        /// made before it is set lands in the collection group.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool objectExploration = false;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool defaultContainer = false;
        /// <summary>
        /// The base receives reflect.CollectionClass() as this value's type, not the type argument;
        /// that argument is kept as collectedType, the element type being collected.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrRtCollectInSourceValue(IlrReflect reflect, IlrReflectClass type,
                IlrRtValue container, IlrRtObjectValue collectedObject,
                IlrRtObjectValue containerObject, String clause, IlrRtValue source, bool defaultContainer)
                : base(reflect, reflect.CollectionClass())
        {
            this.container = container;
            this.collectedObject = collectedObject;
            this.containerObject = containerObject;
            this.clause = clause;
            this.source = source;
            this.defaultContainer = defaultContainer;
            this.collectedType = type;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetBindings(ArrayList bindings)
        {
            if (objectExploration)
            {
                this.objectBindings = bindings;
            }
            else
            {
                this.collectionBindings = bindings;
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetTests(ArrayList tests)
        {
            if (objectExploration)
            {
                this.objectTests = tests;
            }
            else
            {
                this.collectionTests = tests;
            }
        }
        /// <summary>
        /// Copies the object tests into a new array of exactly Count slots, so objectTests must
        /// already have been set through SetTests while objectExploration was true.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrRtTest[] GetObjectTests()
        {
            int len = objectTests.Count;
            IlrRtTest[] tests = new IlrRtTest[len];
            ILOG.J2CsMapping.Collections.Collections.ToArray((System.Collections.ICollection)objectTests, tests);
            return tests;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrRtTest[] GetCollectionTests()
        {
            int len = collectionTests.Count;
            IlrRtTest[] tests = new IlrRtTest[len];
            ILOG.J2CsMapping.Collections.Collections.ToArray((System.Collections.ICollection)collectionTests, tests);
            return tests;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrRtValue GetContainer()
        {
            return this.container;
        }
        /// <summary>
        /// True when the collection group holds at least one test or one binding; for example zero
        /// collection tests and two collection bindings give true, while the object lists play no
        /// part.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool HasWhereClause()
        {
            return collectionTests.Count != 0 || collectionBindings.Count != 0;
        }
        /// <see cref="ILOG.CoreRuleEngine.Engine.Base.IlrRtValue.IsEquivalentTo(ILOG.CoreRuleEngine.Engine.Base.IlrRtValue, int)">
        /// </see>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool IsEquivalentTo(IlrRtValue arg, int level)
        {
            // Casts around arg are stripped first so that a cast-wrapped collect value can still
            // match; the source value, the bindings and defaultContainer are not compared.
            arg = IlrRtValue.UnwrapValue(arg);
            if (!(arg is IlrRtCollectInSourceValue))
            {
                return false;
            }
            IlrRtCollectInSourceValue value_ren = (IlrRtCollectInSourceValue)arg;
            if (!container.IsEquivalentTo(value_ren.container, level))
            {
                return false;
            }
            if (!collectedObject.IsEquivalentTo(value_ren.collectedObject, level))
            {
                return false;
            }
            if (!containerObject.IsEquivalentTo(value_ren.containerObject, level))
            {
                return false;
            }
            // The element type and the clause string use plain Equals rather than structural
            // equivalence.
            if (!collectedType.Equals(value_ren.collectedType))
            {
                return false;
            }
            if (!clause.Equals(value_ren.clause))
            {
                return false;
            }
            // Object tests are compared before collection tests, and a mismatch in either ends the
            // check with false.
            bool result = IsTestsEquivalentTo(value_ren, level, objectTests, value_ren.objectTests);
            if (!result)
            {
                return false;
            }
            result = IsTestsEquivalentTo(value_ren, level, collectionTests, value_ren.collectionTests);
            if (!result)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Order-sensitive pairwise check: lists of different length fail at once, and lists [a, b]
        /// and [b, a] match only if a is equivalent to b at each position.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool IsTestsEquivalentTo(IlrRtCollectInSourceValue value_ren, int level, ArrayList tests0, ArrayList tests1)
        {
            if (tests0.Count != tests1.Count)
            {
                return false;
            }
            int size = tests0.Count;
            for (int i = 0; i < size; i++)
            {
                IlrRtTest test0 = (IlrRtTest)tests0[i];
                IlrRtTest test1 = (IlrRtTest)tests1[i];
                if (!test0.IsEquivalentTo(test1, level))
                {
                    return false;
                }
            }
            return true;
        }
        /// <see cref="ILOG.CoreRuleEngine.Engine.Base.IlrRtValue.ExploreValue(ILOG.CoreRuleEngine.Engine.Base.IlrValueExplorer)">
        /// </see>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Object ExploreValue(IlrValueExplorer explorer)
        {
            return explorer.ExploreValue(this);
        }
    }
}
