/*
 * Represents a retract action over one value: the constructor stores the value in the inherited
 * field, GetObject returns it, and ExploreStatement passes this action to the explorer's overload
 * for its type.
 */
namespace ILOG.CoreRuleEngine.Factory {
    using System.ComponentModel;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrRetractAction : IlrAction
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrRetractAction(IlrValue obj0)
        {
            this.value_ren = obj0;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrValue GetObject()
        {
            return this.value_ren;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override object ExploreStatement(IlrFactoryExplorer explorer)
        {
            return explorer.ExploreStatement(this);
        }
    }
}
