using System;
using ILOG.Rules.Brl;

namespace ILOG.Rules.Blx.Forms
{
	/// <summary>
	/// Asks the owner of a <see cref="RuleEditor"/> for the parser input of its text; when none
	/// is given, the parser builds a default input from the text and the editor's categories.
	/// </summary>
	public class QueryBRLParserInputEventArgs : EventArgs
	{
		/// <summary>
		/// The parser input to parse the editor's text with.
		/// </summary>
		public IlrBRLParserInput BRLParserInput { get; set; }
	}
}
