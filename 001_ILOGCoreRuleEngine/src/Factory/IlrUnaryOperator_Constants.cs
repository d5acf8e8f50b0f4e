/*
 * Defines the integer codes for unary operators, numbered consecutively from 10 for POSITIVE to 17
 * for POSTFIX_DECR, plus an array of operator symbols. IlrUnaryValue switches on these codes to
 * validate a kind and to pick an evaluator for it.
 */
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Util;
using ILOG.J2CsMapping.Util.Logging;

namespace ILOG.CoreRuleEngine.Factory {
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrUnaryOperator_Constants {

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public const int POSITIVE = 10;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public const int NEGATIVE = 11;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public const int NOT = 12;

        /// <summary>
        /// CAST has a code here, but IlrUnaryValue.SetKind rejects 13, so a unary value can never
        /// hold this kind.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public const int CAST = 13;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public const int PREFIX_INCR = 14;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public const int PREFIX_DECR = 15;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public const int POSTFIX_INCR = 16;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public const int POSTFIX_DECR = 17;

        /// <summary>
        /// Holds three symbols only, listed in the same order as the first three codes; the cast,
        /// increment and decrement codes have no entry.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static readonly string[] operatorTexts = new string[] {"+", "-", "!"};
    }
}
