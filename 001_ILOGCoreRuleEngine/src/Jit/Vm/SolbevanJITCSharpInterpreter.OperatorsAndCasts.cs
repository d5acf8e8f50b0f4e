/*
 * Evaluates operator and cast nodes by keeping one current result in shared fields: `type` names
 * the kind of value, and the field that matches it (intValue, doubleValue, stringValue and so on)
 * holds the value. A binary operator evaluates its left operand through Evaluate, reads the field
 * that `type` selects, and passes that value, with the right operand still unevaluated, to a
 * kind-specific helper, which leaves its result in the same state. Unary operators and the two
 * n-ary short-circuit forms rewrite that state in place. The conversion methods need a value
 * already loaded before they are called with a target type. An operand kind an operator cannot
 * handle turns the state into VARIABLE, and NE and GT are built by re-running EQ and LE.
 */
namespace ILOG.CoreRuleEngine.Jit.Vm
{
    using ILOG.CoreRuleEngine.Jit.Lang;
    using ILOG.J2CsMapping.Util;
    using ILOG.J2CsMapping.Reflect;

    /// <summary>
    /// Internal class.
    /// </summary>
    internal partial class SolbevanJITCSharpInterpreter : SolbevanJITNativeInterpreter, SolbevanJITExprVisitor, SolbevanJITMutableExprVisitor
    {
        /// <summary>
        /// Binary operators share one pattern. Evaluating the left operand sets `type` and its
        /// matching value field, and the switch reads only the field that `type` names. The chosen
        /// helper then evaluates the right operand and stores the result. A left type with no case
        /// sets `type` to VARIABLE, which callers see as "cannot evaluate".
        /// </summary>
        private void EvaluateDIV(SolbevanJITExpr lop, SolbevanJITExpr rop)
        {
            // The left operand must be evaluated before the switch, because the switch reads
            // `type` and the value field that this call leaves behind, not any result computed
            // earlier.
            Evaluate(lop);
            switch (type)
            {
                // Each case reads only the field that matches its label. Reading any other field
                // would pick up whatever an earlier evaluation left in it.
                case SBYTE:
                    EvaluateIDIV(sbyteValue, rop);
                    break;
                case SHORT:
                    EvaluateIDIV(shortValue, rop);
                    break;
                case INT:
                    EvaluateIDIV(intValue, rop);
                    break;
                case LONG:
                    EvaluateJDIV(longValue, rop);
                    break;
                case FLOAT:
                    EvaluateFDIV(floatValue, rop);
                    break;
                case DOUBLE:
                    EvaluateDDIV(doubleValue, rop);
                    break;
                case BYTE:
                    EvaluateUIDIV(byteValue, rop);
                    break;
                case USHORT:
                    EvaluateUIDIV(ushortValue, rop);
                    break;
                case UINT:
                    EvaluateUIDIV(uintValue, rop);
                    break;
                case ULONG:
                    EvaluateUJDIV(ulongValue, rop);
                    break;
                // DECIMAL division has its own DEDIV helper. No case here converts a decimal to
                // double first.
                case DECIMAL:
                    EvaluateDEDIV(decimalValue, rop);
                    break;
                case CHAR:
                    // CHAR shares the IDIV helper with SBYTE, SHORT and INT, not the UIDIV helper
                    // used by BYTE, USHORT and UINT.
                    EvaluateIDIV(charValue, rop);
                    break;
                // Reached for BOOLEAN, STRING, NULL or an already VARIABLE left operand, since none
                // of them has a division.
                default:
                    type = VARIABLE;
                    break;
            }
        }

        /// <summary>
        /// Remainder uses the same dispatch as EvaluateDIV, case for case, and sends each left kind
        /// to the REM helper of the same family. Only the helper called differs.
        /// </summary>
        private void EvaluateREM(SolbevanJITExpr lop, SolbevanJITExpr rop)
        {
            Evaluate(lop);
            // FLOAT, DOUBLE and DECIMAL have their own REM helpers, so a remainder on non-integral
            // operands is accepted here, unlike the shifts and bitwise operators below.
            switch (type)
            {
                case SBYTE:
                    EvaluateIREM(sbyteValue, rop);
                    break;
                case SHORT:
                    EvaluateIREM(shortValue, rop);
                    break;
                case INT:
                    EvaluateIREM(intValue, rop);
                    break;
                case LONG:
                    EvaluateJREM(longValue, rop);
                    break;
                case FLOAT:
                    EvaluateFREM(floatValue, rop);
                    break;
                case DOUBLE:
                    EvaluateDREM(doubleValue, rop);
                    break;
                case BYTE:
                    EvaluateUIREM(byteValue, rop);
                    break;
                case USHORT:
                    EvaluateUIREM(ushortValue, rop);
                    break;
                case UINT:
                    EvaluateUIREM(uintValue, rop);
                    break;
                case ULONG:
                    EvaluateUJREM(ulongValue, rop);
                    break;
                case DECIMAL:
                    EvaluateDEREM(decimalValue, rop);
                    break;
                case CHAR:
                    EvaluateIREM(charValue, rop);
                    break;
                // As in division, only numeric and char left kinds have a case. Anything else
                // makes the whole remainder VARIABLE without evaluating the right operand, because
                // only the helpers evaluate rop.
                default:
                    type = VARIABLE;
                    break;
            }
        }

        /// <summary>
        /// Shifts have no FLOAT, DOUBLE or DECIMAL case, so those left operands give VARIABLE.
        /// </summary>
        private void EvaluateSHL(SolbevanJITExpr lop, SolbevanJITExpr rop)
        {
            // Only the left operand decides the helper. The shift count comes from rop, which the
            // helper evaluates, so the count's kind never selects a case here.
            Evaluate(lop);
            // The nine integral kinds, CHAR included, are listed. BOOLEAN, STRING, NULL and an
            // already VARIABLE left operand also land in the default.
            switch (type)
            {
                case SBYTE:
                    EvaluateISHL(sbyteValue, rop);
                    break;
                case SHORT:
                    EvaluateISHL(shortValue, rop);
                    break;
                case INT:
                    EvaluateISHL(intValue, rop);
                    break;
                case LONG:
                    EvaluateJSHL(longValue, rop);
                    break;
                case BYTE:
                    EvaluateUISHL(byteValue, rop);
                    break;
                case USHORT:
                    EvaluateUISHL(ushortValue, rop);
                    break;
                case UINT:
                    EvaluateUISHL(uintValue, rop);
                    break;
                case ULONG:
                    EvaluateUJSHL(ulongValue, rop);
                    break;
                // CHAR is shifted with the ISHL helper, the same one INT uses.
                case CHAR:
                    EvaluateISHL(charValue, rop);
                    break;
                default:
                    type = VARIABLE;
                    break;
            }
        }

