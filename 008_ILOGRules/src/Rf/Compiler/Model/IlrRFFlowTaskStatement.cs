using ILOG.Rules.Rf.Compiler;

namespace ILOG.Rules.Rf.Compiler.Model
{
	/// <summary>
	/// The main flow of the ruleflow: its statements run from the start node to the stop nodes.
	/// </summary>
	public class IlrRFFlowTaskStatement : IlrRFPrintableStatement
	{
		public IlrRFFlowTaskStatement(IlrRFCompiler.Context context) : base(context)
		{
		}

		public override void Print(IlrRFCompiler.Printer printer)
		{
			printer.PrintFlowTaskStatement(this);
		}
	}
}
