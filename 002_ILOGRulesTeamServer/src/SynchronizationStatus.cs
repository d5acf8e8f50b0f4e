/*
 * Holds one SynchronizationStatusState, fixed at construction and exposed read-only through State.
 */
using System.ComponentModel;

namespace ILOG.Rules.TeamServer
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class SynchronizationStatus
	{
		private readonly SynchronizationStatusState _state;

		public SynchronizationStatus(SynchronizationStatusState state)
		{
			_state = state;
		}

		public SynchronizationStatusState State
		{
			get { return _state; }
		}
	}
}