        /// <summary>
        /// Unsigned right shift uses the same nine cases as EvaluateSHL and EvaluateSHR, with
        /// SBYTE, SHORT, INT and CHAR sharing IUSHR. Since the dispatch is identical, whatever
        /// makes this shift differ from SHR lies in the helpers.
        /// </summary>
        private void EvaluateUSHR(SolbevanJITExpr lop, SolbevanJITExpr rop)
        {
            Evaluate(lop);
            switch (type)
            {
                case SBYTE:
                    EvaluateIUSHR(sbyteValue, rop);
                    break;
                case SHORT:
                    EvaluateIUSHR(shortValue, rop);
                    break;
                case INT:
                    EvaluateIUSHR(intValue, rop);
                    break;
                case LONG:
                    EvaluateJUSHR(longValue, rop);
                    break;
                case BYTE:
                    EvaluateUIUSHR(byteValue, rop);
                    break;
                case USHORT:
                    EvaluateUIUSHR(ushortValue, rop);
                    break;
                case UINT:
                    EvaluateUIUSHR(uintValue, rop);
                    break;
                case ULONG:
                    EvaluateUJUSHR(ulongValue, rop);
                    break;
                case CHAR:
                    EvaluateIUSHR(charValue, rop);
                    break;
                default:
                    type = VARIABLE;
                    break;
            }
        }

        /// <summary>
        /// Right shift matches EvaluateUSHR case for case, and only the helper family differs, so a
        /// kind added to one of them should be added to the other to keep the two in step.
        /// </summary>
        private void EvaluateSHR(SolbevanJITExpr lop, SolbevanJITExpr rop)
        {
            Evaluate(lop);
            switch (type)
            {
                case SBYTE:
                    EvaluateISHR(sbyteValue, rop);
                    break;
                case SHORT:
                    EvaluateISHR(shortValue, rop);
                    break;
                case INT:
                    EvaluateISHR(intValue, rop);
                    break;
                case LONG:
                    EvaluateJSHR(longValue, rop);
                    break;
                case BYTE:
                    EvaluateUISHR(byteValue, rop);
                    break;
                case USHORT:
                    EvaluateUISHR(ushortValue, rop);
                    break;
                case UINT:
                    EvaluateUISHR(uintValue, rop);
                    break;
                case ULONG:
                    EvaluateUJSHR(ulongValue, rop);
                    break;
                case CHAR:
                    EvaluateISHR(charValue, rop);
                    break;
                default:
                    type = VARIABLE;
                    break;
            }
        }

        /// <summary>
        /// BOOLEAN goes to a logical helper and integral types go to bitwise helpers.
        /// Floating-point and decimal operands give VARIABLE.
        /// </summary>
        private void EvaluateAND(SolbevanJITExpr lop, SolbevanJITExpr rop)
        {
            // The non-short-circuit AND is kept apart from EvaluateCOND_AND, which accepts only a
            // BOOLEAN left operand. Here a bool left operand goes to EvaluateZAND and integral
            // operands go to the bitwise helpers.
            Evaluate(lop);
            switch (type)
            {
                // BOOLEAN is a case only in AND, OR, XOR, EQ and the conditional forms.
                // Arithmetic, shifts and ordering comparisons send a bool left operand to
                // VARIABLE.
                case BOOLEAN:
                    EvaluateZAND(booleanValue, rop);
                    break;
                case SBYTE:
                    EvaluateIAND(sbyteValue, rop);
                    break;
                case SHORT:
                    EvaluateIAND(shortValue, rop);
                    break;
                case INT:
                    EvaluateIAND(intValue, rop);
                    break;
                case LONG:
                    EvaluateJAND(longValue, rop);
                    break;
                case BYTE:
                    EvaluateUIAND(byteValue, rop);
                    break;
                case USHORT:
                    EvaluateUIAND(ushortValue, rop);
                    break;
                case UINT:
                    EvaluateUIAND(uintValue, rop);
                    break;
                case ULONG:
                    EvaluateUJAND(ulongValue, rop);
                    break;
                case CHAR:
                    EvaluateIAND(charValue, rop);
                    break;
                default:
                    type = VARIABLE;
                    break;
            }
        }

        /// <summary>
        /// OR has the same cases as EvaluateAND. BOOLEAN goes to EvaluateZOR and the integral kinds
        /// go to the OR helpers of matching width.
        /// </summary>
        private void EvaluateOR(SolbevanJITExpr lop, SolbevanJITExpr rop)
        {
            Evaluate(lop);
            switch (type)
            {
                case BOOLEAN:
                    EvaluateZOR(booleanValue, rop);
                    break;
                case SBYTE:
                    EvaluateIOR(sbyteValue, rop);
                    break;
                case SHORT:
                    EvaluateIOR(shortValue, rop);
                    break;
                case INT:
                    EvaluateIOR(intValue, rop);
                    break;
                case LONG:
                    EvaluateJOR(longValue, rop);
                    break;
                case BYTE:
                    EvaluateUIOR(byteValue, rop);
                    break;
                case USHORT:
                    EvaluateUIOR(ushortValue, rop);
                    break;
                case UINT:
                    EvaluateUIOR(uintValue, rop);
                    break;
                case ULONG:
                    EvaluateUJOR(ulongValue, rop);
                    break;
                case CHAR:
                    EvaluateIOR(charValue, rop);
                    break;
                default:
                    type = VARIABLE;
                    break;
            }
        }

