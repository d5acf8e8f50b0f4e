/*
 * Wraps a function as a rule task and turns it into factory form in two steps. MakeFactory creates
 * an empty function-task factory under the task's short name and registers it with the package
 * factory. FillFactory later fills that factory by converting each of the function's runtime
 * statements. The function must be set through SetFunction or UpdateFromTask before FillFactory
 * runs, since FillFactory reads it without a null check.
 */
namespace ILOG.CoreRuleEngine.Engine {
    using System.ComponentModel;
    #region class IlrFunctionTask
    using System;
    using ILOG.Rules;
    using ILOG.CoreRuleEngine.Engine.Base;
    using ILOG.CoreRuleEngine.Factory;
    /// <summary>
    /// Class <code>IlrFunctionTask</code> is reserved for implementation of the
    ///  Rule Solution for Office user interface.
    /// </summary>
    /// <since>6.0</since>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrFunctionTask : TaskBase {
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrFunction function;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrFunctionTask(IlrReflectClass contextClass, String name)
            : this(contextClass, null, name) {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrFunctionTask(IlrReflectClass contextClass,
            IlrPackage pkg, String name)
            : base(contextClass, pkg, name) {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void SetFunction(IlrFunction function) {
            this.function = function;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrFunction GetStatements() {
            return function;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Object ExploreTask(IlrTaskExplorer explorer) {
            // Double dispatch: the explorer's overload for function tasks handles this task, and
            // its result is passed back.
            return explorer.ExploreTask(this);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IlrTaskFactory
            MakeFactory(IlrPackageFactory pkgF) {
            IlrReflect reflect = pkgF.GetReflect();
            IlrFunctionTaskFactory factory = new IlrFunctionTaskFactory(reflect,
                pkgF, shortName);
            // The factory is registered while still empty; FillFactory supplies its statements and
            // function afterwards.
            pkgF.AddTask(factory);
            return factory;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void FillFactory(IlrPackageFactory pkgF,
            IlrTaskFactory factory) {
            // Applies the settings shared by all task kinds before the function-specific part.
            MakeTaskCommonSettings(pkgF, factory);
            IlrFunctionTaskFactory functionTaskFactory =
                (IlrFunctionTaskFactory)factory;
            IlrFunctionFactory functionFactory =
                new IlrFunctionFactory(function.GetName(),
                    functionTaskFactory.GetPackage(),
                    function.GetReflectReturnType());
            IlrFactoryMaker factoryMaker = new IlrFactoryMaker(function,
                functionFactory, pkgF);
           System.Collections.IList actions = function.GetActions();
           // The count is read once, and statements are added in list order, so three actions give
           // three statements in the same order.
           for(int i2 = actions.Count, i1 = 0; i1 < i2; i1++) {
            	IlrRtStatement statement = (IlrRtStatement) actions[i1];
                functionFactory.AddStatement(factoryMaker
                     .MakeStatement(statement));
            }
            // The factory gets the function only after every statement has been added.
            functionTaskFactory.SetFunction(functionFactory);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool IsFunctionTask() {
            return true;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UpdateFromTask(TaskBase newTask) {
            base.UpdateFromTask(newTask);
            // Throws if the replacement is not a function task; the new task's function then
            // replaces this one's.
            IlrFunctionTask newFunctionTask = (IlrFunctionTask)newTask;
            function = newFunctionTask.function;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override bool IsInterchangeableWith(
            IlrTaskFactory task) {
            // Only function-task factories can stand in for this task.
            return task is IlrFunctionTaskFactory;
        }
    }
    #endregion class
}
