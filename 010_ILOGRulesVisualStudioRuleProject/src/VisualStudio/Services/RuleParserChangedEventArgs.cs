using System;
using ILOG.Rules.Parser;

namespace ILOG.Rules.VisualStudio.Services
{
	/// <summary>
	/// The rule parsers of a project changed; the parsers before the change are kept for refactoring.
	/// </summary>
	public class RuleParserChangedEventArgs : EventArgs
	{
		private readonly RuleParserChangedReason _reason;
		private readonly RuleParser[] _previousRuleParsers;
		private readonly EventArgs _origin;

		public RuleParserChangedEventArgs(RuleParserChangedReason reason, RuleParser[] previousRuleParsers)
			: this(reason, previousRuleParsers, null)
		{
		}

		/// <param name="origin">The event that caused the change, e.g. a business model change.</param>
		public RuleParserChangedEventArgs(RuleParserChangedReason reason, RuleParser[] previousRuleParsers, EventArgs origin)
		{
			_reason = reason;
			_previousRuleParsers = previousRuleParsers;
			_origin = origin;
		}

		public RuleParserChangedReason Reason
		{
			get { return _reason; }
		}

		public RuleParser[] PreviousRuleParsers
		{
			get { return _previousRuleParsers; }
		}

		public EventArgs Origin
		{
			get { return _origin; }
		}
	}
}
