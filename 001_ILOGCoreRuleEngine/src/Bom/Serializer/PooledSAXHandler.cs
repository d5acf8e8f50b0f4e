namespace ILOG.CoreRuleEngine.Bom.Serializer
{
	using ILOG.J2CsMapping.XML.Sax;
	using System.Collections;

	/// <summary>
	/// A chained handler kept in a pool of free handlers of its kind: it leaves the pool while it is
	/// active and goes back to it once deactivated, so one handler serves many elements.
	/// </summary>
	internal abstract class PooledSAXHandler : ChainedSAXHandler
	{
		private IList pool;

		/// <param name="pool">The pool of free handlers of this kind, or null for a handler that is not pooled.</param>
		internal PooledSAXHandler(IList pool)
		{
			this.pool = pool;
		}

		public override void Activate(ChainedSAXHandler parent, IAttributes attributes)
		{
			if (pool != null)
			{
				pool.Remove(this);
			}
			base.Activate(parent, attributes);
		}

		public override void Deactivate()
		{
			base.Deactivate();
			if (pool != null)
			{
				pool.Add(this);
			}
		}
	}
}
