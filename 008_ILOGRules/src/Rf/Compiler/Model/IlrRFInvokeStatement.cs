using ILOG.Rules.Rf.Compiler;
using ILOG.Rules.Rf.Model;

namespace ILOG.Rules.Rf.Compiler.Model
{
	/// <summary>
	/// The run of the task of a task node, under a label.
	/// </summary>
	public class IlrRFInvokeStatement : IlrRFPrintableStatement
	{
		private readonly string _label;
		private readonly IlrRFTaskNode _taskNode;

		public string GetLabel()
		{
			return _label;
		}

		public IlrRFTaskNode GetTaskNode()
		{
			return _taskNode;
		}

		public IlrRFInvokeStatement(IlrRFCompiler.Context context, string label, IlrRFTaskNode taskNode) : base(context)
		{
			_label = label;
			_taskNode = taskNode;
		}

		public override void Print(IlrRFCompiler.Printer printer)
		{
			printer.PrintInvokeStatement(this);
		}
	}
}
