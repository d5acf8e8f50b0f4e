/*
 * Fans out each IRuleSetBuilder call to two other builders, so one pass of a caller that drives
 * the builder interface produces output from both at once. Every method forwards its arguments
 * unchanged, first to _encoder1 and then to _encoder2, and returns nothing of its own. The only
 * state is the two builder references, set once in the constructor, so each receiver sees calls in
 * the order the caller made them, including every Start/End pairing. If the first receiver throws,
 * the exception leaves the method before the second receiver is called, so the two can fall out of
 * step.
 */
using System;

namespace ILOG.Rules.Compilers
{
    /// <summary>
    /// Demultiplexes calls to IRuleSetBuilder methods on another set.
    /// </summary>
    class DemuxRuleSetBuilder : IRuleSetBuilder
    {
        /// <summary>
        /// Receives every call first, so anything it does runs before _encoder2 sees the same call,
        /// including side effects on shared argument objects.
        /// </summary>
        readonly IRuleSetBuilder _encoder1;
        /// <summary>
        /// Receives every call second, with the same argument values and references the first
        /// builder got.
        /// </summary>
        readonly IRuleSetBuilder _encoder2;

        /// <summary>
        /// No null check is made here, so a null builder passes construction and then throws
        /// NullReferenceException at the first forwarded call. Passing the same instance for both
        /// parameters makes each call reach it twice. This class also implements IRuleSetBuilder,
        /// so an instance can be passed as one of the arguments to fan out to three or more
        /// builders.
        /// </summary>
        public DemuxRuleSetBuilder(IRuleSetBuilder encoder1, IRuleSetBuilder encoder2)
        {
            _encoder1 = encoder1;
            _encoder2 = encoder2;
        }

        /// <summary>
        /// The methods are explicit interface implementations, so they can only be called through
        /// an IRuleSetBuilder reference, not through a variable typed as this class.
        /// </summary>
        void IRuleSetBuilder.Add()
        {
            // The order is fixed, and in every method below _encoder1 runs before _encoder2.
            _encoder1.Add();
            _encoder2.Add();
        }

        /// <summary>
        /// Both builders are handed the same string reference, and no trimming, validation or
        /// duplicate check is done here.
        /// </summary>
        void IRuleSetBuilder.AddRule(String name)
        {
            _encoder1.AddRule(name);
            _encoder2.AddRule(name);
        }

        /// <summary>
        /// The enum value is passed as received, even one that is not a named member of
        /// RuleTaskAlgorithm, since no range check is done.
        /// </summary>
        void IRuleSetBuilder.Algorithm(RuleTaskAlgorithm algorithm)
        {
            _encoder1.Algorithm(algorithm);
            _encoder2.Algorithm(algorithm);
        }

        /// <summary>
        /// The argument count goes to both builders unchanged, so AndTest(3) reaches each as
        /// AndTest(3), and both must agree on what the 3 refers to.
        /// </summary>
        void IRuleSetBuilder.AndTest(int arguments)
        {
            _encoder1.AndTest(arguments);
            _encoder2.AndTest(arguments);
        }

        /// <summary>
        /// Both values pass straight through, and a zero or negative element count is left to the
        /// receivers.
        /// </summary>
        void IRuleSetBuilder.Array(String componentType, int elements)
        {
            _encoder1.Array(componentType, elements);
            _encoder2.Array(componentType, elements);
        }

        /// <summary>
        /// Parameterless calls like this one carry no data, so what the receivers build from them
        /// depends only on the order in which the caller issues them.
        /// </summary>
        void IRuleSetBuilder.Assert()
        {
            _encoder1.Assert();
            _encoder2.Assert();
        }

        void IRuleSetBuilder.Assign()
        {
            _encoder1.Assign();
            _encoder2.Assign();
        }

        /// <summary>
        /// Bind and Binding are separate interface members, and each forwards only to its own
        /// counterpart on the two builders.
        /// </summary>
        void IRuleSetBuilder.Bind(String name)
        {
            _encoder1.Bind(name);
            _encoder2.Bind(name);
        }

        void IRuleSetBuilder.Binding(String name)
        {
            _encoder1.Binding(name);
            _encoder2.Binding(name);
        }

        void IRuleSetBuilder.Cast(String type)
        {
            _encoder1.Cast(type);
            _encoder2.Cast(type);
        }

