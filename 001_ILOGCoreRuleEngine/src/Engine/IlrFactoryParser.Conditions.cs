/*
 * Turns factory-level conditions and tests into the runtime objects of the rule being built in the
 * rule field. Problems are reported through AddError, and the method returns null or stops instead
 * of throwing. Time conditions, collect conditions, priorities and object bindings register named
 * variables on variableStack and in rule.lhsBindings, and they refuse a name that is already
 * bound. The ExploreTest overloads build runtime tests, which the DispatchTest overloads then
 * route: AND tests are flattened recursively, and each leaf test is attached to the class
 * condition it refers to. A leaf becomes a discrimination test when it involves at most one
 * condition, a join test on the last ordered condition when it involves more, and a collect test
 * when that condition is a collect condition.
 */
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Util;
using ILOG.CoreRuleEngine.Util.Prefs;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Reflect;
using ILOG.J2CsMapping.Util;
using ILOG.J2CsMapping.Util.Logging;
using System;
using System.Collections;
using System.ComponentModel;
using ILOG.Rules;

namespace ILOG.CoreRuleEngine.Engine
{
    /// <summary>
    /// It contains special code that parse
    /// a factory. The main purpose of this object is to
    /// build a proper tree of C# objects that represents
    /// a rule.
    /// </summary>
    public partial class IlrFactoryParser : IlrFactoryExplorer
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Object ExploreCondition(IlrTimeCondition factory)
        {
            // A time condition that is not logical fires on erase. Such a condition must carry at
            // least one class condition, which is checked further down.
            bool onErase = !factory.IsLogical();
            IlrVariable objectBinding = factory.GetObjectBinding();
            // The condition is typed by the watch-event class from the reflect model, mapped into
            // this parser's class space.
            IlrReflectClass watchReflectClass = Map(reflect.FindClassByName(IlrMeta.ILR_WATCH_EVENT));
            // conditionCount is post-incremented, so each condition gets the next sequential
            // number within the rule.
            IlrRtTimeCondition condition = new IlrRtTimeCondition(rule, watchReflectClass, onErase, conditionCount++);
            // The "rule priority" mark is set only when it is absent, so a second time condition
            // in the same rule does not push another one.
            if (!variableStack.ContainsMark("rule priority"))
            {
                variableStack.SetMark("rule priority");
            }
            if (objectBinding != null)
            {
                // The timeout mark is named after the bound variable, for example "timeout t" for
                // a binding named t.
                variableStack.SetMark("timeout " + objectBinding.GetShortName());
            }
            // This copies the bindings that are already on the left-hand side into the time
            // condition. The count is read once before the loop, so the binding this method adds
            // near the end is not included.
            ArrayList lhsBindings = rule.lhsBindings;
            int bindingCount = lhsBindings.Count;
            for (int i = 0; i < bindingCount; i++)
            {
                condition.bindings.Add(lhsBindings[i]);
            }
            if (factory.IsTimeSet())
            {
                IlrReflectClass timeReflectClass = Map(factory.GetTime().GetReflectType());
                // The time expression must be usable as a long value. Any other type is rejected
                // with messages.Time.21.
                if (!reflect.LongType().IsApplicable(timeReflectClass))
                {
                    System.String s = IlrMessages.GetMessage("messages.Time.21");
                    AddError(s);
                    return null;
                }
                IlrRtValue time = MakeValue(factory.GetTime());
                if (time == null)
                {
                    return null;
                }
                // The absolute or relative flag from the factory is kept together with the
                // compiled time value.
                condition.SetTime(factory.IsTimeAbsolute(), time);
            }
            else if (factory.GetConditionCount() == 0)
            {
                System.String s = IlrMessages.GetMessage("messages.Time.10");
                AddError(s);
                return null;
            }
            // This check also applies when a time is set. For example, a non-logical condition
            // with a time but no inner conditions passes the earlier checks and fails here with
            // messages.Time.12.
            if (onErase && factory.GetConditionCount() == 0)
            {
                System.String s = IlrMessages.GetMessage("messages.Time.12");
                AddError(s);
                return null;
            }
            IIterator it = factory.EnumerateConditions();
            while (it.HasNext())
            {
                // Every enumerated element is cast to IlrClassCondition. Results that are null are
                // skipped, so the time condition keeps only the inner conditions that were built.
                IlrRtCondition cond = MakeCondition((IlrClassCondition)it.Next());
                if (cond != null)
                {
                    condition.conditions.Add(cond);
                }
            }
            if (objectBinding != null)
            {
                System.String name = objectBinding.GetShortName();
                condition.name = name;
                IlrVariableBinding binding;
                // Ruleset variables are looked up among the ruleset bindings, and other variables
                // among the local ones. A hit on either means the name is a duplicate.
                if (!objectBinding.IsRulesetVariable())
                {
                    binding = GetLocalBinding(name);
                }
                else
                {
                    binding = FindRulesetBinding(objectBinding);
                }
                if (binding != null)
                {
                    System.String s = IlrMessages.Format("messages.Variable.1", new System.Object[] { name });
                    // A duplicate name is reported, but the condition is still returned, without
                    // the binding.
                    AddError(s);
                }
                else
                {
                    // The new variable is bound to the condition's current object. It is
                    // registered as a delayed object, unlike the AddObject calls elsewhere in this
                    // class.
                    IlrRtValue value = condition.currentObject;
                    binding = new IlrVariableBinding(name, value);
                    variableStack.AddDelayedObject(name, binding);
                    rule.lhsBindings.Add(binding);
                }
            }
            return condition;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrRtValue ExploreCollector(IlrCollectCondition factory)
        {
            // The scope class must pass CheckPublic, and the collector expression must be
            // assignable to the engine's collection class; otherwise messages.Typing.52 is
            // reported and null is returned.
            IlrReflectClass reflectClass = Map(factory.GetReflectClassScope());
            CheckPublic(reflectClass);
            IlrValue collector = factory.GetCollector();
            IlrReflectClass ilrCollection = Map(reflect.IlrCollectionClass());
            if (!ilrCollection.IsAssignableFrom(Map(collector.GetReflectType())))
            {
                System.String s = IlrMessages.GetMessage("messages.Typing.52");
                AddError(s);
                return null;
            }
            return MakeValue(collector);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ExploreCollectBindings(IlrCollectCondition factory, IlrCollectClassCondition cond)
        {
            // Bindings are processed in order, and the method stops at the first bad one. Bindings
            // that were registered before the failure stay on the stack and in lhsBindings.
            IIterator it = factory.EnumerateBindings();
            while (it.HasNext())
            {
                IlrVariable variable = (IlrVariable)it.Next();
                System.String name = variable.GetShortName();
                // The value is built before the duplicate check, so an unbuildable value is
                // reported with messages.Variable.2 even when the name is also a duplicate.
                IlrRtValue value = MakeValue(variable.GetValue());
                if (value == null)
                {
                    System.String s = IlrMessages.Format("messages.Variable.2", new System.Object[] { name });
                    AddError(s);
                    return;
                }
                IlrVariableBinding binding;
                if (!variable.IsRulesetVariable())
                {
                    binding = GetLocalBinding(name);
                }
                else
                {
                    binding = FindRulesetBinding(variable);
                }
                if (binding != null)
                {
                    System.String s = IlrMessages.Format("messages.Variable.1", new System.Object[] { name });
                    AddError(s);
                    return;
                }
                // A valid binding goes to three places: the variable stack, the collect
                // condition's own bindings, and the rule's left-hand-side bindings.
                binding = new IlrVariableBinding(name, value);
                variableStack.AddObject(binding.name, binding);
                cond.AddCollectBinding(binding, true);
                rule.lhsBindings.Add(binding);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ExploreCollectTests(IlrClassCondition factory, IlrCollectClassCondition cond)
        {
            // Each factory test is compiled and added as a collect test with the flag set to true,
            // in source order.
            IlrTest[] tests = factory.GetTests();
            for (int count = tests.Length, i = 0; i < count; i++)
            {
                IlrRtTest test = MakeTest(tests[i]);
                cond.AddCollectTest(test, true);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ExplorePriority(IlrValue factory)
        {
            // A null priority expression means the rule keeps whatever priority it already has.
            if (factory == null)
            {
                return;
            }
            // The priority expression is compiled between BeginMark and EndMark for "rule
            // priority", so whatever it pushes on the variable stack is scoped to that mark.
            IlrObjectStack.Mark mark = variableStack.BeginMark("rule priority");
            IlrRtValue priority = MakeValue(factory);
            variableStack.EndMark(mark);
            // A priority that failed to build or is not numeric is reported with
            // messages.Typing.30, and rule.priority is left unchanged.
            if (priority == null || !priority.type.IsNumber())
            {
                System.String s = IlrMessages.GetMessage("messages.Typing.30");
                AddError(s);
                return;
            }
            rule.priority = priority;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ExploreObjectBinding(IlrRtClassCondition cond, IlrVariable variable)
        {
            //
            // Explore object binding ixbelix
            //
            // cond : the condition which is associated with the binding
            // variable : the factory object that contains the object binding name
            //
            if (variable == null)
            {
                // rule with no object name
                return;
            }
            // A name that is not yet bound locally becomes a new binding to objectValue, the
            // object of the condition being explored. A name that is already bound is turned into
            // an equality test between the old binding and this object.
            System.String name = variable.GetShortName();
            IlrVariableBinding binding = GetLocalBinding(name);
            if (binding == null)
            {
                // no duplicated name
                // add binding
                binding = new IlrVariableBinding(name, objectValue);
                variableStack.AddObject(name, binding);
                // A simple class condition records the binding in its bindings list and a collect
                // class condition records it as a collect binding. Any other condition type
                // records nothing here, but every new binding is still added to lhsBindings.
                if (cond is IlrSimpleClassCondition)
                {
                    cond.bindings.Add(binding);
                }
                else if (cond is IlrCollectClassCondition)
                {
                    ((IlrCollectClassCondition)cond).AddCollectBinding(binding, true);
                }
                rule.lhsBindings.Add(binding);
            }
            else
            {
                // already defined -> add a test
                if (!binding.type.IsAssignableFrom(objectValue.type))
                {
                    // The earlier binding's type must accept this object's type, otherwise
                    // messages.Variable.3 is reported and no test is added.
                    System.String s = IlrMessages.Format("messages.Variable.3", new System.Object[] { name });
                    AddError(s);
                    return;
                }
                // add a null test
                IlrValue ilrNull = reflect.factory.NULL;
                // The tester is taken from a NULL == NULL expression, which yields an equality
                // tester that can be reused to compare the two objects.
                IlrBinaryTester nullTester = ilrNull.TestEqual(ilrNull).GetTester();
                IlrRtTest test = new IlrRtBinaryTest(binding, objectValue, nullTester);
                cond.tests.Add(test);
                // The test is both recorded on the condition and dispatched, just as ExploreTests
                // does with explicit tests.
                DispatchTest(cond, test);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ExploreBindings(IlrRtTestCondition cond, IlrTestCondition factory)
        {
            // Iteration stops at the first binding that ExploreBinding rejects. Bindings that were
            // accepted before it remain registered.
            IIterator its = factory.EnumerateBindings();
            while (its.HasNext())
            {
                IlrVariable variable = (IlrVariable)its.Next();
                IlrVariableBinding binding = ExploreBinding(variable);
                if (binding == null)
                {
                    return;
                }
                cond.bindings.Add(binding);
                // Only simple class conditions and evaluate conditions publish their bindings to
                // the rule's left-hand side. Other condition types keep them in cond.bindings
                // only.
                if ((cond is IlrSimpleClassCondition) || (cond is IlrRtEvaluateCondition))
                {
                    rule.lhsBindings.Add(binding);
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrVariableBinding ExploreBinding(IlrVariable variable)
        {
            System.String name = variable.GetShortName();
            // The value is built first, then the name is checked against the local bindings only.
            // Ruleset variables are not consulted here, unlike in the time and collect paths.
            IlrRtValue value = MakeValue(variable.GetValue());
            if (value == null)
            {
                System.String s = IlrMessages.Format("messages.Variable.2", new System.Object[] { name });
                AddError(s);
                return null;
            }
            IlrVariableBinding binding = GetLocalBinding(name);
            if (binding != null)
            {
                System.String s = IlrMessages.Format("messages.Variable.1", new System.Object[] { name });
                AddError(s);
                return null;
            }
            binding = new IlrVariableBinding(name, value);
            // The binding is pushed on the variable stack before it is returned, so later
            // expressions in the rule can refer to it.
            variableStack.AddObject(binding.name, binding);
            return binding;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void DispatchAndTest(IlrRtClassCondition cond, IlrAndTest andTest)
        {
            // Nested AND tests are flattened by recursion, so only leaf tests reach DispatchTest.
            // For example, AND(a, AND(b, c)) dispatches a, b and c separately.
            IlrRtTest[] tests = andTest.tests;
            for (int count = tests.Length, i = 0; i < count; i++)
            {
                IlrRtTest test = tests[i];
                if (test is IlrAndTest)
                {
                    IlrAndTest test1 = (IlrAndTest)test;
                    DispatchAndTest(cond, test1);
                }
                else
                {
                    DispatchTest(cond, test);
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void DispatchTest(IlrRtClassCondition cond, IlrRtTest test)
        {
            if (test is IlrAndTest)
            {
                IlrAndTest andTest = (IlrAndTest)test;
                DispatchAndTest(cond, andTest);
                return;
            }
            // The conditions a test refers to come back in rule order. Every one of them must be a
            // class condition, otherwise messages.Time.11 is reported and the test is not attached
            // anywhere.
            IlrRtCondition[] conds = test.GetOrderedConditions();
            int count = conds.Length;
            for (int i = 0; i < count; i++)
            {
                if (!(conds[i] is IlrRtClassCondition))
                {
                    System.String s = IlrMessages.GetMessage("messages.Time.11");
                    AddError(s);
                    return;
                }
            }
            // A test that refers to no condition is attached to the condition it was written on,
            // as a discrimination test.
            if (count == 0)
            {
                cond.NewDiscTest(test);
                return;
            }
            // A test on a single condition is a discrimination test on that condition. A collect
            // condition instead takes it as a collect test, unless it is the very condition being
            // explored, which is recognised by its index.
            if (count == 1)
            {
                IlrRtClassCondition c = (IlrRtClassCondition)conds[0];
                if (c is IlrCollectClassCondition)
                {
                    if (cond.index == c.index)
                    {
                        cond.NewDiscTest(test);
                    }
                    else
                    {
                        ((IlrCollectClassCondition)c).AddCollectTest(test, true);
                    }
                }
                else
                {
                    c.NewDiscTest(test);
                }
                return;
            }
            // A test that spans several conditions goes to the last one in order as a join test.
            // For example, a test on the conditions at indexes 0 and 2 is joined at index 2. A
            // collect condition again takes it as a collect test, unless it is the one being
            // explored.
            IlrRtClassCondition d = (IlrRtClassCondition)conds[count - 1];
            if (d is IlrCollectClassCondition)
            {
                if (cond.index == d.index)
                {
                    cond.NewJoinTest(test);
                }
                else
                {
                    ((IlrCollectClassCondition)d).AddCollectTest(test, true);
                }
            }
            else
            {
                d.NewJoinTest(test);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void DispatchAndTest(IlrRtEvaluateCondition cond, IlrAndTest andTest)
        {
            // This is the same recursive flattening of AND tests as the class-condition overload,
            // but it feeds the evaluate-condition DispatchTest.
            IlrRtTest[] tests = andTest.tests;
            for (int count = tests.Length, i = 0; i < count; i++)
            {
                IlrRtTest test = tests[i];
                if (test is IlrAndTest)
                {
                    IlrAndTest test1 = (IlrAndTest)test;
                    DispatchAndTest(cond, test1);
                }
                else
                {
                    DispatchTest(cond, test);
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void DispatchTest(IlrRtEvaluateCondition cond, IlrRtTest test)
        {
            //
            // Dispatch a test to the last class condition
            // found in its arguments or in the rule's lhs
            // if no class condition.
            //
            if (test is IlrAndTest)
            {
                IlrAndTest andTest = (IlrAndTest)test;
                DispatchAndTest(cond, andTest);
                return;
            }
            // The rule is taken from the condition itself. This local variable hides the parser's
            // rule field within this method.
            ILOG.Rules.RuleBase rule = cond.rule;
            IlrRtCondition[] conds = test.GetOrderedConditions();
            int count = conds.Length;
            for (int k = 0; k < count; k++)
            {
                if (!(conds[k] is IlrRtClassCondition))
                {
                    System.String s = IlrMessages.GetMessage("messages.Time.11");
                    AddError(s);
                    return;
                }
            }
            // A test that refers to no condition is attached to the first simple class condition
            // in the rule. If there is none, messages.Rule.14 is reported.
            if (count == 0)
            {
                ArrayList all = rule.conditions;
                bool found = false;
                int condCount = all.Count;
                for (int i = 0; i < condCount; i++)
                {
                    IlrRtCondition c = (IlrRtCondition)all[i];
                    if (c is IlrSimpleClassCondition)
                    {
                        ((IlrSimpleClassCondition)c).NewDiscTest(test);
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    System.String s = IlrMessages.GetMessage("messages.Rule.14");
                    AddError(s);
                    return;
                }
            }
            else if (count == 1)
            {
                // An evaluate condition is never a class condition, so no index comparison is
                // needed. Collect conditions take the test with the flag set to false, unlike the
                // class-condition path.
                IlrRtClassCondition c = (IlrRtClassCondition)conds[0];
                if (c is IlrCollectClassCondition)
                {
                    ((IlrCollectClassCondition)c).AddCollectTest(test, false);
                }
                else
                {
                    c.NewDiscTest(test);
                }
            }
            else
            {
                // A test on several conditions is placed on the last one in order, either as a
                // join test or, for a collect condition, as a collect test with the flag set to
                // false.
                IlrRtClassCondition c = (IlrRtClassCondition)conds[count - 1];
                if (c is IlrCollectClassCondition)
                {
                    ((IlrCollectClassCondition)c).AddCollectTest(test, false);
                }
                else
                {
                    c.NewJoinTest(test);
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ExploreTests(IlrRtClassCondition cond, IlrClassCondition factory)
        {
            IlrTest[] tests = factory.GetTests();
            for (int count = tests.Length, i = 0; i < count; i++)
            {
                // Tests that fail to build return null and are skipped. Each valid test is
                // recorded on the condition first and then dispatched.
                IlrRtTest test = MakeTest(tests[i]);
                if (test != null)
                {
                    cond.tests.Add(test);
                    DispatchTest(cond, test);
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ExploreTests(IlrRtEvaluateCondition cond, IlrEvaluateCondition factory)
        {
            //
            // Explore tests ixbelix
            // add them to parent object
            //
            IlrTest[] tests = factory.GetTests();
            for (int count = tests.Length, i = 0; i < count; i++)
            {
                IlrRtTest test = MakeTest(tests[i]);
                if (test != null)
                {
                    cond.tests.Add(test);
                    // While the else branch of an evaluate is being explored, tests go to the
                    // rule's else tests and are not dispatched. They are still recorded on the
                    // condition.
                    if (inEvaluateForElse)
                    {
                        rule.AddElseTest(test);
                    }
                    else
                    {
                        DispatchTest(cond, test);
                    }
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Object ExploreTest(IlrUnaryTest test)
        {
            // A unary test whose argument is itself a test value is replaced by the compiled inner
            // test, so no extra true-test layer is built.
            if (test.GetArgument() is IlrTestValue)
            {
                // flatten simple test if
                // it is a test value
                IlrTestValue v = (IlrTestValue)test.GetArgument();
                return MakeTest(v.GetTest());
            }
            // This handles the kind marked "not" that wraps a test value. The negation is folded
            // into the test itself, and a double negation cancels out: not applied to
            // IlrNotTest(t) compiles t directly.
            if ((test.GetArgument() is IlrUnaryValue) &&
              (((IlrUnaryValue)test.GetArgument()).GetKind() == 12) && // not
              (((IlrUnaryValue)test.GetArgument()).GetArgument() is IlrTestValue))
            {
                // flatten simple test if
                // it is a test value
                IlrTestValue v = (IlrTestValue)((IlrUnaryValue)test.GetArgument()).GetArgument();
                IlrTest t = v.GetTest();
                IlrTest notTest;
                if (t is IlrNotTest)
                {
                    notTest = ((IlrNotTest)t).GetArgument();
                }
                else
                {
                    notTest = new IlrNotTest(t);
                    // Only a newly created IlrNotTest gets the outer test's source zone. An
                    // existing inner test keeps its own zone.
                    notTest.SetSourceZone(test.GetSourceZone());
                }
                return MakeTest(notTest);
            }
            // The extended value is built before the argument. Its result is attached only when
            // the argument compiles and checks.
            IlrRtExtendedValue extendedValue = MakeExtendedValue(test.GetExtendedValue());
            IlrRtValue expr = MakeValue(test.GetArgument());
            if (expr == null)
            {
                return null;
            }
            else
            {
                // The type is compared by reference with the reflect model's boolean type, so the
                // expression must have exactly that type.
                if (!(object.ReferenceEquals(expr.type, reflect.BooleanType())))
                {
                    System.String s = IlrMessages.GetMessage("messages.Typing.10");
                    AddError(s);
                    return null;
                }
                IlrTrueTest rtTest = new IlrTrueTest(expr);
                rtTest.SetExtendedValue(extendedValue);
                rtTest.SetSourceZone(test.GetSourceZone());
                return rtTest;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Object ExploreTest(IlrBinaryTest test)
        {
            IlrRtExtendedValue extendedValue = MakeExtendedValue(test.GetExtendedValue());
            // The second argument is built only when the first one succeeds. A failure in the
            // first argument therefore hides any errors in the second.
            IlrRtValue first = MakeValue(test.GetFirstArgument());
            if (first == null)
            {
                return null;
            }
            IlrRtValue second = MakeValue(test.GetSecondArgument());
            if (second == null)
            {
                return null;
            }
            IlrBinaryTester t = test.GetTester();
            // A binary test without a tester is reported with messages.Expr.21.
            if (t == null)
            {
                System.String s = IlrMessages.GetMessage("messages.Expr.21");
                AddError(s);
                return null;
            }

            IlrRtBinaryTest rtTest;
            if (test is IlrPropertyMatchTest)
            {
                IlrPropertyMatchTest propertyMatchTest = (IlrPropertyMatchTest)test;
                rtTest = new IlrRtPropertyMatchTest(first, second, t);
                IlrHierarchicalPropertyElement hierarchy = propertyMatchTest.GetHierarchy();
                // A property-match test whose hierarchy is not an IlrHierarchicalProperty yields
                // null, and no error is added here.
                if (!(hierarchy is IlrHierarchicalProperty))
                {
                    return null;
                }
                IlrHierarchicalProperty ilrHierarchicalProperty = (IlrHierarchicalProperty)hierarchy;
                ((IlrRtPropertyMatchTest)rtTest).SetHierarchy(ilrHierarchicalProperty);
            }
            else
            {
                rtTest = new IlrRtBinaryTest(first, second, t);
            }
            rtTest.SetExtendedValue(extendedValue);
            rtTest.SetSourceZone(test.GetSourceZone());
            return rtTest;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Object ExploreTest(IlrOccursinTest test)
        {
            IlrRtValue eventVal = null;

            // A missing event is reported with messages.Typing.41. The bounds are still built, so
            // their own errors are reported in the same pass.
            IlrValue occurriedValue = test.GetEvent();
            if (occurriedValue == null)
            {
                AddError(IlrMessages.GetMessage("messages.Typing.41"));
            }
            else
            {
                eventVal = MakeValue(occurriedValue);
            }
            IlrRtValue lowerBound = MakeBoundValue(test.GetLowerBound());
            IlrRtValue upperBound = MakeBoundValue(test.GetUpperBound());
            // All three parts must be present. Any one that is missing makes the whole test null.
            if (eventVal == null || lowerBound == null || upperBound == null)
            {
                return null;
            }
            IlrRtTest rtTest = new IlrRtUnaryTemporalTest(eventVal, lowerBound, upperBound);
            rtTest.SetSourceZone(test.GetSourceZone());
            return rtTest;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Object ExploreTest(IlrBeforeTest test)
        {
            // The before and after tests share one builder and differ only by this flag, which is
            // also used for the test name in error messages.
            return ExploreTest((IlrBinaryTemporalTest)test, true);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Object ExploreTest(IlrAfterTest test)
        {
            return ExploreTest((IlrBinaryTemporalTest)test, false);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private System.Object ExploreTest(IlrBinaryTemporalTest test, bool before)
        {
            IlrRtValue firstEvent = null;
            IlrRtValue secondEvent = null;
            IlrValue firstVal = test.GetFirstEvent();
            IlrValue secondVal = test.GetSecondEvent();
            // A missing event on either side is reported with messages.Typing.42, using the test's
            // name for the before or after direction.
            if (firstVal == null || secondVal == null)
            {
                System.String s = IlrRtBinaryTemporalTest.TestName(before);
                AddError(IlrMessages.Format("messages.Typing.42", new System.Object[] { s }));
            }
            else
            {
                // In the condition part, both events must be event conditions. Outside it, any
                // values are accepted and compiled.
                if (inConditionPart && !(firstVal.IsEventCondition() && secondVal.IsEventCondition()))
                {
                    System.String s = IlrRtBinaryTemporalTest.TestName(before);
                    AddError(IlrMessages.Format("messages.Typing.42", new System.Object[] { s }));
                }
                else
                {
                    firstEvent = MakeValue(firstVal);
                    secondEvent = MakeValue(secondVal);
                }
            }

            // The bounds are built even after an event error, so every problem is reported before
            // null is returned.
            IlrRtValue lowerBound = MakeBoundValue(test.GetLowerBound());
            IlrRtValue upperBound = MakeBoundValue(test.GetUpperBound());
            if (firstEvent == null || secondEvent == null || lowerBound == null || upperBound == null)
            {
                return null;
            }
            IlrRtTest rtTest = new IlrRtBinaryTemporalTest(firstEvent, secondEvent,
              lowerBound, upperBound, before);
            rtTest.SetSourceZone(test.GetSourceZone());
            return rtTest;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Object ExploreTest(IlrInstanceOfTest test)
        {
            IlrRtValue value = MakeValue(test.GetValue());
            if (value == null)
            {
                return null;
            }
            else
            {
                IlrReflectClass reflectType = Map(test.GetReflectClassArgument());
                // The target type must pass CheckPublic and be a possible instance of the value's
                // static type. An impossible check is reported with messages.Expr.12.
                CheckPublic(reflectType);
                if (!reflectType.IsPossibleInstanceOf(value.type))
                {
                    System.String s = IlrMessages.GetMessage("messages.Expr.12");
                    AddError(s);
                    return null;
                }
                IlrRtTest rtTest = new IlrRtInstanceOfTest(value, reflectType);
                rtTest.SetSourceZone(test.GetSourceZone());
                return rtTest;
            }
        }
    }
}
