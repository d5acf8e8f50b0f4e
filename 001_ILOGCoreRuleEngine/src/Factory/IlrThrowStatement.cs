namespace ILOG.CoreRuleEngine.Factory
{
	using System;
    using System.ComponentModel;

	/// <summary>BAL-specific statement for the <code>throw</code> operation.</summary>

	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrThrowStatement : IlrBaseStatement
	{
		/// <summary>
		/// The value to be thrown; whatever the constructor receives is stored unchanged, null
		/// included.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrValue value_ren;

		/// <summary>Constructs a new <code>IlrThrowStatement</code>.</summary>

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrThrowStatement(IlrValue value_ren)
		{
			this.value_ren = value_ren;
		}

		/// <summary>Gets the #value_ren for this statement.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrValue GetValue()
		{
			return value_ren;
		}

        /// <summary>Calls <code>ExploreStatement()</code> method of an
        /// <code>IlrFactoryExplorer</code> to explore a node.</summary>
        /// <param name="explorer">The explorer.</param>
        /// <returns>The result returned by the
        /// <code>IlrFactoryExplorer</code>.</returns>

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override System.Object ExploreStatement(IlrFactoryExplorer explorer)
        {
            return explorer.ExploreStatement(this);
        }
	}
}
