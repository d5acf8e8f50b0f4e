/*
 * Keeps relations between tests by putting equivalent tests into a shared equivalence-class object
 * and recording the other relation kinds (disjoint, complement, subtest, supertest) between whole
 * classes rather than between single tests. A hashtable maps each registered test to its class.
 * The Add methods create classes on demand and write each relation on both classes. AddEquivalent
 * instead merges two classes by moving the tests and links of one into the other. Queries look up
 * the classes of the given tests and read the stored kind, falling back to UNRELATED or to an
 * EQUIVALENT self-relation for tests never registered. InconsistentRelationException is thrown
 * when a non-equivalence relation is added between tests already in the same class.
 */
using bcm = ILOG.J2CsMapping.Collections;
using com = ILOG.J2CsMapping.Collections;

using System;
using System.Collections;
using System.ComponentModel;

using ILOG.CoreRuleEngine.Engine.Base;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Test
{    	
	/// <summary>
	/// Class IlrRtTestRelationSet.
	/// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrRtTestRelationSet:IlrRtNormalizedTestSet
	{
        /// <summary>
        /// Pre-boxed value that AddComplementClass stores in a class's dependentClasses table.
        /// TestEquivalenceClass.GetRelationKind unboxes whatever is stored and returns it as the
        /// relation kind, so changing this number changes the kind reported for complement pairs.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly int?
		COMPLEMENT_WRAPPER = (2);

        /// <summary>
        /// Boxed value that AddDisjointClass stores. It is returned unchanged by GetRelationKind
        /// for disjoint pairs.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly int?
		  DISJOINT_WRAPPER = (1);
	
        /// <summary>
        /// Boxed value that AddSuperClass stores. It is returned unchanged by GetRelationKind for
        /// supertest links.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly int?
		  SUPERTEST_WRAPPER = (3);
	
        /// <summary>
        /// Boxed value that AddSubClass stores. It is returned unchanged by GetRelationKind for
        /// subtest links.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly int?
		  SUBTEST_WRAPPER = (5);

          /// <summary>
          /// Maps each registered test to its TestEquivalenceClass. Tests added as equivalent share
          /// one class object, and only tests that took part in some Add call appear as keys.
          /// </summary>
          [EditorBrowsable(EditorBrowsableState.Never)]
        private System.Collections.Hashtable
		  equivalenceClassMap;
	
		
		/// <summary>
		/// Create a new IlrRtTestRelationSet
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrRtTestRelationSet():base()
		{
			this.equivalenceClassMap = new System.Collections.Hashtable();
		}
	
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed void  Clear()
		{
           
            // Drops every test-to-class entry before the base set clears its own state. The class
            // objects are not cleared themselves, but this set no longer refers to them.
            this.equivalenceClassMap.Clear();
            base.Clear();
		}
	
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int  Size()
		{
            // Counts registered tests, not equivalence classes: after AddEquivalent(a, b) on an
            // empty set the result is 2, although there is one class.
            return this.equivalenceClassMap.Count;
		}
	
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool  Contains(IlrRtTest test)
		{
            // True for any test that appears as a key. A test is registered even when the Add call
            // that registered it then threw InconsistentRelationException.
            return this.equivalenceClassMap.Contains(test);
		}
	
		/// <summary>
		/// Gets all registered tests in this test set.
		/// </summary>
		/// <returns>An array of test objects.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrRtTest[] GetTests(){
            // The map keys are copied into a set and then into a typed array. Order follows the
            // hashtable's enumeration, not insertion.
            bcm.ISet set = new bcm.ListSet(equivalenceClassMap.Keys);
            int length = set.Count;
            IlrRtTest[] tests = new IlrRtTest[length];
            return (IlrRtTest[])bcm.Collections.ToArray(set, tests);
		}
	
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrRtTestRelation GetRelation(IlrRtTest first,IlrRtTest second)
		{
			// Null rather than a relation object means no class-level link exists, which includes
			// the case where either test is unregistered.
			int kind=GetRelationKind(first,second);
			if (kind != IlrRtTestRelation.UNRELATED)
			{
				IlrRtTestRelation relation=new IlrRtTestRelation(kind,first,second);
				return relation;
			}
			return null;
		}
	
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetRelationKind(IlrRtTest first,IlrRtTest second)
		{
			// Relation kinds live only between classes, so an unregistered test is UNRELATED to
			// everything, even to itself.
			IlrRtTestRelationSet.TestEquivalenceClass firstClass=this.GetEquivalenceClass(first);
			IlrRtTestRelationSet.TestEquivalenceClass secondClass=this.GetEquivalenceClass(second);
			if(firstClass!=null&&secondClass!=null)
			{
				// Two tests in the same class yield EQUIVALENT through the identity check in
				// TestEquivalenceClass.GetRelationKind.
				int kind=firstClass.GetRelationKind(secondClass);
				return kind;
			}
			return IlrRtTestRelation.UNRELATED;
		}
	
		/// <summary>
		/// Finds all relations for the specified test.
		/// </summary>
		/// <param name="test">The test for which should be all relations return.</param>
		/// <returns>Array of relation objects.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrRtTestRelation[] GetRelations(IlrRtTest test)
		{
			IlrRtTestRelationSet.TestEquivalenceClass firstClass=this.GetEquivalenceClass(test);
			if(firstClass==null)
			{
				// An unregistered test still gets a single EQUIVALENT relation to itself, unlike
				// GetRelationKind, which reports UNRELATED for it.
				IlrRtTestRelation relation=new IlrRtTestRelation(IlrRtTestRelation.EQUIVALENT,test,test);
                IlrRtTestRelation[] relations = { relation };
                return relations;
			}
			// A registered test gets one EQUIVALENT relation per member of its class, itself
			// included, followed by one relation per test of every linked class. Example: with a
			// equivalent to b and a disjoint from c, GetRelations(a) gives (a,a) and (a,b) as
			// EQUIVALENT in set order, then (a,c) as DISJOINT.
			return firstClass.GetRelations(test);
		}
	
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrRtTestRelation[] GetRepresentativeRelations(IlrRtTest test)
		{
			IlrRtTestRelationSet.TestEquivalenceClass firstClass=this.GetEquivalenceClass(test);
			if(firstClass==null)
			{
				IlrRtTestRelation relation=new IlrRtTestRelation(IlrRtTestRelation.EQUIVALENT,test,test);
                IlrRtTestRelation[] relations = { relation };
                return relations;
			}
			// Same shape as GetRelations, but it produces one relation per class, pointing at that
			// class's representative test instead of at every member.
			return firstClass.GetRepresentativeRelations(test);
		}
	
		/// <summary>
		/// Gets a representative of the equivalence class containing the argument.
		/// If test are registered as equivalent, than only the representative will be returned.
		/// Only one test registered as equivalent will be returned and this representative may be any of test registered with the equivalence test.
		/// You may use getEquivalentTests to get the set of tests equivalent to test.
		/// <p>
		/// The implementation returns test if there is no equivalence class containing test.
		/// </p>
		/// @see #getEquivalentTests
		/// </summary>
		/// <param name="test">The test whose representative is looked up.</param>
		/// <returns>Equivalent test representative for the given test.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrRtTest GetRepresentativeEquivalentTest(IlrRtTest test)
		{
			IlrRtTestRelationSet.TestEquivalenceClass firstClass=this.GetEquivalenceClass(test);
            if (firstClass == null)
            {
				return test;
			}
			// The representative is the class's single test, or the first one its hashed set
			// enumerates, so it can change when tests are added or classes merged.
			return firstClass.GetRepresentativeTest();
		}
	
		/// <summary>
		/// Gets all test that are registered as equivalent to the given test.
		/// This means all test registered with the given test.
		/// </summary>
		/// <param name="test">The test for which should be all equivalent returned.</param>
		/// <returns>An array of test objects.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrRtTest[] GetEquivalentTests(IlrRtTest test)
		{
			IlrRtTestRelationSet.TestEquivalenceClass firstClass=this.GetEquivalenceClass(test);
			if(firstClass==null)
			{ 
                // Unregistered tests get the shared empty array, whereas
                // GetRepresentativeEquivalentTest returns the test itself for them.
                return IlrRtTestRelationSet.TestEquivalenceClass.NO_TESTS;
			}
			return firstClass.GetEquivalentTests();
		}
	
		/// <summary>
		/// Add new new test relation to this set.
		/// </summary>
		/// <param name="kind">The kind of relation to add.</param>
		/// <param name="first">The test in the relation.</param>
		/// <param name="second">The test in the relation.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void  AddRelation(int kind,IlrRtTest first,IlrRtTest second)
		{
			// Any kind not matched by a case falls through the switch and adds nothing.
			switch (kind)
			{
				case IlrRtTestRelation.DISJOINT: 
					this.AddDisjoint(first,second);
                    return;

                case IlrRtTestRelation.COMPLEMENT: 
					this.AddComplement(first,second);
                    return;

                case IlrRtTestRelation.SUPERTEST: 
					this.AddSupertest(first,second);
                    return;

                case IlrRtTestRelation.EQUIVALENT: 
					this.AddEquivalent(first,second);
                    return;

                case IlrRtTestRelation.SUBTEST: 
					this.AddSubtest(first,second);
                    return;
			}
		}
	
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void  AddDisjoint(IlrRtTest first,IlrRtTest second)
		{
			// Both tests are registered, each in a fresh singleton class if needed, before the
			// consistency check. So AddDisjoint(a, a) leaves a registered and then throws, because
			// both lookups return the same class.
			IlrRtTestRelationSet.TestEquivalenceClass firstClass=this.AddEquivalenceClass(first);
			IlrRtTestRelationSet.TestEquivalenceClass secondClass=this.AddEquivalenceClass(second);
			if(firstClass==secondClass)
			{
				throw new IlrRtTestRelationSet.InconsistentRelationException(IlrRtTestRelation.EQUIVALENT,IlrRtTestRelation.DISJOINT,first,second);
			}
			// The link is written on both classes so that a query from either side finds it. A
			// later relation between the same two classes overwrites this entry.
			firstClass.AddDisjointClass(secondClass);
			secondClass.AddDisjointClass(firstClass);
		}
	
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void  AddComplement(IlrRtTest first,IlrRtTest second)
		{
			IlrRtTestRelationSet.TestEquivalenceClass firstClass=this.AddEquivalenceClass(first);
			IlrRtTestRelationSet.TestEquivalenceClass secondClass=this.AddEquivalenceClass(second);
			if(firstClass==secondClass)
			{
				// Same rule as AddDisjoint: tests already in one class cannot be recorded as
				// complements, and both tests stay registered after the throw.
				throw new IlrRtTestRelationSet.InconsistentRelationException(IlrRtTestRelation.EQUIVALENT,IlrRtTestRelation.COMPLEMENT,first,second);
			}
			firstClass.AddComplementClass(secondClass);
			secondClass.AddComplementClass(firstClass);
		}
	
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void  AddEquivalent(IlrRtTest first,IlrRtTest second)
		{
			// GetEquivalenceClass is used rather than AddEquivalenceClass, so an unregistered test
			// joins an existing class directly instead of first getting a singleton class that
			// would then need merging.
			IlrRtTestRelationSet.TestEquivalenceClass firstClass=this.GetEquivalenceClass(first);
			IlrRtTestRelationSet.TestEquivalenceClass secondClass=this.GetEquivalenceClass(second);
			if(firstClass==null)
			{
				// Neither test is known, so both go into one new class and both map to it.
				if(secondClass==null)
				{
					// New equivalence class.
					IlrRtTestRelationSet.TestEquivalenceClass equivClass=new IlrRtTestRelationSet.TestEquivalenceClass();
					equivClass.AddEquivalentTest(first);
					equivClass.AddEquivalentTest(second);
					this.SetEquivalenceClass(first,equivClass);
					this.SetEquivalenceClass(second,equivClass);
				}
				else 
				{
					// Only second is known: first joins second's class and, because links are
					// stored per class, at once shares all of second's relations.
					secondClass.AddEquivalentTest(first);
					this.SetEquivalenceClass(first,secondClass);
				}
			}
			else 
			{
				if(secondClass==null)
				{
					// Only first is known: second joins first's class and shares its relations.
					firstClass.AddEquivalentTest(second);
					this.SetEquivalenceClass(second,firstClass);
				}
				else 
				{
					// Both are known: nothing changes if they already share a class. Otherwise
					// second's whole class, with its tests and links, is folded into first's.
					if(firstClass!=secondClass)
					{
						//	join second to first class:
						this.MergeEquivalenceClasses(firstClass,secondClass);
					}
				}
			}
		}
	
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void  AddSubtest(IlrRtTest first,IlrRtTest second)
		{
			// AddSubtest(first, second) stores SUBTEST in first's table for second and SUPERTEST
			// in second's table for first.
			IlrRtTestRelationSet.TestEquivalenceClass firstClass=this.AddEquivalenceClass(first);
			IlrRtTestRelationSet.TestEquivalenceClass secondClass=this.AddEquivalenceClass(second);
			if(firstClass==secondClass)
			{
                throw new IlrRtTestRelationSet.InconsistentRelationException(IlrRtTestRelation.EQUIVALENT, IlrRtTestRelation.SUBTEST, first, second);
            }
            // After this, GetRelationKind(first, second) reports SUBTEST and
            // GetRelationKind(second, first) reports SUPERTEST.
            firstClass.AddSubClass(secondClass);
			secondClass.AddSuperClass(firstClass);
		}
	
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void AddSupertest(IlrRtTest first,IlrRtTest second)
		{
			IlrRtTestRelationSet.TestEquivalenceClass firstClass=this.AddEquivalenceClass(first);
			IlrRtTestRelationSet.TestEquivalenceClass secondClass=this.AddEquivalenceClass(second);
			if(firstClass==secondClass)
			{
                throw new IlrRtTestRelationSet.InconsistentRelationException(IlrRtTestRelation.EQUIVALENT, IlrRtTestRelation.SUPERTEST, first, second);
            }
            // Mirror of AddSubtest: GetRelationKind(first, second) reports SUPERTEST and the
            // reverse query reports SUBTEST.
            firstClass.AddSuperClass(secondClass);
			secondClass.AddSubClass(firstClass);
		}
	
		[EditorBrowsable(EditorBrowsableState.Never)]
        private IlrRtTestRelationSet.TestEquivalenceClass GetEquivalenceClass(IlrRtTest test)
		{
            // Callers treat a null result as meaning the test is not registered.
            return (IlrRtTestRelationSet.TestEquivalenceClass)bcm.Collections.Get(equivalenceClassMap, test);
		}
	
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetEquivalenceClass(IlrRtTest test,IlrRtTestRelationSet.TestEquivalenceClass clazz)
		{
            // Overwrites any previous class for the test. This is how MergeEquivalenceClasses
            // repoints tests to the surviving class.
            bcm.Collections.Put(equivalenceClassMap, test, clazz);
		}
	
		/// <summary>
		/// Gets the equivalence class of the specified test creates new if there is no equivalence class yet.
		/// </summary>
		/// <param name="test">The test for which the class is retrieved.</param>
		/// <returns>The equivalence class containing the specified test object.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrRtTestRelationSet.TestEquivalenceClass AddEquivalenceClass(IlrRtTest test)
		{
			// Creates a singleton class for an unknown test, so every relation endpoint has a
			// class to hold links.
			IlrRtTestRelationSet.TestEquivalenceClass equivClass=this.GetEquivalenceClass(test);
            if (equivClass == null)
            {
				equivClass = new IlrRtTestRelationSet.TestEquivalenceClass();
                equivClass.AddEquivalentTest(test);
				this.SetEquivalenceClass(test,equivClass);
			}
			return equivClass;
		}
	
		/// <summary>
		/// Merges the second class into the first class. 
		/// At the end of the operation all objects contain the second class have to contain the first.
		/// </summary>
		/// <param name="firstClass">The first class in which the second class is merged should not be null.</param>
		/// <param name="secondClass">The second class which is merged into the first class should not be null.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void  MergeEquivalenceClasses(IlrRtTestRelationSet.TestEquivalenceClass firstClass,IlrRtTestRelationSet.TestEquivalenceClass secondClass)
		{
			// Step one: every test of the second class is added to the first and remapped, so no
			// map entry still points at the second class.
			IlrRtTest[] tests=secondClass.GetEquivalentTests();
			int count=tests.Length;
			for(int i=0;i<count;i++)
			{
				IlrRtTest elem=tests[i];
				firstClass.AddEquivalentTest(elem);
				SetEquivalenceClass(elem,firstClass);
			}
			// Step two: each class linked to the second is relinked to the first, and its back
			// link is moved from second to first. Example: if second is disjoint from c,
			// afterwards first is disjoint from c, and c's table holds first instead of second.
			IlrRtTestRelationSet.TestEquivalenceClass[] depClasses=secondClass.GetDependentClasses();
			int size=depClasses.Length;
			for(int i=0;i<size;i++)
			{
				IlrRtTestRelationSet.TestEquivalenceClass depClass=depClasses[i];
				// kind is second's view of depClass. depClass stores the value from
				// IlrRtTestRelation.GetInverseKind, so each side keeps its own direction, as
				// AddSubtest does when it writes a different kind on each class.
				int kind=secondClass.GetRelationKind(depClass);
				int inverseKind=IlrRtTestRelation.GetInverseKind(kind);
				// An existing entry for depClass in first's table is overwritten with second's
				// kind.
				firstClass.AddDependentClass(kind,depClass);
				depClass.AddDependentClass(inverseKind,firstClass);
				depClass.RemoveDependentClass(secondClass);
			}
			// Emptied only after its tests and links were read. The object is left with no tests,
			// no links and a null representative.
			secondClass.Clear();
		}
	
		/// <summary>
		/// Thrown when a relation added within the <code>TestRelationSet</code> for two test objects 
		/// is not consistent with existing relations or it would result in an inconsistency by presupposing the existing relations. 
		/// This is true if the <code>TestRelationSet</code> is unsatisfiable after adding the new relation.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
		[Serializable()] 
        public class InconsistentRelationException : ILOG.J2CsMapping.RuntimeException
		{
            /// <summary>
            /// Kind already holding between the two tests. Every throw in this set passes
            /// EQUIVALENT here.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public readonly int oldRelationKind;
	
            /// <summary>
            /// Kind whose addition was refused: DISJOINT, COMPLEMENT, SUBTEST or SUPERTEST for the
            /// throws in this set.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public readonly int newRelationKind;
	
            /// <summary>
            /// Tests as passed to the refused Add call, in the same order as secondTest.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public readonly IlrRtTest firstTest;
	
            [EditorBrowsable(EditorBrowsableState.Never)]
            public readonly IlrRtTest secondTest;
	
            /// <summary>
            /// This form leaves both kinds UNRELATED and both tests null, so a handler cannot tell
            /// which relation was refused.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public InconsistentRelationException()
			{
				this.oldRelationKind = IlrRtTestRelation.UNRELATED;
				this.newRelationKind = IlrRtTestRelation.UNRELATED;
				this.firstTest = null;
				this.secondTest = null;
			}
	
            [EditorBrowsable(EditorBrowsableState.Never)]
            public InconsistentRelationException(int oldRelationKind, int newRelationKind, IlrRtTest firstTest, IlrRtTest secondTest)
			{
				this.oldRelationKind = oldRelationKind;
				this.newRelationKind = newRelationKind;
				this.firstTest = firstTest;
				this.secondTest = secondTest;
			}
		}
	
        /// <summary>
        /// Holds one group of equivalent tests and its links to other groups. A lone member lives
        /// in equivalentTest, and two or more members live in equivalentTests, so at most one of
        /// those fields is non-null. dependentClasses maps each linked class to a boxed kind and is
        /// created on the first link.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal class TestEquivalenceClass
		{
            /// <summary>
            /// Shared empty results, so empty lookups allocate nothing.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal static readonly IlrRtTest[] NO_TESTS = new IlrRtTest[0];

            [EditorBrowsable(EditorBrowsableState.Never)]
            internal static readonly IlrRtTestRelationSet.TestEquivalenceClass[] NO_EQUIVALENCE_CLASSES = new IlrRtTestRelationSet.TestEquivalenceClass[0];
	
            /// <summary>
            /// The only member while the class has exactly one test. It is set back to null once a
            /// second test promotes the class to equivalentTests.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            private IlrRtTest equivalentTest;
	
            /// <summary>
            /// Non-null only after a second test was added. It then holds every member, the former
            /// single test included.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            private bcm.HashedSet equivalentTests;
	
            /// <summary>
            /// Maps each other class to the boxed kind of this class's relation to it. It stays
            /// null until the first link is added.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            private System.Collections.Hashtable dependentClasses;
	
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal TestEquivalenceClass()
			{
				// All fields start null. The outer class calls AddEquivalentTest right after each
				// construction, so an empty class is otherwise seen only after Clear.
				this.equivalentTest = null;
				this.equivalentTests = null;
				this.dependentClasses = null;
			}
	
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal void Clear()
			{
				// Used on the class absorbed by a merge. Afterwards it reports no tests, a null
				// representative, and UNRELATED to every other class.
				this.equivalentTest = null;
				this.equivalentTests = null;
				this.dependentClasses = null;
			}
	
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal IlrRtTest GetRepresentativeTest()
			{
				if(this.equivalentTest!=null)
				{
					return this.equivalentTest;
				}
				if(this.equivalentTests!=null)
				{
					// With several members, the first element of the hashed set's enumeration is
					// taken, so the representative depends on set order, not on insertion.
					bcm.IIterator it=new bcm.IteratorAdapter(((bcm.ExtendedCollectionBase) this.equivalentTests).GetEnumerator());
					if(it.HasNext())
					{
                        IlrRtTest result = (IlrRtTest)it.Next();
						return result;
					}
				}
				// Reached only for an empty class, such as one cleared by a merge.
				return null;
			}
	
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal IlrRtTest[] GetEquivalentTests()
			{
				if(this.equivalentTest!=null)
				{
                    // A single member is wrapped in a new one-element array.
                    IlrRtTest[] result = { equivalentTest };
					return result;
				}
				if(this.equivalentTests!=null)
				{
					// The set is copied into a new array sized to its count.
					int size=((bcm.ExtendedCollectionBase) this.equivalentTests).Count;
					IlrRtTest[] result=new IlrRtTest[size];
					return (IlrRtTest[])com.Collections.ToArray(this.equivalentTests,result);
				}
				return TestEquivalenceClass.NO_TESTS;
			}
	
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal TestEquivalenceClass[] GetDependentClasses()
			{
				if(this.dependentClasses==null)
				{
					return TestEquivalenceClass.NO_EQUIVALENCE_CLASSES;
				}
				// Keys are copied into an array, so a caller's loop does not walk the live table.
				bcm.ISet keySet=new bcm.ListSet(dependentClasses.Keys);
				int size=keySet.Count;
				TestEquivalenceClass[] results=new TestEquivalenceClass[size];
				return (TestEquivalenceClass[])com.Collections.ToArray(keySet,results);
			}
	
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal int GetRelationKind(TestEquivalenceClass clazz)
			{
				// Identity means the same class and hence EQUIVALENT. This is how two tests of one
				// class are reported equivalent.
				if(clazz==this)
				{
					return IlrRtTestRelation.EQUIVALENT;
				}
				if(this.dependentClasses==null)
				{
					return IlrRtTestRelation.UNRELATED;
				}
				// The stored boxed wrapper is unboxed and returned unchanged. A class absent from
				// the table is UNRELATED.
				System.Nullable<int> kind=(int?) bcm.Collections.Get(this.dependentClasses,clazz);
				
				if(kind==null)
				{
					return IlrRtTestRelation.UNRELATED;
				}
				int result = kind.Value;
				return result;
			}
	
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal IlrRtTestRelation[] GetRelations(IlrRtTest test)
			{
				ArrayList list=new System.Collections.ArrayList();
				// Equivalent relations come first and dependent ones after, which fixes the order
				// of the returned array.
				this.AddEquivalentRelations(test,list);
				this.AddDependentRelations(test,list);
				int count=list.Count;
				IlrRtTestRelation[] results=new IlrRtTestRelation[count];
                return (IlrRtTestRelation[])com.Collections.ToArray(list, results);
			}
	
            [EditorBrowsable(EditorBrowsableState.Never)]
            public void AddEquivalentRelations(IlrRtTest first, ArrayList list)
			{
				IlrRtTest[] seconds=this.GetEquivalentTests();
                // first itself is among seconds when it belongs to this class, so a self-relation
                // (first, first) is included.
                this.AddRelations(first, IlrRtTestRelation.EQUIVALENT, seconds, list);
			}
	
            [EditorBrowsable(EditorBrowsableState.Never)]
            public void AddDependentRelations(IlrRtTest first, ArrayList list)
			{
				IlrRtTestRelationSet.TestEquivalenceClass[] depClasses=this.GetDependentClasses();
				int size=depClasses.Length;
				for(int i=0;i<size;i++)
				{
					IlrRtTestRelationSet.TestEquivalenceClass depClass=depClasses[i];
					// The kind is this class's view of depClass, so each relation reads from first
					// towards a member of depClass.
					int kind=this.GetRelationKind(depClass);
					IlrRtTest[] seconds=depClass.GetEquivalentTests();
					this.AddRelations(first,kind,seconds,list);
				}
			}
	
            [EditorBrowsable(EditorBrowsableState.Never)]
            public void AddRelations(IlrRtTest first, int kind, IlrRtTest[] seconds, ArrayList list)
			{
				// Adds one relation per test in seconds, so an empty array adds nothing.
				int size=seconds.Length;
				for(int i=0;i<size;i++)
				{
					IlrRtTest second=seconds[i];
					IlrRtTestRelation relation=new IlrRtTestRelation(kind,first,second);
					com.Collections.Add(list,relation);
				}
			}
	
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal IlrRtTestRelation[] GetRepresentativeRelations(IlrRtTest test)
			{
				ArrayList list=new System.Collections.ArrayList();
				// Yields one EQUIVALENT relation to this class's representative, then one relation
				// per linked class to that class's representative.
				this.AddRepresentativeEquivalentRelations(test,list);
				this.AddRepresentativeDependentRelations(test,list);
				int count=list.Count;
                IlrRtTestRelation[] results = new IlrRtTestRelation[count];
                return (IlrRtTestRelation[])com.Collections.ToArray(list, results);
			}
	
            [EditorBrowsable(EditorBrowsableState.Never)]
            public void AddRepresentativeEquivalentRelations(IlrRtTest first, ArrayList list)
			{
				IlrRtTest representative=this.GetRepresentativeTest();
				this.AddRepresentativeRelation(first,IlrRtTestRelation.EQUIVALENT,representative,list);
			}
	
            [EditorBrowsable(EditorBrowsableState.Never)]
            public void AddRepresentativeDependentRelations(IlrRtTest first, ArrayList list)
			{
				IlrRtTestRelationSet.TestEquivalenceClass[] depClasses=this.GetDependentClasses();
				int size=depClasses.Length;
				for(int i=0;i<size;i++)
				{
					IlrRtTestRelationSet.TestEquivalenceClass depClass=depClasses[i];
					int kind=this.GetRelationKind(depClass);
					// Gives one relation per linked class, however many tests that class holds.
					IlrRtTest representative=depClass.GetRepresentativeTest();
					this.AddRepresentativeRelation(first,kind,representative,list);
				}
			}
	
            [EditorBrowsable(EditorBrowsableState.Never)]
            public void AddRepresentativeRelation(IlrRtTest first, int kind, IlrRtTest second, ArrayList list)
			{
				IlrRtTestRelation relation=new IlrRtTestRelation(kind,first,second);
				com.Collections.Add(list,relation);
			}
	
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal void AddEquivalentTest(IlrRtTest test)
			{
				// Second member: the single test and the new one move into a new hashed set, and
				// the single field is cleared. Example: adding a then b gives equivalentTest = a,
				// then equivalentTests = {a, b} with equivalentTest null.
				if(this.equivalentTest!=null)
				{
					this.equivalentTests=new bcm.HashedSet();
					com.Collections.Add(this.equivalentTests,this.equivalentTest);
					com.Collections.Add(this.equivalentTests,test);
					this.equivalentTest=null;
				}
				else 
				{
					if(this.equivalentTests!=null)
					{
						// Third or later member: it goes into the existing set.
						com.Collections.Add(this.equivalentTests,(test));
					}
					else 
					{
						// First member of an empty class.
						this.equivalentTest=test;
					}
				}
			}
	
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal void AddDependentClass(int kind, TestEquivalenceClass clazz)
			{
				// Dispatches a kind read back from another class's table, as
				// MergeEquivalenceClasses does. EQUIVALENT adds no link, because sharing one class
				// already expresses it.
				switch(kind)
				{
					case IlrRtTestRelation.DISJOINT: 
						this.AddDisjointClass(clazz);
                        return;

                    case IlrRtTestRelation.COMPLEMENT: 
						this.AddComplementClass(clazz);
                        return;

                    case IlrRtTestRelation.SUPERTEST: 
						this.AddSuperClass(clazz);
                        return;

                    case IlrRtTestRelation.SUBTEST: 
						this.AddSubClass(clazz);
                        return;

                    case IlrRtTestRelation.EQUIVALENT:
                        return;
				}
                // Reached only for a kind no case matches. Any existing link to clazz is removed
                // instead of storing the unknown kind.
                RemoveDependentClass(clazz);
			}
	
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal void AddComplementClass(TestEquivalenceClass clazz)
			{
				// The table is created on the first link. Later calls overwrite the kind for a
				// class already present, so only the latest relation between two classes is kept.
				if(this.dependentClasses==null)
				{
					this.dependentClasses=new System.Collections.Hashtable();
				}
				com.Collections.Put(this.dependentClasses,clazz,COMPLEMENT_WRAPPER);
			}
	
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal void AddDisjointClass(TestEquivalenceClass clazz)
			{
				if(this.dependentClasses==null)
				{
					this.dependentClasses=new System.Collections.Hashtable();
				}
				com.Collections.Put(this.dependentClasses,clazz,DISJOINT_WRAPPER);
			}
	
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal void AddSuperClass(TestEquivalenceClass clazz)
			{
				if(this.dependentClasses==null)
				{
					this.dependentClasses=new System.Collections.Hashtable();
				}
                com.Collections.Put(this.dependentClasses, clazz, SUPERTEST_WRAPPER);
			}
	
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal void AddSubClass(TestEquivalenceClass clazz)
			{
				if(this.dependentClasses==null)
				{
					this.dependentClasses=new System.Collections.Hashtable();
				}
                com.Collections.Put(this.dependentClasses, clazz, SUBTEST_WRAPPER);
			}
	
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal void RemoveDependentClass(TestEquivalenceClass clazz)
			{
				if(this.dependentClasses!=null)
				{
					// Does nothing when this class has no links yet.
					com.Collections.Remove((System.Collections.IDictionary)this.dependentClasses,(object)clazz);
				}
			}
		}
	}
}
