using System.Collections.Generic;
using ILOG.Rules.Rf.Compiler;
using ILOG.Rules.Rf.Model;

namespace ILOG.Rules.Rf.Compiler.Model
{
	/// <summary>
	/// A statement the ruleflow compiler makes from the model, printed by a printer; it may hold
	/// nested statements, printed by the printer in their turn.
	/// </summary>
	public abstract class IlrRFPrintableStatement : IlrRFElement
	{
		private readonly IlrRFCompiler.Context _context;
		private readonly List<IlrRFPrintableStatement> _statements = new List<IlrRFPrintableStatement>();

		protected IlrRFPrintableStatement(IlrRFCompiler.Context context)
		{
			_context = context;
		}

		public IlrRFCompiler.Context GetContext()
		{
			return _context;
		}

		public IlrRFCompiler.Input GetInput()
		{
			return _context.GetInput();
		}

		public IList<IlrRFPrintableStatement> GetStatements()
		{
			return _statements;
		}

		public abstract void Print(IlrRFCompiler.Printer printer);
	}
}
