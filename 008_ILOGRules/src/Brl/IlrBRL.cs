using ILOG.Rules.Brl.SyntaxTree;

namespace ILOG.Rules.Brl
{
	/// <summary>
	/// Entry types of the business rule language.
	/// </summary>
	public static class IlrBRL
	{
		/// <summary>
		/// Works on a syntax tree once it is built, before the parser hands it back.
		/// </summary>
		public interface SyntaxTreeProcessor
		{
			void Process(IlrSyntaxTree syntaxTree);
		}
	}
}