        /// <summary>
        /// Exclusive or uses the same ten cases as AND and OR, so a FLOAT, DOUBLE or DECIMAL left
        /// operand becomes VARIABLE.
        /// </summary>
        private void EvaluateXOR(SolbevanJITExpr lop, SolbevanJITExpr rop)
        {
            Evaluate(lop);
            switch (type)
            {
                case BOOLEAN:
                    EvaluateZXOR(booleanValue, rop);
                    break;
                case SBYTE:
                    EvaluateIXOR(sbyteValue, rop);
                    break;
                case SHORT:
                    EvaluateIXOR(shortValue, rop);
                    break;
                case INT:
                    EvaluateIXOR(intValue, rop);
                    break;
                case LONG:
                    EvaluateJXOR(longValue, rop);
                    break;
                case BYTE:
                    EvaluateUIXOR(byteValue, rop);
                    break;
                case USHORT:
                    EvaluateUIXOR(ushortValue, rop);
                    break;
                case UINT:
                    EvaluateUIXOR(uintValue, rop);
                    break;
                case ULONG:
                    EvaluateUJXOR(ulongValue, rop);
                    break;
                case CHAR:
                    EvaluateIXOR(charValue, rop);
                    break;
                default:
                    type = VARIABLE;
                    break;
            }
        }

        /// <summary>
        /// The binary conditional AND accepts only a BOOLEAN left operand. Every other kind,
        /// numeric ones included, becomes VARIABLE and leaves the right operand unevaluated, while
        /// a bool is passed with rop to EvaluateZCOND_AND.
        /// </summary>
        private void EvaluateCOND_AND(SolbevanJITExpr lop, SolbevanJITExpr rop)
        {
            Evaluate(lop);
            switch (type)
            {
                case BOOLEAN:
                    EvaluateZCOND_AND(booleanValue, rop);
                    break;
                default:
                    type = VARIABLE;
                    break;
            }
        }

        /// <summary>
        /// Mirror of the binary EvaluateCOND_AND for OR: a BOOLEAN left value goes to
        /// EvaluateZCOND_OR with rop, and any other left kind gives VARIABLE.
        /// </summary>
        private void EvaluateCOND_OR(SolbevanJITExpr lop, SolbevanJITExpr rop)
        {
            Evaluate(lop);
            switch (type)
            {
                case BOOLEAN:
                    EvaluateZCOND_OR(booleanValue, rop);
                    break;
                default:
                    type = VARIABLE;
                    break;
            }
        }

        /// <summary>
        /// Equality is the only binary operator here that accepts STRING and NULL left operands,
        /// and both go to the object helper.
        /// </summary>
        private void EvaluateEQ(SolbevanJITExpr lop, SolbevanJITExpr rop)
        {
            // Of the kinds named in this file, only VARIABLE lacks a case here, so an undetermined
            // left operand is what reaches the default below.
            Evaluate(lop);
            switch (type)
            {
                case BOOLEAN:
                    EvaluateZEQ(booleanValue, rop);
                    break;
                case SBYTE:
                    EvaluateIEQ(sbyteValue, rop);
                    break;
                case SHORT:
                    EvaluateIEQ(shortValue, rop);
                    break;
                case INT:
                    EvaluateIEQ(intValue, rop);
                    break;
                case LONG:
                    EvaluateJEQ(longValue, rop);
                    break;
                case FLOAT:
                    EvaluateFEQ(floatValue, rop);
                    break;
                case DOUBLE:
                    EvaluateDEQ(doubleValue, rop);
                    break;
                case BYTE:
                    EvaluateUIEQ(byteValue, rop);
                    break;
                case USHORT:
                    EvaluateUIEQ(ushortValue, rop);
                    break;
                case UINT:
                    EvaluateUIEQ(uintValue, rop);
                    break;
                case ULONG:
                    EvaluateUJEQ(ulongValue, rop);
                    break;
                case DECIMAL:
                    EvaluateDEEQ(decimalValue, rop);
                    break;
                case CHAR:
                    EvaluateIEQ(charValue, rop);
                    break;
                // For NULL no value field is read. The literal null is passed, so the object
                // helper gets null as the left value.
                case NULL:
                    EvaluateOEQ(null, rop);
                    break;
                case STRING:
                    EvaluateOEQ(stringValue, rop);
                    break;
                default:
                    type = VARIABLE;
                    break;
            }
        }

        /// <summary>
        /// Inequality is derived from equality. The flip runs only when the result is BOOLEAN, so a
        /// VARIABLE result from EvaluateEQ passes through unchanged.
        /// </summary>
        private void EvaluateNE(SolbevanJITExpr lop, SolbevanJITExpr rop)
        {
            // EvaluateEQ evaluates the left operand and dispatches to the helper that evaluates
            // the right one. NE only inspects the outcome.
            EvaluateEQ(lop, rop);
            if (type == BOOLEAN)
            {
                // For 3 != 4, EvaluateEQ leaves BOOLEAN false and the flip gives true. For 3 != 3,
                // the true from EQ becomes false.
                booleanValue = !booleanValue;
            }
        }

        /// <summary>
        /// Ordering comparisons have no BOOLEAN, STRING or NULL case, so those left operands give
        /// VARIABLE.
        /// </summary>
        private void EvaluateLT(SolbevanJITExpr lop, SolbevanJITExpr rop)
        {
            // BYTE, USHORT and UINT choose the UILT helper and CHAR chooses the ILT helper, the
            // same CHAR routing as in the arithmetic operators.
            Evaluate(lop);
            switch (type)
            {
                case SBYTE:
                    EvaluateILT(sbyteValue, rop);
                    break;
                case SHORT:
                    EvaluateILT(shortValue, rop);
                    break;
                case INT:
                    EvaluateILT(intValue, rop);
                    break;
                case LONG:
                    EvaluateJLT(longValue, rop);
                    break;
                case FLOAT:
                    EvaluateFLT(floatValue, rop);
                    break;
                case DOUBLE:
                    EvaluateDLT(doubleValue, rop);
                    break;
                case BYTE:
                    EvaluateUILT(byteValue, rop);
                    break;
                case USHORT:
                    EvaluateUILT(ushortValue, rop);
                    break;
                case UINT:
                    EvaluateUILT(uintValue, rop);
                    break;
                case ULONG:
                    EvaluateUJLT(ulongValue, rop);
                    break;
                case DECIMAL:
                    EvaluateDELT(decimalValue, rop);
                    break;
                case CHAR:
                    EvaluateILT(charValue, rop);
                    break;
                default:
                    type = VARIABLE;
                    break;
            }
        }