        /// <summary>
        /// v is typed Object, so both builders get the same reference, and a change one makes to a
        /// mutable v is visible to the other. A value-type constant is boxed once when passed to
        /// this method, and that single box goes to both.
        /// </summary>
        void IRuleSetBuilder.Constant(String type, Object v)
        {
            _encoder1.Constant(type, v);
            _encoder2.Constant(type, v);
        }

        /// <summary>
        /// Declaration calls are mirrored, so both builders see the same task names in the same
        /// order.
        /// </summary>
        void IRuleSetBuilder.DeclareFlowTask(String name)
        {
            _encoder1.DeclareFlowTask(name);
            _encoder2.DeclareFlowTask(name);
        }

        void IRuleSetBuilder.DeclareFunctionTask(String name)
        {
            _encoder1.DeclareFunctionTask(name);
            _encoder2.DeclareFunctionTask(name);
        }

        void IRuleSetBuilder.DeclareRuleTask(String name)
        {
            _encoder1.DeclareRuleTask(name);
            _encoder2.DeclareRuleTask(name);
        }

        void IRuleSetBuilder.Divide()
        {
            _encoder1.Divide();
            _encoder2.Divide();
        }

        /// <summary>
        /// label is not inspected here, so whatever the caller passes, null included, reaches both
        /// builders.
        /// </summary>
        void IRuleSetBuilder.EmptyStatement(String label)
        {
            _encoder1.EmptyStatement(label);
            _encoder2.EmptyStatement(label);
        }

        /// <summary>
        /// End calls are forwarded without checking for a matching Start, so an unbalanced sequence
        /// from the caller reaches both builders unbalanced.
        /// </summary>
        void IRuleSetBuilder.EndCollectCondition()
        {
            _encoder1.EndCollectCondition();
            _encoder2.EndCollectCondition();
        }

        void IRuleSetBuilder.EndCollectElement()
        {
            _encoder1.EndCollectElement();
            _encoder2.EndCollectElement();
        }

        /// <summary>
        /// Each End call forwards on its own, and this class tracks no nesting depth.
        /// </summary>
        void IRuleSetBuilder.EndConditionalGotoStatement()
        {
            _encoder1.EndConditionalGotoStatement();
            _encoder2.EndConditionalGotoStatement();
        }

        void IRuleSetBuilder.EndDomain()
        {
            _encoder1.EndDomain();
            _encoder2.EndDomain();
        }

        void IRuleSetBuilder.EndElse()
        {
            _encoder1.EndElse();
            _encoder2.EndElse();
        }

        void IRuleSetBuilder.EndEvaluate()
        {
            _encoder1.EndEvaluate();
            _encoder2.EndEvaluate();
        }

        void IRuleSetBuilder.EndExistsCondition()
        {
            _encoder1.EndExistsCondition();
            _encoder2.EndExistsCondition();
        }

        void IRuleSetBuilder.EndFinalActions()
        {
            _encoder1.EndFinalActions();
            _encoder2.EndFinalActions();
        }

        void IRuleSetBuilder.EndFlow()
        {
            _encoder1.EndFlow();
            _encoder2.EndFlow();
        }

        void IRuleSetBuilder.EndFlowTask()
        {
            _encoder1.EndFlowTask();
            _encoder2.EndFlowTask();
        }

        void IRuleSetBuilder.EndForeach()
        {
            _encoder1.EndForeach();
            _encoder2.EndForeach();
        }

        void IRuleSetBuilder.EndFromClause()
        {
            _encoder1.EndFromClause();
            _encoder2.EndFromClause();
        }

        void IRuleSetBuilder.EndFunction()
        {
            _encoder1.EndFunction();
            _encoder2.EndFunction();
        }

        void IRuleSetBuilder.EndFunctionTask()
        {
            _encoder1.EndFunctionTask();
            _encoder2.EndFunctionTask();
        }

        void IRuleSetBuilder.EndInClause()
        {
            _encoder1.EndInClause();
            _encoder2.EndInClause();
        }

        void IRuleSetBuilder.EndInitialActions()
        {
            _encoder1.EndInitialActions();
            _encoder2.EndInitialActions();
        }

        void IRuleSetBuilder.EndNotCondition()
        {
            _encoder1.EndNotCondition();
            _encoder2.EndNotCondition();
        }

