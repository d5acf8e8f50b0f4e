/*
 * Evaluates rule-language text and function calls against a running rule engine context. The
 * interpreter keeps named variables, each paired with a bind statement. Every parsed script is
 * prefixed with those binds, turned into runtime statements by the ruleset's factory parser,
 * compiled by the context's exec compiler and run in the interpreter's own match context. Values
 * bound by the script are then stored back as variables, so they carry over to the next
 * evaluation. Messages go to an in-memory writer, SetResult captures them, and the entry points
 * call Reset first so each evaluation reports only its own errors.
 */
using System;
using System.Collections;
using System.CodeDom;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using ILOG.J2CsMapping.Collections;

using ILOG.CoreRuleEngine.Util;
using ILOG.CoreRuleEngine.Util.Prefs;
using ILOG.CoreRuleEngine.Parser;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Inset;
using ILOG.Rules;

namespace ILOG.CoreRuleEngine.Engine
{
    /// <summary>
    /// <p>
    /// For internal use.No guaranty is made for any later release.
    /// </p>
    /// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrInterpreter
	{
		#region Fields

		[EditorBrowsable(EditorBrowsableState.Never)]
		private RuleSetBase ruleset;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private RuleEngineBase context;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrRulesetFactory factory;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrMatchContext env;
		/// <summary>
		/// Text buffer behind writer; SetResult reads it and then empties it, and Reset also
		/// empties it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private StringWriter xout;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private TextWriter writer;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private string errorMessages;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool hasErrors;
		/// <summary>
		/// Kept parallel to bindings: entry i in both lists is for the same name, because every add
		/// or update touches both lists at the same index.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IList variables;
		/// <summary>
		/// Bind statements that are replayed at the start of each script so earlier variables exist
		/// at run time.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IList bindings;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private StringBuilder buffer;

		#endregion

		#region Constructor

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrInterpreter(RuleEngineBase context)
		{
            this.context = context;
            this.ruleset = context.GetRuleset();
            this.env = new IlrMatchContext(context.adapter, null, false);
            this.xout = new StringWriter();
            // Parser and exec error output goes through writer, so aliasing it to xout is what
            // lets SetResult collect those messages as the error text.
            this.writer = xout;
            this.errorMessages = null;
            this.hasErrors = false;
            this.variables = new ArrayList(5);
            this.bindings = new ArrayList(5);
            this.buffer = new StringBuilder(200);
		}

		#endregion

		#region Privates
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void AddDefaultVariables()
		{
			// Registers "ruleset" and "reflect" ahead of the context's global variables, so these
			// two sit at binding indices 0 and 1 after InitDefaultVariables.
			IlrReflect reflect = this.ruleset.GetReflect();
			string IRSET = IlrMeta.ILR_RULESET;

			AddVariable("ruleset", reflect.FindClassByName(IRSET), this.ruleset);

			IRSET = IlrMeta.ILR_REFLECT;
			AddVariable("reflect", reflect.FindClassByName(IRSET), reflect);

			AddGlobalVariables();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void AddGlobalVariables()
		{
			IList bindings = this.context.rulesetBindingActions;
			int count = bindings.Count;

			for (int i = 0; i < count; i++)
			{
				IlrExecRhsVariable b = (IlrExecRhsVariable)bindings[i];

				Object value_ren = null;
				// The modifier bits choose the source array: bit 2 reads the in globals, bit 4 the
				// out globals, and neither reads the locals. Bit 2 is tested first, so a modifier
				// of 6 reads inGlobalObjects.
				if ((b.modifier & 2) != 0)
				{
					value_ren = this.context.inGlobalObjects[b.index];
				}
				else if ((b.modifier & 4) != 0)
				{
					value_ren = this.context.outGlobalObjects[b.index];
				}
				else
				{
					value_ren = this.context.localGlobalObjects[b.index];
				}

				string name = b.name;
				IlrReflectClass type = b.type;

				// Stores the global's value as it is at this moment; a later change in the context
				// is not seen until InitDefaultVariables runs again.
				AddVariable(name, type, value_ren);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrFunction GetFunction(string name, IlrRtValue[] args)
		{
			// Returns the first overload, in package order, whose Match accepts the name and
			// argument values; it returns null when none match.
			IlrFunction[] fs = this.ruleset.GetPackageFunctions(name);
			int count = fs.Length;

			for (int i = 0; i < count; i++)
			{
				if (fs[i].Match(name, args, true))
				{
					return fs[i];
				}
			}

			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void SetResult(bool flag)
		{
			// Flushes before reading the builder so that all buffered output is included, then
			// clears the builder so the next evaluation starts with empty text.
			this.writer.Flush();
			hasErrors = flag;
			StringBuilder buffer = this.xout.GetStringBuilder();
			this.errorMessages = buffer.ToString();
			buffer.Length = 0;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private void Reset()
		{
			this.hasErrors = false;
            this.xout.GetStringBuilder().Length = 0;
            this.errorMessages = null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrRulesetFactory GetFactory()
		{
			if (this.factory == null)
			{
				this.factory = this.ruleset.MakeFactory();
			}
			return factory;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private Object Execute(IlrExecStatement[] stats)
		{
            // Every statement runs first, including the prepended binds, and only then are the
            // bound slots read. As a result, a variable rebound later in the script ends with its
            // last value.
            this.env.SetInterpreterMode();
			try
			{
				Object ret = null;
				int count = stats.Length;

				// Execute the bindings first
				for (int i = 0; i < count; i++)
				{
					stats[i].Execute(env);
				}

				// Get the separated variables
				for (int i = 0; i < count; i++)
				{
					if (stats[i] is IlrExecRhsVariable)
					{
						IlrExecRhsVariable b = (IlrExecRhsVariable)stats[i];
						string name = b.name;
						// Reads the slot after execution. The name "$$$$" is the result slot that
						// Evaluate adds; every other bound name is saved through UpdateVariable
						// for later calls.
						Object value_ren = env.objects[b.index];
						if (name.Equals("$$$$"))
						{
							ret = value_ren;
						}
						else
						{
							UpdateVariable(name, b.type, value_ren);
						}
					}
				}

				// Return the value of the Result
				return ret;
			}
			catch (Exception ex)
			{
				// Any exception during execution becomes an error result: its stack trace is
				// written to the buffer and null is returned instead of throwing.
				this.writer.WriteLine(ex.StackTrace);
				SetResult(true);
				return null;
			}
		}

		#endregion

		#region APIs

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool HasVariable(string name)
		{
			// Linear search by exact name, with a case-sensitive Equals.
			int count = variables.Count;

			for (int i = 0; i < count; i++)
			{
				if (((IlrVariable)variables[i]).GetName().Equals(name))
				{
					return true;
				}
			}

			return false;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void AddVariable(string name, IlrReflectClass type, Object value_ren)
		{
            // Appends without looking for an existing name, so a repeated name gives two entries.
            // UpdateVariable replaces an entry instead.
            IlrValue vv = new IlrConstantValue(ruleset.GetReflect(), type, value_ren);
			Collections.Add((ICollection)variables, new IlrVariable(name, vv));
            Collections.Add((ICollection)bindings, new IlrBindStatement(name, vv));
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void UpdateVariable(string name, IlrReflectClass type, Object value_ren)
		{
            IlrValue vv = new IlrConstantValue(ruleset.GetReflect(), type, value_ren);
			int count = variables.Count;

			for (int i = 0; i < count; i++)
			{
				IlrVariable v = (IlrVariable)variables[i];
				// On a match, the value and the bind statement are replaced at the same index i,
				// which keeps variables and bindings parallel. Without a match the name is
				// appended to both lists.
				if (v.GetName().Equals(name))
				{
					v.SetValue(vv);
                    bindings[i] = new IlrBindStatement(name, vv);
					return;
				}
			}

			Collections.Add((ICollection)variables, new IlrVariable(name, vv));
			Collections.Add((ICollection)bindings, new IlrBindStatement(name, vv));
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void InitDefaultVariables()
		{
			// Both lists are cleared together so their indices stay aligned before the defaults
			// are reloaded.
			Collections.Clear((ICollection)variables);
            Collections.Clear((ICollection)bindings);
			AddDefaultVariables();
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public String GetErrorMessages()
		{
			// Returns null when the last evaluation succeeded, even if old text is still stored.
			// It returns "" only when the error flag is set but no text was captured.
			if (!hasErrors)
			{
				return null;
			}
			if (errorMessages != null)
			{
				return errorMessages;
			}
			return "";
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Object Evaluate(string expression)
		{
			string trimmed = expression.Trim();
            string realExpression;
            int length = trimmed.Length;
            // Text that does not end with ';' is treated as ending in an expression. Its last line
            // is wrapped so that the value lands in "$$$$". For example, "x = 1;\nx + 2" becomes
            // "x = 1;bind $$$$ = x + 2;". Text ending with ';' returns null unless it binds "$$$$"
            // itself.
            if (trimmed[length-1] != ';')
            {
                // Try to use the last part after '\n' as value
                this.buffer.Length = 0;
                int pos = trimmed.LastIndexOf('\n');
                string lastPart;
                if (pos == -1)
                {
                    lastPart = trimmed;
                }
                else
                {
                    // The newline itself is dropped; the earlier part is kept and the bind is
                    // added right after it.
                    this.buffer.Append(trimmed.Substring(0, pos));
                    lastPart = trimmed.Substring(pos+1);
                }
                this.buffer.Append("bind $$$$ = ");
                this.buffer.Append(lastPart);
                this.buffer.Append(';');
                realExpression = this.buffer.ToString();
            }
            else
            {
                realExpression = trimmed;
            }
			return EvaluateStatements(new StringReader(realExpression));
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private Object EvaluateValue(string expression)
		{
			TextReader reader = new StringReader(expression);
			return EvaluateValue(reader);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private Object EvaluateValue(TextReader expression)
		{
            Reset();

			RuleSetBase rs = this.context.GetRuleset();
            IlrRulesetParser parser = rs.parser;
			// Parses in two stages: text to an IlrValue, then IlrValue to a runtime value. Each
			// stage reports its own errors before null is returned.
			IlrValue v = parser.ParseValue(expression, this.GetFactory());

			if (v == null)
			{
				parser.PrintErrors(writer, "evaluateValue");
				this.SetResult(true);
				return null;
			}

			IlrFactoryParser fp = rs.fparser;
			IlrRtValue rv = fp.ParseValue(v);
			if (rv != null)
            {
                IlrExecValue ev = context.execCompiler.MakeInterpretedValue(rv);
                env.SetInterpreterMode();
                // The value is computed directly in the match context, without running any bind
                // statements, so stored variables are not prefixed here.
                return ev.GetValue(env);
            }

			// can not parse the factory statements
            IlrFactoryParser.Result r = fp.result;
			IList errors = r.errors;
			int count = errors.Count;
			for (int i = 0; i < count; i++)
			{
				writer.WriteLine((string)errors[i]);
			}
			writer.WriteLine(IlrMessages.Format("messages.Parsing.FailedWithErrors",
				                                new Object[] { count }));
			SetResult(true);
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private Object EvaluateStatements(TextReader reader)
		{
			Reset();

			int count = this.variables.Count;
			IlrVariable[] vs = new IlrVariable[count];
			Collections.ToArray((ICollection)this.variables, vs);

			RuleSetBase rs = this.context.GetRuleset();
			IlrRulesetParser parser = rs.parser;
			// The current variables are passed to the parser so that names from earlier
			// evaluations resolve during parsing.
			IlrStatement[] statements = parser.ParseStatements(reader, this.GetFactory(), vs);
			if (statements == null)
			{
				parser.PrintErrors(writer, "evaluate");
				this.SetResult(true);
				return null;
			}

            // The stored binds come first, then the new statements. For example, 3 variables and 2
            // parsed statements give 5 entries: binds at 0 to 2 and the script at 3 and 4.
            IlrStatement[] all = new IlrStatement[count + statements.Length];
            
            int i = 0;
            for (int j = 0; j < count; j++)
			{
				all[i++] = (IlrBindStatement) this.bindings[j];
			}
			for (int j = 0; j < statements.Length; j++)
			{
				all[i++] = statements[j];
			}

			return EvaluateStatements(all);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private Object EvaluateStatements(IlrStatement[] statements)
		{
			RuleSetBase rs = this.context.GetRuleset();
            IlrFactoryParser fp = rs.fparser;
			// A null result means the factory parser failed; its collected errors are written out,
			// followed by a count line.
			IlrRtStatement[] rstatements = fp.ParseStatements(statements);

			if (rstatements != null)
			{
				IlrExecStatement[] execStatements = this.context.execCompiler.MakeInterpretedStatements(rstatements);
				return Execute(execStatements);
			}

			// can not parse the Factory Statement
            IlrFactoryParser.Result r = fp.result;
			IList errors = r.errors;
			int count = errors.Count;
			for (int i = 0; i < count; i++)
			{
				this.writer.WriteLine((string)errors[i]);
			}
			writer.WriteLine(IlrMessages.Format("messages.Parsing.FailedWithErrors",
                                                    new Object[] { count }));
			SetResult(true);
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal Object EvaluateFunction(string name, Object[] arguments)
		{
			Reset();

			try
			{
				// Only a missing function becomes an error result here; other exceptions from the
				// call pass through to the caller.
				return this.InvokeFunction(name, arguments);
			}
			catch (IlrNoSuchFunctionException ex)
			{
				this.writer.WriteLine("No such function: " + ex.GetSignature());
				SetResult(true);
				return null;
			}
		}

		/// <summary>
		/// Evaluate a function with certain arguments.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Object InvokeFunction(string name, Object[] arguments)
		{
			// Does not call Reset, so an earlier error state stays until the next evaluation entry
			// point runs.
			return InvokeFunction(name, arguments, env);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal Object InvokeFunction(string name, Object[] arguments, IlrMatchContext env)
		{
			RuleSetBase rs = this.context.GetRuleset();
			IlrReflect reflect = rs.GetReflect();

			int count = arguments.Length;
			IlrReflectClass[] reflectClasses = new IlrReflectClass[count];
			IlrRtValue[] argValues = new IlrRtValue[count];

			for (int i = 0; i < count; i++)
			{
				Object argRaw = arguments[i];
				// A null argument gets a null class and a null constant. Other arguments are typed
				// by mapping their XOM class, and that typing is what GetFunction matches against.
				if (argRaw == null)
				{
					reflectClasses[i] = null;
					argValues[i] = new IlrRtConstantValue(reflect, (IlrReflectClass)null, null);
				}
				else
				{
					reflectClasses[i] = reflect.MapClass(reflect.GetXOMClass(argRaw));
					argValues[i] = new IlrRtConstantValue(reflect, reflectClasses[i], argRaw);
				}
			}

			IlrFunction function = this.GetFunction(name, argValues);

			/* See whether we could find the Function */
			if (function == null)
			{
				IlrReflectClass voidType = reflect.VoidType();

				// The signature is used only for the exception message and uses the void type as
				// its return type.
				String signature = IlrFunctionFactory.FormatSignature(name, reflectClasses, (IlrType)voidType);
				throw new IlrNoSuchFunctionException(name, signature);
			}

			return env.executer.ExecuteInterpretedFunction(env, function, arguments);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal Object InvokeIlrMainFunction(IlrPackage pkg, Object[] arguments, IlrMatchContext env)
    {
      IlrReflect reflect = this.ruleset.GetReflect();
      IlrReflectClass[] sig = { reflect.ObjectClass() };
      string name = "ilrmain";
      // Looks up "ilrmain" taking a single Object parameter in the given package; the arguments
      // array is then passed through to the executer unchanged.
      IlrFunction function = pkg.GetFunction(name, (IlrType[])sig);
      if (function == null)
      {
        String signature = IlrFunctionFactory.FormatSignature(name, (IlrType[])sig, (IlrType)null);
        throw new IlrNoSuchFunctionException(name, signature);
      }
      return env.executer.ExecuteInterpretedFunction(env, function, arguments);
    }
    #endregion
  }

}
