/*
 * Represents the element pattern of a collect condition as a class expression built from a type
 * and its selector tests. Its Explore override always returns null and so produces no condition by
 * itself.
 */
namespace ILOG.CoreRuleEngine.Parser
{
    using System.ComponentModel;
    using ILOG.CoreRuleEngine.Factory;

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class IlrCollectElementExpression : IlrClassExpression
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrCollectElementExpression(
            IlrTypeExpression type,
            IlrAndExpression selector)
            : base(type, selector)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
		override internal IlrCondition Explore(
            IlrRuleExplorer explorer,
            IlrReflectClass clazz)
        {
            return null;
        }
    }
}
