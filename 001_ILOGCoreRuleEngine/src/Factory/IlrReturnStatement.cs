/*
 * Holds an optional returned value for a return statement and lets a factory explorer visit it
 * through the ExploreStatement overload for this type.
 */
namespace ILOG.CoreRuleEngine.Factory {
    using System.ComponentModel;

    [EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrReturnStatement : IlrBaseStatement
	{
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrValue value_ren;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReturnStatement(IlrValue value_ren)
        {
            this.value_ren = value_ren;
        }

        /// <summary>
        /// Builds a return with no value, so GetValue yields null and visitors must handle that
        /// case.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReturnStatement()
        {
            this.value_ren = null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrValue GetValue()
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
