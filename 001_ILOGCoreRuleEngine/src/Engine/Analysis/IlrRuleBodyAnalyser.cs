/*
 * Builds an IlrModelAnalysis for a rule set by walking every action the rule set can run: the
 * "ilrmain" function, the then and else actions of each rule, the action blocks of each task, and
 * the functions reached from all of these. The class is a visitor: each statement node calls back
 * the matching ExploreStatement or ExploreAssignable overload through ExploreStatement(this), and
 * these overloads either record class-level facts (inserted, retracted, updated) directly in the
 * model or pass values to the shared IlrMemberCollector. The fields ruleset, model and modifyBlock
 * hold per-run state that Analyse sets up and clears, so statements must only be explored from
 * inside Analyse. Order matters: rules and tasks register functions, AnalyseFunctions explores
 * them until no new ones appear, and only then are the collected modifier members folded into the
 * model before it is finalized.
 */
using System;
using System.Collections;
using ILOG.J2CsMapping;
using System.Collections.Generic;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Collections.Generics;
using ILOG.J2CsMapping.Reflect;
using ILOG.J2CsMapping.Text;
using ILOG.J2CsMapping.Util;
using ILOG.Rules;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Factory;
namespace ILOG.CoreRuleEngine.Engine.Analysis
{
    /// <summary>
    /// Visitor over rule actions; its results are read later by IlrRuleConditionAnalyser, which
    /// treats a null class entry as a class no action touched.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrRuleBodyAnalyser : IlrDefaultTestExplorer, IlrActionExplorer, IlrTaskExplorer
    {
        /// <summary>
        /// Rule set being analysed; set at the start of Analyse and cleared to null before it
        /// returns.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal RuleSetBase ruleset;
        /// <summary>
        /// Model being filled during one Analyse run; null outside a run, so GetClassInfo and the
        /// assert, retract and update handlers must only be reached from Analyse.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrModelAnalysis model;
        /// <summary>
        /// Class whose insert, update and retract methods count as working-memory operations in
        /// ProcessInsertUpdateRetract; it is not cleared after a run.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrClass contextClass;
        /// <summary>
        /// True only while the statements of an IlrRhsModify are explored; passed as the second
        /// argument to the collector for method calls, assignments, foreach collections and return
        /// values.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal bool modifyBlock = false;
        /// <summary>
        /// Accumulates members, modifiers and functions across the whole run; Analyse resets it at
        /// the end so the next run starts empty.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrMemberCollector memberCollector;
        /// <summary>
        /// Leaves ruleset and modifyBlock at their defaults; the other per-run fields are filled by
        /// Analyse.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrRuleBodyAnalyser() : base()
        {
            memberCollector = new IlrMemberCollector();
            contextClass = null;
            model = null;
        }
        /// <summary>
        /// Returns a new model each call, so results of earlier calls are not changed by later
        /// ones.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrModelAnalysis Analyse(RuleSetBase ruleset)
        {
            model = new IlrModelAnalysis();
            this.ruleset = ruleset;
            modifyBlock = false;
            // Needed before any statement is explored, because ProcessInsertUpdateRetract compares
            // method owners against it.
            contextClass = ruleset.GetReflect().BaseContextClass();
            // Looks up "ilrmain" taking exactly one object parameter; if there is no such function
            // this step is skipped and analysis goes on with the rules.
            System.Type[] params_ = new System.Type[] {typeof(object)};
            IlrFunction func = ruleset.GetFunction("ilrmain", params_);
            if (func != null)
            {
                for (int i = 0; i < func.GetActionCount(); i++)
                {
                    func.GetActionAt(i).ExploreStatement(this);
                }
            }
            // Only the action parts of rules are explored here; conditions are handled by
            // IlrRuleConditionAnalyser.
            RuleBase[] rules = ruleset.GetAllRules();
            for (int i = 0; i < rules.Length; i++)
            {
                this.Analyse(rules[i]);
            }
            // Task visits only register action blocks with the collector, so this loop must run
            // before AnalyseFunctions, which is what explores them.
            System.Collections.IEnumerator tasks = ruleset.GetAllTasks().GetEnumerator();
            while (tasks.MoveNext())
            {
                ((TaskBase) tasks.Current).ExploreTask(this);
            }
            // Runs after rules and tasks so that every function they reached is already
            // registered.
            AnalyseFunctions();
            // Declared modifiers are processed before plain modifiers; both feed the same
            // ClassInfo entries via GetClassInfo.
            ProcessModifierMembers(memberCollector.GetDeclaredModifiers());
            ProcessModifierMembers(memberCollector.GetModifiers());
            // Finalize runs after all class entries exist, since no entry is added past this
            // point.
            model.Finalize();
            // Clearing the collector keeps members from this rule set out of the next Analyse
            // call.
            memberCollector.Reset();
            // The model is handed to the caller and the field cleared, so this analyser keeps no
            // reference to the returned result.
            IlrModelAnalysis result = model;
            model = null;
            this.ruleset = null;
            return result;
        }
        /// <summary>
        /// Folds collected modified members into their declaring class's entry, creating the entry
        /// if it does not exist yet.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void ProcessModifierMembers(ILOG.J2CsMapping.Collections.ISet members)
        {
            IIterator iter = new IteratorAdapter(((System.Collections.IEnumerable) members).GetEnumerator());
            while (iter.HasNext())
            {
                IlrMember member = (IlrMember) iter.Next();
                IlrClass declCls = member.GetDeclaringClass();
                IlrModelAnalysis.ClassInfo info = GetClassInfo(declCls);
                // A modifying method call marks its whole declaring class as updated, while a
                // field or property is recorded as a single updated member; for example a modified
                // field f of class C adds only f to C's entry.
                if (member is IlrMethod)
                {
                    info.SetUpdated();
                }
                else
                {
                    info.AddUpdatedMember(member);
                }
            }
        }
        /// <summary>
        /// Explores function bodies until no unexplored function remains, because exploring one
        /// function can cause the collector to report further functions.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void AnalyseFunctions()
        {
            // The set of analysed functions keeps each function from being explored twice, which
            // also stops the loop on functions that call each other.
            ILOG.J2CsMapping.Collections.HashedSet analysedFunctions = new HashedSet();
            ArrayList functionsToBeAnalysed = new ArrayList((ICollection) memberCollector.GetFunctions());
            // Example: the list starts as [f]; exploring f leads the collector to report g, so
            // sizeChanged is set and the list is rebuilt as [f, g]; the next round skips f and
            // explores g; the third round finds nothing new and returns.
            while (true)
            {
                bool sizeChanged = false;
                for (int i = 0; i < functionsToBeAnalysed.Count; i++)
                {
                    IlrFunction function = (IlrFunction) functionsToBeAnalysed[i];
                    // The whole list is rescanned each round, so already analysed entries must be
                    // skipped here.
                    if (!analysedFunctions.Contains(function))
                    {
                        for (int a = 0; a < function.GetActionCount(); a++)
                        {
                            function.GetActionAt(a).ExploreStatement(this);
                        }
                        analysedFunctions.Add(function);
                        sizeChanged = true;
                    }
                }
                // The list is refilled from the collector rather than appended to, so it always
                // reflects every function reported so far.
                if (sizeChanged)
                {
                    functionsToBeAnalysed.Clear();
                    functionsToBeAnalysed.AddRange((ICollection) memberCollector.GetFunctions());
                }
                else
                {
                    // Reached only after a full round with no new function, i.e. a fixed point.
                    return;
                }
            }
        }
        /// <summary>
        /// Explores a rule's then actions and, when present, its else actions; a rule with neither
        /// contributes nothing.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void Analyse(RuleBase rule)
        {
            for (int i = 0; i < rule.GetActionCount(); i++)
            {
                rule.GetActionAt(i).ExploreStatement(this);
            }
            IlrElseRule elsePart = rule.GetElsePart();
            if (elsePart != null)
            {
                for (int i = 0; i < elsePart.GetActionCount(); i++)
                {
                    elsePart.GetActionAt(i).ExploreStatement(this);
                }
            }
        }
        /// <summary>
        /// Shared helper for block statements; a null block is treated as empty.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void ExploreStatements(IlrRtStatement[] stmts)
        {
            if (stmts != null)
            {
                for (int l = stmts.Length, i = 0; i < l; i++)
                {
                    stmts[i].ExploreStatement(this);
                }
            }
        }
        /// <summary>
        /// Returns the model's entry for a class, creating and registering one on first use so that
        /// later lookups share the same instance.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrModelAnalysis.ClassInfo GetClassInfo(IlrClass xomClass)
        {
            IlrModelAnalysis.ClassInfo info = model.GetClassInfo(xomClass);
            if (info == null)
            {
                info = new IlrModelAnalysis.ClassInfo(xomClass);
                model.AddClassInfo(info);
            }
            return info;
        }
        /// <summary>
        /// Treats calls to insert, update or retract on the context class as working-memory
        /// operations on the class of the first argument's static type.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void ProcessInsertUpdateRetract(IlrMethodValue value_ren)
        {
            string iname = "insert";
            string uname = "update";
            string rname = "retract";
            IlrMethod method = value_ren.method;
            // Calls with no arguments, or on any other class, are ignored; names are compared
            // exactly and case-sensitively.
            if (method.GetDeclaringClass() == contextClass && value_ren.arguments.Length > 0)
            {
                String opname = method.GetName();
                // The recorded class is the static type of the first argument; for insert(x) with
                // x typed as class C, C's entry gets inserted set to true.
                IlrReflectClass icls = value_ren.arguments[0].type;
                IlrModelAnalysis.ClassInfo info = GetClassInfo(icls);
                if (iname.Equals(opname))
                {
                    info.inserted = true;
                }
                else if (uname.Equals(opname))
                {
                    info.SetUpdated();
                }
                else if (rname.Equals(opname))
                {
                    info.retracted = true;
                }
            }
        }
        /// <summary>
        /// Assignable nodes reached as sub-values are passed to the collector as plain reads, with
        /// the modify flag off.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual System.Object ExploreAssignable(IlrRtArrayElement arg)
        {
            this.memberCollector.Explore((IlrRtValue) arg, false);
            return null;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual System.Object ExploreAssignable(IlrRtComponentPropertyValue arg)
        {
            this.memberCollector.Explore((IlrRtValue) arg, false);
            return null;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual System.Object ExploreAssignable(IlrRtFieldValue arg)
        {
            this.memberCollector.Explore((IlrRtValue) arg, false);
            return null;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual System.Object ExploreAssignable(IlrRtIndexedComponentPropertyValue arg)
        {
            this.memberCollector.Explore((IlrRtValue) arg, false);
            return null;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual System.Object ExploreAssignable(IlrRtStaticFieldValue arg)
        {
            this.memberCollector.Explore((IlrRtValue) arg, false);
            return null;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual System.Object ExploreAssignable(IlrVariableBinding arg)
        {
            this.memberCollector.Explore((IlrRtValue) arg, false);
            return null;
        }
        /// <summary>
        /// A function call is handed to the collector, which is where called functions can be
        /// reported for AnalyseFunctions.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual System.Object ExploreStatement(IlrFunctionValue arg)
        {
            this.memberCollector.Explore((IlrRtValue) arg, false);
            return null;
        }
        /// <summary>
        /// Method calls honour the current modify flag, and are then checked for insert, update and
        /// retract on the context class.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual System.Object ExploreStatement(IlrMethodValue arg)
        {
            this.memberCollector.Explore((IlrRtValue) arg, modifyBlock);
            ProcessInsertUpdateRetract(arg);
            return null;
        }
        /// <summary>
        /// Compound assignment: the target is explored first, and if the collector resolves it to a
        /// member that member is recorded as a modifier.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual System.Object ExploreStatement(IlrOperatorAssign arg)
        {
            IlrMember target = this.memberCollector.Explore((IlrRtValue) arg.assignable, modifyBlock);
            if (target != null)
                this.memberCollector.AddModifier(target);
            // The right-hand side is explored after the target, under the same modify flag.
            this.memberCollector.Explore(arg.value_ren, modifyBlock);
            return null;
        }
        /// <summary>
        /// The object being applied to is explored as a read, then the nested statements are
        /// explored one by one.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual System.Object ExploreStatement(IlrRhsApply arg)
        {
            this.memberCollector.Explore(arg.objectValue, false);
            for (int index = arg.statements.Length, i = 0; i < index; i++)
                arg.statements[i].ExploreStatement(this);
            return null;
        }
        /// <summary>
        /// Marks the asserted object's static class as inserted; the object value itself is not
        /// passed to the collector.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual System.Object ExploreStatement(IlrRhsAssert arg)
        {
            IlrClass cls = arg.objectValue.type;
            IlrModelAnalysis.ClassInfo info = GetClassInfo(cls);
            info.inserted = true;
            return null;
        }
        /// <summary>
        /// Only the bound value is explored, as a read.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual System.Object ExploreStatement(IlrRhsBind arg)
        {
            this.memberCollector.Explore(arg.binding.value_ren, false);
            return null;
        }
        /// <summary>
        /// Break and continue carry no value and add nothing to the model.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual System.Object ExploreStatement(IlrRhsBreak arg)
        {
            return null;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual System.Object ExploreStatement(IlrRhsContinue arg)
        {
            return null;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual System.Object ExploreStatement(IlrRhsExecute arg)
        {
            this.ExploreStatements(arg.statements);
            return null;
        }
        /// <summary>
        /// Initialisation, step and body blocks are explored in that order; any of them may be
        /// null.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual System.Object ExploreStatement(IlrRhsFor arg)
        {
            this.ExploreStatements(arg.initBlock);
            this.ExploreStatements(arg.stepBlock);
            this.ExploreStatements(arg.statements);
            return null;
        }
        /// <summary>
        /// The collection expression is explored under the current modify flag before the loop
        /// body.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual System.Object ExploreStatement(IlrRhsForeach arg)
        {
            this.memberCollector.Explore(arg.collection, modifyBlock);
            this.ExploreStatements(arg.statements);
            return null;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual System.Object ExploreStatement(IlrRhsIf arg)
        {
            this.ExploreStatements(arg.statements);
            this.ExploreStatements(arg.elseBlock);
            return null;
        }
        /// <summary>
        /// Sets the modify flag for the modified object and all statements inside the block, then
        /// clears it when the block is done.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual System.Object ExploreStatement(IlrRhsModify arg)
        {
            modifyBlock = true;
            this.memberCollector.Explore(arg.objectValue, modifyBlock);
            this.ExploreStatements(arg.statements);
            modifyBlock = false;
            return null;
        }
        /// <summary>
        /// Marks the retracted object's static class as retracted; the value itself is not
        /// explored.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual System.Object ExploreStatement(IlrRhsRetract arg)
        {
            IlrClass cls = arg.objectValue.type;
            IlrModelAnalysis.ClassInfo info = GetClassInfo(cls);
            info.retracted = true;
            return null;
        }
        /// <summary>
        /// Explores the try block, then each catch block, then the finally block.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual System.Object ExploreStatement(IlrRhsTryCatchFinally arg)
        {
            this.ExploreStatements(arg.statements);
            // HasCatchClause is part of the loop test, so a statement without catch clauses never
            // reads catchBlocks.
            for (int i = 0; arg.HasCatchClause() && i < arg.catchBlocks.Count; i++)
            {
                IlrRhsTryCatchFinally.RhsCatchBlock catchBlock = (IlrRhsTryCatchFinally.RhsCatchBlock) arg.catchBlocks[i];
                this.ExploreStatements(catchBlock.statements);
            }
            // A finally block is explored only when one exists and it has a statement array.
            if (arg.HasFinallyClause() && arg.GetFinallyBlock().statements != null)
            {
                this.ExploreStatements(arg.GetFinallyBlock().statements);
            }
            return null;
        }
        /// <summary>
        /// Explores the object with the modify flag forced on, whatever the current block, and
        /// marks its static class as updated.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual System.Object ExploreStatement(IlrRhsUpdate arg)
        {
            this.memberCollector.Explore(arg.objectValue, true);
            IlrClass ccls = arg.objectValue.type;
            IlrModelAnalysis.ClassInfo info = GetClassInfo(ccls);
            info.SetUpdated();
            return null;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual System.Object ExploreStatement(IlrRhsWhile arg)
        {
            this.ExploreStatements(arg.statements);
            return null;
        }
        /// <summary>
        /// A bare return has no value and records nothing.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual System.Object ExploreStatement(IlrRtReturn arg)
        {
            if (arg.value_ren != null)
                this.memberCollector.Explore(arg.value_ren, modifyBlock);
            return null;
        }
        /// <summary>
        /// Task flow nodes and throw statements add nothing to the model.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual System.Object ExploreStatement(IlrRtTaskForkNode arg)
        {
            return null;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual System.Object ExploreStatement(IlrRtTaskGotoNode arg)
        {
            return null;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual System.Object ExploreStatement(IlrRtTaskIfNode arg)
        {
            return null;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual System.Object ExploreStatement(IlrRtTaskInstance arg)
        {
            return null;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual System.Object ExploreStatement(IlrRtTaskJoinNode arg)
        {
            return null;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual System.Object ExploreStatement(IlrRtTaskSwitchNode arg)
        {
            return null;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual System.Object ExploreStatement(IlrRtTaskWhileNode arg)
        {
            return null;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual System.Object ExploreStatement(IlrRtThrow arg)
        {
            return null;
        }
        /// <summary>
        /// Unary values such as increments are passed to the collector as reads, with the modify
        /// flag off.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual System.Object ExploreStatement(IlrRtUnaryValue arg)
        {
            this.memberCollector.Explore((IlrRtValue) arg, false);
            return null;
        }
        /// <summary>
        /// Same order as compound assignment: target first, recorded as a modifier if resolved to a
        /// member, then the assigned value.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual System.Object ExploreStatement(IlrSimpleAssign arg)
        {
            IlrMember target = this.memberCollector.Explore((IlrRtValue) arg.assignable, modifyBlock);
            if (target != null)
                this.memberCollector.AddModifier(target);
            this.memberCollector.Explore(arg.value_ren, modifyBlock);
            return null;
        }
        /// <summary>
        /// Static method calls are explored as reads and are not checked for insert, update or
        /// retract.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual System.Object ExploreStatement(IlrStaticMethodValue arg)
        {
            this.memberCollector.Explore((IlrRtValue) arg, false);
            return null;
        }
        /// <summary>
        /// Registers the flow task's initial and final action blocks so that AnalyseFunctions
        /// explores them.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual System.Object ExploreTask(IlrFlowTask task)
        {
            memberCollector.AddFunction(task.GetInitialActions());
            memberCollector.AddFunction(task.GetFinalActions());
            return null;
        }
        /// <summary>
        /// A function task also registers its main statements, between its initial and final
        /// actions.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual System.Object ExploreTask(IlrFunctionTask task)
        {
            memberCollector.AddFunction(task.GetInitialActions());
            memberCollector.AddFunction(task.GetStatements());
            memberCollector.AddFunction(task.GetFinalActions());
            return null;
        }
        /// <summary>
        /// Only the initial and final action blocks are registered; the rule task's rules are
        /// covered by the rule loop in Analyse.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual System.Object ExploreTask(IlrRuleTask task)
        {
            memberCollector.AddFunction(task.GetInitialActions());
            memberCollector.AddFunction(task.GetFinalActions());
            return null;
        }
    }
}
