/*
 * Declares a hidden profiler contract. Connect and GenerateReport each take a RuleEngineBase
 * context, and GenerateReport also takes an output directory string. Initialize takes no
 * arguments.
 */
using ILOG.CoreRuleEngine.Engine;
using ILOG.Rules;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IlrEngineProfiler
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		void Connect(RuleEngineBase context);

		[EditorBrowsable(EditorBrowsableState.Never)]
		void Initialize();

		[EditorBrowsable(EditorBrowsableState.Never)]
		void GenerateReport(RuleEngineBase context, string outputDir);
	}
}