        /// <summary>
        /// The two builders close the same rule here only if every call for that rule, starting
        /// with StartRule, went through this wrapper.
        /// </summary>
        void IRuleSetBuilder.EndRule()
        {
            _encoder1.EndRule();
            _encoder2.EndRule();
        }

        void IRuleSetBuilder.EndRuleList()
        {
            _encoder1.EndRuleList();
            _encoder2.EndRuleList();
        }

        void IRuleSetBuilder.EndRuleTask()
        {
            _encoder1.EndRuleTask();
            _encoder2.EndRuleTask();
        }

        void IRuleSetBuilder.EndSelect()
        {
            _encoder1.EndSelect();
            _encoder2.EndSelect();
        }

        void IRuleSetBuilder.EndSimpleCondition()
        {
            _encoder1.EndSimpleCondition();
            _encoder2.EndSimpleCondition();
        }

        void IRuleSetBuilder.EndStaticSelect()
        {
            _encoder1.EndStaticSelect();
            _encoder2.EndStaticSelect();
        }

        void IRuleSetBuilder.EndThen()
        {
            _encoder1.EndThen();
            _encoder2.EndThen();
        }

        void IRuleSetBuilder.EqualTest()
        {
            _encoder1.EqualTest();
            _encoder2.EqualTest();
        }

        void IRuleSetBuilder.False()
        {
            _encoder1.False();
            _encoder2.False();
        }

        void IRuleSetBuilder.Field(String name)
        {
            _encoder1.Field(name);
            _encoder2.Field(name);
        }

        /// <summary>
        /// The firing mode is an enum value, so each call gets its own copy, and neither builder
        /// can change what the other receives.
        /// </summary>
        void IRuleSetBuilder.Firing(RuleTaskFiring v)
        {
            _encoder1.Firing(v);
            _encoder2.Firing(v);
        }

        /// <summary>
        /// n is passed unchanged, and zero or negative limits are not filtered here, so their
        /// meaning is left to each receiver.
        /// </summary>
        void IRuleSetBuilder.FiringLimit(Int32 n)
        {
            _encoder1.FiringLimit(n);
            _encoder2.FiringLimit(n);
        }

        /// <summary>
        /// target is forwarded as given, and no check is made here that a matching label exists.
        /// </summary>
        void IRuleSetBuilder.GotoStatement(String target)
        {
            _encoder1.GotoStatement(target);
            _encoder2.GotoStatement(target);
        }

        void IRuleSetBuilder.GreaterOrEqualTest()
        {
            _encoder1.GreaterOrEqualTest();
            _encoder2.GreaterOrEqualTest();
        }

        void IRuleSetBuilder.GreaterThanTest()
        {
            _encoder1.GreaterThanTest();
            _encoder2.GreaterThanTest();
        }

        void IRuleSetBuilder.InOutParameter(String name, String type)
        {
            _encoder1.InOutParameter(name, type);
            _encoder2.InOutParameter(name, type);
        }

        void IRuleSetBuilder.InParameter(String name, String type)
        {
            _encoder1.InParameter(name, type);
            _encoder2.InParameter(name, type);
        }

        void IRuleSetBuilder.LessOrEqualTest()
        {
            _encoder1.LessOrEqualTest();
            _encoder2.LessOrEqualTest();
        }

        void IRuleSetBuilder.LessThanTest()
        {
            _encoder1.LessThanTest();
            _encoder2.LessThanTest();
        }

        /// <summary>
        /// The name and the argument count travel together, so MethodCall("Add", 2) gives both
        /// builders "Add" with 2.
        /// </summary>
        void IRuleSetBuilder.MethodCall(String name, int arguments)
        {
            _encoder1.MethodCall(name, arguments);
            _encoder2.MethodCall(name, arguments);
        }

        void IRuleSetBuilder.Multiply()
        {
            _encoder1.Multiply();
            _encoder2.Multiply();
        }

        /// <summary>
        /// The parameter order puts the count first and the type second, and both forwarded calls
        /// use that same order.
        /// </summary>
        void IRuleSetBuilder.New(int arguments, String type)
        {
            _encoder1.New(arguments, type);
            _encoder2.New(arguments, type);
        }

        void IRuleSetBuilder.Not()
        {
            _encoder1.Not();
            _encoder2.Not();
        }

        void IRuleSetBuilder.NotEqualTest()
        {
            _encoder1.NotEqualTest();
            _encoder2.NotEqualTest();
        }

