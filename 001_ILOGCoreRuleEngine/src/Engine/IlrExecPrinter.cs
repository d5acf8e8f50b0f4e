/*
 * Prints a debugging dump of a rule engine context and its compiled execution trees to a text
 * writer, which is the console unless reassigned. ExploreContext visits each activated rule,
 * fetches its rule memory from the engine and hands this printer to that memory's Explore method.
 * The memory overloads then chain downward: alpha memories explore their disc memory, beta
 * memories explore their join memory, default join and disc memories explore further, and the rest
 * print only a label. Value, test and statement trees print in postfix order, like a stack-machine
 * listing: operands first, then the operation line. Every line goes through the shared xout field.
 */
using System;
using System.IO;
using ILOG.CoreRuleEngine.Inset;
using ILOG.Rules;
using ILOG.CoreRuleEngine.Bom;

namespace ILOG.CoreRuleEngine.Engine
{
	//
	// add the ability to dump whole contexts to aid debugging.
	//
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal class IlrExecPrinter : IlrContextExplorer
	{
		/// <summary>
		/// Destination of every line this printer writes; reassigning it before a dump redirects
		/// all output, including output from nested Explore calls.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal System.IO.TextWriter xout;

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrExecPrinter()
		{
			// Defaults to standard output, so a freshly built printer writes to the console
			// without further setup.
			this.xout = System.Console.Out;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal void ExploreValue(IlrExecValue arg)
		{
			if (arg is IlrExecConstantValue)
			{
				IlrExecConstantValue value = (IlrExecConstantValue)arg;
				xout.WriteLine("load constant " + value.value_ren);
				return;
			}
			if (arg is IlrExecContextValue)
			{
				xout.WriteLine("load context");
				return;
			}
			if (arg is IlrExecInstanceValue)
			{
				xout.WriteLine("load instance");
				return;
			}
			if (arg is IlrExecObjectValue)
			{
				IlrExecObjectValue sv = (IlrExecObjectValue)arg;
				xout.WriteLine("load location " + sv.index);
				return;
			}
			if (arg is IlrExecDefaultEventValue)
			{
				IlrExecDefaultEventValue sv = (IlrExecDefaultEventValue)arg;
				xout.WriteLine("load location " + sv.index + " as IlrDefaultEvent");
				return;
			}
			// Prints the stored expression, then "dup" before "store at", so the listing shows the
			// value both stored at the index and left as the expression's result.
			if (arg is IlrExecStoreValue)
			{
				IlrExecStoreValue sv = (IlrExecStoreValue)arg;
				ExploreValue(sv.value_ren);
				xout.WriteLine("dup");
				xout.WriteLine("store at " + sv.index);
				return;
			}
			if (arg is IlrExecUnaryValue)
			{
				IlrExecUnaryValue sv = (IlrExecUnaryValue)arg;
				ExploreValue(sv.value_ren);
				xout.WriteLine("apply unary operator");
				return;
			}
			// Operands print left to right before the operator; for first = constant 1 and second
			// = constant 2 the output is "load constant 1", "load constant 2", "apply binary
			// operator". The operator itself is not printed.
			if (arg is IlrExecBinaryValue)
			{
				IlrExecBinaryValue sv = (IlrExecBinaryValue)arg;
				ExploreValue(sv.first);
				ExploreValue(sv.second);
				xout.WriteLine("apply binary operator");
				return;
			}
			if (arg is IlrExecArrayLength)
			{
				IlrExecArrayLength sv = (IlrExecArrayLength)arg;
				ExploreValue(sv.array);
				xout.WriteLine("get array length");
				return;
			}
			if (arg is IlrExecArrayElement)
			{
				// The array operand comes first, then each index in order; a two-index access
				// prints three operand listings before "get array element".
				IlrExecArrayElement sv = (IlrExecArrayElement)arg;
				ExploreValue(sv.array);
				int count = sv.indexes.Length;
				for (int i = 0; i < count; i++)
				{
					ExploreValue(sv.indexes[i]);
				}
				xout.WriteLine("get array element");
				return;
			}
			if (arg is IlrExecObjectFieldValue)
			{
				// Reads a field straight from the object at a location index, so there is no
				// operand to recurse into; checkIlrDefaultEvent only changes the label between
				// "IlrDefaultEvent" and "object".
				IlrExecObjectFieldValue sv = (IlrExecObjectFieldValue)arg;
				xout.WriteLine("read field " + sv.field.Name + " of " +
					(sv.checkIlrDefaultEvent ? "IlrDefaultEvent " : "object ") +
					sv.index);
				return;
			}
			if (arg is IlrExecObjectGetterValue)
			{
				IlrExecObjectGetterValue sv = (IlrExecObjectGetterValue)arg;
				xout.WriteLine("native read field of " + 
					(sv.checkIlrDefaultEvent ? "IlrDefaultEvent " : "object ") + sv.index);
				return;
			}
			if (arg is IlrExecFieldValue)
			{
				// Unlike the indexed field read above, the target object is a full value
				// expression, so it is printed first.
				IlrExecFieldValue sv = (IlrExecFieldValue)arg;
				ExploreValue(sv.objectValue);
				xout.WriteLine("read field " + sv.field.Name);
				return;
			}
			if (arg is IlrExecStaticFieldValue)
			{
				IlrExecStaticFieldValue sv = (IlrExecStaticFieldValue)arg;
				xout.WriteLine("read static field " + sv.field.Name);
				return;
			}
			if (arg is IlrExecStaticMethodValue)
			{
				IlrExecStaticMethodValue sv = (IlrExecStaticMethodValue)arg;
				IlrExecValue[] arguments = sv.arguments;
				int count = arguments.Length;
				for (int i = 0; i < count; i++)
				{
					ExploreValue(arguments[i]);
				}
				xout.WriteLine("call static method " + sv.method.Name);
				return;
			}
			if (arg is IlrExecMethodValue)
			{
				// The receiver is printed before the arguments, so a call with two arguments lists
				// three operands before "call method".
				IlrExecMethodValue sv = (IlrExecMethodValue)arg;
				ExploreValue(sv.objectValue);
				IlrExecValue[] arguments = sv.arguments;
				int count = arguments.Length;
				for (int i = 0; i < count; i++)
				{
					ExploreValue(arguments[i]);
				}
				xout.WriteLine("call method " + sv.method.Name);
				return;
			}
			if (arg is IlrExecNewInstanceValue)
			{
				// A constructor with no arguments prints only the "call constructor" line.
				IlrExecNewInstanceValue sv = (IlrExecNewInstanceValue)arg;
				IlrExecValue[] arguments = sv.arguments;
				int count = arguments.Length;
				for (int i = 0; i < count; i++)
				{
					ExploreValue(arguments[i]);
				}
				xout.WriteLine("call constructor " + sv.constructor.Name);
				return;
			}
			xout.WriteLine("** unknown value: " + arg.GetType().FullName);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal void ExploreTest(IlrExecTest arg)
		{
			if (arg is IlrExecTrueTest)
			{
				IlrExecTrueTest sv = (IlrExecTrueTest)arg;
				ExploreValue(sv.value_ren);
				xout.WriteLine("test to true");
				return;
			}
			if (arg is IlrExecInstanceOfTest)
			{
				IlrExecInstanceOfTest sv = (IlrExecInstanceOfTest)arg;
				ExploreValue(sv.value_ren);
				// The class is cast to IlrModelElement to get a fully qualified name; a class
				// object that is not one throws InvalidCastException here.
				xout.WriteLine("test instanceof: " + ((IlrModelElement)sv.clazz).GetFullyQualifiedName());
				return;
			}
			if (arg is IlrExecBinaryTest)
			{
				IlrExecBinaryTest sv = (IlrExecBinaryTest)arg;
				ExploreValue(sv.first);
				ExploreValue(sv.second);
				xout.WriteLine("binary test operator");
				return;
			}
			if (arg is IlrExecUnaryTemporalTest)
			{
				IlrExecUnaryTemporalTest sv = (IlrExecUnaryTemporalTest)arg;
				ExploreValue(sv.eventTime);
				ExploreValue(sv.lowerBound);
				ExploreValue(sv.upperBound);
				xout.WriteLine("unary temporal test");
				return;
			}
			if (arg is IlrExecBinaryTemporalTest)
			{
				// Operands print in the order event1Time, lowerBound, upperBound, event2Time, so
				// the two event times bracket the bounds.
				IlrExecBinaryTemporalTest sv = (IlrExecBinaryTemporalTest)arg;
				ExploreValue(sv.event1Time);
				ExploreValue(sv.lowerBound);
				ExploreValue(sv.upperBound);
				ExploreValue(sv.event2Time);
				xout.WriteLine("binary temporal test");
				return;
			}
			if (arg is IlrExecNegatedTest)
			{
				IlrExecNegatedTest sv = (IlrExecNegatedTest)arg;
				// Recurses through ExploreTest, so a doubly negated test prints the inner test
				// followed by two "apply negation" lines.
				ExploreTest(sv.test);
				xout.WriteLine("apply negation");
				return;
			}
			xout.WriteLine("unknown test: " + arg.GetType().FullName);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal void ExploreTests(IlrExecTest[] tests)
		{
			int count = tests.Length;
			for (int i = 0; i < count; i++)
			{
				ExploreTest(tests[i]);
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal void PrintStatements(IlrExecStatement[] statements)
		{
			int numstatements = statements.Length;
			for (int flat = 0; flat < numstatements; flat++)
			{
				PrintStatement(statements[flat]);
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal void PrintStatement(IlrExecStatement arg)
		{
			if (arg is IlrExecSimpleAssign)
			{
				IlrExecSimpleAssign sv = (IlrExecSimpleAssign)arg;
				ExploreValue(sv.value_ren);
				PrintAssignable(sv.assignable);
				return;
			}
			if (arg is IlrExecOperatorAssign)
			{
				// Printed exactly like a simple assignment; which operator is applied does not
				// appear in the output.
				IlrExecOperatorAssign sv = (IlrExecOperatorAssign)arg;
				ExploreValue(sv.value_ren);
				PrintAssignable(sv.assignable);
				return;
			}
			if (arg is IlrExecStaticMethodValue)
			{
				xout.WriteLine("static method call");
				return;
			}
			if (arg is IlrExecMethodValue)
			{
				// Only the receiver is printed here, not the arguments or the method name that
				// ExploreValue shows for the same type.
				IlrExecMethodValue sv = (IlrExecMethodValue)arg;
				ExploreValue(sv.objectValue);
				xout.WriteLine("call method");
				return;
			}
			if (arg is IlrExecRetract)
			{
				xout.WriteLine("retract");
				return;
			}
			if (arg is IlrExecUpdate)
			{
				xout.WriteLine("update");
				return;
			}
			if (arg is IlrExecLhsVariable)
			{
				IlrExecLhsVariable sv = (IlrExecLhsVariable)arg;
				ExploreValue(sv.value_ren);
				xout.WriteLine("store at " + sv.index);
				return;
			}
			if (arg is IlrExecRhsVariable)
			{
				IlrExecRhsVariable sv = (IlrExecRhsVariable)arg;
				ExploreValue(sv.value_ren);
				xout.WriteLine("store at " + sv.index);
				return;
			}
			if (arg is IlrExecAssert)
			{
				// Nested statements print before the "assert" line.
				IlrExecAssert sv = (IlrExecAssert)arg;
				PrintStatements(sv.statements);
				xout.WriteLine("assert");
				return;
			}
			if (arg is IlrExecApply)
			{
				xout.WriteLine("apply");
				return;
			}
			if (arg is IlrExecModify)
			{
				// Nested statements print first, then the modified object's expression, then
				// "modify".
				IlrExecModify sv = (IlrExecModify)arg;
				PrintStatements(sv.statements);
				ExploreValue(sv.obj0);
				xout.WriteLine("modify");
				return;
			}
			if (arg is IlrExecWhile)
			{
				xout.WriteLine("while");
				return;
			}
			if (arg is IlrExecStatementBlock)
			{
				xout.WriteLine("block");
				return;
			}
			xout.WriteLine("unknown statement: " + arg.GetType().FullName);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal void PrintAssignable(IlrExecAssignable arg)
		{
			if (arg is IlrExecFieldValue)
			{
				IlrExecFieldValue sv = (IlrExecFieldValue)arg;
				ExploreValue(sv.objectValue);
				xout.WriteLine("setfield (instance) " + sv.field.Name);
				return;
			}
			if (arg is IlrExecStaticFieldValue)
			{
				IlrExecStaticFieldValue sv = (IlrExecStaticFieldValue)arg;
				xout.WriteLine("setfield (static) " + sv.field.Name);
				return;
			}
			if (arg is IlrExecArrayElement)
			{
				IlrExecArrayElement sv = (IlrExecArrayElement)arg;
				ExploreValue(sv.array);
				int numcomponents = sv.indexes.Length;
				for (int i = 0; i < numcomponents; i++)
				{
					ExploreValue(sv.indexes[i]);
				}
				xout.WriteLine("setarray");
				return;
			}
			xout.WriteLine("unknown assignable: " + arg.GetType().FullName);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void ExploreContext(RuleEngineBase context)
		{
			RuleBase[] visited = context.InternalGetActivatedRules();

			int from = visited.Length;

			for (int flat = 0; flat < from; flat++)
			{
				RuleBase currentRule = visited[flat];
				IlrRuleMem currentRuleMem =
					context.engine.GetRuleMem((IlrRuleNode)(currentRule.ruleNode));
				currentRuleMem.Explore(this);
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void ExploreClassMem(IlrClassMem arg)
		{
			xout.Write("-- Class Memory --");
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void ExploreDiscMem(IlrHashingDiscMem arg)
		{
			xout.Write("-- Auto finder disc Memory --");
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void ExploreDiscMem(IlrDefaultDiscMem arg)
		{
			xout.WriteLine();
			xout.WriteLine("-- Default Disc Memory --");
			arg.classMem.Explore(this);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void ExploreDiscMem(IlrSingleDiscMem arg)
		{
			xout.Write("IlrCustomDiscMem");
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void ExploreDiscMem(IlrArrayDiscMem arg)
		{
			xout.Write("IlrCustomDiscMem");
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void ExploreDiscMem(IlrCollectionDiscMem arg)
		{
			xout.Write("IlrCustomDiscMem");
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void ExploreDiscMem(IlrEnumDiscMem arg)
		{
			xout.Write("IlrCustomDiscMem");
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void ExploreDiscMem(IlrUserDiscMem arg)
		{
			xout.Write("IlrUserDiscMem");
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void ExploreAlphaMem(IlrPlainAlphaMem arg)
		{
			xout.WriteLine("-- Plain Alpha Memory --");
			arg.discMem.Explore(this);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void ExploreAlphaMem(IlrNotAlphaMem arg)
		{
			xout.WriteLine("Not alpha memory");
			arg.discMem.Explore(this);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void ExploreAlphaMem(IlrExistsAlphaMem arg)
		{
			xout.WriteLine("Exists alpha memory");
			arg.discMem.Explore(this);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void ExploreAlphaMem(IlrCollectAlphaMem arg)
		{
			xout.WriteLine("Collect alpha memory");
			arg.discMem.Explore(this);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void ExploreJoinMem(IlrDefaultJoinMem arg)
		{
			xout.WriteLine();
			xout.WriteLine("-- Default Join Memory --");
			arg.discMem.Explore(this);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void ExploreJoinMem(IlrHashingJoinMem arg)
		{
			xout.WriteLine();
			xout.WriteLine("-- Default Join Memory --");
			arg.discMem.Explore(this);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void ExploreJoinMem(IlrHashJoinMem arg)
		{
			xout.WriteLine();
			xout.WriteLine("-- Default Join Memory --");
			arg.discMem.Explore(this);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void ExploreJoinMem(IlrStaticJoinMem arg)
		{
			xout.WriteLine();
			xout.WriteLine("-- Default Join Memory --");
			arg.discMem.Explore(this);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void ExploreJoinMem(IlrSingleJoinMem arg)
		{
			xout.WriteLine("Custom Join memory");
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void ExploreJoinMem(IlrArrayJoinMem arg)
		{
			xout.WriteLine("Custom Join memory");
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void ExploreJoinMem(IlrCollectionJoinMem arg)
		{
			xout.WriteLine("Custom Join memory");
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void ExploreJoinMem(IlrEnumJoinMem arg)
		{
			xout.WriteLine("Custom Join memory");
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void ExploreBetaMem(IlrPlainBetaMem arg)
		{
			xout.WriteLine("Plain Beta Memory");
			arg.joinMem.Explore(this);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void ExploreBetaMem(IlrNotBetaMem arg)
		{
			xout.WriteLine("-- Not Beta Memory --");
			arg.joinMem.Explore(this);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void ExploreBetaMem(IlrExistsBetaMem arg)
		{
			xout.WriteLine("Exists Beta Memory");
			arg.joinMem.Explore(this);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void ExploreBetaMem(IlrCollectBetaMem arg)
		{
			xout.WriteLine("Collect Beta Memory");
			arg.joinMem.Explore(this);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void ExploreWatchMem(IlrWatchMem arg)
		{
			xout.Write("IlrWatchMem");
		}

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void ExploreRuleMem(IlrRuleMem ruleMem)
        {
            xout.WriteLine();
			xout.WriteLine("Rule: " + ruleMem.ruleNode.rule.name);
			xout.WriteLine("================================");
			xout.WriteLine("-- Actions --");
			ruleMem.father.Explore(this);
			xout.WriteLine();
        }
	}
}
