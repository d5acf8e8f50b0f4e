/*
 * Pretty-prints the statement tree as C#-like source text by acting as a statement visitor.
 * Expressions, types, locals, modifiers and custom code go to a companion expression writer that
 * holds a back reference to this writer. The public Print and PrintBlock overloads set the margin
 * and the output writer, then dispatch through Accept, and each Visit method writes at the current
 * indentation, one level deeper for nested bodies. Loops, switches and target statements get
 * generated labels and are pushed on break and continue stacks, which let nested break and
 * continue statements decide whether they need a label.
 */
using System.Collections.Generic;
using System.IO;
using ILOG.J2CsMapping.Collections.Generics;
namespace ILOG.CoreRuleEngine.Jit.Lang
{

	public class SolbevanJITStatWriter : SolbevanJITStatVisitor
	{
		/// <summary>
		/// Default number of spaces per indentation level; a margin of 3 therefore prints 6 spaces.
		/// </summary>
		public const int MARGIN_WIDTH = 2;
		private SolbevanJITExprWriter exprWriter;
		/// <summary>
		/// Counter behind MakeLabel, yielding _L0, _L1 and so on; only Clear resets it, so labels
		/// keep rising across Print calls.
		/// </summary>
		private int labelIndex;
		/// <summary>
		/// Stack of enclosing statements that a break may target, each paired with its generated
		/// label; the last element is the innermost.
		/// </summary>
		private IList<SolbevanJITStatWriter.GotoTarget> breakTargets;
		/// <summary>
		/// Works like the break stack, but only loops push here, so a switch or target statement
		/// can be broken out of but never continued.
		/// </summary>
		private IList<SolbevanJITStatWriter.GotoTarget> continueTargets;
		/// <summary>
		/// Current output, set by the public Print and PrintBlock overloads for one call. The
		/// private helpers and Visit methods all write to it and throw NullReferenceException while
		/// it is null.
		/// </summary>
		private TextWriter writer;
		private int margin;
		private int marginWidth;
		public SolbevanJITStatWriter()
			: this(null)
		{
		}
		public SolbevanJITStatWriter(SolbevanJITCustomCodeWriter codeWriter)
		{
			// The expression writer receives this instance and the optional custom code writer,
			// which the parameterless constructor passes as null.
			this.exprWriter = new SolbevanJITExprWriter(this, codeWriter);
			this.labelIndex = 0;
			this.breakTargets = new List<SolbevanJITStatWriter.GotoTarget>();
			this.continueTargets = new List<SolbevanJITStatWriter.GotoTarget>();
			this.writer = null;
			this.margin = 0;
			this.marginWidth = MARGIN_WIDTH;
		}
		/// <summary>
		/// Resets label numbering and drops any targets left on the stacks; the margin, margin
		/// width and current writer are kept.
		/// </summary>
		public void Clear()
		{
			labelIndex = 0;
			Collections.Clear(breakTargets);
			Collections.Clear(continueTargets);
		}
		public int GetMargin()
		{
			return margin;
		}
		public void SetMargin(int margin)
		{
			this.margin = margin;
		}
		public void IncrMargin()
		{
			margin += 1;
		}
		public void DecrMargin()
		{
			margin -= 1;
		}
		/// <summary>
		/// Writes margin times marginWidth spaces; a zero or negative margin writes nothing.
		/// </summary>
		public void PrintMargin(TextWriter writer)
		{
			for (int i = 0; i < margin; i += 1)
			{
				for (int j = 0; j < marginWidth; j += 1)
				{
					writer.Write(" ");
				}
			}
		}
		public int GetMarginWidth()
		{
			return marginWidth;
		}
		public void SetMarginWidth(int width)
		{
			this.marginWidth = width;
		}
		public void Print(SolbevanJITType type, TextWriter writer)
		{
			exprWriter.Print(type, writer);
		}
		public void Print(SolbevanJITExpr expression, TextWriter writer)
		{
			exprWriter.Print(expression, writer);
		}
		public void Print(SolbevanJITLocal local, TextWriter writer)
		{
			exprWriter.Print(local, writer);
		}
		public void PrintModifiers(int modifiers, TextWriter writer)
		{
			exprWriter.PrintModifiers(modifiers, writer);
		}
		/// <summary>
		/// Only the writer is restored afterwards; the margin stays at the value passed, since
		/// every Visit method pairs each increment with a decrement.
		/// </summary>
		public void Print(SolbevanJITStat statement, int margin, TextWriter writer)
		{
			TextWriter writer0 = this.writer;
			this.margin = margin;
			this.writer = writer;
			try
			{
				Print(statement);
			}
			finally
			{
				this.writer = writer0;
			}
		}
		public void Print(SolbevanJITStat statement, TextWriter writer)
		{
			Print(statement, margin, writer);
		}
		/// <summary>
		/// A block statement already prints its own braces; any other statement is wrapped in
		/// braces at the given margin, with its content one level deeper.
		/// </summary>
		public void PrintBlock(SolbevanJITStat statement, int margin, TextWriter writer)
		{
			if (statement is SolbevanJITBlockStat)
			{
				Print(statement, margin, writer);
			}
			else
			{
				TextWriter writer0 = this.writer;
				this.margin = margin;
				this.writer = writer;
				try
				{
					PrintMargin();
					this.writer.WriteLine("{");
					IncrMargin();
					try
					{
						Print(statement);
					}
					finally
					{
						DecrMargin();
					}
					PrintMargin();
					this.writer.WriteLine("}");
				}
				finally
				{
					this.writer = writer0;
				}
			}
		}
		public void PrintBlock(SolbevanJITStat statement, TextWriter writer)
		{
			PrintBlock(statement, margin, writer);
		}
		public void PrintCustomCode(object code, int margin, int PC, TextWriter writer)
		{
			exprWriter.PrintCustomCode(code, margin, PC, writer);
		}
		private void PrintMargin()
		{
			PrintMargin(writer);
		}
		private void Print(SolbevanJITType type)
		{
			Print(type, writer);
		}
		private void Print(SolbevanJITExpr expression)
		{
			Print(expression, writer);
		}
		private void Print(SolbevanJITLocal local)
		{
			Print(local, writer);
		}
		private void PrintModifiers(int modifiers)
		{
			PrintModifiers(modifiers, writer);
		}
		/// <summary>
		/// A null statement prints nothing at all; callers that need an empty body print a lone
		/// semicolon themselves.
		/// </summary>
		private void Print(SolbevanJITStat statement)
		{
			if (statement != null)
			{
				statement.Accept(this);
			}
		}
		/// <summary>
		/// Follows the same wrapping rule as the public PrintBlock but uses the current writer and
		/// margin; the try, catch and finally parts use it because C# requires braces there.
		/// </summary>
		private void PrintBlock(SolbevanJITStat statement)
		{
			if (statement is SolbevanJITBlockStat)
			{
				Print(statement);
			}
			else
			{
				PrintMargin();
				writer.WriteLine("{");
				IncrMargin();
				try
				{
					Print(statement);
				}
				finally
				{
					DecrMargin();
				}
				PrintMargin();
				writer.WriteLine("}");
			}
		}
		private void PrintCustomCode(object code)
		{
			PrintCustomCode(code, 0, 0, writer);
		}
		/// <summary>
		/// Post-increments the counter: with labelIndex at 4 this returns _L4 and leaves the
		/// counter at 5.
		/// </summary>
		private string MakeLabel()
		{
			string label = "_L";
			int index;
			index = labelIndex; 
			labelIndex = index+1; 
			return label + index;
		}
		private void PushBreakTarget(SolbevanJITStat statement, string label)
		{
			SolbevanJITStatWriter.GotoTarget target = new SolbevanJITStatWriter.GotoTarget(statement, label);
			breakTargets.Add(target);
		}
		/// <summary>
		/// Requires a non-empty stack; with no enclosing target the index count - 1 is -1, and the
		/// list throws ArgumentOutOfRangeException.
		/// </summary>
		private SolbevanJITStat GetTopBreakTarget()
		{
			int count = breakTargets.Count;
			SolbevanJITStatWriter.GotoTarget target = breakTargets[count - 1];
			SolbevanJITStat result = target.GetStatement();
			return result;
		}
		/// <summary>
		/// Searches from the innermost target outward and returns the label of the first entry
		/// equal to the statement, or null if none matches.
		/// </summary>
		private string GetBreakLabel(SolbevanJITStat statement)
		{
			int count = breakTargets.Count;
			for (int i = count - 1; i >= 0; i -= 1)
			{
				SolbevanJITStatWriter.GotoTarget target = breakTargets[i];
				SolbevanJITStat s = target.GetStatement();
				if (s.Equals(statement))
				{
					string result = target.GetLabel();
					return result;
				}
			}
			return null;
		}
		private void PopBreakTarget()
		{
			int count = breakTargets.Count;
			breakTargets.RemoveAt(count - 1);
		}
		private void PushContinueTarget(SolbevanJITStat statement, string label)
		{
			SolbevanJITStatWriter.GotoTarget target = new SolbevanJITStatWriter.GotoTarget(statement, label);
			continueTargets.Add(target);
		}
		private SolbevanJITStat GetTopContinueTarget()
		{
			int count = continueTargets.Count;
			SolbevanJITStatWriter.GotoTarget target = continueTargets[count - 1];
			SolbevanJITStat result = target.GetStatement();
			return result;
		}
		private string GetContinueLabel(SolbevanJITStat statement)
		{
			int count = continueTargets.Count;
			for (int i = count - 1; i >= 0; i -= 1)
			{
				SolbevanJITStatWriter.GotoTarget target = continueTargets[i];
				SolbevanJITStat s = target.GetStatement();
				if (s.Equals(statement))
				{
					string result = target.GetLabel();
					return result;
				}
			}
			return null;
		}
		private void PopContinueTarget()
		{
			int count = continueTargets.Count;
			continueTargets.RemoveAt(count - 1);
		}
		/// <summary>
		/// Custom code starts at the current column with no margin, and the expression writer gets
		/// margin 0 and PC 0.
		/// </summary>
		public void Visit(SolbevanJITCodeStat statement)
		{
			object code = statement.GetCode();
			writer.Write("#code {");
			PrintCustomCode(code);
			writer.WriteLine("}");
		}
		public void Visit(SolbevanJITExprStat statement)
		{
			SolbevanJITExpr expression = statement.GetExpression();
			PrintMargin();
			Print(expression);
			writer.WriteLine(";");
		}
		public void Visit(SolbevanJITBlockStat statement)
		{
			int count = statement.GetStatementCount();
			PrintMargin();
			writer.WriteLine("{");
			IncrMargin();
			try
			{
				for (int i = 0; i < count; i += 1)
				{
					SolbevanJITStat s = statement.GetStatementAt(i);
					Print(s);
				}
			}
			finally
			{
				DecrMargin();
			}
			PrintMargin();
			writer.WriteLine("}");
		}
		public void Visit(SolbevanJITLocalStat statement)
		{
			SolbevanJITLocal local = statement.GetLocal();
			SolbevanJITExpr value = statement.GetValue();
			PrintMargin();
			Print(local);
			writer.Write(" = ");
			Print(value);
			writer.WriteLine(";");
		}
		/// <summary>
		/// A break aimed at the innermost breakable statement prints plainly; otherwise its
		/// target's label is appended. For example, a break inside a switch that aims at the
		/// enclosing loop labelled _L0 prints break _L0.
		/// </summary>
		public void Visit(SolbevanJITBreakStat statement)
		{
			SolbevanJITStat target = statement.GetTarget();
			SolbevanJITStat topTarget = GetTopBreakTarget();
			PrintMargin();
			writer.Write("break");
			if (!target.Equals(topTarget))
			{
				string label = GetBreakLabel(target);
				writer.Write(" ");
				writer.Write(label);
			}
			writer.WriteLine(";");
		}
		/// <summary>
		/// Compares only against the innermost loop, because switches and target statements never
		/// join the continue stack.
		/// </summary>
		public void Visit(SolbevanJITContinueStat statement)
		{
			SolbevanJITStat target = statement.GetTarget();
			SolbevanJITStat topTarget = GetTopContinueTarget();
			PrintMargin();
			writer.Write("continue");
			if (!target.Equals(topTarget))
			{
				string label = GetContinueLabel(target);
				writer.Write(" ");
				writer.Write(label);
			}
			writer.WriteLine(";");
		}
		/// <summary>
		/// Prints the label on its own line and lets break statements inside the wrapped statement
		/// refer to it; no continue target is pushed.
		/// </summary>
		public void Visit(SolbevanJITTargetStat statement)
		{
			string label = MakeLabel();
			SolbevanJITStat s = statement.GetStatement();
			PrintMargin();
			writer.Write(label);
			writer.WriteLine(":");
			PushBreakTarget(statement, label);
			try
			{
				Print(s);
			}
			finally
			{
				PopBreakTarget();
			}
		}
		/// <summary>
		/// The then and else branches are each indented one level and get no braces unless they are
		/// blocks. A missing then branch prints a lone semicolon so the if still has a body, while
		/// a missing else prints nothing.
		/// </summary>
		public void Visit(SolbevanJITIfStat statement)
		{
			SolbevanJITExpr test = statement.GetTest();
			SolbevanJITStat then = statement.GetThen();
			SolbevanJITStat otherwise = statement.GetElse();
			PrintMargin();
			writer.Write("if (");
			Print(test);
			writer.WriteLine(")");
			IncrMargin();
			try
			{
				if (then == null)
				{
					PrintMargin();
					writer.WriteLine(";");
				}
				else
				{
					Print(then);
				}
			}
			finally
			{
				DecrMargin();
			}
			if (otherwise != null)
			{
				PrintMargin();
				writer.WriteLine("else");
				IncrMargin();
				try
				{
					Print(otherwise);
				}
				finally
				{
					DecrMargin();
				}
			}
		}
		/// <summary>
		/// The label is joined to the keyword, as in _L2:while (x). A null body prints a semicolon
		/// and pushes no targets; otherwise the loop stays on both stacks while its body prints.
		/// </summary>
		public void Visit(SolbevanJITWhileStat statement)
		{
			string label = MakeLabel();
			SolbevanJITExpr test = statement.GetTest();
			SolbevanJITStat body = statement.GetBody();
			PrintMargin();
			writer.Write(label);
			writer.Write(":");
			writer.Write("while (");
			Print(test);
			writer.WriteLine(")");
			IncrMargin();
			try
			{
				if (body == null)
				{
					PrintMargin();
					writer.WriteLine(";");
				}
				else
				{
					PushBreakTarget(statement, label);
					PushContinueTarget(statement, label);
					try
					{
						Print(body);
					}
					finally
					{
						PopContinueTarget();
						PopBreakTarget();
					}
				}
			}
			finally
			{
				DecrMargin();
			}
		}
		/// <summary>
		/// With more than one local, the locals after the first are printed as separate statements
		/// before the header, inside an extra brace pair. Example with three locals: local 2 and
		/// then local 1 are printed, count drops to 1, and the header declares only local 0.
		/// </summary>
		public void Visit(SolbevanJITForStat statement)
		{
			string label = MakeLabel();
			int count = statement.GetLocalCount();
			bool prolog = count > 1;
			int nbInitializers = statement.GetInitializerCount();
			SolbevanJITExpr test = statement.GetTest();
			int nbIterators = statement.GetIteratorCount();
			SolbevanJITStat body = statement.GetBody();
			if (prolog)
			{
				PrintMargin();
				writer.WriteLine("{");
				IncrMargin();
			}
			try
			{
				while (count > 1)
				{
					SolbevanJITLocalStat localStatement = statement.GetLocalAt(--count);
					Print(localStatement);
				}
				PrintMargin();
				writer.Write(label);
				writer.Write(":");
				writer.Write("for (");
				for (int i = 0; i < count; i += 1)
				{
					SolbevanJITLocalStat localStatement = statement.GetLocalAt(i);
					SolbevanJITLocal local = localStatement.GetLocal();
					SolbevanJITExpr value = localStatement.GetValue();
					Print(local);
					writer.Write(" = ");
					Print(value);
					// After the last local, a separator is written only if initializer expressions
					// follow in the same clause.
					if (i == (count - 1))
					{
						if (nbInitializers > 0)
						{
							writer.Write(", ");
						}
					}
					else
					{
						writer.Write(", ");
					}
				}
				for (int i = 0; i < nbInitializers; i += 1)
				{
					SolbevanJITExpr initializer = statement.GetInitializerAt(i);
					Print(initializer);
					if (i != (nbInitializers - 1))
					{
						writer.Write(", ");
					}
				}
				// Both semicolons are always written, so a for with no test, locals, initializers
				// or iterators still prints as for (; ; ).
				writer.Write("; ");
				if (test != null)
				{
					Print(test);
				}
				writer.Write("; ");
				for (int i = 0; i < nbIterators; i += 1)
				{
					SolbevanJITExpr iterator = statement.GetIteratorAt(i);
					Print(iterator);
					if (i != (nbIterators - 1))
					{
						writer.Write(", ");
					}
				}
				writer.WriteLine(")");
				IncrMargin();
				try
				{
					if (body == null)
					{
						PrintMargin();
						writer.WriteLine(";");
					}
					else
					{
						PushBreakTarget(statement, label);
						PushContinueTarget(statement, label);
						try
						{
							Print(body);
						}
						finally
						{
							PopContinueTarget();
							PopBreakTarget();
						}
					}
				}
				finally
				{
					DecrMargin();
				}
			}
			finally
			{
				// Runs even when printing throws: it lowers the margin raised for the prolog and
				// closes the extra brace pair.
				if (prolog)
				{
					DecrMargin();
					PrintMargin();
					writer.WriteLine("}");
				}
			}
		}
		/// <summary>
		/// Same layout and target handling as the while loop, with the loop local and the
		/// collection in the header.
		/// </summary>
		public void Visit(SolbevanJITForeachStat statement)
		{
			string label = MakeLabel();
			SolbevanJITLocal local = statement.GetLocal();
			SolbevanJITExpr collection = statement.GetCollection();
			SolbevanJITStat body = statement.GetBody();
			PrintMargin();
			writer.Write(label);
			writer.Write(":");
			writer.Write("foreach (");
			Print(local);
			writer.Write(" in ");
			Print(collection);
			writer.WriteLine(")");
			IncrMargin();
			try
			{
				if (body == null)
				{
					PrintMargin();
					writer.WriteLine(";");
				}
				else
				{
					PushBreakTarget(statement, label);
					PushContinueTarget(statement, label);
					try
					{
						Print(body);
					}
					finally
					{
						PopContinueTarget();
						PopBreakTarget();
					}
				}
			}
			finally
			{
				DecrMargin();
			}
		}
		/// <summary>
		/// The switch is a break target but not a continue target, so a continue inside a case is
		/// compared with the enclosing loop. Case labels sit at the switch's own margin and their
		/// bodies one level deeper. A case with a null body prints only its label, so consecutive
		/// labels share the next printed body.
		/// </summary>
		public void Visit(SolbevanJITSwitchStat statement)
		{
			string label = MakeLabel();
			SolbevanJITExpr value = statement.GetValue();
			int nbCases = statement.GetCaseCount();
			SolbevanJITStat otherwise = statement.GetDefault();
			PrintMargin();
			writer.Write(label);
			writer.Write(":");
			writer.Write("switch (");
			Print(value);
			writer.WriteLine(")");
			PrintMargin();
			writer.WriteLine("{");
			PushBreakTarget(statement, label);
			try
			{
				for (int i = 0; i < nbCases; i += 1)
				{
					SolbevanJITSwitchStat.Case cse = statement.GetCaseAt(i);
					SolbevanJITExpr expression = cse.GetValue();
					SolbevanJITStat body = cse.GetBody();
					PrintMargin();
					writer.Write("case ");
					Print(expression);
					writer.WriteLine(":");
					if (body != null)
					{
						IncrMargin();
						try
						{
							Print(body);
						}
						finally
						{
							DecrMargin();
						}
					}
				}
				if (otherwise != null)
				{
					PrintMargin();
					writer.WriteLine("default:");
					IncrMargin();
					try
					{
						Print(otherwise);
					}
					finally
					{
						DecrMargin();
					}
				}
			}
			finally
			{
				PopBreakTarget();
			}
			PrintMargin();
			writer.WriteLine("}");
		}
		/// <summary>
		/// With no body, any catches are dropped and only the finally statement is printed, without
		/// the try keyword. Otherwise try, each catch and the finally part are printed with forced
		/// braces, and a catch without a body becomes an empty brace pair.
		/// </summary>
		public void Visit(SolbevanJITTryStat statement)
		{
			SolbevanJITStat body = statement.GetBody();
			int nbCatches = statement.GetCatchCount();
			SolbevanJITStat fnally = statement.GetFinally();
			if (body == null)
			{
				if (fnally != null)
				{
					Print(fnally);
				}
			}
			else
			{
				PrintMargin();
				writer.WriteLine("try");
				PrintBlock(body);
				for (int i = 0; i < nbCatches; i += 1)
				{
					SolbevanJITTryStat.Catch cse = statement.GetCatchAt(i);
					SolbevanJITLocal exception = cse.GetException();
					SolbevanJITStat body2 = cse.GetBody();
					PrintMargin();
					writer.Write("catch (");
					Print(exception);
					writer.WriteLine(")");
					if (body2 == null)
					{
						PrintMargin();
						writer.WriteLine("{");
						PrintMargin();
						writer.WriteLine("}");
					}
					else
					{
						PrintBlock(body2);
					}
				}
				if (fnally != null)
				{
					PrintMargin();
					writer.WriteLine("finally");
					PrintBlock(fnally);
				}
			}
		}
		/// <summary>
		/// A null exception prints a bare throw;, the rethrow form.
		/// </summary>
		public void Visit(SolbevanJITThrowStat statement)
		{
			SolbevanJITExpr exception = statement.GetException();
			PrintMargin();
			writer.Write("throw");
			if (exception != null)
			{
				writer.Write(" ");
				Print(exception);
			}
			writer.WriteLine(";");
		}
		/// <summary>
		/// The declared type of the return is not printed; only the optional value follows the
		/// keyword.
		/// </summary>
		public void Visit(SolbevanJITReturnStat statement)
		{
			SolbevanJITExpr value = statement.GetValue();
			PrintMargin();
			writer.Write("return");
			if (value != null)
			{
				writer.Write(" ");
				Print(value);
			}
			writer.WriteLine(";");
		}
		/// <summary>
		/// Pairs a breakable or continuable statement with its generated label; lookups compare
		/// statements with Equals.
		/// </summary>
		internal class GotoTarget
		{
			private SolbevanJITStat statement;
			private string label;
			internal GotoTarget(SolbevanJITStat statement, string label)
			{
				this.statement = statement;
				this.label = label;
			}
			internal SolbevanJITStat GetStatement()
			{
				return statement;
			}
			internal string GetLabel()
			{
				return label;
			}
		}
	}
}
