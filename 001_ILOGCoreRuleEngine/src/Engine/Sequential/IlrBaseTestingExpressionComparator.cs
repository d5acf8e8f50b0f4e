/*
 * An abstract comparator for testing expressions. Subclasses must compare binary tests themselves,
 * while whole-expression comparison is passed to an optional fallback comparator. The fallback is
 * one field, set by the constructor or the setter. When it is null, CompareExpressions treats
 * every pair as equal and returns 0.
 */
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Text;
using ILOG.J2CsMapping.Util;

using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Sequential {
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class IlrBaseTestingExpressionComparator:IlrTestingExpressionComparator {
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrTestingExpressionComparator defaultComparator;
        /// <summary>
        /// Each binary test arrives as three parts: its left operand, an integer kind and its right
        /// operand, given first for one test and then for the other.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract int CompareBinaryTests(IlrTestingExpression first1, int kind1, IlrTestingExpression second1, IlrTestingExpression first2, int kind2, IlrTestingExpression second2);
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal IlrBaseTestingExpressionComparator():this((IlrTestingExpressionComparator)null) {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal IlrBaseTestingExpressionComparator(IlrTestingExpressionComparator defaultComparator_0):base() {
            defaultComparator = defaultComparator_0;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IlrTestingExpressionComparator GetDefaultTestingExpressionComparator() {
            return defaultComparator;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void SetDefaultTestingExpressionComparator(IlrTestingExpressionComparator comparator) {
            defaultComparator = comparator;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual int CompareExpressions(IlrTestingExpression first, IlrTestingExpression second) {
            if (defaultComparator == null) return 0;
            return defaultComparator.CompareExpressions(first, second);
        }
    }
}