        void IRuleSetBuilder.NotTest()
        {
            _encoder1.NotTest();
            _encoder2.NotTest();
        }

        void IRuleSetBuilder.Null()
        {
            _encoder1.Null();
            _encoder2.Null();
        }

        /// <summary>
        /// As with AndTest, the count passes through unchanged, so OrTest(2) arrives as OrTest(2)
        /// at each builder.
        /// </summary>
        void IRuleSetBuilder.OrTest(int arguments)
        {
            _encoder1.OrTest(arguments);
            _encoder2.OrTest(arguments);
        }

        void IRuleSetBuilder.Ordering(RuleTaskOrdering ordering)
        {
            _encoder1.Ordering(ordering);
            _encoder2.Ordering(ordering);
        }

        void IRuleSetBuilder.OutParameter(String name, String type)
        {
            _encoder1.OutParameter(name, type);
            _encoder2.OutParameter(name, type);
        }

        void IRuleSetBuilder.Parameter(String name)
        {
            _encoder1.Parameter(name);
            _encoder2.Parameter(name);
        }

        void IRuleSetBuilder.Priority()
        {
            _encoder1.Priority();
            _encoder2.Priority();
        }

        /// <summary>
        /// C# chooses among the three Property overloads by the static types of the arguments used
        /// here, so this one-argument form reaches the one-argument overload on each builder.
        /// </summary>
        void IRuleSetBuilder.Property(String name)
        {
            _encoder1.Property(name);
            _encoder2.Property(name);
        }

        /// <summary>
        /// The bool argument selects the bool overload on each builder, not the string one.
        /// </summary>
        void IRuleSetBuilder.Property(String name, bool value)
        {
            _encoder1.Property(name, value);
            _encoder2.Property(name, value);
        }

        /// <summary>
        /// A caller passing null as value lands in this String overload, since null cannot convert
        /// to bool, and that null is forwarded to both builders.
        /// </summary>
        void IRuleSetBuilder.Property(String name, String value)
        {
            _encoder1.Property(name, value);
            _encoder2.Property(name, value);
        }

        void IRuleSetBuilder.Retract()
        {
            _encoder1.Retract();
            _encoder2.Retract();
        }

        void IRuleSetBuilder.Return()
        {
            _encoder1.Return();
            _encoder2.Return();
        }

        /// <summary>
        /// variable goes to both builders as the same string, and this class keeps no record of it
        /// for the matching EndCollectCondition.
        /// </summary>
        void IRuleSetBuilder.StartCollectCondition(String variable)
        {
            _encoder1.StartCollectCondition(variable);
            _encoder2.StartCollectCondition(variable);
        }

        void IRuleSetBuilder.StartCollectElement(String type)
        {
            _encoder1.StartCollectElement(type);
            _encoder2.StartCollectElement(type);
        }

        /// <summary>
        /// The target is passed only with this Start call, because the matching End call takes no
        /// argument, so each builder must keep the target itself.
        /// </summary>
        void IRuleSetBuilder.StartConditionalGotoStatement(String target)
        {
            _encoder1.StartConditionalGotoStatement(target);
            _encoder2.StartConditionalGotoStatement(target);
        }

        void IRuleSetBuilder.StartDomain()
        {
            _encoder1.StartDomain();
            _encoder2.StartDomain();
        }

        void IRuleSetBuilder.StartElse()
        {
            _encoder1.StartElse();
            _encoder2.StartElse();
        }

        void IRuleSetBuilder.StartEvaluate()
        {
            _encoder1.StartEvaluate();
            _encoder2.StartEvaluate();
        }

        /// <summary>
        /// type is a string, not a System.Type, so no type lookup or validation happens here.
        /// </summary>
        void IRuleSetBuilder.StartExistsCondition(String type)
        {
            _encoder1.StartExistsCondition(type);
            _encoder2.StartExistsCondition(type);
        }

        void IRuleSetBuilder.StartFinalActions()
        {
            _encoder1.StartFinalActions();
            _encoder2.StartFinalActions();
        }

        void IRuleSetBuilder.StartFlow()
        {
            _encoder1.StartFlow();
            _encoder2.StartFlow();
        }

        void IRuleSetBuilder.StartFlowTask(String name)
        {
            _encoder1.StartFlowTask(name);
            _encoder2.StartFlowTask(name);
        }

