using System;
using System.Collections.Generic;
using ILOG.Rules.Parser;
using ILOG.Rules.Xml;

namespace ILOG.Rules.VisualStudio.Services
{
	/// <summary>
	/// The rule parsers of a project, per culture and rule language definition.
	/// </summary>
	public interface IRuleParserProvider : ILoaderEnvironment
	{
		Guid ProjectGuid { get; }

		/// <summary>The parser of the project's culture and default rule language.</summary>
		RuleParser RuleParser { get; }

		/// <summary>The parsers made so far.</summary>
		IEnumerable<RuleParser> RuleParsers { get; }

		/// <summary>Raised when the parsers change (business model, schemas, parameters, culture).</summary>
		event EventHandler<RuleParserChangedEventArgs> RuleParserChanged;
	}
}
