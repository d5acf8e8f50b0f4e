/*
 * Walks a rule set's factory model depth-first and visits every nested value, test, condition,
 * statement and assignable. The public Process methods hand a node to that node's own Explore
 * method with this processor. That call is expected to land on the overload here that matches the
 * node's type. Each overload then feeds the node's children back through Process, so control
 * alternates between the two until a leaf overload returns. The class declares no fields, and
 * every Explore overload either returns null or throws. Because the overloads are virtual, a
 * subclass can act on one kind of node and still inherit the walk over everything else.
 */
using System;
using System.Collections;
using System.ComponentModel;
using ILOG.J2CsMapping.Collections;
using ILOG.CoreRuleEngine.Factory;
namespace ILOG.CoreRuleEngine.Engine
{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal class IlrFactoryProcessor : IlrFactoryExplorer
		{
				[EditorBrowsable(EditorBrowsableState.Never)]
				public void ProcessRuleset(IlrRulesetFactory ruleset)
				{
						// Initial actions are visited before any rule, so an override sees them in
						// that order.
						IlrStatement[] init = ruleset.GetInitialActions();
						for (int i = 0;i < init.Length;i++)
								ProcessStatement(init[i]);
						IIterator rules = ruleset.EnumerateRules();
						while (rules.HasNext())
						{
								// The cast assumes the rule iterator yields only rule factories;
								// any other element raises InvalidCastException.
								IlrRuleFactory rule = (IlrRuleFactory)rules.Next();
								ProcessRule(rule);
						}
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public void ProcessRules(IlrRuleFactory[] rules)
				{
						for (int i = 0; i < rules.Length; i++)
								ProcessRule(rules[i]);
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public void ProcessRule(IlrRuleFactory rule)
				{
						// Priority is optional; the conditions and the action statements are
						// walked even when it is absent.
						if ((rule.priority != null))
								ProcessValue(rule.priority);
						ProcessConditions(rule.EnumerateConditions());
						ProcessStatements(rule.EnumerateStatements());
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public virtual System.Object ExploreCondition(IlrSimpleCondition cond)
				{
						// The object binding is optional, while the class condition's own bindings
						// and tests are always walked.
						if ((cond.GetObjectBinding() != null))
								ProcessValue(cond.GetObjectBinding());
						ProcessClassCondition(cond);
						return null;
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public virtual System.Object ExploreCondition(IlrEvaluateCondition cond)
				{
						// Each test inside the evaluate condition goes through ProcessTest, so
						// nested and composite tests are dispatched to their own overloads.
						IIterator tests = cond.EnumerateTests();
						while (tests.HasNext())
						{
								IlrTest test = (IlrTest)tests.Next();
								ProcessTest(test);
						}
						return null;
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public virtual System.Object ExploreCondition(IlrNotCondition cond)
				{
						ProcessClassCondition(cond);
						return null;
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public virtual System.Object ExploreCondition(IlrExistsCondition cond)
				{
						ProcessClassCondition(cond);
						return null;
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public virtual System.Object ExploreCondition(IlrCollectCondition cond)
				{
						// Order matters to overrides: the binding first, then the collector value,
						// then the per-element condition, then the collect condition's own
						// bindings, tests and enumerator.
						if ((cond.GetObjectBinding() != null))
								ProcessValue(cond.GetObjectBinding());
						ProcessValue(cond.GetCollector());
						ProcessClassCondition(cond.GetCollectElement());
						ProcessClassCondition(cond);
						return null;
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public virtual System.Object ExploreCondition(IlrTimeCondition cond)
				{
						if ((cond.GetObjectBinding() != null))
								ProcessValue(cond.GetObjectBinding());
						if ((cond.GetTime() != null))
								ProcessValue(cond.GetTime());
						// Nested conditions go back through ProcessCondition, so a time condition
						// can contain any other condition kind.
						ProcessConditions(cond.EnumerateConditions());
						return null;
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public virtual System.Object ExploreTest(IlrUnaryTest test)
				{
						ProcessValue(test.GetArgument());
						return null;
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public virtual System.Object ExploreTest(IlrBinaryTest test)
				{
						ProcessValue(test.GetFirstArgument());
						ProcessValue(test.GetSecondArgument());
						return null;
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public virtual System.Object ExploreTest(IlrOccursinTest test)
				{
						IlrValue theEvent = test.GetEvent();
						if ((theEvent != null))
								ProcessValue(theEvent);
						// Unlike the event, the bounds are not null-checked, so an occurs-in test
						// must carry both of them.
						ProcessValue(test.GetLowerBound());
						ProcessValue(test.GetUpperBound());
						return null;
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public virtual System.Object ExploreTest(IlrBeforeTest test)
				{
						// Visiting order is first event, lower bound, upper bound, second event.
						// Only the two events may be null.
						IlrValue firstEvent = test.GetFirstEvent();
						if ((firstEvent != null))
								ProcessValue(firstEvent);
						ProcessValue(test.GetLowerBound());
						ProcessValue(test.GetUpperBound());
						firstEvent = test.GetSecondEvent();
						if ((firstEvent != null))
								ProcessValue(firstEvent);
						return null;
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public virtual System.Object ExploreTest(IlrAfterTest test)
				{
						// This follows the same order and null rules as the before test: events
						// are optional and both bounds are required.
						IlrValue firstEvent = test.GetFirstEvent();
						if ((firstEvent != null))
								ProcessValue(firstEvent);
						ProcessValue(test.GetLowerBound());
						ProcessValue(test.GetUpperBound());
						firstEvent = test.GetSecondEvent();
						if ((firstEvent != null))
								ProcessValue(firstEvent);
						return null;
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public virtual System.Object ExploreTest(IlrInstanceOfTest test)
				{
						ProcessValue(test.GetType());
						ProcessValue(test.GetValue());
						return null;
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public virtual System.Object ExploreTest(IlrUnknownTest test)
				{
						ProcessValue(test.GetValue());
						return null;
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public virtual System.Object ExploreTest(IlrNotTest test)
				{
            // This dispatches the negated test directly, which is the same as ProcessTest on the
            // argument. A null argument throws NullReferenceException.
            test.GetArgument().ExploreTest(this);
						return null;
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public virtual System.Object ExploreTest(IlrNaryTest test)
				{
						// Each operand of the n-ary test is dispatched by itself, so an operand
						// that is itself n-ary is walked recursively.
						IIterator isList = test.EnumerateTests();
						while (isList.HasNext())
						{
								IlrTest test_ren = (IlrTest)isList.Next();
								ProcessTest(test_ren);
						}
						return null;
				}
				
				/// <summary>
				/// A constant has no child nodes, so the walk stops here. The same holds for the
				/// other overloads that only return null.
				/// </summary>
				[EditorBrowsable(EditorBrowsableState.Never)]
				public virtual System.Object ExploreValue(IlrConstantValue value_ren)
				{
						return null;
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public virtual System.Object ExploreValue(IlrClassTypeValue value_ren)
				{
						return null;
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public virtual System.Object ExploreValue(IlrCastValue value_ren)
				{
						ProcessValue(value_ren.GetValue());
						return null;
				}
				
				/// <summary>
				/// This visits the value being converted, as the cast overload does.
				/// </summary>
				[EditorBrowsable(EditorBrowsableState.Never)]
				public virtual System.Object ExploreValue(IlrAsValue value_ren)
				{
						ProcessValue(value_ren.GetValue());
						return null;
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public virtual System.Object ExploreValue(IlrVariable value_ren)
				{
						// A variable carries an attached value only in some cases. When it does,
						// that value is walked, which is how ProcessClassCondition reaches the
						// expressions behind binding variables.
						if ((value_ren.GetValue() != null))
								ProcessValue(value_ren.GetValue());
						return null;
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public virtual System.Object ExploreValue(IlrContextValue value_ren)
				{
						return null;
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public virtual System.Object ExploreValue(IlrInstanceValue value_ren)
				{
						return null;
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public virtual System.Object ExploreValue(IlrScopeValue value_ren)
				{
						return null;
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public virtual System.Object ExploreValue(IlrObjectValue value_ren)
				{
						return null;
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public virtual System.Object ExploreValue(IlrEventTimeValue value_ren)
				{
						return null;
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public virtual System.Object ExploreValue(IlrArrayLength value_ren)
				{
						ProcessValue(value_ren.GetArray());
						return null;
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public virtual System.Object ExploreValue(IlrArrayElement value_ren)
				{
						ProcessValue(value_ren.GetArray());
						// The index count is read once into i and j steps through the indexes. For
						// a[x][y], the array expression is visited first, then x, then y.
						for (int i = value_ren.GetIndexes().Length, j = 0; j < i; j++)
								ProcessValue(value_ren.GetIndexes()[j]);
						return null;
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public virtual System.Object ExploreValue(IlrStaticFieldValue value_ren)
				{
						return null;
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public virtual System.Object ExploreValue(IlrFieldValue value_ren)
				{
						ProcessValue(value_ren.GetObject());
						return null;
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public virtual System.Object ExploreValue(IlrTestValue value_ren)
				{
						ProcessTest(value_ren.GetTest());
						return null;
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public virtual System.Object ExploreValue(IlrStaticMethodInvocation value_ren)
				{
						if ((value_ren.GetObject() != null))
								ProcessValue(value_ren.GetObject());
						ProcessArguments(value_ren.EnumerateArguments());
						return null;
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public virtual System.Object ExploreValue(IlrMethodInvocation value_ren)
				{
						ProcessValue(value_ren.GetObject());
						ProcessArguments(value_ren.EnumerateArguments());
						return null;
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public virtual System.Object ExploreValue(IlrFunctionInvocation value_ren)
				{
						ProcessArguments(value_ren.EnumerateArguments());
						return null;
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public virtual System.Object ExploreValue(IlrNewInstanceValue value_ren)
				{
						ProcessArguments(value_ren.EnumerateArguments());
						return null;
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public virtual System.Object ExploreValue(IlrNewArrayInstanceValue value_ren)
				{
						ProcessArguments(value_ren.EnumerateArguments());
						// The init values are kept as untyped nested lists rather than as values,
						// so they need the recursive helper below.
						ProcessInitValues(value_ren.GetInitValues());
						return null;
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				private void  ProcessInitValues(IList initValues)
				{
						if (initValues == null)
								return ;
						for (int i = initValues.Count, j = 0; j < i; j++)
						{
								System.Object obj = initValues[j];
								if (obj is IList)
										ProcessInitValues((IList) obj);
								else
										ProcessValue((IlrValue) obj);
						}
				}

        [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual System.Object ExploreValue(IlrCollectInSourceValue value_ren)
    {
      // Reaching this kind of value aborts the whole walk with this exception, so a rule
      // containing it cannot be processed by this class unless an override replaces this method.
      throw new NotSupportedException("ilog.rules.engine.new");
    }

        [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual System.Object ExploreValue(IlrPropertyAccessValue arg)
    {
      // This value kind aborts the walk with the same exception as the collect-in-source value.
      throw new NotSupportedException("ilog.rules.engine.new");
    }
        [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual System.Object ExploreValue(IlrUnaryValue value_ren)
    {
      ProcessValue(value_ren.GetArgument());
      return null;
    }

        [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual System.Object ExploreValue(IlrBinaryValue value_ren)
    {
      ProcessValue(value_ren.GetFirstArgument());
      ProcessValue(value_ren.GetSecondArgument());
      return null;
    }

        [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual System.Object ExploreValue(IlrIntervalValue value_ren)
    {
      // Both ends of the interval are visited unconditionally, left then right.
      ProcessValue(value_ren.GetLeftValue());
      ProcessValue(value_ren.GetRightValue());
      return null;
    }
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public virtual System.Object ExploreAssignable(IlrVariable assignable)
				{
						// The assignable forms are routed to ProcessValue, so the target of an
						// assignment is walked exactly like a read of the same expression. For a
						// field target, that walk visits the owning object.
						ProcessValue(assignable);
						return null;
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public virtual System.Object ExploreAssignable(IlrArrayElement assignable)
				{
						ProcessValue(assignable);
						return null;
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public virtual System.Object ExploreAssignable(IlrStaticFieldValue assignable)
				{
						// The value overload for static fields visits nothing, so this
						// null-guarded check is the only place where a static field target's
						// object expression is walked.
						if ((assignable.GetObject() != null))
								ProcessValue(assignable.GetObject());
						ProcessValue(assignable);
						return null;
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public virtual System.Object ExploreAssignable(IlrFieldValue assignable)
				{
						ProcessValue(assignable);
						return null;
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public virtual System.Object ExploreStatement(IlrBindStatement statement)
				{
						ProcessValue(statement.GetValue());
						return null;
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public virtual System.Object ExploreStatement(IlrAssignment statement)
				{
						// The assignment target is walked before the assigned value.
						ProcessAssignable(statement.GetAssignable());
						ProcessValue(statement.GetValue());
						return null;
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public virtual System.Object ExploreStatement(IlrStaticMethodInvocation statement)
				{
						if ((statement.GetObject() != null))
								ProcessValue(statement.GetObject());
						// The invocation is re-dispatched as a value so its target and arguments
						// are walked by the value overloads.
						ProcessValue(statement);
						return null;
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public virtual System.Object ExploreStatement(IlrMethodInvocation statement)
				{
						ProcessValue(statement);
						return null;
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public virtual System.Object ExploreStatement(IlrFunctionInvocation statement)
				{
						ProcessValue(statement);
						return null;
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public virtual System.Object ExploreStatement(IlrUnaryValue statement)
				{
						// A unary value used as a statement is walked through its value overload,
						// which visits its argument.
						ProcessValue(statement);
						return null;
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public virtual System.Object ExploreStatement(IlrExecuteStatement statement)
				{
						ProcessStatements(statement.EnumerateStatements());
						return null;
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public virtual System.Object ExploreStatement(IlrIfStatement statement)
				{
						// The else block is optional, but the test and the main body are always
						// walked.
						ProcessTest(statement.GetTest());
						ProcessStatements(statement.EnumerateStatements());
						if ((statement.GetElseBlock() != null))
								ProcessStatements(statement.GetElseBlock().EnumerateStatements());
						return null;
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public virtual System.Object ExploreStatement(IlrTryCatchFinallyStatement statement)
				{
						ProcessStatements(statement.EnumerateStatements());
						if (statement.HasCatchClause())
						{
								// The list is used only for its count; each catch block is fetched
								// by index through GetCatchBlockAt.
								IList vcb = statement.GetCatchBlocks();
								for (int i = 0; i < vcb.Count; ++i)
								{
										IlrTryCatchFinallyStatement.CatchBlock catchBlock = statement.GetCatchBlockAt(i);
										ProcessStatements(catchBlock.EnumerateStatements());
								}
						}
						if (statement.HasFinallyClause())
								ProcessStatements(statement.GetFinallyBlock().EnumerateStatements());
						return null;
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public virtual System.Object ExploreStatement(IlrWhileStatement statement)
				{
						ProcessTest(statement.GetTest());
						ProcessStatements(statement.EnumerateStatements());
						return null;
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public virtual System.Object ExploreStatement(IlrForeachStatement statement)
				{
						ProcessValue(statement.GetCollection());
						ProcessStatements(statement.EnumerateStatements());
						return null;
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public virtual System.Object ExploreStatement(IlrForStatement statement)
				{
						// Walk order is init block, continue test, step block, body, which differs
						// from run-time order where the body runs before the step. Overrides that
						// depend on order see the step first.
						ProcessStatements(statement.GetInitBlock().EnumerateStatements());
						// The continue test may be absent, but the init and step blocks are
						// fetched without a null check and must exist.
						if (statement.HasContinueTest())
								ProcessTest(statement.GetContinueTest());
						ProcessStatements(statement.GetStepBlock().EnumerateStatements());
						ProcessStatements(statement.EnumerateStatements());
						return null;
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public virtual System.Object ExploreStatement(IlrReturnStatement statement)
				{
						IlrValue value_ren = statement.GetValue();
						// A bare return or throw has no value, so nothing is visited.
						if ((value_ren != null))
								ProcessValue(value_ren);
						return null;
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public virtual System.Object ExploreStatement(IlrThrowStatement statement)
				{
						IlrValue value_ren = statement.GetValue();
						if ((value_ren != null))
								ProcessValue(value_ren);
						return null;
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public virtual System.Object ExploreStatement(IlrBreakStatement statement)
				{
						// Break and continue have no children to walk.
						return null;
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public virtual System.Object ExploreStatement(IlrContinueStatement statement)
				{
						return null;
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public virtual System.Object ExploreStatement(IlrTimeOutBlock statement)
				{
						ProcessStatements(statement.EnumerateStatements());
						return null;
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public virtual System.Object ExploreStatement(IlrAssertAction statement)
				{
						ProcessValue(statement.GetObject());
						// The time expression is optional; the asserted object and the attached
						// statements are always walked.
						IlrValue time = statement.GetTimeExpression();
						if ((time != null))
								ProcessValue(time);
						ProcessStatements(statement.EnumerateStatements());
						return null;
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public virtual System.Object ExploreStatement(IlrRetractAction statement)
				{
						// Retract and update carry only an object expression and no statement
						// block.
						ProcessValue(statement.GetObject());
						return null;
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public virtual System.Object ExploreStatement(IlrModifyAction statement)
				{
						ProcessValue(statement.GetObject());
						ProcessStatements(statement.EnumerateStatements());
						return null;
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public virtual System.Object ExploreStatement(IlrUpdateAction statement)
				{
						ProcessValue(statement.GetObject());
						return null;
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public virtual System.Object ExploreStatement(IlrApplyAction statement)
				{
						ProcessValue(statement.GetObject());
						ProcessStatements(statement.EnumerateStatements());
						return null;
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public void  ProcessCondition(IlrCondition cond)
				{
            // All dispatch into this class goes through these one-line helpers. Each passes this
            // processor to the node, so a null node raises NullReferenceException here instead of
            // being skipped.
            cond.ExploreCondition(this);
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public void  ProcessValue(IlrValue value_ren)
				{
            value_ren.ExploreValue(this);
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public void  ProcessTest(IlrTest test)
				{
            test.ExploreTest(this);
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public void  ProcessStatement(IlrStatement statement)
				{
            statement.ExploreStatement(this);
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public void  ProcessAssignable(IlrAssignable assignable)
				{
            assignable.ExploreAssignable(this);
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public void  ProcessStatements(IIterator stateIte)
				{
						while (stateIte.HasNext())
						{
								IlrStatement s = (IlrStatement) stateIte.Next();
								ProcessStatement(s);
						}
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public void  ProcessConditions(IIterator condIte)
				{
						while (condIte.HasNext())
						{
								IlrCondition c = (IlrCondition) condIte.Next();
								ProcessCondition(c);
						}
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				public void  ProcessArguments(IIterator argIte)
				{
						// Invocations with no argument list may supply a null iterator, and that
						// is treated like an empty one.
						if (argIte == null)
								return ;
						while (argIte.HasNext())
						{
								IlrValue a = (IlrValue) argIte.Next();
								ProcessValue(a);
						}
				}
				
				[EditorBrowsable(EditorBrowsableState.Never)]
				private void  ProcessClassCondition(IlrClassCondition cond)
				{
						// Bindings are visited first, then tests, then the optional enumerator.
						// Each binding is cast to a variable, so the bindings must all be
						// variables.
						IIterator declarationIte = cond.EnumerateBindings();
            IlrVariable variable;
						while (declarationIte.HasNext())
						{
								variable = (IlrVariable) declarationIte.Next();
                ProcessValue(variable);
						}
						IIterator testIte = cond.EnumerateTests();
						while (testIte.HasNext())
						{
								IlrTest t = (IlrTest) testIte.Next();
								ProcessTest(t);
						}
						if ((cond.GetEnumerator() != null))
								ProcessValue(cond.GetEnumerator());
				}

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual System.Object ExploreTask(IlrRuleTaskFactory task)
        {
          return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual System.Object ExploreTask(IlrFunctionTaskFactory task)
        {
          return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual System.Object ExploreTask(IlrFlowTaskFactory task)
        {
          return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual System.Object ExploreStatement(IlrTaskInstanceStatement node)
        {
          return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual System.Object ExploreStatement(IlrTaskIfNodeStatement node)
        {
          return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual System.Object ExploreStatement(IlrTaskSwitchNodeStatement node)
        {
          return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual System.Object ExploreStatement(IlrTaskForkNodeStatement node)
        {
          return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual System.Object ExploreStatement(IlrTaskGotoNodeStatement node)
        {
          return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual System.Object ExploreStatement(IlrTaskJoinNodeStatement node)
        {
          return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual System.Object ExploreStatement(IlrTaskWhileNodeStatement node)
        {
          return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual System.Object ExploreValue(IlrComponentPropertyValue value_ren)
        {
          // A static property has no owning object, so only instance properties visit their object
          // expression.
          if (!value_ren.IsStatic())
            ProcessValue(value_ren.GetObject());
          return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual System.Object ExploreAssignable(IlrComponentPropertyValue assignable)
        {
          ProcessValue(assignable);
          return null;
        }        
    	
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual System.Object ExploreValue(IlrIndexedComponentPropertyValue value_ren)
        {
          // The indexed property visits its object without a static check, then its index
          // arguments in order.
          ProcessValue(value_ren.GetObject());
          ProcessArguments(value_ren.EnumerateArguments());
          return null;
        }  
			
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual System.Object ExploreAssignable(IlrIndexedComponentPropertyValue assignable)
        {
          // As with the other assignables, the target is walked as a value, which in turn reaches
          // the object and the index arguments.
          ProcessValue(assignable);
          return null;
        }
		}
}
