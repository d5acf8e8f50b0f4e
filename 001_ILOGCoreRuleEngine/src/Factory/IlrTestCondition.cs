using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Util;
using ILOG.J2CsMapping.Collections.Generics;
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Factory
{
    /// <summary>
    /// This class represents a standard Rule Language test condition. The abstract
    /// class  is inherited <see cref="IlrCondition">IlrCondition</see>
    /// . The test condition is matched against working memory.
    /// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class IlrTestCondition : IlrCondition
    {
		[EditorBrowsable(EditorBrowsableState.Never)]
        private System.Collections.IList bindings;
		[EditorBrowsable(EditorBrowsableState.Never)]
        private System.Collections.IList tests;

        /// <summary>
        /// Constructs a new IlrTestCondition.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrTestCondition()
        {
            // Both lists start empty with room for five entries; the getters never return null.
            tests = new System.Collections.ArrayList(5);
            bindings = new System.Collections.ArrayList(5);
        }

        /// <summary>
        /// Binds a variable.
        /// </summary>
        /// <param name="variable">An IlrVariable.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public void AddBinding(IlrVariable variable)
        {
            // Duplicates are allowed; the same variable added twice is listed twice.
            ILOG.J2CsMapping.Collections.Collections.Add(bindings, variable);
        }

        /// <summary>
        /// Removes the variable binding.
        /// </summary>
        /// <param name="variable">The variable used to remove the binding.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public void RemoveBinding(IlrVariable variable)
        {
            // Removes one matching entry, as the list Remove does; a missing variable is ignored.
            ILOG.J2CsMapping.Collections.Collections.Remove(bindings, variable);
        }

        /// <summary>
        /// Returns the number of variables.
        /// </summary>
        /// <returns>The number of variables.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public int GetBindingCount()
        {
            return bindings.Count;
        }

        /// <summary>
        /// Returns the array of variables.
        /// </summary>
        /// <returns>An array of IlrVariable objects.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrVariable[] GetBindings()
        {
            // Returns a new array each call, so changing it does not affect the condition.
            return (IlrVariable[]) ILOG.J2CsMapping.Collections.Collections.ToArray(bindings, new IlrVariable[bindings.Count]);
        }

        /// <summary>
        /// Returns an iterator of variables.
        /// </summary>
        /// <returns>An iterator of IlrVariable objects.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IIterator EnumerateBindings()
        {
            return new IteratorAdapter(bindings.GetEnumerator());
        }

        /// <summary>
        /// Adds a test to the condition.
        /// </summary>
        /// <param name="test">An IlrTest.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public void AddTest(IlrTest test)
        {
            ILOG.J2CsMapping.Collections.Collections.Add(tests, test);
        }

        /// <summary>
        /// Removes the test.
        /// </summary>
        /// <param name="test">The test (IlrTest).</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public void RemoveTest(IlrTest test)
        {
            // Removes one matching entry; a missing test is ignored.
            ILOG.J2CsMapping.Collections.Collections.Remove(tests, test);
        }

        /// <summary>
        /// Returns the number of tests (IlrTest) on the condition.
        /// </summary>
        /// <returns>A positive integer number.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public int GetTestCount()
        {
            // Zero when there are no tests, so the count is never negative.
            return tests.Count;
        }

        /// <summary>
        /// Returns an array including the tests (IlrTest) on the condition.
        /// </summary>
        /// <returns>An array of IlrTests.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrTest[] GetTests()
        {
            return (IlrTest[]) ILOG.J2CsMapping.Collections.Collections.ToArray(tests, new IlrTest[tests.Count]);
        }

        /// <summary>
        /// Returns an iterator of the tests (IlrTest) on the condition.
        /// </summary>
        /// <returns>An iterator object (IIterator).</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IIterator EnumerateTests()
        {
            return new IteratorAdapter(tests.GetEnumerator());
        }
    }
}
