namespace ILOG.CoreRuleEngine.Lut.Runtime.Impl.Network {
    using System.ComponentModel;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrExecStatementExplorer {
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreStatement(IlrExecValueSwitch node);

        /// <summary>
        /// Hash-based value switch, explored apart from the plain value switch.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreStatement(IlrExecValueHashSwitch node);

        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreStatement(IlrExecIntervalSwitch node);

        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreStatement(IlrExecStatementBlock node);

        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreStatement(IlrExecOutputTupleSetter node);

        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreStatement(IlrExecWildcardTester node);

        /// <summary>
        /// Output tuple push is distinct from the output tuple setter.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        object ExploreStatement(IlrExecOutputTuplePush node);
    }
}
