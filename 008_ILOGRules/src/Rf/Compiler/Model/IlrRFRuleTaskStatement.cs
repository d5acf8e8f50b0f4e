using ILOG.Rules.Rf.Compiler;
using ILOG.Rules.Rf.Model;

namespace ILOG.Rules.Rf.Compiler.Model
{
	/// <summary>
	/// The definition of a rule task.
	/// </summary>
	public class IlrRFRuleTaskStatement : IlrRFPrintableStatement
	{
		private readonly IlrRFRuleTask _task;

		public IlrRFRuleTask GetRuletask()
		{
			return _task;
		}

		public IlrRFRuleTaskStatement(IlrRFCompiler.Context context, IlrRFRuleTask task) : base(context)
		{
			_task = task;
		}

		public override void Print(IlrRFCompiler.Printer printer)
		{
			// The printer chooses the output of a rule task.
			printer.PrintRuleTaskStatement(this);
		}
	}
}
