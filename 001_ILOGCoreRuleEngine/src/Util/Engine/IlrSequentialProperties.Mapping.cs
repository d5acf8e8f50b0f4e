/*
 * Defines property keys and numeric bounds for sequential engine settings. Ratios, code densities
 * and optimization methods each have an unknown marker set outside their valid range, plus
 * minimum, maximum and default values, so an unset value can be told apart from a legal one.
 * ALL_KEYS gathers eight of the keys into one array, and the class has no methods.
 */
using System;
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Util.Engine
{
	[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSequentialProperties_Constants
    {
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public const string DEBUG = "ilog.rules.engine.sequential.debug";
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public const string VALUE_OPTIMIZATION_LEVEL = "ilog.rules.engine.sequential.value.optimization.level";
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public const string TEST_OPTIMIZATION_LEVEL = "ilog.rules.engine.sequential.test.optimization.level";
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public const string VALUE_OPTIMIZATION_RATIO = "ilog.rules.engine.sequential.value.optimization.ratio";
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public const string TEST_OPTIMIZATION_RATIO = "ilog.rules.engine.sequential.test.optimization.ratio";
		
		/// <summary>
		/// -1 lies below MIN_OPTIMIZATION_RATIO, so it can never be mistaken for a valid ratio in
		/// the range 0 to 1 inclusive. The default, 1, equals the maximum.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public const double UNKNOWN_OPTIMIZATION_RATIO = -1;
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public const double MIN_OPTIMIZATION_RATIO = 0;
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public const double MAX_OPTIMIZATION_RATIO = 1;
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public const double DEFAULT_OPTIMIZATION_RATIO = 1;
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public const string CODE_DENSITY = "ilog.rules.engine.sequential.code.density";
		
		/// <summary>
		/// 0 lies below MIN_CODE_DENSITY of 0.1, so it marks an unset density. Valid densities run
		/// from 0.1 to 2, with 1 as the default.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public const double UNKNOWN_CODE_DENSITY = 0;
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public const double MIN_CODE_DENSITY = 0.1;
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public const double DEFAULT_CODE_DENSITY = 1;
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public const double MAX_CODE_DENSITY = 2;
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public const string FASTPATH = "ilog.rules.engine.sequential.fastpath";
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public const string CUSTOM_TEST_COMPARATOR = "ilog.rules.engine.sequential.test.comparator";
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public const string RULE_NAME_INDEX_MAP_SIZE = "ilog.rules.engine.sequential.rulemapsize";
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public const int DEFAULT_RULE_NAME_INDEX_MAP_SIZE = 2000;
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public const string TRACE = "ilog.rules.engine.sequential.trace";
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public const string TRACE_SUFFIX = ".jit";
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public const string TRACE_CODE_SUFFIX = ".code";
		
		/// <summary>
		/// Method codes run from 0 to 4, but the valid range, MIN_OPTIMIZATION_METHOD to
		/// MAX_OPTIMIZATION_METHOD, is 1 to 4. UNKNOWN_OPTIMIZATION_METHOD (0) therefore falls
		/// outside it, and the default (1) equals NO_OPTIMIZATION_METHOD.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public const int UNKNOWN_OPTIMIZATION_METHOD = 0;
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public const int NO_OPTIMIZATION_METHOD = 1;
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public const int SYNTACTIC_OPTIMIZATION_METHOD = 2;
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public const int REWRITING_OPTIMIZATION_METHOD = 3;
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public const int CONSTRAINT_OPTIMIZATION_METHOD = 4;
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public const int DEFAULT_OPTIMIZATION_METHOD = 1;
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public const int MIN_OPTIMIZATION_METHOD = 1;
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public const int MAX_OPTIMIZATION_METHOD = 4;
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public const string STRUCTURAL = "ilog.rules.engine.sequential.structural";
		
		/// <summary>
		/// MEMBERS_PER_CLASS, METHOD_CALLS_PER_CLASS and METHOD_CALLS_PER_METHOD are plain integer
		/// limits with no key string of their own.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public const int MEMBERS_PER_CLASS = 2000;
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public const int METHOD_CALLS_PER_CLASS = 10000;
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public const int METHOD_CALLS_PER_METHOD = 1000;
		
		/// <summary>
		/// Lists eight keys as literals, starting with the fastpath and comparator keys;
		/// RULE_NAME_INDEX_MAP_SIZE, TRACE and STRUCTURAL are not included. The strings are copies
		/// of the constants' values, so a changed constant must be changed here as well.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public static readonly string[] ALL_KEYS = new System.String[]{"ilog.rules.engine.sequential.fastpath", "ilog.rules.engine.sequential.test.comparator", "ilog.rules.engine.sequential.debug", "ilog.rules.engine.sequential.value.optimization.level", "ilog.rules.engine.sequential.test.optimization.level", "ilog.rules.engine.sequential.value.optimization.ratio", "ilog.rules.engine.sequential.test.optimization.ratio", "ilog.rules.engine.sequential.code.density"};
		
		/// <summary>
		/// Static readonly rather than const, so its value is read at run time instead of being
		/// copied into other assemblies at compile time. Unlike the const keys above, changing it
		/// does not require recompiling callers.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public static readonly string COMPILED_TASK = "ilog.rules.engine.sequential.assembly";
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public static readonly string GENERATION_PACKAGE = "Ilog.Rules.Engine.Sequential.Generated";
    }
}
