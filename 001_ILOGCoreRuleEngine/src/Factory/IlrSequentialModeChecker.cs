/*
 * Checks one rule factory at a time with a single IlrTupleMatchChecker. The checker is built once
 * with error codes turned on and is reused across calls.
 */
namespace ILOG.CoreRuleEngine.Factory
{
    using System;
    using System.ComponentModel;

    /// <exclude/> 
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class IlrSequentialModeChecker{
	[EditorBrowsable(EditorBrowsableState.Never)]
	private IlrTupleMatchChecker checker;

        /// <exclude/> 
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSequentialModeChecker()
        {
            InitChecker();
        }

        /// <exclude/> 
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void InitChecker()
        {
            checker = new IlrTupleMatchChecker(true);
            checker.SetUseErrorCodes(true);
        }

        /// <exclude/> 
        [EditorBrowsable(EditorBrowsableState.Never)]
        public String[] CheckRule(IlrRuleFactory rule)
        {
            // Errors are cleared before each check, so the returned array holds only this rule's
            // errors. Calls on one instance share the checker and must not overlap.
            checker.ClearErrors();
            checker.Check(rule);
            return checker.GetErrors();
        }
    }
}
