/*
 * Integer and string constants for rulesets, grouped by consecutive declarations. Numbers repeat
 * across groups: Dynamic, Rule, DefaultAlgorithm, RuleTask and Java are all 0, so a value only has
 * meaning together with the group it is read in. RulesetBind, In and Out differ from the rest in
 * being single bits that combine into All.
 */
namespace ILOG.CoreRuleEngine.Factory {
    using System.ComponentModel;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrRulesetConstants_Constants {
        /// <summary>
        /// Group of three starting at 0: Dynamic 0, Literal 1, Sorted 2.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int Dynamic = 0;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int Literal = 1;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int Sorted = 2;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int Rule = 0;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int AllRules = 1;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int DefaultAlgorithm = 0;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SequentialAlgorithm = 1;

        /// <summary>
        /// Another 0-based group; RuleTask, FunctionTask and FlowTask reuse 0 to 2.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int RuleTask = 0;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int FunctionTask = 1;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int FlowTask = 2;

        /// <summary>
        /// These three are powers of two, so they act as bit flags and can be combined with |.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int RulesetBind = 1;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int In = 2;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int Out = 4;

        /// <summary>
        /// 1 | 2 | 4 = 7, every flag set; a single flag is tested with (value &amp; In) != 0.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int All = RulesetBind | In | Out;

        /// <summary>
        /// String keys rather than numbers; spelling and case are part of each value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const string PackageProperty = "ilog.rules.package";

        [EditorBrowsable(EditorBrowsableState.Never)]
        public const string PackageHierarchy = "ilog.rules.PackageHierarchy";

        [EditorBrowsable(EditorBrowsableState.Never)]
        public const string GroupProperty = "ilog.rules.group";

        /// <summary>
        /// Another 0-based group; Java, XML and WS reuse 0 to 2.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int Java = 0;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int XML = 1;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int WS = 2;

        /// <summary>
        /// Lower-case keyword strings, separate from the integer groups above.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const string RULE = "rule";

        [EditorBrowsable(EditorBrowsableState.Never)]
        public const string FUNCTION = "function";

        [EditorBrowsable(EditorBrowsableState.Never)]
        public const string TASK = "task";

        [EditorBrowsable(EditorBrowsableState.Never)]
        public const string SETUP = "setup";
    }
}
