using System.Collections.Generic;
using System.Globalization;
using ILOG.Rules.Brl;

namespace ILOG.Rules.Rf.Check
{
	/// <summary>
	/// A fault found in a ruleflow: its source (a model element, or the identifier of one), the key
	/// of its message with the message arguments, its level and, for a parsing error, the marker
	/// the parser set.
	/// </summary>
	public class IlrRFError
	{
		public enum Level
		{
			ERROR,
			WARNING,
			MESSAGE
		}

		/// <summary>
		/// The message texts by key; {0} is the identifier of the faulty element (the uuid for a
		/// scope reference), and for a parsing error {1} is the parser's message and {2} the
		/// property that holds the faulty text.
		/// </summary>
		private static readonly Dictionary<string, string> Messages = new Dictionary<string, string>
		{
			{ "Ruleflow.checker.emptyRuleTask", "The rule task '{0}' selects no rule." },
			{ "Ruleflow.checker.emptyActionTask", "The action task '{0}' has no action." },
			{ "Ruleflow.checker.missingSource", "The transition '{0}' has no source node." },
			{ "Ruleflow.checker.missingTarget", "The transition '{0}' has no target node." },
			{ "Ruleflow.checker.missingGuard", "The transition '{0}' needs a condition: its source node has another transition without one." },
			{ "Ruleflow.checker.guardWithoutElse", "The node '{0}' has transitions with conditions but no else transition." },
			{ "Ruleflow.checker.missingStartNode", "The ruleflow has no start node." },
			{ "Ruleflow.checker.missingStopNode", "The ruleflow has no stop node." },
			{ "Ruleflow.checker.duplicateStartNode", "The ruleflow has more than one start node." },
			{ "Ruleflow.checker.duplicateStopNode", "The ruleflow has more than one stop node." },
			{ "Ruleflow.checker.transitionToStart", "The transition '{0}' goes to the start node." },
			{ "Ruleflow.checker.transitionFromStop", "The transition '{0}' leaves the stop node." },
			{ "Ruleflow.checker.disconnectedNode", "The node '{0}' cannot be reached from the start node." },
			{ "Ruleflow.checker.notConnectedToStop", "The stop node cannot be reached from the node '{0}'." },
			{ "Ruleflow.checker.missingIncomingLink", "The node '{0}' has no incoming transition." },
			{ "Ruleflow.checker.missingOutgoingLink", "The node '{0}' has no outgoing transition." },
			{ "Ruleflow.checker.unresolvedSubflowReference", "The subflow task refers to a ruleflow that is not in the project." },
			{ "Ruleflow.checker.invalidScopeReference", "The rule '{0}' of the task is not in the project." },
			{ "Ruleflow.checker.forbiddenGuardOnFork", "The transition '{0}' leaves a fork node and cannot have a condition." },
			{ "Ruleflow.checker.insufficientLinkOnForkNode", "The fork node '{0}' needs at least two outgoing transitions." },
			{ "Ruleflow.checker.malformedFork", "The branches of the fork node '{0}' do not all end at one join node." },
		};

		private const string ParsingErrorKey = "Ruleflow.checker.balParsingError";

		private readonly object _source;
		private readonly string _messageKey;
		private readonly object[] _args;
		private readonly Level _level;
		private readonly IlrBRLMarker _marker;

		public IlrRFError(object source, string messageKey, object[] args, Level level)
			: this(source, messageKey, args, level, null)
		{
		}

		public IlrRFError(object source, string messageKey, object[] args, Level level, IlrBRLMarker marker)
		{
			_source = source;
			_messageKey = messageKey;
			_args = args ?? new object[0];
			_level = level;
			_marker = marker;
		}

		public object GetSource()
		{
			return _source;
		}

		public string GetMessageKey()
		{
			return _messageKey;
		}

		public object[] GetArgs()
		{
			return _args;
		}

		public Level GetLevel()
		{
			return _level;
		}

		public IlrBRLMarker GetMarker()
		{
			return _marker;
		}

		/// <summary>
		/// The message in the given culture; the texts are English, and a key with no text gives
		/// the key itself.
		/// </summary>
		public string GetMessage(CultureInfo culture)
		{
			string format;
			if (_messageKey.StartsWith(ParsingErrorKey))
			{
				format = "Error in the {2} of '{0}': {1}";
			}
			else if (!Messages.TryGetValue(_messageKey, out format))
			{
				return _messageKey;
			}
			return string.Format(culture, format, _args);
		}
	}
}
