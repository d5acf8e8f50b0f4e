/*
 * Combines several tests under one logical connective, AND (0) or OR (1), and keeps the child
 * tests in an ordered list. The constructor validates the kind before it stores the arguments.
 * Callers may later change the kind, add or remove tests, and read the tests back as an array or
 * an iterator. An extended value can be attached, and GetOrCreateExtendedValue creates it on
 * demand.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ILOG.J2CsMapping.Collections;
using ILOG.CoreRuleEngine.Bom;
using ILOG.J2CsMapping.IO;
using ILOG.CoreRuleEngine.Engine;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Factory
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrNaryTest : IlrBaseTest 
    {
        public const int AND = 0;

        public const int OR = 1;

        private int kind;

        private IList tests;

        internal IlrExtendedValue extendedValue;

        public IlrNaryTest(int kind_0, params IlrTest[] arguments)
        {
            tests = new ArrayList(5);
            // SetKind runs before the arguments are stored, so an invalid kind stops construction
            // before any test is added.
            SetKind(kind_0);
            Collections.AddAll(Arrays.AsList(arguments), tests);
        }

        public int GetKind()
        {
            return kind;
        }

        public void SetKind(int kind_0)
        {
            // Only 0 (AND) and 1 (OR) pass. For example, 2 raises ArgumentException and leaves the
            // kind unchanged.
            if(kind_0 != 0 && kind_0 != 1)
            {
                throw new ArgumentException();
            }
            kind = kind_0;
        }

        public void AddTest(IlrTest test)
        {
            Collections.Add(tests, test);
        }

        public void RemoveTest(IlrTest test)
        {
            Collections.Remove(tests, test);
        }

        public int GetTestCount()
        {
            return tests.Count;
        }

        public IlrTest[] GetTests()
        {
            return (IlrTest[])(object[])Collections.ToArray(tests, new IlrTest[tests.Count]);
        }

        public IIterator EnumerateTests()
        {
            return new IteratorAdapter(tests.GetEnumerator());
        }

        public override object ExploreTest(IlrFactoryExplorer explorer)
        {
            return explorer.ExploreTest(this);
        }

        /// <summary>
        /// Creates the extended value once, and later calls return that same instance.
        /// GetExtendedValue may instead return null.
        /// </summary>
        public IlrExtendedValue GetOrCreateExtendedValue()
        {
            if(extendedValue == null)
            {
                extendedValue = new IlrExtendedValue();
            }
            return extendedValue;
        }

        public IlrExtendedValue GetExtendedValue()
        {
            return extendedValue;
        }

        public void SetExtendedValue(IlrExtendedValue extendedValue_0)
        {
            extendedValue = extendedValue_0;
        }
    }
}
