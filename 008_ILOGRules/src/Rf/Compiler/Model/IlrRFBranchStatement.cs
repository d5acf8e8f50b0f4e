using ILOG.Rules.Rf.Compiler;

namespace ILOG.Rules.Rf.Compiler.Model
{
	/// <summary>
	/// The statements of one node of the flow, under the node's label (a goto target).
	/// </summary>
	public class IlrRFBranchStatement : IlrRFPrintableStatement
	{
		private readonly string _label;

		public string GetLabel()
		{
			return _label;
		}

		public IlrRFBranchStatement(IlrRFCompiler.Context context, string label) : base(context)
		{
			_label = label;
		}

		public override void Print(IlrRFCompiler.Printer printer)
		{
			printer.PrintBranchStatement(this);
		}
	}
}
