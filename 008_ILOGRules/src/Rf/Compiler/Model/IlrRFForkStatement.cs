using ILOG.Rules.Rf.Compiler;

namespace ILOG.Rules.Rf.Compiler.Model
{
	/// <summary>
	/// The branches of a fork node, up to their join node.
	/// </summary>
	public class IlrRFForkStatement : IlrRFPrintableStatement
	{
		public IlrRFForkStatement(IlrRFCompiler.Context context) : base(context)
		{
		}

		public override void Print(IlrRFCompiler.Printer printer)
		{
			printer.PrintForkStatement(this);
		}
	}
}