        /// <summary>
        /// Less-or-equal repeats EvaluateLT's cases with the LE helpers. EvaluateGT is built on
        /// this method, so changing which kinds reach BOOLEAN here also changes which kinds
        /// greater-than supports.
        /// </summary>
        private void EvaluateLE(SolbevanJITExpr lop, SolbevanJITExpr rop)
        {
            Evaluate(lop);
            switch (type)
            {
                case SBYTE:
                    EvaluateILE(sbyteValue, rop);
                    break;
                case SHORT:
                    EvaluateILE(shortValue, rop);
                    break;
                case INT:
                    EvaluateILE(intValue, rop);
                    break;
                case LONG:
                    EvaluateJLE(longValue, rop);
                    break;
                case FLOAT:
                    EvaluateFLE(floatValue, rop);
                    break;
                case DOUBLE:
                    EvaluateDLE(doubleValue, rop);
                    break;
                case BYTE:
                    EvaluateUILE(byteValue, rop);
                    break;
                case USHORT:
                    EvaluateUILE(ushortValue, rop);
                    break;
                case UINT:
                    EvaluateUILE(uintValue, rop);
                    break;
                case ULONG:
                    EvaluateUJLE(ulongValue, rop);
                    break;
                case DECIMAL:
                    EvaluateDELE(decimalValue, rop);
                    break;
                case CHAR:
                    EvaluateILE(charValue, rop);
                    break;
                default:
                    type = VARIABLE;
                    break;
            }
        }

        /// <summary>
        /// Greater-than is the negation of EvaluateLE's result, except that a NaN operand, which
        /// makes both comparisons false, gives false. A VARIABLE result is left as VARIABLE.
        /// </summary>
        private void EvaluateGT(SolbevanJITExpr lop, SolbevanJITExpr rop)
        {
            // EvaluateLE both evaluates the operands and decides the set of kinds, so greater-than
            // supports exactly the left kinds that EvaluateLE does.
            EvaluateLE(lop, rop);
            if (type == BOOLEAN)
            {
                // Trace for 5 > 3: LE gives false, the flip makes it true, and the NaN check below
                // then runs.
                booleanValue = !booleanValue;
                // The check runs only when the flip produced true. A NaN operand makes LE false,
                // and plain negation would then report greater-than as true.
                if (booleanValue)
                {
                    // Only NaN is unequal to itself.
                    EvaluateEQ(lop, lop);
                    // The first EQ result is saved because the second EvaluateEQ call overwrites
                    // both booleanValue and `type`. These calls evaluate lop and rop again, in
                    // addition to the evaluation inside EvaluateLE.
                    bool ordered = booleanValue;
                    EvaluateEQ(rop, rop);
                    // With lop NaN and rop 1.0: LE gives false, the flip gives true, EQ(lop, lop)
                    // gives false, so the result is false. With lop 2 and rop 1, both
                    // self-comparisons are true and the result stays true.
                    booleanValue = ordered && booleanValue;
                }
            }
        }

        /// <summary>
        /// Greater-or-equal is evaluated directly rather than derived from LT. Its left operand is
        /// evaluated and its kind chosen as in the other comparisons.
        /// </summary>
        private void EvaluateGE(SolbevanJITExpr first, SolbevanJITExpr second)
        {
            Evaluate(first);
            // The helper routing differs from LT and LE. BYTE and CHAR go to EvaluateIGE with
            // SHORT and INT, SBYTE, USHORT and ULONG each have their own helper, and UINT uses
            // EvaluateUIGE, so a new kind must be matched to this table rather than to the LT one.
            switch (type)
            {
                case BYTE:
                    EvaluateIGE(byteValue, second);
                    break;
                case SHORT:
                    EvaluateIGE(shortValue, second);
                    break;
                case INT:
                    EvaluateIGE(intValue, second);
                    break;
                case LONG:
                    EvaluateJGE(longValue, second);
                    break;
                case FLOAT:
                    EvaluateFGE(floatValue, second);
                    break;
                case DOUBLE:
                    EvaluateDGE(doubleValue, second);
                    break;
                case SBYTE:
                    EvaluateSBGE(sbyteValue, second);
                    break;
                case USHORT:
                    EvaluateUSGE(ushortValue, second);
                    break;
                case UINT:
                    EvaluateUIGE(uintValue, second);
                    break;
                case ULONG:
                    EvaluateULGE(ulongValue, second);
                    break;
                case DECIMAL:
                    EvaluateDEGE(decimalValue, second);
                    break;
                case CHAR:
                    EvaluateIGE(charValue, second);
                    break;
                // BOOLEAN, STRING, NULL and VARIABLE left operands give VARIABLE, and second is
                // never evaluated.
                default:
                    type = VARIABLE;
                    break;
            }
        }

        /// <summary>
        /// Unary plus changes only the kind, never the numeric value. SBYTE, SHORT and CHAR become
        /// INT, BYTE and USHORT become UINT, and the rest keep their kind, so a SHORT of -7 becomes
        /// the INT -7.
        /// </summary>
        private void EvaluatePOS(SolbevanJITExpr ilxjitexpr)
        {
            Evaluate(ilxjitexpr);
            switch (type)
            {
                case SBYTE:
                    type = INT;
                    intValue = (int)(sbyteValue);
                    break;
                case SHORT:
                    type = INT;
                    intValue = (int)shortValue;
                    break;
                case INT:
                    // The same-kind cases reassign `type` and cast the value to its own type,
                    // which leaves both unchanged.
                    type = INT;
                    intValue = (int)intValue;
                    break;
                case LONG:
                    type = LONG;
                    longValue = (long)longValue;
                    break;
                case FLOAT:
                    type = FLOAT;
                    floatValue = (float)floatValue;
                    break;
                case DOUBLE:
                    type = DOUBLE;
                    doubleValue = (double)doubleValue;
                    break;
                case BYTE:
                    // BYTE is widened to UINT, not INT, here, so a byte 200 becomes the uint 200.
                    type = UINT;
                    uintValue = (uint)byteValue;
                    break;
                case USHORT:
                    type = UINT;
                    uintValue = (uint)ushortValue;
                    break;
                case UINT:
                    type = UINT;
                    uintValue = (uint)uintValue;
                    break;
                case ULONG:
                    type = ULONG;
                    ulongValue = (ulong)ulongValue;
                    break;
                case DECIMAL:
                    type = DECIMAL;
                    decimalValue = (decimal)decimalValue;
                    break;
                case CHAR:
                    type = INT;
                    intValue = (int)charValue;
                    break;
                default:
                    type = VARIABLE;
                    break;
            }
        }

