/*
 * Serves as the base for call-like expressions and keeps their arguments in one ordered list that
 * subclasses fill and read by position, in the order AddArgument was called.
 */
namespace ILOG.CoreRuleEngine.Jit.Lang
{
    using System.Collections.Generic;
    using ILOG.J2CsMapping.Collections.Generics;

    public abstract class SolbevanJITCallExpr : SolbevanJITExpr
    {
        /// <summary>
        /// Created empty by the constructor and never replaced, so it is never null; null and
        /// duplicate entries are stored as given.
        /// </summary>
        private IList<SolbevanJITExpr> arguments;

        protected internal SolbevanJITCallExpr()
        {
            arguments = new List<SolbevanJITExpr>();
        }

        public int GetArgumentCount()
        {
            return arguments.Count;
        }

        public SolbevanJITExpr GetArgumentAt(int index)
        {
            // The index must lie from zero to count minus one, or the list lookup throws.
            return (SolbevanJITExpr)arguments[index];
        }

        public void AddArgument(SolbevanJITExpr argument)
        {
            arguments.Add(argument);
        }

        public void ClearArguments()
        {
            // Empties the list in place, so later reads see a count of zero.
            Collections.Clear(arguments);
        }
    }
}
