/*
 * Describes a rule set to a builder as a series of calls rather than as an object tree, and hides
 * the interface from editor completion. Structure arrives as paired Start and End calls for flows,
 * rule, flow and function tasks, rules, conditions, then and else blocks, and foreach, so nesting
 * is carried by call order and an implementation has to track it itself. Test and expression
 * methods such as EqualTest or Add take no operands, and AndTest, OrTest, MethodCall,
 * StaticMethodCall, New and Array take only a count, so their operands come from calls made
 * earlier in the sequence.
 */
namespace ILOG.Rules {
    using System;
    using System.ComponentModel;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IRuleSetBuilder {
        void InParameter(string name, string type);

        void OutParameter(string name, string type);

        void InOutParameter(string name, string type);

        void Property(string name, string value);

        void Property(string name, bool value);

        void DeclareFlowTask(string name);

        void StartFlowTask(string name);

        void EndFlowTask();

        void StartFlow();

        void EndFlow();

        void StartConditionalGotoStatement(string target);

        void EndConditionalGotoStatement();

        void GotoStatement(string target);

        void TaskStatement(string label, string task);

        void EmptyStatement(string label);

        void DeclareRuleTask(string name);

        void StartRuleTask(string name);

        void EndRuleTask();

        /// <summary>
        /// Takes one of Default, Explicit or Priority from RuleTaskOrdering; Default is the zero
        /// value of that enum.
        /// </summary>
        void Ordering(RuleTaskOrdering ordering);

        void Algorithm(RuleTaskAlgorithm algorithm);

        void StartSelect();

        void EndSelect();

        void StartStaticSelect();

        void EndStaticSelect();

        void StartDomain();

        void EndDomain();

        void StartRuleList();

        void EndRuleList();

        void AddRule(string name);

        void DeclareFunctionTask(string name);

        void StartFunctionTask(string name);

        void EndFunctionTask();

        void StartFunction();

        void EndFunction();

        void Return();

        void StartInitialActions();

        void EndInitialActions();

        void StartFinalActions();

        void EndFinalActions();

        void Firing(RuleTaskFiring v);

        /// <summary>
        /// The limit is a plain int, and the interface sets no range on it.
        /// </summary>
        void FiringLimit(int n);

        void StartRule(string name);

        void EndRule();

        void StartSimpleCondition(string variable, string type);

        void EndSimpleCondition();

        void StartNotCondition(string type);

        void EndNotCondition();

        void StartExistsCondition(string type);

        void EndExistsCondition();

        void StartCollectCondition(string variable);

        void EndCollectCondition();

        void StartCollectElement(string type);

        void EndCollectElement();

        void StartInClause();

        void EndInClause();

        void StartFromClause();

        void EndFromClause();

        void StartEvaluate();

        void EndEvaluate();

        void UnaryTest();

        void EqualTest();

        void NotEqualTest();

        void GreaterThanTest();

        void LessThanTest();

        void GreaterOrEqualTest();

        void LessOrEqualTest();

        /// <summary>
        /// arguments is the number of operands joined, e.g. AndTest(3) combines three tests emitted
        /// by earlier calls.
        /// </summary>
        void AndTest(int arguments);

        void OrTest(int arguments);

        void NotTest();

        void Binding(string name);

        void Priority();

        void Null();

        void True();

        void False();

        /// <summary>
        /// The value arrives as object, and its type is named separately as a string.
        /// </summary>
        void Constant(string type, object v);

        void Array(string componentType, int elements);

        void Parameter(string name);

        void Variable(string name);

        void Cast(string type);

        void Add();

        void Subtract();

        void Multiply();

        void Divide();

        void Not();

        /// <summary>
        /// arguments counts only the call's arguments; no target or argument values are passed
        /// here.
        /// </summary>
        void MethodCall(string name, int arguments);

        void StaticMethodCall(string name, int arguments, string type);

        void New(int arguments, string type);

        void Property(string name);

        void StaticProperty(string name, string type);

        void Field(string name);

        void StaticField(string name, string type);

        void StartThen();

        void EndThen();

        void StartElse();

        void EndElse();

        void Bind(string name);

        void Assign();

        void Update();

        void Assert();

        void Retract();

        void StartForeach(string name, string type);

        void EndForeach();
    }
}
