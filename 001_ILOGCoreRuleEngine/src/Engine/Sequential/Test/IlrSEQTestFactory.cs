/*
 * Declares a factory that builds a sequential test from one of three starting points: a whole
 * rule, a runtime condition or a single runtime test. The overload is chosen from the argument's
 * static type.
 */
using ILOG.CoreRuleEngine.Engine.Base;
namespace ILOG.CoreRuleEngine.Engine.Sequential.Test
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public interface IlrSEQTestFactory
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        IlrSEQTest NewSEQTest(ILOG.Rules.RuleBase rule);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        IlrSEQTest NewSEQTest(IlrRtCondition condition);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        IlrSEQTest NewSEQTest(IlrRtTest test);

    }
}
