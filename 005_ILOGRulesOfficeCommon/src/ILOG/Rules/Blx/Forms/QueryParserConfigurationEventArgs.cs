using System;
using ILOG.Rules.Brl.Parsing;

namespace ILOG.Rules.Blx.Forms
{
	/// <summary>
	/// Asks the owner of a <see cref="RuleEditor"/> for the parser configuration of its text;
	/// when none is given, the parser uses its default configuration.
	/// </summary>
	public class QueryParserConfigurationEventArgs : EventArgs
	{
		/// <summary>
		/// The parser configuration to parse the editor's text with.
		/// </summary>
		public IlrBRLParserConfigurationDef ParserConfiguration { get; set; }
	}
}
