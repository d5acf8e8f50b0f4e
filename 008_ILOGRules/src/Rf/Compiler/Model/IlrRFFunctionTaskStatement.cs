using ILOG.Rules.Rf.Compiler;
using ILOG.Rules.Rf.Model;

namespace ILOG.Rules.Rf.Compiler.Model
{
	/// <summary>
	/// The definition of a function (action) task.
	/// </summary>
	public class IlrRFFunctionTaskStatement : IlrRFPrintableStatement
	{
		private readonly IlrRFFunctionTask _task;

		public IlrRFFunctionTask GetFunctionTask()
		{
			return _task;
		}

		public IlrRFFunctionTaskStatement(IlrRFCompiler.Context context, IlrRFFunctionTask task) : base(context)
		{
			_task = task;
		}

		public override void Print(IlrRFCompiler.Printer printer)
		{
			// The printer chooses the output of a function task.
			printer.PrintFunctionTaskStatement(this);
		}
	}
}