        /// <summary>
        /// Negation produces the same result kinds as EvaluatePOS: SBYTE, SHORT and CHAR give INT,
        /// and BYTE, USHORT and UINT give UINT.
        /// </summary>
        private void EvaluateNEG(SolbevanJITExpr ilxjitexpr)
        {
            Evaluate(ilxjitexpr);
            switch (type)
            {
                case SBYTE:
                    type = INT;
                    // C# negates an sbyte after promoting it to int, so an SBYTE of -128 becomes
                    // the INT 128 without overflow.
                    intValue = (int)(-sbyteValue);
                    break;
                case SHORT:
                    type = INT;
                    intValue = (int)(-shortValue);
                    break;
                case INT:
                    type = INT;
                    // Negating int.MinValue gives int.MinValue again in an unchecked context,
                    // since 2147483648 does not fit in an int.
                    intValue = (int)(-intValue);
                    break;
                case LONG:
                    type = LONG;
                    longValue = (long)(-longValue);
                    break;
                case FLOAT:
                    type = FLOAT;
                    floatValue = (float)(-floatValue);
                    break;
                case DOUBLE:
                    type = DOUBLE;
                    doubleValue = (double)(-doubleValue);
                    break;
                case BYTE:
                    type = UINT;
                    // -byteValue is computed as an int and then cast to uint. A byte 5 becomes -5
                    // and, in an unchecked context, the uint 4294967291, while a byte 0 stays 0.
                    uintValue = (uint)(-byteValue);
                    break;
                case USHORT:
                    type = UINT;
                    uintValue = (uint)(-ushortValue);
                    break;
                case UINT:
                    type = UINT;
                    // C# unary minus on a uint yields a long, so -uintValue is a long that the
                    // cast brings back to uint. A uint 1 gives 4294967295 when unchecked.
                    uintValue = (uint)(-uintValue);
                    break;
                // ULONG has no negated form in any signed or unsigned type handled here, so
                // negating it throws instead of producing VARIABLE.
                case ULONG:
                    throw new System.InvalidOperationException();
                case DECIMAL:
                    type = DECIMAL;
                    // Decimal negation is exact and cannot overflow, because decimal's range is
                    // symmetric around zero.
                    decimalValue = (decimal)(-decimalValue);
                    break;
                case CHAR:
                    type = INT;
                    // A char is negated as its int code, so the code 65 gives the INT -65.
                    intValue = (int)(-charValue);
                    break;
                default:
                    type = VARIABLE;
                    break;
            }
        }

        /// <summary>
        /// NOT is logical for BOOLEAN and bitwise complement for integral types. Floating-point and
        /// decimal operands give VARIABLE.
        /// </summary>
        private void EvaluateNOT(SolbevanJITExpr ilxjitexpr)
        {
            // The operand is evaluated first, and its kind picks either logical negation or
            // bitwise complement.
            Evaluate(ilxjitexpr);
            switch (type)
            {
                case BOOLEAN:
                    // The BOOLEAN case keeps its kind and only inverts the value, so NOT on true
                    // gives BOOLEAN false.
                    type = BOOLEAN;
                    booleanValue = !booleanValue;
                    break;
                case SBYTE:
                    type = INT;
                    // ~ on an sbyte works on its int promotion, so -1 becomes 0 and 0 becomes -1,
                    // stored as INT.
                    intValue = (int)(~sbyteValue);
                    break;
                case SHORT:
                    type = INT;
                    intValue = (int)(~shortValue);
                    break;
                case INT:
                    type = INT;
                    intValue = (int)(~intValue);
                    break;
                case LONG:
                    type = LONG;
                    longValue = (long)(~longValue);
                    break;
                case BYTE:
                    type = UINT;
                    // The complement is taken on the byte's int promotion and then cast to uint. A
                    // byte 5 gives ~5 = -6 as an int and 4294967290 as a uint when unchecked, so
                    // the high bits are set, not just the low eight.
                    uintValue = (uint)(~byteValue);
                    break;
                case USHORT:
                    type = UINT;
                    // The ushort is cast to uint before the complement, so the value stays
                    // unsigned throughout. A ushort 0 gives 4294967295.
                    uintValue = (uint)(~(uint)ushortValue);
                    break;
                case UINT:
                    type = UINT;
                    uintValue = (uint)(~uintValue);
                    break;
                case ULONG:
                    type = ULONG;
                    // ULONG keeps its kind, and its complement flips all 64 bits.
                    ulongValue = (ulong)(~ulongValue);
                    break;
                case CHAR:
                    type = INT;
                    // CHAR is complemented as its int code, which gives a negative INT for every
                    // code. For example, 65 gives -66.
                    intValue = (int)(~charValue);
                    break;
                default:
                    type = VARIABLE;
                    break;
            }
        }

