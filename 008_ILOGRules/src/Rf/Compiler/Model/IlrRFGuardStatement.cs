using System.Collections.Generic;
using ILOG.Rules.Rf.Compiler;
using ILOG.Rules.Rf.Model;

namespace ILOG.Rules.Rf.Compiler.Model
{
	/// <summary>
	/// The guarded transitions out of a node, as transition statements: those with a condition
	/// (if) and the others (else).
	/// </summary>
	public class IlrRFGuardStatement : IlrRFPrintableStatement
	{
		public IlrRFGuardStatement(IlrRFCompiler.Context context) : base(context)
		{
		}

		public IList<IlrRFPrintableStatement> GetIfStatements()
		{
			return Select(true);
		}

		public IList<IlrRFPrintableStatement> GetElseStatements()
		{
			return Select(false);
		}

		private IList<IlrRFPrintableStatement> Select(bool ifs)
		{
			List<IlrRFPrintableStatement> result = new List<IlrRFPrintableStatement>();
			foreach (IlrRFPrintableStatement s in GetStatements())
			{
				IlrRFTransitionStatement t = s as IlrRFTransitionStatement;
				if ((t != null && t.GetTransition().GetGuardKind() == IlrRFGuardKind.IF) == ifs)
				{
					result.Add(s);
				}
			}
			return result;
		}

		public override void Print(IlrRFCompiler.Printer printer)
		{
			printer.PrintGuardStatement(this);
		}
	}
}
