using System.Collections.Generic;
using ILOG.Rules.Brl.Brldf;
using ILOG.Rules.Brl.Parsing.Parser.Earley;
using ILOG.Rules.Brl.Semantic;

namespace ILOG.Rules.Brl.Parsing
{
	/// <summary>
	/// How a text is parsed: its external variables, whether errors are reported and nodes
	/// decorated, and what works on the tree once built.
	/// </summary>
	public interface IlrBRLParserConfigurationDef
	{
		IDictionary<string, object> GetExtensionProperties();

		/// <summary>Chooses the markers kept; null keeps them all.</summary>
		IlrBRLMarkerFilter GetMarkerFilter();

		IList<IlrEarleyParser.Processor> GetPostProcessors();

		IList<IlrBRL.SyntaxTreeProcessor> GetSyntaxTreeProcessors();

		IlrBRLSemanticContext.SyntaxTreeListener GetSyntaxTreeListener();

		IlrBRLVariableProvider GetVariableProvider();

		bool IsDecorating();

		bool IsReportingErrors();

		bool PatternModeEnabled();

		bool UseAutomaticVariables();
	}
}
