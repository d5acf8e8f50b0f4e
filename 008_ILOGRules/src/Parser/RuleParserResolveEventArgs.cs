/*
 * Event data for resolving a rule parser: the culture and definition are fixed at construction,
 * and a handler supplies the parser by setting RuleParser, which starts out null.
 */
using System;
using System.Globalization;

using ILOG.Rules.BusinessModel;

namespace ILOG.Rules.Parser
{
	public class RuleParserResolveEventArgs : EventArgs
	{
		RuleParser _ruleParser;
		CultureInfo _culture;
		string _definition;

		public RuleParserResolveEventArgs(CultureInfo ci, string definition)
		{
			_culture = ci;
			_definition = definition;
		}
		
		public string Definition
		{
			get { return _definition; }
		}

		public CultureInfo Culture
		{
			get { return _culture; }
		}

		public RuleParser RuleParser
		{
			get { return _ruleParser; }
			set { _ruleParser = value; }
		}
	}
}