        /// <summary>
        /// N-ary short-circuit AND over the call's arguments. With no arguments the result is VARIABLE.
        /// With exactly one argument the loop never runs, so that argument's own value and type are
        /// returned, even when it is not BOOLEAN.
        /// </summary>
        private void EvaluateCOND_AND(SolbevanJITCallExpr node)
        {
            // The argument count decides between the empty case, the single-argument case and the
            // loop.
            int num = node.GetArgumentCount();
            if (num == 0)
            {
                // No arguments means there is no value to combine, so the call is marked VARIABLE.
                type = VARIABLE;
            }
            else
            {
                // The first argument is always evaluated. Each later one is evaluated only when
                // the loop reaches it.
                SolbevanJITExpr ilxjitexpr = node.GetArgumentAt(0);
                Evaluate(ilxjitexpr);
                for (int i = 1; i < num; i++)
                {
                    // The switch reads the state left by the previous argument, so a non-BOOLEAN
                    // value at any position before the last makes the whole result VARIABLE and
                    // stops the loop.
                    switch (type)
                    {
                        case BOOLEAN:
                            // Trace for (true, false, true): the first value is true, so argument
                            // 1 goes to EvaluateZCOND_AND. On the next pass its result is read
                            // here, and if it is false the loop returns before argument 2 is ever
                            // evaluated.
                            if (booleanValue)
                            {
                                SolbevanJITExpr node0 = node.GetArgumentAt(i);
                                // The helper gets the current true value and the next argument.
                                // Whatever state it leaves is what the next pass inspects, or the
                                // final result when i is the last index.
                                EvaluateZCOND_AND(booleanValue, node0);
                            }
                            else
                            {
                                // A false value already decides the conjunction, so BOOLEAN false
                                // is kept and the remaining arguments are skipped.
                                return;
                            }
                            break;
                        default:
                            type = VARIABLE;
                            return;
                    }
                }
            }
        }

        /// <summary>
        /// N-ary short-circuit OR, mirroring the call form of EvaluateCOND_AND. No arguments give
        /// VARIABLE, and one argument is returned as evaluated.
        /// </summary>
        private void EvaluateCOND_OR(SolbevanJITCallExpr node)
        {
            // OR stops on true instead of false and otherwise follows the same steps as the n-ary
            // EvaluateCOND_AND.
            int num = node.GetArgumentCount();
            if (num == 0)
            {
                type = VARIABLE;
            }
            else
            {
                SolbevanJITExpr ilxjitexpr = node.GetArgumentAt(0);
                Evaluate(ilxjitexpr);
                for (int i = 1; i < num; i++)
                {
                    switch (type)
                    {
                        case BOOLEAN:
                            // Only a false value needs the next argument. For (false, true, x),
                            // argument 1 goes to EvaluateZCOND_OR, and if that leaves true, x is
                            // never evaluated.
                            if (!booleanValue)
                            {
                                SolbevanJITExpr node0 = node.GetArgumentAt(i);
                                EvaluateZCOND_OR(booleanValue, node0);
                            }
                            else
                            {
                                // A true value settles the disjunction, so BOOLEAN true is kept as
                                // the result.
                                return;
                            }
                            break;
                        default:
                            // A non-BOOLEAN value before the last argument gives VARIABLE at once
                            // and skips the rest.
                            type = VARIABLE;
                            return;
                    }
                }
            }
        }

        /// <summary>
        /// The conversion methods assume the current value is already held in the field named by
        /// the method, with `type` set to match. They switch on the target kind, and a target equal
        /// to the source leaves both `type` and the value untouched. A boolean converts only to
        /// BOOLEAN, and any other target gives VARIABLE.
        /// </summary>
        private void EvaluateBOOLEAN(SolbevanJITType node)
        {
            // Only the target kind is read. The source must already be a boolean in booleanValue,
            // with `type` set to BOOLEAN.
            switch (node.GetKind())
            {
                case KIND_BOOLEAN:
                    break;
                default:
                    // Any numeric or char target gives VARIABLE, so no conversion exists here
                    // between bool and numbers in this direction.
                    type = VARIABLE;
                    break;
            }
        }

        /// <summary>
        /// Converts the current byteValue to the target kind through the Get* helpers. Each case
        /// sets `type` and the matching field together. There is no case for KIND_BOOLEAN, so that
        /// target gives VARIABLE.
        /// </summary>
        private void EvaluateBYTE(SolbevanJITType node)
        {
            // byteValue is the source in every case. It is not cleared, but once a case runs it is
            // no longer the field that `type` names.
            switch (node.GetKind())
            {
                case KIND_SHORT:
                    type = SHORT;
                    shortValue = GetShort(byteValue);
                    break;
                case KIND_INT:
                    type = INT;
                    intValue = GetInt(byteValue);
                    break;
                case KIND_LONG:
                    type = LONG;
                    longValue = GetLong(byteValue);
                    break;
                case KIND_FLOAT:
                    type = FLOAT;
                    floatValue = GetFloat(byteValue);
                    break;
                case KIND_DOUBLE:
                    type = DOUBLE;
                    doubleValue = GetDouble(byteValue);
                    break;
                case KIND_SBYTE:
                    type = SBYTE;
                    sbyteValue = GetSByte(byteValue);
                    break;
                case KIND_USHORT:
                    type = USHORT;
                    ushortValue = GetUShort(byteValue);
                    break;
                case KIND_UINT:
                    type = UINT;
                    uintValue = GetUInt(byteValue);
                    break;
                case KIND_ULONG:
                    type = ULONG;
                    ulongValue = GetULong(byteValue);
                    break;
                case KIND_DECIMAL:
                    type = DECIMAL;
                    decimalValue = GetDecimal(byteValue);
                    break;
                case KIND_CHAR:
                    type = CHAR;
                    charValue = GetChar(byteValue);
                    break;
                case KIND_BYTE:
                    break;
                default:
                    type = VARIABLE;
                    break;
            }
        }

        /// <summary>
        /// Converts the current shortValue to the target kind. A boolean target gives VARIABLE.
        /// </summary>
        private void EvaluateSHORT(SolbevanJITType node)
        {
            // Every case passes shortValue to the Get* method chosen by the destination, so the
            // narrowing and sign rules for each pair are decided in those helpers, not here.
            switch (node.GetKind())
            {
                case KIND_BYTE:
                    type = BYTE;
                    byteValue = GetByte(shortValue);
                    break;
                case KIND_INT:
                    type = INT;
                    intValue = GetInt(shortValue);
                    break;
                case KIND_LONG:
                    type = LONG;
                    longValue = GetLong(shortValue);
                    break;
                case KIND_FLOAT:
                    type = FLOAT;
                    floatValue = GetFloat(shortValue);
                    break;
                case KIND_DOUBLE:
                    type = DOUBLE;
                    doubleValue = GetDouble(shortValue);
                    break;
                case KIND_SBYTE:
                    type = SBYTE;
                    sbyteValue = GetSByte(shortValue);
                    break;
                case KIND_USHORT:
                    type = USHORT;
                    ushortValue = GetUShort(shortValue);
                    break;
                case KIND_UINT:
                    type = UINT;
                    uintValue = GetUInt(shortValue);
                    break;
                case KIND_ULONG:
                    type = ULONG;
                    ulongValue = GetULong(shortValue);
                    break;
                case KIND_DECIMAL:
                    type = DECIMAL;
                    decimalValue = GetDecimal(shortValue);
                    break;
                case KIND_CHAR:
                    type = CHAR;
                    charValue = GetChar(shortValue);
                    break;
                case KIND_SHORT:
                    break;
                default:
                    type = VARIABLE;
                    break;
            }
        }

