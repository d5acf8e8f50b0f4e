/*
 * Implementation behind a task: NewExecTaskImpl takes an exec task object and returns a new
 * object. GetNativeMatcherClass returns a Type, and GetMatcherDefinition returns an object.
 */
namespace ILOG.CoreRuleEngine.Engine
{
    using System.ComponentModel;
    using System;
	
	using INotNull = System.Object;
	
	[EditorBrowsable(EditorBrowsableState.Never)] public interface IlrTaskImpl
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		object NewExecTaskImpl(object execTask);
		[EditorBrowsable(EditorBrowsableState.Never)]
		Type GetNativeMatcherClass();
		[EditorBrowsable(EditorBrowsableState.Never)]
		object GetMatcherDefinition();
	}
}
