/*
 * Names the string keys of engine configuration properties as constants and pairs some of them
 * with their value types. AllNames and AllTypes are parallel arrays: the type at index i is the
 * expected type of the key at index i. The first key takes a string and the other five take bools,
 * so code that walks one array must walk the other in step.
 */
using System;
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Util.Engine
{
	[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrPropertyNames_Constants
    {
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public const string SAM = "ilog.sam.application";
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public const string JIT = "ilog.rules.engine.useJIT";
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public const string RETE_SHARING = "ilog.rules.engine.useReteSharing";
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public const string CACHE_RULEFLOW_DATA = "ilog.rules.engine.cacheRuleflowData";
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public const string USE_STATIC_AGENDA = "ilog.rules.engine.useStaticAgenda";
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public const string ITERATED_RULE = "ilog.rules.engine.iteratedRule";
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public const string RETE5_TASK = "ilog.rules.engine.rete5Task";
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public const string LUT_LAZY_COMPILATION = "ilog.rules.engine.lut.lazyCompilation";
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public const string LUT_XML_PROVIDER = "ilog.rules.engine.lut.xmlProvider";
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public const string LUT_COMPILATION_CONFIG = "ilog.rules.engine.lut.compilationConfig";
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public const string FIRED_RULES_COUNT = "ilog.rules.firedRulesCount";
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public const string NO_CHECK = "ilog.rules.engine.nocheck";
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public const string NO_DEBUG = "ilog.rules.engine.nodebug";
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public const string SET_GET_PARAMETER_VALUE_OPTIM = "ilog.rules.engine.setGetParameterValueOptim";
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public const string NO_EXECUTION = "ilog.rules.engine.noExecution";
		
		/// <summary>
		/// Holds six of the fifteen keys declared above, in a different order from the
		/// declarations. The entries repeat the key values as literals rather than naming the
		/// constants, so a changed key value must be edited here too. Each added entry needs a
		/// matching type at the same index in AllTypes.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public static readonly string[] AllNames = new System.String[]{"ilog.sam.application", "ilog.rules.engine.useJIT", "ilog.rules.engine.useReteSharing", "ilog.rules.engine.rete5Task", "ilog.rules.engine.useStaticAgenda", "ilog.rules.engine.cacheRuleflowData"};
		
		/// <summary>
		/// Must stay the same length as AllNames; only index 0, the key "ilog.sam.application",
		/// maps to string.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public static readonly System.Type[] AllTypes = new System.Type[]{typeof(string), typeof(bool), typeof(bool), typeof(bool), typeof(bool), typeof(bool)};
    }
}