        /// <summary>
        /// Converts the current intValue to the target kind. A boolean target gives VARIABLE.
        /// </summary>
        private void EvaluateINT(SolbevanJITType node)
        {
            // intValue is the source in every case. For a narrowing target such as KIND_BYTE, the
            // result for values outside that type's range is whatever GetByte returns.
            switch (node.GetKind())
            {
                case KIND_BYTE:
                    type = BYTE;
                    byteValue = GetByte(intValue);
                    break;
                case KIND_SHORT:
                    type = SHORT;
                    shortValue = GetShort(intValue);
                    break;
                case KIND_LONG:
                    type = LONG;
                    longValue = GetLong(intValue);
                    break;
                case KIND_FLOAT:
                    type = FLOAT;
                    floatValue = GetFloat(intValue);
                    break;
                case KIND_DOUBLE:
                    type = DOUBLE;
                    doubleValue = GetDouble(intValue);
                    break;
                case KIND_SBYTE:
                    type = SBYTE;
                    sbyteValue = GetSByte(intValue);
                    break;
                case KIND_USHORT:
                    type = USHORT;
                    ushortValue = GetUShort(intValue);
                    break;
                case KIND_UINT:
                    type = UINT;
                    uintValue = GetUInt(intValue);
                    break;
                case KIND_ULONG:
                    type = ULONG;
                    ulongValue = GetULong(intValue);
                    break;
                case KIND_DECIMAL:
                    type = DECIMAL;
                    decimalValue = GetDecimal(intValue);
                    break;
                case KIND_CHAR:
                    type = CHAR;
                    charValue = GetChar(intValue);
                    break;
                case KIND_INT:
                    break;
                default:
                    type = VARIABLE;
                    break;
            }
        }

        /// <summary>
        /// Converts the current longValue to the target kind. A boolean target gives VARIABLE.
        /// </summary>
        private void EvaluateLONG(SolbevanJITType node)
        {
            // longValue is the source in every case. The KIND_FLOAT and KIND_DOUBLE cases leave
            // any rounding of large longs to GetFloat and GetDouble.
            switch (node.GetKind())
            {
                case KIND_BYTE:
                    type = BYTE;
                    byteValue = GetByte(longValue);
                    break;
                case KIND_SHORT:
                    type = SHORT;
                    shortValue = GetShort(longValue);
                    break;
                case KIND_INT:
                    type = INT;
                    intValue = GetInt(longValue);
                    break;
                case KIND_FLOAT:
                    type = FLOAT;
                    floatValue = GetFloat(longValue);
                    break;
                case KIND_DOUBLE:
                    type = DOUBLE;
                    doubleValue = GetDouble(longValue);
                    break;
                case KIND_SBYTE:
                    type = SBYTE;
                    sbyteValue = GetSByte(longValue);
                    break;
                case KIND_USHORT:
                    type = USHORT;
                    ushortValue = GetUShort(longValue);
                    break;
                case KIND_UINT:
                    type = UINT;
                    uintValue = GetUInt(longValue);
                    break;
                case KIND_ULONG:
                    type = ULONG;
                    ulongValue = GetULong(longValue);
                    break;
                case KIND_DECIMAL:
                    type = DECIMAL;
                    decimalValue = GetDecimal(longValue);
                    break;
                case KIND_CHAR:
                    type = CHAR;
                    charValue = GetChar(longValue);
                    break;
                case KIND_LONG:
                    break;
                default:
                    type = VARIABLE;
                    break;
            }
        }

        /// <summary>
        /// Converts the current floatValue to the target kind through the Get* helpers, which
        /// decide how fractions, NaN and out-of-range values map to integral targets. A boolean
        /// target gives VARIABLE.
        /// </summary>
        private void EvaluateFLOAT(SolbevanJITType node)
        {
            switch (node.GetKind())
            {
                case KIND_BYTE:
                    type = BYTE;
                    byteValue = GetByte(floatValue);
                    break;
                case KIND_SHORT:
                    type = SHORT;
                    shortValue = GetShort(floatValue);
                    break;
                case KIND_INT:
                    type = INT;
                    intValue = GetInt(floatValue);
                    break;
                case KIND_LONG:
                    type = LONG;
                    longValue = GetLong(floatValue);
                    break;
                case KIND_DOUBLE:
                    type = DOUBLE;
                    doubleValue = GetDouble(floatValue);
                    break;
                case KIND_SBYTE:
                    type = SBYTE;
                    sbyteValue = GetSByte(floatValue);
                    break;
                case KIND_USHORT:
                    type = USHORT;
                    ushortValue = GetUShort(floatValue);
                    break;
                case KIND_UINT:
                    type = UINT;
                    uintValue = GetUInt(floatValue);
                    break;
                case KIND_ULONG:
                    type = ULONG;
                    ulongValue = GetULong(floatValue);
                    break;
                case KIND_DECIMAL:
                    type = DECIMAL;
                    decimalValue = GetDecimal(floatValue);
                    break;
                case KIND_CHAR:
                    type = CHAR;
                    charValue = GetChar(floatValue);
                    break;
                case KIND_FLOAT:
                    break;
                default:
                    type = VARIABLE;
                    break;
            }
        }

