using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Inset {
    /// <summary>
    /// Evaluator of the condition of a join node.
    /// </summary>
    /// <remarks>
    /// A join node joins objects matching the previous node, with objects
    /// coming from the root node, according to the conditions expressed in the
    /// join node.
    /// This abstract class is the base class for anything that evaluates the
    /// condition of a join node.
    /// </remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class IlrJoinTester {
        /// <summary>
        /// Evaluates the tests contained in "this".
        /// </summary>
        /// <returns>True if this match should be passed through.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract bool Evaluate(IlrMatchContext env);

        /// <summary>
        /// Only types in this assembly or friend assemblies can derive from this class, so every
        /// join evaluator comes from the engine itself.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal IlrJoinTester() {
        }
    }
}
