/*
 * Builds IlrTaskImpl objects in two ways: from a TaskBase with its RuleBase array, or from an
 * IlrCompiledTask read from a Stream together with an IlrReflect and an
 * IlrCompiledTaskRefactoring. Compile writes a task and its rules to an output Stream. HasErrors,
 * GetErrorCount and GetErrorAt expose errors as a count and as strings read by int index.
 */
namespace ILOG.CoreRuleEngine.Engine
{
    using System.ComponentModel;
    using System.IO;
	using IlrReflect = ILOG.CoreRuleEngine.Factory.IlrReflect;
	using ILOG.Rules;
	
	using INotNull = System.Object;
	
	[EditorBrowsable(EditorBrowsableState.Never)] public interface IlrTaskImplFactory
	{	
		[EditorBrowsable(EditorBrowsableState.Never)]
		IlrTaskImpl NewTaskImpl(TaskBase task, RuleBase[] rules);
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  Compile(TaskBase task, RuleBase[] rules, Stream output);
		[EditorBrowsable(EditorBrowsableState.Never)]
		IlrTaskImpl NewTaskImpl(IlrCompiledTask task, Stream stream, IlrReflect reflect, IlrCompiledTaskRefactoring refactoring);
		[EditorBrowsable(EditorBrowsableState.Never)]
		bool HasErrors();
		[EditorBrowsable(EditorBrowsableState.Never)]
		int GetErrorCount();
		[EditorBrowsable(EditorBrowsableState.Never)]
		string GetErrorAt(int index);
	}
}
