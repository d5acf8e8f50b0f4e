/*
 * Declares what generated sequential code asks of its host at run time. That covers the
 * matching-all flag, the firing limit and count, and the base engine context. It also covers test
 * and type-test results looked up by int id, typed values looked up by int id, and running an
 * action by id.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential.Runtime
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public interface IlrSEQRTDriver
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        bool IsMatchingAll();

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        int GetFiringLimit();

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        int GetFiringCount();

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        ILOG.Rules.RuleEngineBase GetBaseContext();

        /// <summary>
        /// Type tests and ordinary tests are indexed separately by id. The same number can refer to
        /// different entries in the two spaces.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        bool GetTypeTestValue(int type_id);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        bool GetTestValue(int test_id);

        /// <summary>
        /// Each numeric type has its own getter returning that primitive type. Only GetObjectValue
        /// returns object, so a caller reading numbers through the typed getters avoids boxing.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        int GetIntValue(int value_id);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        long GetLongValue(int value_id);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        float GetFloatValue(int value_id);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        double GetDoubleValue(int value_id);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        uint GetUIntValue(int value_id);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        ulong GetULongValue(int value_id);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        decimal GetDecimalValue(int value_id);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        System.DateTime GetDateValue(int value_id);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        object GetObjectValue(int value_id);

        /// <summary>
        /// RunAction takes the action id, a delayed flag and the rule instance. The interface does
        /// not say how a delayed action differs from an immediate one.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void RunAction(int action_id, bool delayed, ILOG.Rules.RuleInstance instance);

    }
}