        /// <summary>
        /// Converts the current doubleValue to the target kind through the Get* helpers. KIND_FLOAT
        /// narrows through GetFloat, integral targets take whatever those helpers produce for
        /// fractions and NaN, and a boolean target gives VARIABLE.
        /// </summary>
        private void EvaluateDOUBLE(SolbevanJITType node)
        {
            switch (node.GetKind())
            {
                case KIND_BYTE:
                    type = BYTE;
                    byteValue = GetByte(doubleValue);
                    break;
                case KIND_SHORT:
                    type = SHORT;
                    shortValue = GetShort(doubleValue);
                    break;
                case KIND_INT:
                    type = INT;
                    intValue = GetInt(doubleValue);
                    break;
                case KIND_LONG:
                    type = LONG;
                    longValue = GetLong(doubleValue);
                    break;
                case KIND_FLOAT:
                    type = FLOAT;
                    floatValue = GetFloat(doubleValue);
                    break;
                case KIND_SBYTE:
                    type = SBYTE;
                    sbyteValue = GetSByte(doubleValue);
                    break;
                case KIND_USHORT:
                    type = USHORT;
                    ushortValue = GetUShort(doubleValue);
                    break;
                case KIND_UINT:
                    type = UINT;
                    uintValue = GetUInt(doubleValue);
                    break;
                case KIND_ULONG:
                    type = ULONG;
                    ulongValue = GetULong(doubleValue);
                    break;
                case KIND_DECIMAL:
                    type = DECIMAL;
                    decimalValue = GetDecimal(doubleValue);
                    break;
                case KIND_CHAR:
                    type = CHAR;
                    charValue = GetChar(doubleValue);
                    break;
                case KIND_DOUBLE:
                    break;
                default:
                    type = VARIABLE;
                    break;
            }
        }

        /// <summary>
        /// Converts the current sbyteValue to the target kind. A boolean target gives VARIABLE.
        /// </summary>
        private void EvaluateSBYTE(SolbevanJITType node)
        {
            // The cases cover every kind constant except KIND_BOOLEAN, which falls to the default.
            // A negative sbyte converted to KIND_BYTE or another unsigned kind takes whatever
            // value the matching Get* helper gives.
            switch (node.GetKind())
            {
                case KIND_SHORT:
                    type = SHORT;
                    shortValue = GetShort(sbyteValue);
                    break;
                case KIND_INT:
                    type = INT;
                    intValue = GetInt(sbyteValue);
                    break;
                case KIND_LONG:
                    type = LONG;
                    longValue = GetLong(sbyteValue);
                    break;
                case KIND_FLOAT:
                    type = FLOAT;
                    floatValue = GetFloat(sbyteValue);
                    break;
                case KIND_DOUBLE:
                    type = DOUBLE;
                    doubleValue = GetDouble(sbyteValue);
                    break;
                case KIND_BYTE:
                    type = BYTE;
                    byteValue = GetByte(sbyteValue);
                    break;
                case KIND_USHORT:
                    type = USHORT;
                    ushortValue = GetUShort(sbyteValue);
                    break;
                case KIND_UINT:
                    type = UINT;
                    uintValue = GetUInt(sbyteValue);
                    break;
                case KIND_ULONG:
                    type = ULONG;
                    ulongValue = GetULong(sbyteValue);
                    break;
                case KIND_DECIMAL:
                    type = DECIMAL;
                    decimalValue = GetDecimal(sbyteValue);
                    break;
                case KIND_CHAR:
                    type = CHAR;
                    charValue = GetChar(sbyteValue);
                    break;
                case KIND_SBYTE:
                    break;
                default:
                    type = VARIABLE;
                    break;
            }
        }

        /// <summary>
        /// Converts the current ushortValue to the target kind. A boolean target gives VARIABLE.
        /// </summary>
        private void EvaluateUSHORT(SolbevanJITType node)
        {
            // ushortValue is the source in every case. KIND_CHAR goes through GetChar and sets
            // `type` to CHAR, like the other conversion methods.
            switch (node.GetKind())
            {
                case KIND_BYTE:
                    type = BYTE;
                    byteValue = GetByte(ushortValue);
                    break;
                case KIND_SHORT:
                    type = SHORT;
                    shortValue = GetShort(ushortValue);
                    break;
                case KIND_INT:
                    type = INT;
                    intValue = GetInt(ushortValue);
                    break;
                case KIND_LONG:
                    type = LONG;
                    longValue = GetLong(ushortValue);
                    break;
                case KIND_FLOAT:
                    type = FLOAT;
                    floatValue = GetFloat(ushortValue);
                    break;
                case KIND_DOUBLE:
                    type = DOUBLE;
                    doubleValue = GetDouble(ushortValue);
                    break;
                case KIND_SBYTE:
                    type = SBYTE;
                    sbyteValue = GetSByte(ushortValue);
                    break;
                case KIND_UINT:
                    type = UINT;
                    uintValue = GetUInt(ushortValue);
                    break;
                case KIND_ULONG:
                    type = ULONG;
                    ulongValue = GetULong(ushortValue);
                    break;
                case KIND_DECIMAL:
                    type = DECIMAL;
                    decimalValue = GetDecimal(ushortValue);
                    break;
                case KIND_CHAR:
                    type = CHAR;
                    charValue = GetChar(ushortValue);
                    break;
                case KIND_USHORT:
                    break;
                default:
                    type = VARIABLE;
                    break;
            }
        }

        /// <summary>
        /// These values are compared against SolbevanJITType.GetKind() in the conversion switches, so
        /// each one must equal the value that GetKind returns for that type. They are not
        /// contiguous: the values jump from 7 to 15.
        /// </summary>
        private const int KIND_BOOLEAN = 0;
        /// <summary>
        /// KIND_BYTE through KIND_CHAR run from 1 to 7 in steps of one.
        /// </summary>
        private const int KIND_BYTE = 1;
        private const int KIND_SHORT = 2;
        private const int KIND_INT = 3;
        private const int KIND_LONG = 4;
        private const int KIND_FLOAT = 5;
        private const int KIND_DOUBLE = 6;
        private const int KIND_CHAR = 7;
        /// <summary>
        /// Two of these constants with the same value would make two case labels in one switch
        /// equal, which the compiler rejects.
        /// </summary>
        private const int KIND_SBYTE = 15;
        private const int KIND_USHORT = 16;
        private const int KIND_UINT = 17;
        private const int KIND_ULONG = 18;
        /// <summary>
        /// A kind whose value matches none of these thirteen constants reaches the default of every
        /// conversion switch and gives VARIABLE.
        /// </summary>
        private const int KIND_DECIMAL = 19;
    }
}
