using ILOG.Rules.Rf.Compiler;
using ILOG.Rules.Rf.Model;

namespace ILOG.Rules.Rf.Compiler.Model
{
	/// <summary>
	/// The definition of a subflow task.
	/// </summary>
	public class IlrRFSubflowTaskStatement : IlrRFPrintableStatement
	{
		private readonly IlrRFSubflowTask _task;

		public IlrRFSubflowTask GetSubflowTask()
		{
			return _task;
		}

		public IlrRFSubflowTaskStatement(IlrRFCompiler.Context context, IlrRFSubflowTask task) : base(context)
		{
			_task = task;
		}

		public override void Print(IlrRFCompiler.Printer printer)
		{
			// The printer chooses the output of a subflow task.
			printer.PrintSubflowTaskStatement(this);
		}
	}
}
