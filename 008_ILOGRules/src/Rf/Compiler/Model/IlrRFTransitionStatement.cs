using ILOG.Rules.Rf.Compiler;
using ILOG.Rules.Rf.Model;

namespace ILOG.Rules.Rf.Compiler.Model
{
	/// <summary>
	/// A transition out of a node: its guard, then the statements that follow it.
	/// </summary>
	public class IlrRFTransitionStatement : IlrRFPrintableStatement
	{
		private readonly IlrRFTransition _transition;

		public IlrRFTransition GetTransition()
		{
			return _transition;
		}

		public IlrRFTransitionStatement(IlrRFCompiler.Context context, IlrRFTransition transition) : base(context)
		{
			_transition = transition;
		}

		public override void Print(IlrRFCompiler.Printer printer)
		{
			printer.PrintTransitionStatement(this);
		}
	}
}
