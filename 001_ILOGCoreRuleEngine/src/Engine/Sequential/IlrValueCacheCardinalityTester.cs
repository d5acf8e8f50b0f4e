using System.ComponentModel;

using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Engine.Sequential.Test;

namespace ILOG.CoreRuleEngine.Engine.Sequential
{
    /// <summary>
    /// Decides whether a computed value can be treated as constant, so it is cached once instead of
    /// recomputed, by checking every variable it depends on through the collector.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
        public class IlrValueCacheCardinalityTester
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
                private IlrRtValueVariableCollector variableCollector;

        /// <summary>
        /// You cannot use the default constructor to create a new instance of this class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
                protected internal IlrValueCacheCardinalityTester()
        {
            this.variableCollector = null;
        }

        /// <summary>
        /// Creates an instance of <code>IlrValueCacheCardinalityTester</code>.
        /// </summary>
        /// <param name="collector">an <code>IlrRtValueVariableCollector</code></param>
        [EditorBrowsable(EditorBrowsableState.Never)]
                public IlrValueCacheCardinalityTester(IlrRtValueVariableCollector collector)
        {
            // The collector may be null only when the protected constructor was used; then
            // GetVariables and IsSingle throw on first use.
            this.variableCollector = collector;
        }

        /// <summary>
        /// Gets the set of variables on which the specified value depends on.
        /// </summary>
        /// <param name="value_ren">the value to accept.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrRtValueSet GetVariables(IlrRtValue value_ren)
        {
            return variableCollector.GetVariables(value_ren);
        }

        /// <summary>
        /// Returns <code>true</code> if the value depends only on variables
        /// considered as constants. Returns <code>false</code> if it has to be
        /// reevaluated when one of the variables it depends on changes.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsSingle(IlrRtValue value_ren)
        {
            IlrRtValueSet variables = GetVariables(value_ren);
            // An empty variable set yields true, so a value that depends on no variables counts as
            // single.
            return AreAllSingle(variables);
        }

        /// <summary>
        /// Returns <code>true</code> if all the values depend only on variables
        /// considered as constants. Returns <code>false</code> if one of them has to
        /// be reevaluated when one of the variables it depends on changes.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool AreAllSingle(IlrRtValueSet values)
        {
            int count = values.Size();
            for (int i = 0; i < count; i++)
            {
                IlrRtValue value_ren = values.Get(i);

                // Stops at the first dependent value that can change; later values are not
                // examined.
                if (!IsSingleValue(value_ren))
                {
                    return false;
                }
            }
            return true;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
                private bool IsSingleValue(IlrRtValue value_ren)
        {
            // Object values and variable bindings are decided structurally here; any other value
            // falls back to its own variable set.
            if (value_ren is IlrRtObjectValue)
            {
                IlrRtObjectValue obj0 = (IlrRtObjectValue)value_ren;
                return IsSingleObject(obj0);
            }
            if (value_ren is IlrVariableBinding)
            {
                IlrVariableBinding variable = (IlrVariableBinding)value_ren;
                return IsSingleVariable(variable);
            }
            // Recurses through GetVariables on this value, so it terminates only if the collector
            // does not return the value itself among its variables.
            return IsSingle(value_ren);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
                private bool IsSingleObject(IlrRtObjectValue obj0)
        {
            // Only class conditions can make an object single; any other or absent condition
            // returns false.
            IlrRtCondition condition = obj0.condition;
            if (condition != null && condition is IlrRtClassCondition)
            {
                IlrRtClassCondition cond = (IlrRtClassCondition)condition;
                string clause = cond.clause;
                // A class condition with no clause counts as single.
                if (clause == null)
                {
                    return true;
                }
                // With a "from" clause the object is single only when the enumerator it is drawn
                // from is itself single; any other clause falls through to false.
                if (clause.Equals("from"))
                {
                    IlrRtValue enumerator = cond.enumerator;
                    return IsSingleValue(enumerator);
                }
            }
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
                private bool IsSingleVariable(IlrVariableBinding variable)
        {
            // Ruleset variables are treated as constants regardless of their bound value.
            if (IsRulesetVariable(variable))
            {
                return true;
            }
            IlrRtValue value_ren = variable.value_ren;
            // An unbound variable has nothing to prove it constant, so it is not single.
            return value_ren != null && IsSingleValue(value_ren);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
                private bool IsRulesetVariable(IlrVariableBinding variable)
        {
            // Bit 1 of the modifier marks a ruleset variable; other bits are ignored here.
            return ((variable.modifier & 1) != 0);
        }
    }
}
