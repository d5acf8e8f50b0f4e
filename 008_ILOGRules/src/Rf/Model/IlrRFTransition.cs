namespace ILOG.Rules.Rf.Model
{
	/// <summary>
	/// A transition from a source node to a target node (either may be missing in a faulty flow),
	/// with the conditions of its guard as body.
	/// </summary>
	public class IlrRFTransition : IlrRFModelElement, IlrRFBodyable
	{
		private readonly IlrRFNode _source;
		private readonly IlrRFNode _target;
		private readonly IlrRFBody _conditions;

		public IlrRFTransition(string id, IlrRFNode source, IlrRFNode target, IlrRFBody conditions) : base(id)
		{
			_source = source;
			_target = target;
			_conditions = conditions;
			if (source != null)
			{
				source.GetOutgoingTransitions().Add(this);
			}
			if (target != null)
			{
				target.GetIncomingTransitions().Add(this);
			}
		}

		public IlrRFNode GetSource()
		{
			return _source;
		}

		public IlrRFNode GetTarget()
		{
			return _target;
		}

		public IlrRFBody GetBody()
		{
			return _conditions;
		}

		/// <summary>
		/// A transition with conditions is an if; one without, leaving a node (not a fork) that has
		/// other ways out, is the else; any other has no guard.
		/// </summary>
		public IlrRFGuardKind GetGuardKind()
		{
			if (_conditions != null && !string.IsNullOrEmpty(_conditions.GetText()))
			{
				return IlrRFGuardKind.IF;
			}
			if (_source != null && !_source.IsFork() && _source.GetOutgoingTransitions().Count > 1)
			{
				return IlrRFGuardKind.ELSE;
			}
			return IlrRFGuardKind.NONE;
		}
	}
}
