using ILOG.Rules.Rf.Compiler;

namespace ILOG.Rules.Rf.Compiler.Model
{
	/// <summary>
	/// A jump to a label of the flow; the label is marked as referenced in the context.
	/// </summary>
	public class IlrRFGotoStatement : IlrRFPrintableStatement
	{
		private readonly string _label;

		public string GetLabel()
		{
			return _label;
		}

		public IlrRFGotoStatement(IlrRFCompiler.Context context, string label) : base(context)
		{
			_label = label;
			context.AddReferencedLabel(label);
		}

		public override void Print(IlrRFCompiler.Printer printer)
		{
			printer.PrintGotoStatement(this);
		}
	}
}
