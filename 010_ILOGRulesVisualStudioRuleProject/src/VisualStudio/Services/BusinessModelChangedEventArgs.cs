using System;

namespace ILOG.Rules.VisualStudio.Services
{
	/// <summary>
	/// A business object model changed.
	/// </summary>
	public class BusinessModelChangedEventArgs : EventArgs
	{
		private readonly BusinessModelChangedReason _reason;
		private readonly BusinessModelChanges _changes;

		/// <summary>
		/// Both values are kept as given; neither is checked for null.
		/// </summary>
		public BusinessModelChangedEventArgs(BusinessModelChangedReason reason, BusinessModelChanges changes)
		{
			_reason = reason;
			_changes = changes;
		}

		public BusinessModelChangedReason Reason
		{
			get { return _reason; }
		}

		public BusinessModelChanges Changes
		{
			get { return _changes; }
		}
	}
}
