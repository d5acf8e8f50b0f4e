/*
 * Holds the state shared by all kinds of task: a package-qualified name, comments, properties,
 * optional initial and final action functions, and an optional completion flag value. Subclasses
 * build factories in two phases. MakeFactory creates and registers an empty task factory, and
 * FillFactory fills it, calling MakeTaskCommonSettings to convert the shared state. The Is*Task
 * predicates default to false, and IlrFlowTask overrides IsFlowTask. UpdateFromTask copies the
 * shared state from a replacement task.
 */
using System;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Engine;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Util;

namespace ILOG.Rules
{
    [Serializable]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class TaskBase
    {
        /// <summary>
        /// Qualified name produced by ComputeFQName; shortName keeps the name as given.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal string name;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal string shortName;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal string comments;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal PropertyList properties;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrFunction initialActions;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrFunction finalActions;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrRtValue completionFlagValue;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrReflectClass contextClass;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrReflect reflect;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrPackage definitionPackage;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool updated;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract object ExploreTask(IlrTaskExplorer explorer);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract IlrTaskFactory MakeFactory(IlrPackageFactory pkgF);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal abstract void FillFactory(IlrPackageFactory pkgF, IlrTaskFactory factory);

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal abstract bool IsInterchangeableWith(IlrTaskFactory task);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public TaskBase(IlrReflectClass contextClass_0, string name_1) : this(contextClass_0, null, name_1)
        {
        }

        /// <summary>
        /// A null package passes a null package name to ComputeFQName and leaves definitionPackage
        /// null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public TaskBase(IlrReflectClass contextClass_0, IlrPackage pkg, string definitionName)
        {
            updated = false;
            contextClass = contextClass_0;
            shortName = definitionName;
            string text = ((pkg != null) ? pkg.name : null);
            name = IlrPackageUtilities.ComputeFQName(shortName, text);
            definitionPackage = pkg;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string GetName()
        {
            return name;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string GetShortName()
        {
            return shortName;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectClass GetContextClass()
        {
            return contextClass;
        }

        /// <summary>
        /// Delegates to the context class on each call, so it throws if contextClass is null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflect GetReflect()
        {
            return contextClass.GetReflect();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetInitialActions(IlrFunction function)
        {
            initialActions = function;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrFunction GetInitialActions()
        {
            return initialActions;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetFinalActions(IlrFunction function)
        {
            finalActions = function;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrFunction GetFinalActions()
        {
            return finalActions;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string GetFormalComment()
        {
            return comments;
        }

        /// <summary>
        /// Returns null both when no property list is attached and when the key is absent, since
        /// null is the default passed to Get.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object GetProperty(string key)
        {
            if (properties != null)
            {
                return properties.Get(key, null);
            }
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PropertyList InternalGetProperties()
        {
            return properties;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void SetCompletionFlag(IlrRtValue value_ren)
        {
            completionFlagValue = value_ren;
        }

        /// <summary>
        /// Converts the shared task state into settings on the task factory. Initial and final
        /// actions become function factories, or null when absent. The completion flag is converted
        /// only when present; otherwise the factory's completion flag setter is not called.
        /// Properties and comments are passed on as they are.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void MakeTaskCommonSettings(IlrPackageFactory pkgF, IlrTaskFactory task)
        {
            // This converter is bound to the task and is used only for the completion flag value.
            IlrFactoryMaker ilrFactoryMaker = new IlrFactoryMaker(this, task, pkgF);
            IlrFunctionFactory value = MakeActions(pkgF, initialActions);
            task.SetInitialActions(value);
            value = MakeActions(pkgF, finalActions);
            task.SetFinalActions(value);
            if (completionFlagValue != null)
            {
                IlrValue value2 = ilrFactoryMaker.MakeValue(completionFlagValue);
                task.SetCompletionFlagValue(value2);
            }
            task.SetProperties(properties);
            task.SetFormalComment(comments);
        }

        /// <summary>
        /// Returns null for a null function. Otherwise it builds a function factory from the
        /// function's qualified name and return type, and appends each action in list order, so
        /// statement order is kept. A function without a statement body contributes no statements,
        /// because GetActions then returns an empty list.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrFunctionFactory MakeActions(IlrPackageFactory pkgF, IlrFunction function)
        {
            IlrFunctionFactory result;
            if (function == null)
            {
                result = null;
            }
            else
            {
                IlrFunctionFactory ilrFunctionFactory = new IlrFunctionFactory(function.GetName(), pkgF, function.GetReflectReturnType());
                // Passes the function, not the task, as the converter's owner.
                IlrFactoryMaker ilrFactoryMaker = new IlrFactoryMaker(function, ilrFunctionFactory, pkgF);
                System.Collections.IList actions = function.GetActions();
                int count = actions.Count;
                for (int i = 0; i < count; i++)
                {
                    IlrRtStatement statement0_ = (IlrRtStatement)actions[i];
                    ilrFunctionFactory.AddStatement(ilrFactoryMaker.MakeStatement(statement0_));
                }
                result = ilrFunctionFactory;
            }
            return result;
        }

        /// <summary>
        /// Convenience overload for callers without a package factory: a new ruleset factory over
        /// the context class supplies its default package, and the subclass's MakeFactory(pkgF)
        /// does the work.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrTaskFactory MakeFactory()
        {
            IlrRulesetFactory ilrRulesetFactory = new IlrRulesetFactory(contextClass);
            IlrPackageFactory defaultPackage = ilrRulesetFactory.GetDefaultPackage();
            IlrTasksetFactory ilrTasksetFactory = new IlrTasksetFactory(defaultPackage);
            return MakeFactory(defaultPackage);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool IsRuleTask()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool IsFunctionTask()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool IsFlowTask()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrPackage GetPackage()
        {
            return definitionPackage;
        }

        /// <summary>
        /// Copies references, not contents, so afterwards this task shares the property list and
        /// action functions with newTask. Name, shortName, context class and package are left
        /// unchanged. Subclasses extend this by calling the base first, as IlrFlowTask does.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal virtual void UpdateFromTask(TaskBase newTask)
        {
            comments = newTask.comments;
            properties = newTask.properties;
            initialActions = newTask.initialActions;
            finalActions = newTask.finalActions;
            completionFlagValue = newTask.completionFlagValue;
        }
    }
}
