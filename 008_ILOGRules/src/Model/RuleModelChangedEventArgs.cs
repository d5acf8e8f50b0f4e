using System;

namespace ILOG.Rules.Model {
	/// <summary>
	/// Represents an event that is raised while changing the indexed
	/// value on a collection. 
	/// </summary>
	public class RuleModelChangedEventArgs : EventArgs {
		/// <summary>
		/// Element is null for a refresh, which the parameterless constructor creates.
		/// </summary>
		private readonly RuleModelElement _element;
		private readonly RuleModelChangeAction _action;

		internal RuleModelChangedEventArgs() : this(RuleModelChangeAction.Refresh, null) {
		}

		internal RuleModelChangedEventArgs(RuleModelChangeAction action, RuleModelElement element) {
			this._action = action;
			this._element = element;
		}

		/// <summary>
		/// Gets the element removed or added.
		/// </summary>
		public RuleModelElement Element {
			get { return _element; }
		}

		/// <summary>
		/// Gets the action that was performed to raise this event.
		/// </summary>
		public RuleModelChangeAction Action {
			get { return _action; }
		}
	}
}