        /// <summary>
        /// name and type keep their order in both forwarded calls, so arguments swapped at the call
        /// site reach both builders swapped.
        /// </summary>
        void IRuleSetBuilder.StartForeach(String name, String type)
        {
            _encoder1.StartForeach(name, type);
            _encoder2.StartForeach(name, type);
        }

        void IRuleSetBuilder.StartFromClause()
        {
            _encoder1.StartFromClause();
            _encoder2.StartFromClause();
        }

        void IRuleSetBuilder.StartFunction()
        {
            _encoder1.StartFunction();
            _encoder2.StartFunction();
        }

        void IRuleSetBuilder.StartFunctionTask(String name)
        {
            _encoder1.StartFunctionTask(name);
            _encoder2.StartFunctionTask(name);
        }

        void IRuleSetBuilder.StartInClause()
        {
            _encoder1.StartInClause();
            _encoder2.StartInClause();
        }

        void IRuleSetBuilder.StartInitialActions()
        {
            _encoder1.StartInitialActions();
            _encoder2.StartInitialActions();
        }

        void IRuleSetBuilder.StartNotCondition(String type)
        {
            _encoder1.StartNotCondition(type);
            _encoder2.StartNotCondition(type);
        }

        /// <summary>
        /// StartRule returns nothing, so neither this wrapper nor its caller can see anything
        /// either builder produces for the new rule.
        /// </summary>
        void IRuleSetBuilder.StartRule(String name)
        {
            _encoder1.StartRule(name);
            _encoder2.StartRule(name);
        }

        void IRuleSetBuilder.StartRuleList()
        {
            _encoder1.StartRuleList();
            _encoder2.StartRuleList();
        }

        void IRuleSetBuilder.StartRuleTask(String name)
        {
            _encoder1.StartRuleTask(name);
            _encoder2.StartRuleTask(name);
        }

        void IRuleSetBuilder.StartSelect()
        {
            _encoder1.StartSelect();
            _encoder2.StartSelect();
        }

        /// <summary>
        /// Both strings go through unchanged, and empty strings and null are not told apart here.
        /// </summary>
        void IRuleSetBuilder.StartSimpleCondition(String variable, String type)
        {
            _encoder1.StartSimpleCondition(variable, type);
            _encoder2.StartSimpleCondition(variable, type);
        }

        void IRuleSetBuilder.StartStaticSelect()
        {
            _encoder1.StartStaticSelect();
            _encoder2.StartStaticSelect();
        }

        void IRuleSetBuilder.StartThen()
        {
            _encoder1.StartThen();
            _encoder2.StartThen();
        }

        void IRuleSetBuilder.StaticField(String name, String type)
        {
            _encoder1.StaticField(name, type);
            _encoder2.StaticField(name, type);
        }

        /// <summary>
        /// All three arguments are forwarded in the same order, so StaticMethodCall("Max", 2,
        /// "System.Math") gives both builders exactly that triple.
        /// </summary>
        void IRuleSetBuilder.StaticMethodCall(String name, int arguments, String type)
        {
            _encoder1.StaticMethodCall(name, arguments, type);
            _encoder2.StaticMethodCall(name, arguments, type);
        }

        void IRuleSetBuilder.StaticProperty(String name, String type)
        {
            _encoder1.StaticProperty(name, type);
            _encoder2.StaticProperty(name, type);
        }

        void IRuleSetBuilder.Subtract()
        {
            _encoder1.Subtract();
            _encoder2.Subtract();
        }

        /// <summary>
        /// label and task are passed as separate strings, and the wrapper neither links them nor
        /// checks that the task was declared.
        /// </summary>
        void IRuleSetBuilder.TaskStatement(String label, String task)
        {
            _encoder1.TaskStatement(label, task);
            _encoder2.TaskStatement(label, task);
        }

        void IRuleSetBuilder.True()
        {
            _encoder1.True();
            _encoder2.True();
        }

        void IRuleSetBuilder.UnaryTest()
        {
            _encoder1.UnaryTest();
            _encoder2.UnaryTest();
        }

        void IRuleSetBuilder.Update()
        {
            _encoder1.Update();
            _encoder2.Update();
        }

        /// <summary>
        /// name goes to both builders as the same reference, and any lookup of it against earlier
        /// calls is left to each builder.
        /// </summary>
        void IRuleSetBuilder.Variable(String name)
        {
            _encoder1.Variable(name);
            _encoder2.Variable(name);
        }
    }
}
