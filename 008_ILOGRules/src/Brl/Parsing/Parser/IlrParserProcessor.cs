using System;
using System.IO;

namespace ILOG.Rules.Brl.Parsing.Parser
{
	/// <summary>
	/// Told of the steps of a parse: its start, its errors, its end or its failure.
	/// </summary>
	public interface IlrParserProcessor
	{
		void StartParsing(IlrParser parser, TextReader input);

		void ReportErrors(IlrErrorReporter reporter);

		/// <summary>Called at the end of a parse with its result (a syntax tree, or null).</summary>
		void StopParsing(object res);

		void ParsingAborted(Exception t);
	}
}
