/*
 * Describes a task whose body is a flow graph; the flow is attached after construction through
 * SetFlow and turned into a factory in two steps. MakeFactory creates an empty IlrFlowTaskFactory
 * and registers it in the package factory. FillFactory later copies the common task settings and
 * converts the flow's root node into a factory flow, which it registers both in the package and on
 * the task factory.
 */
using System.ComponentModel;
using ILOG.CoreRuleEngine.Factory;
using ILOG.Rules;

namespace ILOG.CoreRuleEngine.Engine
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrFlowTask : TaskBase
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrFlow flow;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrFlowTask(IlrReflectClass contextClass, string name)
            : this(contextClass, null, name)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrFlowTask(IlrReflectClass contextClass, IlrPackage pkg, string name)
            : base(contextClass, pkg, name)
        {
        }

        /// <summary>
        /// Must be called before FillFactory, which dereferences flow.root; the constructors leave
        /// flow null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void SetFlow(IlrFlow flow_0)
        {
            flow = flow_0;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrFlow GetFlow()
        {
            return flow;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override object ExploreTask(IlrTaskExplorer explorer)
        {
            return explorer.ExploreTask(this);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IlrTaskFactory MakeFactory(IlrPackageFactory pkgF)
        {
            IlrReflect reflect = pkgF.GetReflect();
            IlrFlowTaskFactory ilrFlowTaskFactory = new IlrFlowTaskFactory(reflect, pkgF, shortName);
            pkgF.AddTask(ilrFlowTaskFactory);
            return ilrFlowTaskFactory;
        }

        /// <summary>
        /// Expects factory to be the IlrFlowTaskFactory produced by MakeFactory; any other factory
        /// type makes the cast throw InvalidCastException.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void FillFactory(IlrPackageFactory pkgF, IlrTaskFactory factory)
        {
            MakeTaskCommonSettings(pkgF, factory);
            IlrFlowTaskFactory ilrFlowTaskFactory = (IlrFlowTaskFactory)factory;
            IlrFactoryMaker ilrFactoryMaker = new IlrFactoryMaker(this, ilrFlowTaskFactory, pkgF);
            IlrFlowNodeStatement node = ilrFactoryMaker.MakeNode(flow.root);
            IlrFlowFactory flowFactory = new IlrFlowFactory(node);
            pkgF.AddFlow(flowFactory);
            ilrFlowTaskFactory.SetFlow(flowFactory);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool IsFlowTask()
        {
            return true;
        }

        /// <summary>
        /// The base call first copies comments, properties, actions and completion flag, then the
        /// replacement's flow reference is adopted. newTask must be an IlrFlowTask or the cast
        /// throws.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void UpdateFromTask(TaskBase newTask)
        {
            base.UpdateFromTask(newTask);
            IlrFlowTask ilrFlowTask = (IlrFlowTask)newTask;
            flow = ilrFlowTask.flow;
        }

        /// <summary>
        /// Only flow task factories count as interchangeable, so a task factory of any other kind
        /// is rejected.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override bool IsInterchangeableWith(IlrTaskFactory task)
        {
            return task is IlrFlowTaskFactory;
        }
    }
}
