/*
 * Gives a value that stands for a rule task's scope. It keeps a reference to the
 * IlrRuleTaskFactory it came from and reports the rule array class as its type.
 */
namespace ILOG.CoreRuleEngine.Factory
{

	using System;
	using System.ComponentModel;

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrScopeValue : IlrValue
    {
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrRuleTaskFactory task;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrScopeValue(IlrReflect reflect,IlrRuleTaskFactory task):base(reflect)
		{
			this.task = task;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override IlrReflectClass GetReflectType()
		{
			// The type is worked out on every call from reflect and is never stored. It matches
			// the array type that SetDomainValue checks against.
			IlrReflectClass clazz = reflect.IlrRuleClass();
			return clazz.GetReflectArrayClass();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRuleTaskFactory GetTask()
		{
			return task;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override Object ExploreValue(IlrFactoryExplorer explorer)
		{
			return explorer.ExploreValue(this);
		}
	}
}
