/*
 * Builds static lookup tables of unary operator evaluators and picks one for an operator kind and
 * an operand type. Init must run first. It fills three arrays. The first holds predefined
 * arithmetic delegates keyed by kind and TypeCode. The second holds conversion delegates keyed by
 * a pair of TypeCodes. The third holds business operators keyed by kind and a small JAVA_* type
 * number. GetEvaluator and GetCastEvaluator send a class to the business table or rules when its
 * reflect reports IsBusiness. Otherwise they try custom operators and then the predefined tables,
 * wrapping the delegate they find in an operator object. Every evaluator takes and returns an
 * object, so operands and results travel boxed.
 */
using System;
using System.Reflection;
using ILOG.CoreRuleEngine.Bom;

namespace ILOG.CoreRuleEngine.Factory
{
    /// <summary>
    /// Holds no instance state. All data lives in the three static arrays below, which every caller
    /// shares and which hold only nulls until Init has run.
    /// </summary>
    public class IlrUnaryEvaluator
    {
        /// <summary>
        /// Predefined arithmetic evaluators indexed by (kind - POSITIVE) * 16 + TypeCode. Sixteen
        /// slots per kind cover TypeCode values 0 through 15 (Empty up to Decimal), so the eight
        /// kinds use indices 0 to 127. Example: NEGATIVE on Int32 is (11 - 10) * 16 + 9 = 25. A
        /// slot never written stays null, which GetPredefinedEvaluator reports as "no predefined
        /// evaluator".
        /// </summary>
        public static IlrPredefinedUnaryEvaluator[] evaluators = new IlrPredefinedUnaryEvaluator[256];
        /// <summary>
        /// Business operators indexed with the same formula, but with a JAVA_* number (0 to 4) in
        /// place of the TypeCode. Example: NOT on JAVA_BOOLEAN is (12 - 10) * 16 + 4 = 36.
        /// </summary>
        public static IlrBusinessUnaryOperator[] businessEvaluators = new IlrBusinessUnaryOperator[256];
        /// <summary>
        /// Conversion delegates indexed by ComputeCastIndex, which is the first TypeCode times 32
        /// plus the second. Init stores the source type first, so the largest index written is
        /// Decimal to Decimal, 15 * 32 + 15 = 495. Example: Int64 to Int16 is 11 * 32 + 7 = 359.
        /// </summary>
        public static IlrPredefinedUnaryEvaluator[] castEvaluators = new IlrPredefinedUnaryEvaluator[8192];
        /// <summary>
        /// Operator kinds. Every index helper subtracts POSITIVE, so these map to table blocks 0
        /// through 7, and a kind below 10 would give a negative index. CAST gets no slot in the
        /// predefined evaluators table; it is served by castEvaluators and by its business block.
        /// </summary>
        public const int POSITIVE = 10, NEGATIVE = 11, NOT = 12, CAST = 13, 
            PREFIX_INCR = 14, PREFIX_DECR = 15, POSTFIX_INCR = 16, POSTFIX_DECR = 17;
        //at this time, those are the ones that are still used from java
        public const int JAVA_INT = 0, JAVA_LONG = 1, JAVA_FLOAT = 2, JAVA_DOUBLE = 3, JAVA_BOOLEAN = 4;

        /// <summary>
        /// Fills all three tables and must run before any lookup, because every lookup reads these
        /// arrays directly and an unfilled slot reads as null. Stores within a block go to computed
        /// indices, so a later store to the same index replaces an earlier one. Calling it again
        /// writes fresh delegate and operator objects into every slot it touches.
        /// </summary>
        public static void Init()
        {
            // The local delegate variables are reused for each kind. Each store copies the
            // delegate reference current at that moment into the array, so reassigning a local
            // afterwards does not change what was already stored.
            IlrPredefinedUnaryEvaluator charEval = new IlrPredefinedUnaryEvaluator(PosCharEvaluator);
            IlrPredefinedUnaryEvaluator sbyteEval = new IlrPredefinedUnaryEvaluator(PosSByteEvaluator);
            IlrPredefinedUnaryEvaluator int16Eval = new IlrPredefinedUnaryEvaluator(PosInt16Evaluator);
            IlrPredefinedUnaryEvaluator int32Eval = new IlrPredefinedUnaryEvaluator(PosInt32Evaluator);
            IlrPredefinedUnaryEvaluator int64Eval = new IlrPredefinedUnaryEvaluator(PosInt64Evaluator);
            IlrPredefinedUnaryEvaluator uint32Eval = new IlrPredefinedUnaryEvaluator(PosUInt32Evaluator);
            IlrPredefinedUnaryEvaluator uint64Eval = new IlrPredefinedUnaryEvaluator(PosUInt64Evaluator);
            IlrPredefinedUnaryEvaluator uint16Eval = new IlrPredefinedUnaryEvaluator(PosUInt16Evaluator);
            IlrPredefinedUnaryEvaluator byteEval = new IlrPredefinedUnaryEvaluator(PosByteEvaluator);
            IlrPredefinedUnaryEvaluator decimalEval = new IlrPredefinedUnaryEvaluator(PosDecimalEvaluator);
            IlrPredefinedUnaryEvaluator doubleEval = new IlrPredefinedUnaryEvaluator(PosDoubleEvaluator);
            IlrPredefinedUnaryEvaluator singleEval = new IlrPredefinedUnaryEvaluator(PosSingleEvaluator);
            // kind selects the block of sixteen slots that the following stores write to. POSITIVE
            // is block 0, so its TypeCode is the index itself.
            int kind = POSITIVE;
            // Example: POSITIVE on Single lands at 0 * 16 + 13 = 13, and Decimal on the next line
            // at 15.
            evaluators[ComputeIndex(kind, TypeCode.Single)] = singleEval;
            evaluators[ComputeIndex(kind, TypeCode.Decimal)] = decimalEval;
            evaluators[ComputeIndex(kind, TypeCode.Double)] = doubleEval;
            evaluators[ComputeIndex(kind, TypeCode.Char)] = charEval;
            evaluators[ComputeIndex(kind, TypeCode.SByte)] = (sbyteEval);
            evaluators[ComputeIndex(kind, TypeCode.Int16)] = (int16Eval);
            evaluators[ComputeIndex(kind, TypeCode.Int32)] = (int32Eval);
            evaluators[ComputeIndex(kind, TypeCode.Int64)] = (int64Eval);
            evaluators[ComputeIndex(kind, TypeCode.UInt16)] = (uint16Eval);
            evaluators[ComputeIndex(kind, TypeCode.UInt32)] = (uint32Eval);
            evaluators[ComputeIndex(kind, TypeCode.UInt64)] = (uint64Eval);
            evaluators[ComputeIndex(kind, TypeCode.Byte)] = (byteEval);
            // These two stores reuse the SByte (5) and Char (4) indices written a few lines above.
            // After Init, those POSITIVE slots therefore hold PosInt32Evaluator, which returns
            // Convert.ToInt32 of the operand as a boxed int.
            evaluators[ComputeIndex(kind, TypeCode.SByte)] = (int32Eval);
            evaluators[ComputeIndex(kind, TypeCode.Char)] = (int32Eval);

            // Same pattern for unary minus. The Neg* delegates follow C# numeric promotion, so
            // most of them return an int or long rather than the operand's own type.
            charEval = new IlrPredefinedUnaryEvaluator(NegCharEvaluator);
            sbyteEval = new IlrPredefinedUnaryEvaluator(NegSByteEvaluator);
            int16Eval = new IlrPredefinedUnaryEvaluator(NegInt16Evaluator);
            int32Eval = new IlrPredefinedUnaryEvaluator(NegInt32Evaluator);
            int64Eval = new IlrPredefinedUnaryEvaluator(NegInt64Evaluator);
            uint32Eval = new IlrPredefinedUnaryEvaluator(NegUInt32Evaluator);
            uint16Eval = new IlrPredefinedUnaryEvaluator(NegUInt16Evaluator);
            byteEval = new IlrPredefinedUnaryEvaluator(NegByteEvaluator);
            decimalEval = new IlrPredefinedUnaryEvaluator(NegDecimalEvaluator);
            doubleEval = new IlrPredefinedUnaryEvaluator(NegDoubleEvaluator);
            singleEval = new IlrPredefinedUnaryEvaluator(NegSingleEvaluator);
            kind = NEGATIVE;
            // The NEGATIVE block spans indices 16 to 31, e.g. Decimal at 16 + 15 = 31. This block
            // writes no UInt64 slot, so a predefined lookup for negating a ulong finds null.
            evaluators[ComputeIndex(kind, TypeCode.Single)] = singleEval;
            evaluators[ComputeIndex(kind, TypeCode.Decimal)] = decimalEval;
            evaluators[ComputeIndex(kind, TypeCode.Double)] = doubleEval;
            evaluators[ComputeIndex(kind, TypeCode.Char)] = (charEval);
            evaluators[ComputeIndex(kind, TypeCode.SByte)] = (sbyteEval);
            evaluators[ComputeIndex(kind, TypeCode.Int16)] = (int16Eval);
            evaluators[ComputeIndex(kind, TypeCode.Int32)] = (int32Eval);
            evaluators[ComputeIndex(kind, TypeCode.Int64)] = (int64Eval);
            evaluators[ComputeIndex(kind, TypeCode.UInt16)] = (uint16Eval);
            evaluators[ComputeIndex(kind, TypeCode.UInt32)] = (uint32Eval);
            evaluators[ComputeIndex(kind, TypeCode.Byte)] = (byteEval);
            // As in the POSITIVE block, these overwrite the SByte (21) and Char (20) slots of this
            // kind with NegInt32Evaluator.
            evaluators[ComputeIndex(kind, TypeCode.SByte)] = (int32Eval);
            evaluators[ComputeIndex(kind, TypeCode.Char)] = (int32Eval);

            // Logical not is registered only for Boolean, at index 2 * 16 + 3 = 35. Every other
            // NOT slot stays null.
            IlrPredefinedUnaryEvaluator booleanVal = new IlrPredefinedUnaryEvaluator(NotBooleanEvaluator);
            kind = NOT;
            evaluators[ComputeIndex(kind, TypeCode.Boolean)] = booleanVal;

            
            //3.1 predefined evaluators for increments and decrements
            //char
            charEval = new IlrPredefinedUnaryEvaluator(PreIncrCharEvaluator);
            //sbyte
            sbyteEval = new IlrPredefinedUnaryEvaluator(PreIncrSByteEvaluator);
            //short
            int16Eval = new IlrPredefinedUnaryEvaluator(PreIncrInt16Evaluator);
            //int
            int32Eval = new IlrPredefinedUnaryEvaluator(PreIncrInt32Evaluator);
            //long
            int64Eval = new IlrPredefinedUnaryEvaluator(PreIncrInt64Evaluator);
            //uint32
            uint32Eval = new IlrPredefinedUnaryEvaluator(PreIncrUInt32Evaluator);
            //uint64
            uint64Eval = new IlrPredefinedUnaryEvaluator(PreIncrUInt64Evaluator);
            //uint16
            uint16Eval = new IlrPredefinedUnaryEvaluator(PreIncrUInt16Evaluator);
            //byte
            byteEval = new IlrPredefinedUnaryEvaluator(PreIncrByteEvaluator);
            //double
            doubleEval = new IlrPredefinedUnaryEvaluator(PreIncrDoubleEvaluator);
            //float
            singleEval = new IlrPredefinedUnaryEvaluator(PreIncrSingleEvaluator);
            //decimal
            decimalEval = new IlrPredefinedUnaryEvaluator(PreIncrDecimalEvaluator);

            //fill it up
            kind = PREFIX_INCR;
            // PREFIX_INCR is block 4 (14 - 10), so Single lands at 4 * 16 + 13 = 77 and Decimal at
            // 79.
            evaluators[ComputeIndex(kind, TypeCode.Single)] = singleEval;
            evaluators[ComputeIndex(kind, TypeCode.Decimal)] = decimalEval;
            evaluators[ComputeIndex(kind, TypeCode.Double)] = doubleEval;
            evaluators[ComputeIndex(kind, TypeCode.Char)] = (charEval);
            evaluators[ComputeIndex(kind, TypeCode.SByte)] = (sbyteEval);
            evaluators[ComputeIndex(kind, TypeCode.Int16)] = (int16Eval);
            evaluators[ComputeIndex(kind, TypeCode.Int32)] = (int32Eval);
            evaluators[ComputeIndex(kind, TypeCode.Int64)] = (int64Eval);
            evaluators[ComputeIndex(kind, TypeCode.UInt16)] = (uint16Eval);
            evaluators[ComputeIndex(kind, TypeCode.UInt32)] = (uint32Eval);
            evaluators[ComputeIndex(kind, TypeCode.UInt64)] = (uint64Eval);
            evaluators[ComputeIndex(kind, TypeCode.Byte)] = (byteEval);
            // These overwrite the SByte (69) and Char (68) slots of this block with
            // PreIncrInt32Evaluator.
            evaluators[ComputeIndex(kind, TypeCode.SByte)] = (int32Eval);
            evaluators[ComputeIndex(kind, TypeCode.Char)] = (int32Eval);

            //char
            charEval = new IlrPredefinedUnaryEvaluator(PreDecrCharEvaluator);
            //sbyte
            sbyteEval = new IlrPredefinedUnaryEvaluator(PreDecrSByteEvaluator);
            //short
            int16Eval = new IlrPredefinedUnaryEvaluator(PreDecrInt16Evaluator);
            //int
            int32Eval = new IlrPredefinedUnaryEvaluator(PreDecrInt32Evaluator);
            //long
            int64Eval = new IlrPredefinedUnaryEvaluator(PreDecrInt64Evaluator);
            //uint32
            uint32Eval = new IlrPredefinedUnaryEvaluator(PreDecrUInt32Evaluator);
            //uint64
            uint64Eval = new IlrPredefinedUnaryEvaluator(PreDecrUInt64Evaluator);
            //uint16
            uint16Eval = new IlrPredefinedUnaryEvaluator(PreDecrUInt16Evaluator);
            //byte
            byteEval = new IlrPredefinedUnaryEvaluator(PreDecrByteEvaluator);
            //double
            doubleEval = new IlrPredefinedUnaryEvaluator(PreDecrDoubleEvaluator);
            //float
            singleEval = new IlrPredefinedUnaryEvaluator(PreDecrSingleEvaluator);
            //decimal
            decimalEval = new IlrPredefinedUnaryEvaluator(PreDecrDecimalEvaluator);

            //fill it up
            kind = PREFIX_DECR;
            // PREFIX_DECR is block 5, covering indices 80 to 95. Single lands at 93.
            evaluators[ComputeIndex(kind, TypeCode.Single)] = singleEval;
            evaluators[ComputeIndex(kind, TypeCode.Decimal)] = decimalEval;
            evaluators[ComputeIndex(kind, TypeCode.Double)] = doubleEval;
            evaluators[ComputeIndex(kind, TypeCode.Char)] = (charEval);
            evaluators[ComputeIndex(kind, TypeCode.SByte)] = (sbyteEval);
            evaluators[ComputeIndex(kind, TypeCode.Int16)] = (int16Eval);
            evaluators[ComputeIndex(kind, TypeCode.Int32)] = (int32Eval);
            evaluators[ComputeIndex(kind, TypeCode.Int64)] = (int64Eval);
            evaluators[ComputeIndex(kind, TypeCode.UInt16)] = (uint16Eval);
            evaluators[ComputeIndex(kind, TypeCode.UInt32)] = (uint32Eval);
            evaluators[ComputeIndex(kind, TypeCode.UInt64)] = (uint64Eval);
            evaluators[ComputeIndex(kind, TypeCode.Byte)] = (byteEval);
            // The SByte (85) and Char (84) slots end up holding PreDecrInt32Evaluator.
            evaluators[ComputeIndex(kind, TypeCode.SByte)] = (int32Eval);
            evaluators[ComputeIndex(kind, TypeCode.Char)] = (int32Eval);

            //POSTFIX_INCR
            //char
            charEval = new IlrPredefinedUnaryEvaluator(PosIncrCharEvaluator);
            //sbyte
            sbyteEval = new IlrPredefinedUnaryEvaluator(PosIncrSByteEvaluator);
            //short
            int16Eval = new IlrPredefinedUnaryEvaluator(PosIncrInt16Evaluator);
            //int
            int32Eval = new IlrPredefinedUnaryEvaluator(PosIncrInt32Evaluator);
            //long
            int64Eval = new IlrPredefinedUnaryEvaluator(PosIncrInt64Evaluator);
            //uint32
            uint32Eval = new IlrPredefinedUnaryEvaluator(PosIncrUInt32Evaluator);
            //uint64
            uint64Eval = new IlrPredefinedUnaryEvaluator(PosIncrUInt64Evaluator);
            //uint16
            uint16Eval = new IlrPredefinedUnaryEvaluator(PosIncrUInt16Evaluator);
            //byte
            byteEval = new IlrPredefinedUnaryEvaluator(PosIncrByteEvaluator);
            //double
            doubleEval = new IlrPredefinedUnaryEvaluator(PosIncrDoubleEvaluator);
            //float
            singleEval = new IlrPredefinedUnaryEvaluator(PosIncrSingleEvaluator);
            //decimal
            decimalEval = new IlrPredefinedUnaryEvaluator(PosIncrDecimalEvaluator);

            //fill it up
            kind = POSTFIX_INCR;
            // POSTFIX_INCR is block 6, covering indices 96 to 111. Its delegates compute the same
            // sums as the PREFIX_INCR ones.
            evaluators[ComputeIndex(kind, TypeCode.Single)] = singleEval;
            evaluators[ComputeIndex(kind, TypeCode.Decimal)] = decimalEval;
            evaluators[ComputeIndex(kind, TypeCode.Double)] = doubleEval;
            evaluators[ComputeIndex(kind, TypeCode.Char)] = (charEval);
            evaluators[ComputeIndex(kind, TypeCode.SByte)] = (sbyteEval);
            evaluators[ComputeIndex(kind, TypeCode.Int16)] = (int16Eval);
            evaluators[ComputeIndex(kind, TypeCode.Int32)] = (int32Eval);
            evaluators[ComputeIndex(kind, TypeCode.Int64)] = (int64Eval);
            evaluators[ComputeIndex(kind, TypeCode.UInt16)] = (uint16Eval);
            evaluators[ComputeIndex(kind, TypeCode.UInt32)] = (uint32Eval);
            evaluators[ComputeIndex(kind, TypeCode.UInt64)] = (uint64Eval);
            evaluators[ComputeIndex(kind, TypeCode.Byte)] = (byteEval);
            // The SByte (101) and Char (100) slots end up holding PosIncrInt32Evaluator.
            evaluators[ComputeIndex(kind, TypeCode.SByte)] = (int32Eval);
            evaluators[ComputeIndex(kind, TypeCode.Char)] = (int32Eval);

            //POSTFIX_DECR
            //char
            charEval = new IlrPredefinedUnaryEvaluator(PosDecrCharEvaluator);
            //sbyte
            sbyteEval = new IlrPredefinedUnaryEvaluator(PosDecrSByteEvaluator);
            //short
            int16Eval = new IlrPredefinedUnaryEvaluator(PosDecrInt16Evaluator);
            //int
            int32Eval = new IlrPredefinedUnaryEvaluator(PosDecrInt32Evaluator);
            //long
            int64Eval = new IlrPredefinedUnaryEvaluator(PosDecrInt64Evaluator);
            //uint32
            uint32Eval = new IlrPredefinedUnaryEvaluator(PosDecrUInt32Evaluator);
            //uint64
            uint64Eval = new IlrPredefinedUnaryEvaluator(PosDecrUInt64Evaluator);
            //uint16
            uint16Eval = new IlrPredefinedUnaryEvaluator(PosDecrUInt16Evaluator);
            //byte
            byteEval = new IlrPredefinedUnaryEvaluator(PosDecrByteEvaluator);
            //double
            doubleEval = new IlrPredefinedUnaryEvaluator(PosDecrDoubleEvaluator);
            //float
            singleEval = new IlrPredefinedUnaryEvaluator(PosDecrSingleEvaluator);
            //decimal
            decimalEval = new IlrPredefinedUnaryEvaluator(PosDecrDecimalEvaluator);

            //fill it up
            kind = POSTFIX_DECR;
            // POSTFIX_DECR is block 7, covering indices 112 to 127, the last block that fits the
            // sixteen-slot layout.
            evaluators[ComputeIndex(kind, TypeCode.Single)] = singleEval;
            evaluators[ComputeIndex(kind, TypeCode.Decimal)] = decimalEval;
            evaluators[ComputeIndex(kind, TypeCode.Double)] = doubleEval;
            evaluators[ComputeIndex(kind, TypeCode.Char)] = (charEval);
            evaluators[ComputeIndex(kind, TypeCode.SByte)] = (sbyteEval);
            evaluators[ComputeIndex(kind, TypeCode.Int16)] = (int16Eval);
            evaluators[ComputeIndex(kind, TypeCode.Int32)] = (int32Eval);
            evaluators[ComputeIndex(kind, TypeCode.Int64)] = (int64Eval);
            evaluators[ComputeIndex(kind, TypeCode.UInt16)] = (uint16Eval);
            evaluators[ComputeIndex(kind, TypeCode.UInt32)] = (uint32Eval);
            evaluators[ComputeIndex(kind, TypeCode.UInt64)] = (uint64Eval);
            evaluators[ComputeIndex(kind, TypeCode.Byte)] = (byteEval);
            // The SByte (117) and Char (116) slots end up holding PosDecrInt32Evaluator.
            evaluators[ComputeIndex(kind, TypeCode.SByte)] = (int32Eval);
            evaluators[ComputeIndex(kind, TypeCode.Char)] = (int32Eval);

            ///////////////////////////////////////////
            /// Fill up the castEvaluators  Table
            /////////////////////////////////////////
            TypeCode tmp = TypeCode.Int64;
            // The Int64 source row starts at 11 * 32 = 352, and each store adds the target
            // TypeCode. So Int16 lands at 359, Char at 356 and Single at 365.
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Int16)] = (new IlrPredefinedUnaryEvaluator(CastInt64ToInt16));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Int32)] = (new IlrPredefinedUnaryEvaluator(CastInt64ToInt32));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Int64)] = (new IlrPredefinedUnaryEvaluator(CastInt64ToInt64));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.UInt16)] = (new IlrPredefinedUnaryEvaluator(CastInt64ToUInt16));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.UInt32)] = (new IlrPredefinedUnaryEvaluator(CastInt64ToUInt32));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.UInt64)] = (new IlrPredefinedUnaryEvaluator(CastInt64ToUInt64));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Byte)] = (new IlrPredefinedUnaryEvaluator(CastInt64ToByte));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.SByte)] = (new IlrPredefinedUnaryEvaluator(CastInt64ToSByte));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Char)] = (new IlrPredefinedUnaryEvaluator(CastInt64ToChar));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Decimal)] = (new IlrPredefinedUnaryEvaluator(CastInt64ToDecimal));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Double)] = (new IlrPredefinedUnaryEvaluator(CastInt64ToDouble));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Single)] = (new IlrPredefinedUnaryEvaluator(CastInt64ToSingle));

            // The Int32 row starts at 9 * 32 = 288. Int32 to Decimal lands at 288 + 15 = 303 and
            // Int32 to Int64 at 299.
            tmp = TypeCode.Int32;
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Int16)] = (new IlrPredefinedUnaryEvaluator(CastInt32ToInt16));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Int32)] = (new IlrPredefinedUnaryEvaluator(CastInt32ToInt32));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Int64)] = (new IlrPredefinedUnaryEvaluator(CastInt32ToInt64));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.UInt16)] = (new IlrPredefinedUnaryEvaluator(CastInt32ToUInt16));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.UInt32)] = (new IlrPredefinedUnaryEvaluator(CastInt32ToUInt32));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.UInt64)] = (new IlrPredefinedUnaryEvaluator(CastInt32ToUInt64));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Byte)] = (new IlrPredefinedUnaryEvaluator(CastInt32ToByte));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.SByte)] = (new IlrPredefinedUnaryEvaluator(CastInt32ToSByte));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Char)] = (new IlrPredefinedUnaryEvaluator(CastInt32ToChar));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Decimal)] = (new IlrPredefinedUnaryEvaluator(CastInt32ToDecimal));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Double)] = (new IlrPredefinedUnaryEvaluator(CastInt32ToDouble));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Single)] = (new IlrPredefinedUnaryEvaluator(CastInt32ToSingle));

            // The Int16 row starts at 7 * 32 = 224. Each row writes the same twelve targets: Char
            // and the integral, floating and decimal types.
            tmp = TypeCode.Int16;
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Int16)] = (new IlrPredefinedUnaryEvaluator(CastInt16ToInt16));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Int32)] = (new IlrPredefinedUnaryEvaluator(CastInt16ToInt32));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Int64)] = (new IlrPredefinedUnaryEvaluator(CastInt16ToInt64));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.UInt16)] = (new IlrPredefinedUnaryEvaluator(CastInt16ToUInt16));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.UInt32)] = (new IlrPredefinedUnaryEvaluator(CastInt16ToUInt32));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.UInt64)] = (new IlrPredefinedUnaryEvaluator(CastInt16ToUInt64));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Byte)] = (new IlrPredefinedUnaryEvaluator(CastInt16ToByte));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.SByte)] = (new IlrPredefinedUnaryEvaluator(CastInt16ToSByte));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Char)] = (new IlrPredefinedUnaryEvaluator(CastInt16ToChar));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Decimal)] = (new IlrPredefinedUnaryEvaluator(CastInt16ToDecimal));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Double)] = (new IlrPredefinedUnaryEvaluator(CastInt16ToDouble));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Single)] = (new IlrPredefinedUnaryEvaluator(CastInt16ToSingle));


            // The UInt64 row starts at 12 * 32 = 384. Boolean, Object and String get neither a row
            // nor a column in any of these blocks, so lookups involving them find null.
            tmp = TypeCode.UInt64;
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Int16)] = (new IlrPredefinedUnaryEvaluator(CastUInt64ToInt16));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Int32)] = (new IlrPredefinedUnaryEvaluator(CastUInt64ToInt32));            
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Int64)] = (new IlrPredefinedUnaryEvaluator(CastUInt64ToInt64));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.UInt16)] = (new IlrPredefinedUnaryEvaluator(CastUInt64ToUInt16));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.UInt32)] = (new IlrPredefinedUnaryEvaluator(CastUInt64ToUInt32));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.UInt64)] = (new IlrPredefinedUnaryEvaluator(CastUInt64ToUInt64));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Byte)] = (new IlrPredefinedUnaryEvaluator(CastUInt64ToByte));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.SByte)] = (new IlrPredefinedUnaryEvaluator(CastUInt64ToSByte));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Char)] = (new IlrPredefinedUnaryEvaluator(CastUInt64ToChar));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Decimal)] = (new IlrPredefinedUnaryEvaluator(CastUInt64ToDecimal));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Double)] = (new IlrPredefinedUnaryEvaluator(CastUInt64ToDouble));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Single)] = (new IlrPredefinedUnaryEvaluator(CastUInt64ToSingle));

            // The UInt32 row starts at 10 * 32 = 320.
            tmp = TypeCode.UInt32;
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Int16)] = (new IlrPredefinedUnaryEvaluator(CastUInt32ToInt16));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Int32)] = (new IlrPredefinedUnaryEvaluator(CastUInt32ToInt32));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Int64)] = (new IlrPredefinedUnaryEvaluator(CastUInt32ToInt64));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.UInt16)] = (new IlrPredefinedUnaryEvaluator(CastUInt32ToUInt16));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.UInt32)] = (new IlrPredefinedUnaryEvaluator(CastUInt32ToUInt32));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.UInt64)] = (new IlrPredefinedUnaryEvaluator(CastUInt32ToUInt64));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Byte)] = (new IlrPredefinedUnaryEvaluator(CastUInt32ToByte));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.SByte)] = (new IlrPredefinedUnaryEvaluator(CastUInt32ToSByte));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Char)] = (new IlrPredefinedUnaryEvaluator(CastUInt32ToChar));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Decimal)] = (new IlrPredefinedUnaryEvaluator(CastUInt32ToDecimal));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Double)] = (new IlrPredefinedUnaryEvaluator(CastUInt32ToDouble));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Single)] = (new IlrPredefinedUnaryEvaluator(CastUInt32ToSingle));

            // The UInt16 row starts at 8 * 32 = 256.
            tmp = TypeCode.UInt16;
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Int16)] = (new IlrPredefinedUnaryEvaluator(CastUInt16ToInt16));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Int32)] = (new IlrPredefinedUnaryEvaluator(CastUInt16ToInt32));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Int64)] = (new IlrPredefinedUnaryEvaluator(CastUInt16ToInt64));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.UInt16)] = (new IlrPredefinedUnaryEvaluator(CastUInt16ToUInt16));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.UInt32)] = (new IlrPredefinedUnaryEvaluator(CastUInt16ToUInt32));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.UInt64)] = (new IlrPredefinedUnaryEvaluator(CastUInt16ToUInt64));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Byte)] = (new IlrPredefinedUnaryEvaluator(CastUInt16ToByte));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.SByte)] = (new IlrPredefinedUnaryEvaluator(CastUInt16ToSByte));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Char)] = (new IlrPredefinedUnaryEvaluator(CastUInt16ToChar));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Decimal)] = (new IlrPredefinedUnaryEvaluator(CastUInt16ToDecimal));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Double)] = (new IlrPredefinedUnaryEvaluator(CastUInt16ToDouble));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Single)] = (new IlrPredefinedUnaryEvaluator(CastUInt16ToSingle));

            // The Byte row starts at 6 * 32 = 192.
            tmp = TypeCode.Byte;
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Int16)] = (new IlrPredefinedUnaryEvaluator(CastByteToInt16));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Int32)] = (new IlrPredefinedUnaryEvaluator(CastByteToInt32));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Int64)] = (new IlrPredefinedUnaryEvaluator(CastByteToInt64));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.UInt16)] = (new IlrPredefinedUnaryEvaluator(CastByteToUInt16));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.UInt32)] = (new IlrPredefinedUnaryEvaluator(CastByteToUInt32));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.UInt64)] = (new IlrPredefinedUnaryEvaluator(CastByteToUInt64));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Byte)] = (new IlrPredefinedUnaryEvaluator(CastByteToByte));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.SByte)] = (new IlrPredefinedUnaryEvaluator(CastByteToSByte));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Char)] = (new IlrPredefinedUnaryEvaluator(CastByteToChar));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Decimal)] = (new IlrPredefinedUnaryEvaluator(CastByteToDecimal));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Double)] = (new IlrPredefinedUnaryEvaluator(CastByteToDouble));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Single)] = (new IlrPredefinedUnaryEvaluator(CastByteToSingle));

            // The SByte row starts at 5 * 32 = 160.
            tmp = TypeCode.SByte;
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Int16)] = (new IlrPredefinedUnaryEvaluator(CastSByteToInt16));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Int32)] = (new IlrPredefinedUnaryEvaluator(CastSByteToInt32));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Int64)] = (new IlrPredefinedUnaryEvaluator(CastSByteToInt64));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.UInt16)] = (new IlrPredefinedUnaryEvaluator(CastSByteToUInt16));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.UInt32)] = (new IlrPredefinedUnaryEvaluator(CastSByteToUInt32));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.UInt64)] = (new IlrPredefinedUnaryEvaluator(CastSByteToUInt64));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Byte)] = (new IlrPredefinedUnaryEvaluator(CastSByteToByte));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.SByte)] = (new IlrPredefinedUnaryEvaluator(CastSByteToSByte));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Char)] = (new IlrPredefinedUnaryEvaluator(CastSByteToChar));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Decimal)] = (new IlrPredefinedUnaryEvaluator(CastSByteToDecimal));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Double)] = (new IlrPredefinedUnaryEvaluator(CastSByteToDouble));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Single)] = (new IlrPredefinedUnaryEvaluator(CastSByteToSingle));

            // The Char row starts at 4 * 32 = 128. Char to Char lands at 132.
            tmp = TypeCode.Char;
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Int16)] = (new IlrPredefinedUnaryEvaluator(CastCharToInt16));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Int32)] = (new IlrPredefinedUnaryEvaluator(CastCharToInt32));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Int64)] = (new IlrPredefinedUnaryEvaluator(CastCharToInt64));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.UInt16)] = (new IlrPredefinedUnaryEvaluator(CastCharToUInt16));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.UInt32)] = (new IlrPredefinedUnaryEvaluator(CastCharToUInt32));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.UInt64)] = (new IlrPredefinedUnaryEvaluator(CastCharToUInt64));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Byte)] = (new IlrPredefinedUnaryEvaluator(CastCharToByte));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.SByte)] = (new IlrPredefinedUnaryEvaluator(CastCharToSByte));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Char)] = (new IlrPredefinedUnaryEvaluator(CastCharToChar));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Decimal)] = (new IlrPredefinedUnaryEvaluator(CastCharToDecimal));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Double)] = (new IlrPredefinedUnaryEvaluator(CastCharToDouble));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Single)] = (new IlrPredefinedUnaryEvaluator(CastCharToSingle));

            // The Single row starts at 13 * 32 = 416.
            tmp = TypeCode.Single;
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Int16)] = (new IlrPredefinedUnaryEvaluator(CastSingleToInt16));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Int32)] = (new IlrPredefinedUnaryEvaluator(CastSingleToInt32));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Int64)] = (new IlrPredefinedUnaryEvaluator(CastSingleToInt64));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.UInt16)] = (new IlrPredefinedUnaryEvaluator(CastSingleToUInt16));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.UInt32)] = (new IlrPredefinedUnaryEvaluator(CastSingleToUInt32));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.UInt64)] = (new IlrPredefinedUnaryEvaluator(CastSingleToUInt64));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Byte)] = (new IlrPredefinedUnaryEvaluator(CastSingleToByte));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.SByte)] = (new IlrPredefinedUnaryEvaluator(CastSingleToSByte));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Char)] = (new IlrPredefinedUnaryEvaluator(CastSingleToChar));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Decimal)] = (new IlrPredefinedUnaryEvaluator(CastSingleToDecimal));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Double)] = (new IlrPredefinedUnaryEvaluator(CastSingleToDouble));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Single)] = (new IlrPredefinedUnaryEvaluator(CastSingleToSingle));

            // The Double row starts at 14 * 32 = 448.
            tmp = TypeCode.Double;
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Int16)] = (new IlrPredefinedUnaryEvaluator(CastDoubleToInt16));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Int32)] = (new IlrPredefinedUnaryEvaluator(CastDoubleToInt32));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Int64)] = (new IlrPredefinedUnaryEvaluator(CastDoubleToInt64));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.UInt16)] = (new IlrPredefinedUnaryEvaluator(CastDoubleToUInt16));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.UInt32)] = (new IlrPredefinedUnaryEvaluator(CastDoubleToUInt32));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.UInt64)] = (new IlrPredefinedUnaryEvaluator(CastDoubleToUInt64));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Byte)] = (new IlrPredefinedUnaryEvaluator(CastDoubleToByte));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.SByte)] = (new IlrPredefinedUnaryEvaluator(CastDoubleToSByte));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Char)] = (new IlrPredefinedUnaryEvaluator(CastDoubleToChar));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Decimal)] = (new IlrPredefinedUnaryEvaluator(CastDoubleToDecimal));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Double)] = (new IlrPredefinedUnaryEvaluator(CastDoubleToDouble));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Single)] = (new IlrPredefinedUnaryEvaluator(CastDoubleToSingle));

            // The Decimal row starts at 15 * 32 = 480. Decimal to Decimal at 495 is the highest
            // index Init writes.
            tmp = TypeCode.Decimal;
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Int16)] = (new IlrPredefinedUnaryEvaluator(CastDecimalToInt16));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Int32)] = (new IlrPredefinedUnaryEvaluator(CastDecimalToInt32));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Int64)] = (new IlrPredefinedUnaryEvaluator(CastDecimalToInt64));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.UInt16)] = (new IlrPredefinedUnaryEvaluator(CastDecimalToUInt16));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.UInt32)] = (new IlrPredefinedUnaryEvaluator(CastDecimalToUInt32));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.UInt64)] = (new IlrPredefinedUnaryEvaluator(CastDecimalToUInt64));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Byte)] = (new IlrPredefinedUnaryEvaluator(CastDecimalToByte));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.SByte)] = (new IlrPredefinedUnaryEvaluator(CastDecimalToSByte));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Char)] = (new IlrPredefinedUnaryEvaluator(CastDecimalToChar));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Decimal)] = (new IlrPredefinedUnaryEvaluator(CastDecimalToDecimal));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Double)] = (new IlrPredefinedUnaryEvaluator(CastDecimalToDouble));
            castEvaluators[ComputeCastIndex(tmp, TypeCode.Single)] = (new IlrPredefinedUnaryEvaluator(CastDecimalToSingle));

            ///////////////////////////////////////////
            /// Fill up the businessEvaluators  Table
            /////////////////////////////////////////
            kind = POSITIVE;
            // Business operators carry their own kind and JAVA_* number. POSITIVE gets int, long,
            // float and double (0 to 3) at indices 0 to 3; its boolean slot 4 stays null.
            businessEvaluators[ComputeIndex(kind, 0)] = new IlrBusinessUnaryOperator(kind, 0);
            businessEvaluators[ComputeIndex(kind, 1)] = new IlrBusinessUnaryOperator(kind, 1);
            businessEvaluators[ComputeIndex(kind, 2)] = new IlrBusinessUnaryOperator(kind, 2);
            businessEvaluators[ComputeIndex(kind, 3)] = new IlrBusinessUnaryOperator(kind, 3);

            // The NEGATIVE block gets the same four numeric types, at indices 16 to 19.
            kind = NEGATIVE;
            businessEvaluators[ComputeIndex(kind, 0)] = new IlrBusinessUnaryOperator(kind, 0);
            businessEvaluators[ComputeIndex(kind, 1)] = new IlrBusinessUnaryOperator(kind, 1);
            businessEvaluators[ComputeIndex(kind, 2)] = new IlrBusinessUnaryOperator(kind, 2);
            businessEvaluators[ComputeIndex(kind, 3)] = new IlrBusinessUnaryOperator(kind, 3);

            // NOT also covers JAVA_BOOLEAN (4), filling indices 32 to 36.
            kind = NOT;
            businessEvaluators[ComputeIndex(kind, 0)] = new IlrBusinessUnaryOperator(kind, 0);
            businessEvaluators[ComputeIndex(kind, 1)] = new IlrBusinessUnaryOperator(kind, 1);
            businessEvaluators[ComputeIndex(kind, 2)] = new IlrBusinessUnaryOperator(kind, 2);
            businessEvaluators[ComputeIndex(kind, 3)] = new IlrBusinessUnaryOperator(kind, 3);
            businessEvaluators[ComputeIndex(kind, 4)] = new IlrBusinessUnaryOperator(kind, 4);

            // CAST is block 3, filled at indices 48 to 52 for all five JAVA_* numbers.
            kind = CAST;
            businessEvaluators[ComputeIndex(kind, 0)] = new IlrBusinessUnaryOperator(kind, 0);
            businessEvaluators[ComputeIndex(kind, 1)] = new IlrBusinessUnaryOperator(kind, 1);
            businessEvaluators[ComputeIndex(kind, 2)] = new IlrBusinessUnaryOperator(kind, 2);
            businessEvaluators[ComputeIndex(kind, 3)] = new IlrBusinessUnaryOperator(kind, 3);
            businessEvaluators[ComputeIndex(kind, 4)] = new IlrBusinessUnaryOperator(kind, 4);

            // Increments and decrements take all five JAVA_* numbers, boolean included. This block
            // fills indices 64 to 68.
            kind = PREFIX_INCR;
            businessEvaluators[ComputeIndex(kind, 0)] = new IlrBusinessUnaryOperator(kind, 0);
            businessEvaluators[ComputeIndex(kind, 1)] = new IlrBusinessUnaryOperator(kind, 1);
            businessEvaluators[ComputeIndex(kind, 2)] = new IlrBusinessUnaryOperator(kind, 2);
            businessEvaluators[ComputeIndex(kind, 3)] = new IlrBusinessUnaryOperator(kind, 3);
            businessEvaluators[ComputeIndex(kind, 4)] = new IlrBusinessUnaryOperator(kind, 4);

            // PREFIX_DECR business operators occupy indices 80 to 84.
            kind = PREFIX_DECR;
            businessEvaluators[ComputeIndex(kind, 0)] = new IlrBusinessUnaryOperator(kind, 0);
            businessEvaluators[ComputeIndex(kind, 1)] = new IlrBusinessUnaryOperator(kind, 1);
            businessEvaluators[ComputeIndex(kind, 2)] = new IlrBusinessUnaryOperator(kind, 2);
            businessEvaluators[ComputeIndex(kind, 3)] = new IlrBusinessUnaryOperator(kind, 3);
            businessEvaluators[ComputeIndex(kind, 4)] = new IlrBusinessUnaryOperator(kind, 4);

            // POSTFIX_INCR business operators occupy indices 96 to 100.
            kind = POSTFIX_INCR;
            businessEvaluators[ComputeIndex(kind, 0)] = new IlrBusinessUnaryOperator(kind, 0);
            businessEvaluators[ComputeIndex(kind, 1)] = new IlrBusinessUnaryOperator(kind, 1);
            businessEvaluators[ComputeIndex(kind, 2)] = new IlrBusinessUnaryOperator(kind, 2);
            businessEvaluators[ComputeIndex(kind, 3)] = new IlrBusinessUnaryOperator(kind, 3);
            businessEvaluators[ComputeIndex(kind, 4)] = new IlrBusinessUnaryOperator(kind, 4);

            // POSTFIX_DECR business operators occupy indices 112 to 116.
            kind = POSTFIX_DECR;
            businessEvaluators[ComputeIndex(kind, 0)] = new IlrBusinessUnaryOperator(kind, 0);
            businessEvaluators[ComputeIndex(kind, 1)] = new IlrBusinessUnaryOperator(kind, 1);
            businessEvaluators[ComputeIndex(kind, 2)] = new IlrBusinessUnaryOperator(kind, 2);
            businessEvaluators[ComputeIndex(kind, 3)] = new IlrBusinessUnaryOperator(kind, 3);
            businessEvaluators[ComputeIndex(kind, 4)] = new IlrBusinessUnaryOperator(kind, 4);
        }

        /// <summary>
        /// Finds a business operator from a native CLR Type. CheckType converts the type into the
        /// matching JAVA_* number, and ComputeIndex combines it with kind. Example: NEGATIVE on
        /// typeof(long) gives 1 * 16 + 1 = 17.
        /// </summary>
        public static IlrUnaryOperator GetEvaluator(Type t1, int kind)
        {
            // at this point, let's restrict the double,float,long and int types to the java case
            // where some specific machinery is in place (costly on .NET)
            int i1 = CheckType(t1);
            // For a type other than int, long, float or double, CheckType yields -1, which is not
            // one of the JAVA_* numbers the table is filled with.
            return businessEvaluators[ComputeIndex(kind, i1)];
        }

        /// <summary>
        /// The returned numbers equal JAVA_DOUBLE, JAVA_FLOAT, JAVA_LONG and JAVA_INT. The test is
        /// Type identity, so nullable versions, enums and every other type fall through to -1.
        /// </summary>
        private static int CheckType(Type c)
        {
            if (c == typeof(double))
                return 3;
            if (c == typeof(float))
                return 2;
            if (c == typeof(long))
                return 1;
            if (c == typeof(int))
                return 0;
            return -1;
        }

        /// <summary>
        /// Compares the class with each primitive class of its own reflect via Equals, in the order
        /// int, long, float, double, boolean, and returns the matching JAVA_* number. Anything
        /// else, including short or char, throws NotSupportedException, whose message is the same
        /// text whatever the kind.
        /// </summary>
        private static int FindJavaType(IlrReflectClass t1)
        {
            int javaType = -1;
            if (t1.Equals(t1.GetReflect().IntType()))
                javaType = JAVA_INT;
            else if (t1.Equals(t1.GetReflect().LongType()))
                javaType = JAVA_LONG;
            else if (t1.Equals(t1.GetReflect().FloatType()))
                javaType = JAVA_FLOAT;
            else if (t1.Equals(t1.GetReflect().DoubleType()))
                javaType = JAVA_DOUBLE;
            else if (t1.Equals(t1.GetReflect().BooleanType()))
                javaType = JAVA_BOOLEAN;
            else
                throw new NotSupportedException("POSITIVE");
            return javaType;
        }

        //this is the mindblow that provide evaluators for B to B or B to X operations.
        public static IlrUnaryOperator GetEvaluator(IlrReflectClass t1, int kind)
        {
            // A business class goes straight to the business table and never reaches the custom or
            // predefined lookups. A null t1 skips this branch because && stops before GetReflect.
            // POSITIVE and NEGATIVE have no boolean business entry, so a boolean operand of those
            // kinds returns null from here.
            if (t1 != null && t1.GetReflect().IsBusiness()){
                return businessEvaluators[ComputeIndex(kind, FindJavaType(t1))];
            }
            //first look in the custom evaluators
            IlrUnaryOperator op1 = IlrCustomUnaryEvaluator.GetOperator(t1, kind);
            // An operator registered through IlrCustomUnaryEvaluator for this class and kind takes
            // priority over the predefined table.
            if (op1 != null)
                return op1;
            //now see if there's a predefined evaluator
            IlrPredefinedUnaryEvaluator evaluator = GetPredefinedEvaluator(kind, t1);
            // The delegate found is wrapped in a new IlrUnaryOperatorImpl on each call, so callers
            // get distinct operator objects that share one delegate.
            if (evaluator != null)
                return new IlrUnaryOperatorImpl(kind, (IlrPredefinedUnaryEvaluator)evaluator);
            // Null tells the caller that neither a custom nor a predefined evaluator exists for
            // this kind and type.
            return null;
        }
        

        /// <summary>
        /// Chooses the cast rules by the source class. If its reflect reports IsBusiness, the
        /// business rules apply; otherwise, and also when t1 is null, the native rules apply.
        /// </summary>
        public static IlrUnaryOperator GetCastEvaluator(IlrReflectClass t1, IlrReflectClass t2)
        {
            if (t1 != null && t1.GetReflect().IsBusiness())
            {
                return BusinessGetCastEvaluator(t1, t2);
            }
            return NativeGetCastEvaluator(t1, t2);
        }


        //internal because treeimpl uses it to find out whether cast is allowed or not.
        internal static IlrUnaryOperator BusinessGetCastEvaluator(IlrReflectClass initialClass, IlrReflectClass resultClass)
        {
            // The reflect is taken from resultClass, so resultClass must not be null. The boolean
            // and char classes fetched here are compared below by reference.
            IlrReflect reflect = resultClass.GetReflect();
            IlrReflectClass booleanType = reflect.BooleanType();
            IlrReflectClass charType = reflect.CharType();
            // A null source cast to a non-primitive class gives an identity operator, so the value
            // passes through unchanged.
            if (initialClass == null && (!resultClass.IsPrimitive()))
            {
                return new IlrCastOperatorImpl(CAST, new IlrPredefinedUnaryEvaluator(IdentityCast));
            }
            // Between two non-primitive classes the conversion is checked at run time by
            // IlrClassCastEvaluator against the result class.
            if ((!initialClass.IsPrimitive()) && (!resultClass.IsPrimitive()))
            {
                return new IlrClassCastEvaluator(resultClass);
            }
            // Equal classes give an identity cast only for boolean and char. Equal numeric classes
            // fall through to the table lookup below.
            if (initialClass == resultClass)
            {
                if ((initialClass == booleanType) || (initialClass == charType))
                {
                    return new IlrCastOperatorImpl(CAST, new IlrPredefinedUnaryEvaluator(IdentityCast));
                }
            }
            // A number cast to char returns IdentityCast, so the boxed number comes back as it
            // was, unconverted.
            if (initialClass.IsNumber() && resultClass == charType) //B to char
            {
                return new IlrCastOperatorImpl(CAST, new IlrPredefinedUnaryEvaluator(IdentityCast));
            }
            // A char or number cast to a number is looked up in castEvaluators, using type codes
            // produced by BusinessGetTypeCode.
            if (initialClass == charType || initialClass.IsNumber())
            {
                if (resultClass.IsNumber())
                {
                    // BusinessGetTypeCode returns Object for char and for any class it does not
                    // map. No table entry has Object as either row or column, so such a lookup
                    // finds null and the identity cast below is used.
                    TypeCode resultClassTypeCode = BusinessGetTypeCode(resultClass);
                    TypeCode initialClassTypeCode = BusinessGetTypeCode(initialClass);
                    IlrPredefinedUnaryEvaluator evaluator = castEvaluators[ComputeCastIndex(resultClassTypeCode, initialClassTypeCode)];
                    if (evaluator != null)
                    {
                        return new IlrCastOperatorImpl(CAST, evaluator);
                    }
                    // With no table entry the operator still succeeds: IdentityCast hands back the
                    // original boxed value.
                    return new IlrCastOperatorImpl(CAST, new IlrPredefinedUnaryEvaluator(IdentityCast));
                }
            }
            // All other combinations yield null. Examples are boolean to a number, or a number to
            // a non-primitive class, which passes the check at 572 but fails the one at 574.
            return null;
        }

        /// <summary>
        /// Maps the six numeric classes of the business reflect (byte, short, int, long, float,
        /// double) to TypeCodes by reference comparison. Every other class, char and boolean
        /// included, maps to TypeCode.Object.
        /// </summary>
        private static TypeCode BusinessGetTypeCode(IlrReflectClass resultClass)
        {
            IlrReflect reflect = resultClass.GetReflect();
            TypeCode resultClassTypeCode = TypeCode.Object;
            if (resultClass == reflect.ByteType())
            {
                resultClassTypeCode = TypeCode.Byte;
            }
            else if (resultClass == reflect.ShortType())
            {
                resultClassTypeCode = TypeCode.Int16;
            }
            else if (resultClass == reflect.IntType())
            {
                resultClassTypeCode = TypeCode.Int32;
            }
            else if (resultClass == reflect.LongType())
            {
                resultClassTypeCode = TypeCode.Int64;
            }
            else if (resultClass == reflect.FloatType())
            {
                resultClassTypeCode = TypeCode.Single;
            }
            else if (resultClass == reflect.DoubleType())
            {
                resultClassTypeCode = TypeCode.Double;
            }
            return resultClassTypeCode;
        }
        
        /// <summary>
        /// Works from the CLR Types behind the two classes. A null target with a non-primitive
        /// source returns an identity operator before any Type is read.
        /// </summary>
        internal static IlrUnaryOperator NativeGetCastEvaluator(IlrReflectClass t1, IlrReflectClass t2)
        {
            if (t2 == null && (!t1.IsPrimitive()))
            {
                return new IlrUnaryOperatorImpl(CAST, new IlrPredefinedUnaryEvaluator(IdentityCast));
            }
            // Both classes must be IlrType instances; the reference cast throws
            // InvalidCastException for any other IlrReflectClass.
            Type c1 = ((IlrType)t1).GetNativeClass();
            Type c2 = ((IlrType)t2).GetNativeClass();
            // An enum is replaced by its underlying integral type. For example, an enum based on
            // int is looked up through the Int32 type code.
            if (c1.IsEnum)
            {
                c1 = Enum.GetUnderlyingType(c1);
            }
            if (c2.IsEnum)
            {
                c2 = Enum.GetUnderlyingType(c2);
            }
            // decimal is not a CLR primitive (Type.IsPrimitive is false), so decimal to decimal
            // and decimal to a class also take this branch and get a class cast evaluator.
            if ((!c1.IsPrimitive) && (!c2.IsPrimitive))
            {
                return new IlrClassCastEvaluator(t2);
            }
            // The target's type code (c2) is passed as the first argument, the one multiplied by
            // 32, and the source's as the second. A null slot leads to the identity cast below.
            IlrPredefinedUnaryEvaluator evaluator = castEvaluators[ComputeCastIndex(Type.GetTypeCode(c2), Type.GetTypeCode(c1))];
            if (evaluator != null)
            {
                return new IlrCastOperatorImpl(CAST, evaluator);
            }
            //no need to cast
            return new IlrCastOperatorImpl(CAST, new IlrPredefinedUnaryEvaluator(IdentityCast));
        }
        /// <summary>
        /// Overload taking classes. It resolves both native Types and passes the source ("from")
        /// code first, matching the order Init stores. Example: from int to long gives 9 * 32 + 11
        /// = 299, the slot holding CastInt32ToInt64.
        /// </summary>
        internal static int ComputeCastIndex(IlrReflectClass to, IlrReflectClass from)
        {
            Type cto = ((IlrType)to).GetNativeClass();
            Type cfrom = ((IlrType)from).GetNativeClass();
            return ComputeCastIndex(Type.GetTypeCode(cfrom), Type.GetTypeCode(cto));
        }

        /// <summary>
        /// Shifting by 5 multiplies by 32. Each first-argument row therefore has 32 slots, more
        /// than the largest TypeCode value (String, 18) needs, so rows never overlap.
        /// </summary>
        internal static int ComputeCastIndex(TypeCode from, TypeCode to)
        {
            return ((int)from << 5) + (int)to;
        }


        /// <summary>
        /// Reads the IlrEvaluatorAttribute from the method behind the delegate, ignoring inherited
        /// attributes. Indexing [0] throws IndexOutOfRangeException when the method has no such
        /// attribute, so only delegates to attributed methods like those below may be passed.
        /// </summary>
        private static IlrEvaluatorAttribute GetAttribute(Delegate op)
        {
            Type t = typeof(IlrEvaluatorAttribute);
            return (IlrEvaluatorAttribute)op.Method.GetCustomAttributes(t,false)[0];
        }

        /// <summary>
        /// Reverses FindJavaType: turns a JAVA_* number back into the corresponding class of the
        /// given reflect. Any other number gives null.
        /// </summary>
        public static IlrReflectClass GetBusinessResultType(IlrReflect reflect, int javatype)
        {
            switch (javatype)
            {
                case IlrUnaryEvaluator.JAVA_BOOLEAN: return reflect.BooleanType();
                case IlrUnaryEvaluator.JAVA_INT: return reflect.IntType();
                case IlrUnaryEvaluator.JAVA_LONG: return reflect.LongType();
                case IlrUnaryEvaluator.JAVA_FLOAT: return reflect.FloatType();
                case IlrUnaryEvaluator.JAVA_DOUBLE: return reflect.DoubleType();
                default:
                    return null;
            }
        }

        /// <summary>
        /// Reports the result type that a delegate's attribute declares. Example: NegCharEvaluator
        /// is tagged Int32, so this returns typeof(int). TypeCodes without a case (Empty, DBNull,
        /// DateTime) give null.
        /// </summary>
        public static Type GetResultType(Delegate op)
        {
            switch (GetAttribute(op).Code)
            {
                case TypeCode.Boolean:
                    return typeof(bool);
                case TypeCode.SByte:
                    return typeof(sbyte);
                case TypeCode.Byte:
                    return typeof(byte);
                case TypeCode.Char:
                    return typeof(char);
                case TypeCode.Int16:
                    return typeof(short);
                case TypeCode.UInt16:
                    return typeof(ushort);
                case TypeCode.Int32:
                    return typeof(int);
                case TypeCode.UInt32:
                    return typeof(uint);
                case TypeCode.Int64:
                    return typeof(long);
                case TypeCode.UInt64:
                    return typeof(ulong);
                case TypeCode.Single:
                    return typeof(float);
                case TypeCode.Double:
                    return typeof(double);
                case TypeCode.Decimal:
                    return typeof(decimal);
                case TypeCode.String:
                    return typeof(string);
                case TypeCode.Object:
                    return typeof(object);
                default: return null;
            }
        }

        //int kind is important for business rules, not for standard thing
        internal static IlrPredefinedUnaryEvaluator GetPredefinedEvaluator(int kind, IlrReflectClass type1)
        {
            // The index comes from the operand's native TypeCode. Kind CAST and every slot Init
            // left empty read as null, and null is returned as is.
            IlrPredefinedUnaryEvaluator evaluator = evaluators[ComputeIndex(kind, type1)];
            if (evaluator != null)
            {
                return evaluator;
            }
            return null;
        }

        /// <summary>
        /// Resolves the class to its CLR Type, then its TypeCode. Type.GetTypeCode reports an enum
        /// as its underlying integral code. A class that is not an IlrType throws
        /// InvalidCastException.
        /// </summary>
        private static int ComputeIndex(int kind, IlrReflectClass left)
        {
            return ComputeIndex(kind, Type.GetTypeCode(((IlrType)left).GetNativeClass()));
        }
        /// <summary>
        /// Example: POSTFIX_DECR on Double gives (17 - 10) * 16 + 14 = 126.
        /// </summary>
        private static int ComputeIndex(int kind, TypeCode left)
        {
            kind = kind - POSITIVE;
            int i = kind << 4;  // kind * 16
            return i + (int)left;
        }
        /// <summary>
        /// Same arithmetic with a JAVA_* number in place of a TypeCode. Example: CAST on JAVA_LONG
        /// gives 3 * 16 + 1 = 49.
        /// </summary>
        private static int ComputeIndex(int kind, int left)
        {
            kind = kind - POSITIVE;
            int i = kind << 4;  // kind * 16
            return i + left;
        }
        /// <summary>
        /// Gives only the start of a 512-slot block for a kind, with no type offset. Example:
        /// PREFIX_DECR gives 5 * 512 = 2560.
        /// </summary>
        private static int ComputeIndex(int kind)
        {
            kind = kind - POSITIVE;
            //kind*16*32
            int i = kind << 4 << 5;
            return i;
        }

        /// <summary>
        /// Returns its argument unchanged, as the same object reference.
        /// </summary>
        public static object B2XEvaluator(object o1)
        {
            return o1;
        }

        #region unary evaluator methods
        // All predefined evaluators (for primitive types) take an "object" as an argument and another "object" as output.


        //// POSITIVE evaluators
        [IlrEvaluator(TypeCode.Char)]
        public static object PosCharEvaluator(object o1)
        {
            // Convert.ToChar accepts a char, a one-character string or an integral value in 0 to
            // 65535. It throws InvalidCastException for bool, float, double and decimal, and a
            // null operand yields '\0'.
            return Convert.ToChar(o1);
        }
        [IlrEvaluator(TypeCode.SByte)]
        public static object PosSByteEvaluator(object o1)
        {
            // Convert.ToSByte throws OverflowException outside -128 to 127 (e.g. 200), then the
            // result is widened to a boxed int.
            return (int)Convert.ToSByte(o1);
        }
        [IlrEvaluator(TypeCode.Int16)]
        public static object PosInt16Evaluator(object o1)
        {
            // Range-checked conversion to short, then widened to a boxed int. Both 32768 and
            // -32769 throw OverflowException.
            return (int)Convert.ToInt16(o1);
        }
        [IlrEvaluator(TypeCode.Int32)]
        public static object PosInt32Evaluator(object o1)
        {
            // Convert.ToInt32 rounds floating inputs to the nearest integer, ties to even, so 2.5
            // gives 2 and 3.5 gives 4, unlike the truncating casts further down. A string such as
            // "12" is parsed to 12. A null operand gives 0.
            return Convert.ToInt32(o1);
        }
        [IlrEvaluator(TypeCode.Int64)]
        public static object PosInt64Evaluator(object o1)
        {
            // Converts to long and keeps it long; out-of-range floating values throw
            // OverflowException.
            return Convert.ToInt64(o1);
        }
        [IlrEvaluator(TypeCode.UInt32)]
        public static object PosUInt32Evaluator(object o1)
        {
            // The result stays a boxed uint with no widening. A negative input such as -1 throws
            // OverflowException.
            return Convert.ToUInt32(o1);
        }
        [IlrEvaluator(TypeCode.UInt64)]
        public static object PosUInt64Evaluator(object o1)
        {
            // The result stays a boxed ulong; negative inputs throw OverflowException.
            return Convert.ToUInt64(o1);
        }
        [IlrEvaluator(TypeCode.UInt16)]
        public static object PosUInt16Evaluator(object o1)
        {
            // Converted to ushort and widened to a boxed int, so 65535 comes back as int 65535.
            return (int)Convert.ToUInt16(o1);
        }
        [IlrEvaluator(TypeCode.Byte)]
        public static object PosByteEvaluator(object o1)
        {
            // Converted to byte (0 to 255, otherwise OverflowException) and widened to a boxed
            // int.
            return (int)Convert.ToByte(o1);
        }
        [IlrEvaluator(TypeCode.Double)]
        public static object PosDoubleEvaluator(object o1)
        {
            // Keeps the double type; a null operand gives 0.0.
            return Convert.ToDouble(o1);
        }
        [IlrEvaluator(TypeCode.Single)]
        public static object PosSingleEvaluator(object o1)
        {
            // Keeps the float type; converting a double outside float range yields infinity rather
            // than throwing.
            return Convert.ToSingle(o1);
        }
        [IlrEvaluator(TypeCode.Decimal)]
        public static object PosDecimalEvaluator(object o1)
        {
            // Keeps the decimal type; a double that is NaN or infinite throws OverflowException.
            return Convert.ToDecimal(o1);
        }


        //// NEGATIVE evaluators
        [IlrEvaluator(TypeCode.Int32)]
        public static object NegCharEvaluator(object o1)
        {
            // Unary minus on a char yields an int, which the Int32 attribute reflects. Example:
            // 'A' (65) gives -65.
            return -Convert.ToChar(o1);
        }
        [IlrEvaluator(TypeCode.SByte)]
        public static object NegSByteEvaluator(object o1)
        {
            // Negation promotes sbyte to int, so -(-128) gives 128 with no overflow.
            return -Convert.ToSByte(o1);
        }
        [IlrEvaluator(TypeCode.Int16)]
        public static object NegInt16Evaluator(object o1)
        {
            // Negation promotes short to int, so -(-32768) gives 32768.
            return -Convert.ToInt16(o1);
        }
        [IlrEvaluator(TypeCode.Int32)]
        public static object NegInt32Evaluator(object o1)
        {
            // In an unchecked context -int.MinValue wraps back to int.MinValue (-2147483648).
            return -Convert.ToInt32(o1);
        }
        [IlrEvaluator(TypeCode.Int64)]
        public static object NegInt64Evaluator(object o1)
        {
            // Result is long. In an unchecked context -long.MinValue wraps to long.MinValue.
            return -Convert.ToInt64(o1);
        }
        [IlrEvaluator(TypeCode.UInt32)]
        public static object NegUInt32Evaluator(object o1)
        {
            // C# negates a uint by widening it to long. Example: 4000000000 gives -4000000000L,
            // boxed as a long.
            return -Convert.ToUInt32(o1);
        }

        [IlrEvaluator(TypeCode.UInt16)]
        public static object NegUInt16Evaluator(object o1)
        {
            // Negation promotes ushort to int. Example: 65535 gives -65535.
            return -Convert.ToUInt16(o1);
        }
        [IlrEvaluator(TypeCode.Byte)]
        public static object NegByteEvaluator(object o1)
        {
            // Negation promotes byte to int. Example: 200 gives -200.
            return -Convert.ToByte(o1);
        }
        [IlrEvaluator(TypeCode.Double)]
        public static object NegDoubleEvaluator(object o1)
        {
            // Flips the sign bit: 0.0 gives -0.0 and NaN stays NaN.
            return -Convert.ToDouble(o1);
        }
        [IlrEvaluator(TypeCode.Single)]
        public static object NegSingleEvaluator(object o1)
        {
            // Same sign flip in float; infinity becomes negative infinity.
            return -Convert.ToSingle(o1);
        }
        [IlrEvaluator(TypeCode.Decimal)]
        public static object NegDecimalEvaluator(object o1)
        {
            // Decimal negation is exact and never overflows.
            return -Convert.ToDecimal(o1);
        }
        [IlrEvaluator(TypeCode.Boolean)]
        public static object NotBooleanEvaluator(object o1)
        {
            // Convert.ToBoolean treats a non-zero number as true and parses "True" or "False"
            // strings ignoring case. A null operand converts to false, so this returns true.
            return !Convert.ToBoolean(o1);
        }

        //// PRE-INCREMENT evaluators
        [IlrEvaluator(TypeCode.Char)]
        public static object PreIncrCharEvaluator(object o1)
        {
            // char + 1 is an int, so the result is a boxed int, not a char. Example: 'a' (97)
            // gives 98.
            return Convert.ToChar(o1) + 1;
        }
        [IlrEvaluator(TypeCode.SByte)]
        public static object PreIncrSByteEvaluator(object o1)
        {
            // sbyte + 1 is an int, so 127 gives 128 without wrapping.
            return Convert.ToSByte(o1) + 1;
        }
        [IlrEvaluator(TypeCode.Int16)]
        public static object PreIncrInt16Evaluator(object o1)
        {
            // short + 1 is an int, so 32767 gives 32768.
            return Convert.ToInt16(o1) + 1;
        }
        [IlrEvaluator(TypeCode.Int32)]
        public static object PreIncrInt32Evaluator(object o1)
        {
            // In an unchecked context int.MaxValue + 1 wraps to int.MinValue.
            return Convert.ToInt32(o1) + 1;
        }
        [IlrEvaluator(TypeCode.Int64)]
        public static object PreIncrInt64Evaluator(object o1)
        {
            // long arithmetic; long.MaxValue + 1 wraps in an unchecked context.
            return Convert.ToInt64(o1) + 1;
        }
        [IlrEvaluator(TypeCode.UInt32)]
        public static object PreIncrUInt32Evaluator(object o1)
        {
            // The literal 1 converts to uint, so the sum stays uint. In an unchecked context
            // 4294967295 + 1 wraps to 0.
            return Convert.ToUInt32(o1) + 1;
        }
        [IlrEvaluator(TypeCode.UInt64)]
        public static object PreIncrUInt64Evaluator(object o1)
        {
            // ulong + 1 stays ulong; ulong.MaxValue + 1 wraps to 0 in an unchecked context.
            return Convert.ToUInt64(o1) + 1;
        }
        [IlrEvaluator(TypeCode.UInt16)]
        public static object PreIncrUInt16Evaluator(object o1)
        {
            // ushort + 1 is an int, so 65535 gives 65536.
            return Convert.ToUInt16(o1) + 1;
        }
        [IlrEvaluator(TypeCode.Byte)]
        public static object PreIncrByteEvaluator(object o1)
        {
            // byte + 1 is an int, so 255 gives 256 rather than wrapping to 0.
            return Convert.ToByte(o1) + 1;
        }
        [IlrEvaluator(TypeCode.Double)]
        public static object PreIncrDoubleEvaluator(object o1)
        {
            // For magnitudes at or above 2^53 adding 1 can be absorbed by rounding: 1e17 + 1
            // equals 1e17.
            return Convert.ToDouble(o1) + 1;
        }
        [IlrEvaluator(TypeCode.Single)]
        public static object PreIncrSingleEvaluator(object o1)
        {
            // In float, 16777216 + 1 rounds back to 16777216 because the mantissa holds 24 bits.
            return Convert.ToSingle(o1) + 1;
        }
        [IlrEvaluator(TypeCode.Decimal)]
        public static object PreIncrDecimalEvaluator(object o1)
        {
            // decimal addition always checks for overflow: decimal.MaxValue + 1m throws
            // OverflowException.
            return Convert.ToDecimal(o1) + 1m;
        }



        //// PRE-DECREMENT evaluators
        [IlrEvaluator(TypeCode.Char)]
        public static object PreDecrCharEvaluator(object o1)
        {
            return Convert.ToChar(o1) - 1;
        }
        [IlrEvaluator(TypeCode.SByte)]
        public static object PreDecrSByteEvaluator(object o1)
        {
            // sbyte - 1 is an int, so -128 gives -129.
            return Convert.ToSByte(o1) - 1;
        }
        [IlrEvaluator(TypeCode.Int16)]
        public static object PreDecrInt16Evaluator(object o1)
        {
            // short - 1 is an int, so -32768 gives -32769.
            return Convert.ToInt16(o1) - 1;
        }
        [IlrEvaluator(TypeCode.Int32)]
        public static object PreDecrInt32Evaluator(object o1)
        {
            // In an unchecked context int.MinValue - 1 wraps to int.MaxValue.
            return Convert.ToInt32(o1) - 1;
        }
        [IlrEvaluator(TypeCode.Int64)]
        public static object PreDecrInt64Evaluator(object o1)
        {
            // long subtraction; long.MinValue - 1 wraps in an unchecked context.
            return Convert.ToInt64(o1) - 1;
        }
        [IlrEvaluator(TypeCode.UInt32)]
        public static object PreDecrUInt32Evaluator(object o1)
        {
            // Stays uint. In an unchecked context 0 - 1 wraps to 4294967295.
            return Convert.ToUInt32(o1) - 1;
        }
        [IlrEvaluator(TypeCode.UInt64)]
        public static object PreDecrUInt64Evaluator(object o1)
        {
            // Stays ulong; 0 - 1 wraps to 18446744073709551615 in an unchecked context.
            return Convert.ToUInt64(o1) - 1;
        }
        [IlrEvaluator(TypeCode.UInt16)]
        public static object PreDecrUInt16Evaluator(object o1)
        {
            // ushort - 1 is an int, so 0 gives -1.
            return Convert.ToUInt16(o1) - 1;
        }
        [IlrEvaluator(TypeCode.Byte)]
        public static object PreDecrByteEvaluator(object o1)
        {
            // byte - 1 is an int, so 0 gives -1.
            return Convert.ToByte(o1) - 1;
        }
        [IlrEvaluator(TypeCode.Double)]
        public static object PreDecrDoubleEvaluator(object o1)
        {
            // Plain double subtraction; NaN stays NaN.
            return Convert.ToDouble(o1) - 1;
        }
        [IlrEvaluator(TypeCode.Single)]
        public static object PreDecrSingleEvaluator(object o1)
        {
            // Plain float subtraction, with the same rounding limit as the increment above 2^24.
            return Convert.ToSingle(o1) - 1;
        }
        [IlrEvaluator(TypeCode.Decimal)]
        public static object PreDecrDecimalEvaluator(object o1)
        {
            // decimal.MinValue - 1m throws OverflowException.
            return Convert.ToDecimal(o1) - 1m;
        }


        //// POST-DECREMENT evaluators
        [IlrEvaluator(TypeCode.Char)]
        public static object PosDecrCharEvaluator(object o1)
        {
            // Computes the same value as PreDecrCharEvaluator: the decremented number as a boxed
            // int.
            return Convert.ToChar(o1) - 1;
        }
        [IlrEvaluator(TypeCode.SByte)]
        public static object PosDecrSByteEvaluator(object o1)
        {
            // Same arithmetic as PreDecrSByteEvaluator; -128 gives -129 as int.
            return Convert.ToSByte(o1) - 1;
        }
        [IlrEvaluator(TypeCode.Int16)]
        public static object PosDecrInt16Evaluator(object o1)
        {
            // Same arithmetic as the prefix form; the result is an int.
            return Convert.ToInt16(o1) - 1;
        }
        [IlrEvaluator(TypeCode.Int32)]
        public static object PosDecrInt32Evaluator(object o1)
        {
            // int subtraction, wrapping at int.MinValue in an unchecked context.
            return Convert.ToInt32(o1) - 1;
        }
        [IlrEvaluator(TypeCode.Int64)]
        public static object PosDecrInt64Evaluator(object o1)
        {
            // long subtraction identical to PreDecrInt64Evaluator.
            return Convert.ToInt64(o1) - 1;

        }
        [IlrEvaluator(TypeCode.UInt32)]
        public static object PosDecrUInt32Evaluator(object o1)
        {
            // uint subtraction; 0 wraps to 4294967295 in an unchecked context.
            return Convert.ToUInt32(o1) - 1;
        }
        [IlrEvaluator(TypeCode.UInt64)]
        public static object PosDecrUInt64Evaluator(object o1)
        {
            // ulong subtraction; 0 wraps to ulong.MaxValue in an unchecked context.
            return Convert.ToUInt64(o1) - 1;
        }
        [IlrEvaluator(TypeCode.UInt16)]
        public static object PosDecrUInt16Evaluator(object o1)
        {
            // Promoted to int, so 0 gives -1.
            return Convert.ToUInt16(o1) - 1;
        }
        [IlrEvaluator(TypeCode.Byte)]
        public static object PosDecrByteEvaluator(object o1)
        {
            // Promoted to int, so 0 gives -1.
            return Convert.ToByte(o1) - 1;
        }
        [IlrEvaluator(TypeCode.Double)]
        public static object PosDecrDoubleEvaluator(object o1)
        {
            // Returns the decremented double, the same value the prefix form gives.
            return Convert.ToDouble(o1) - 1;
        }
        [IlrEvaluator(TypeCode.Single)]
        public static object PosDecrSingleEvaluator(object o1)
        {
            // Returns the decremented float.
            return Convert.ToSingle(o1) - 1;
        }
        [IlrEvaluator(TypeCode.Decimal)]
        public static object PosDecrDecimalEvaluator(object o1)
        {
            // Returns the decremented decimal; underflow past decimal.MinValue throws
            // OverflowException.
            return Convert.ToDecimal(o1) - 1m;
        }


        //// POST-INCREMENT evaluators  
        [IlrEvaluator(TypeCode.Char)]
        public static object PosIncrCharEvaluator(object o1)
        {
            // Computes the same value as PreIncrCharEvaluator: the incremented code as a boxed
            // int, e.g. 'a' gives 98.
            return Convert.ToChar(o1) + 1;
        }
        [IlrEvaluator(TypeCode.SByte)]
        public static object PosIncrSByteEvaluator(object o1)
        {
            // Promoted to int, so 127 gives 128.
            return Convert.ToSByte(o1) + 1;

        }
        [IlrEvaluator(TypeCode.Int16)]
        public static object PosIncrInt16Evaluator(object o1)
        {
            // Promoted to int, so 32767 gives 32768.
            return Convert.ToInt16(o1) + 1;

        }
        [IlrEvaluator(TypeCode.Int32)]
        public static object PosIncrInt32Evaluator(object o1)
        {
            // int addition, wrapping at int.MaxValue in an unchecked context.
            return Convert.ToInt32(o1) + 1;

        }
        [IlrEvaluator(TypeCode.Int64)]
        public static object PosIncrInt64Evaluator(object o1)
        {
            // long addition identical to the prefix form.
            return Convert.ToInt64(o1) + 1;

        }
        [IlrEvaluator(TypeCode.UInt32)]
        public static object PosIncrUInt32Evaluator(object o1)
        {
            // Stays uint; 4294967295 wraps to 0 in an unchecked context.
            return Convert.ToUInt32(o1) + 1;

        }
        [IlrEvaluator(TypeCode.UInt64)]
        public static object PosIncrUInt64Evaluator(object o1)
        {
            // Stays ulong; ulong.MaxValue wraps to 0 in an unchecked context.
            return Convert.ToUInt64(o1) + 1;

        }
        [IlrEvaluator(TypeCode.UInt16)]
        public static object PosIncrUInt16Evaluator(object o1)
        {
            // Promoted to int, so 65535 gives 65536.
            return Convert.ToUInt16(o1) + 1;

        }
        [IlrEvaluator(TypeCode.Byte)]
        public static object PosIncrByteEvaluator(object o1)
        {
            // Promoted to int, so 255 gives 256.
            return Convert.ToByte(o1) + 1;

        }
        [IlrEvaluator(TypeCode.Double)]
        public static object PosIncrDoubleEvaluator(object o1)
        {
            // Returns the incremented double.
            return Convert.ToDouble(o1) + 1;

        }
        [IlrEvaluator(TypeCode.Single)]
        public static object PosIncrSingleEvaluator(object o1)
        {
            // Returns the incremented float.
            return Convert.ToSingle(o1) + 1;

        }
        [IlrEvaluator(TypeCode.Decimal)]
        public static object PosIncrDecimalEvaluator(object o1)
        {
            // Returns the incremented decimal; overflow throws OverflowException.
            return Convert.ToDecimal(o1) + 1m;

        }



        // provide predefined cast evaluators for all possible cases.

        [IlrEvaluator(TypeCode.Object)]
        public static object IdentityCast(object val)
        {
            // Returns the same reference, so the boxed value is neither converted nor copied. The
            // Object attribute makes GetResultType report typeof(object).
            return val;
        }

        [IlrEvaluator(TypeCode.Char)]
        public static object CastInt32ToChar(object val)
        {
            // Each typed Cast* method first unboxes with an exact cast, so val must box precisely
            // the source type. A boxed long here throws InvalidCastException and null throws
            // NullReferenceException. Then the explicit conversion keeps the low 16 bits in an
            // unchecked context: 65601 gives 'A' (65601 - 65536 = 65).
            return (char)((int)val);
        }

        [IlrEvaluator(TypeCode.Int16)]
        public static object CastInt32ToInt16(object val)
        {
            // Keeps the low 16 bits in an unchecked context: 40000 gives -25536 (40000 - 65536).
            return (short)((int)val);
        }

        [IlrEvaluator(TypeCode.Int32)]
        public static object CastInt32ToInt32(object val)
        {
            // Returns the same boxed object without unboxing, so unlike its neighbours it accepts
            // a value of any type.
            return val;
        }

        [IlrEvaluator(TypeCode.Int64)]
        public static object CastInt32ToInt64(object val)
        {
            // Sign-extending widening; every int value is exact as a long.
            return (long)((int)val);
        }

        [IlrEvaluator(TypeCode.UInt16)]
        public static object CastInt32ToUInt16(object val)
        {
            // Keeps the low 16 bits: -1 gives 65535.
            return (ushort)((int)val);
        }

        [IlrEvaluator(TypeCode.UInt32)]
        public static object CastInt32ToUInt32(object val)
        {
            // Reinterprets the bits in an unchecked context: -1 gives 4294967295.
            return (uint)((int)val);
        }

        [IlrEvaluator(TypeCode.UInt64)]
        public static object CastInt32ToUInt64(object val)
        {
            // Sign-extends before reinterpreting: -1 gives 18446744073709551615.
            return (ulong)((int)val);
        }

        [IlrEvaluator(TypeCode.Byte)]
        public static object CastInt32ToByte(object val)
        {
            // Keeps the low 8 bits: 300 gives 44 and -1 gives 255.
            return (byte)((int)val);
        }

        [IlrEvaluator(TypeCode.SByte)]
        public static object CastInt32ToSByte(object val)
        {
            // Keeps the low 8 bits as signed: 200 gives -56.
            return (sbyte)((int)val);
        }

        [IlrEvaluator(TypeCode.Single)]
        public static object CastInt32ToSingle(object val)
        {
            // float has 24 mantissa bits, so large ints round: 16777217 gives 16777216.
            return (float)((int)val);
        }

        [IlrEvaluator(TypeCode.Double)]
        public static object CastInt32ToDouble(object val)
        {
            // Every int is exact as a double.
            return (double)((int)val);
        }

        [IlrEvaluator(TypeCode.Decimal)]
        public static object CastInt32ToDecimal(object val)
        {
            // Every int is exact as a decimal.
            return (decimal)((int)val);
        }

        [IlrEvaluator(TypeCode.Char)]
        public static object CastInt64ToChar(object val)
        {
            // Keeps the low 16 bits of the long.
            return (char)((long)val);
        }

        [IlrEvaluator(TypeCode.Int16)]
        public static object CastInt64ToInt16(object val)
        {
            // Keeps the low 16 bits: 40000 gives -25536.
            return (short)((long)val);
        }

        [IlrEvaluator(TypeCode.Int32)]
        public static object CastInt64ToInt32(object val)
        {
            // Keeps the low 32 bits: 4294967297 gives 1.
            return (int)((long)val);
        }

        [IlrEvaluator(TypeCode.Int64)]
        public static object CastInt64ToInt64(object val)
        {
            // Unboxes and reboxes, so a value that is not a boxed long throws
            // InvalidCastException, unlike the Int32 identity cast.
            return (long)val;
        }

        [IlrEvaluator(TypeCode.UInt16)]
        public static object CastInt64ToUInt16(object val)
        {
            // Keeps the low 16 bits: -1 gives 65535.
            return (ushort)((long)val);
        }

        [IlrEvaluator(TypeCode.UInt32)]
        public static object CastInt64ToUInt32(object val)
        {
            // Keeps the low 32 bits: -1 gives 4294967295.
            return (uint)((long)val);
        }

        [IlrEvaluator(TypeCode.UInt64)]
        public static object CastInt64ToUInt64(object val)
        {
            // Reinterprets the bits: -1 gives ulong.MaxValue.
            return (ulong)((long)val);
        }

        [IlrEvaluator(TypeCode.Byte)]
        public static object CastInt64ToByte(object val)
        {
            // Keeps the low 8 bits: 300 gives 44.
            return (byte)((long)val);
        }

        [IlrEvaluator(TypeCode.SByte)]
        public static object CastInt64ToSByte(object val)
        {
            // Keeps the low 8 bits as signed: 200 gives -56.
            return (sbyte)((long)val);
        }

        [IlrEvaluator(TypeCode.Single)]
        public static object CastInt64ToSingle(object val)
        {
            // Rounds to float precision; long.MaxValue becomes 9.223372E+18.
            return (float)((long)val);
        }

        [IlrEvaluator(TypeCode.Double)]
        public static object CastInt64ToDouble(object val)
        {
            // Exact only up to 2^53; beyond that the value rounds to the nearest double.
            return (double)((long)val);
        }

        [IlrEvaluator(TypeCode.Decimal)]
        public static object CastInt64ToDecimal(object val)
        {
            // Every long is exact as a decimal.
            return (decimal)((long)val);
        }

        [IlrEvaluator(TypeCode.Char)]
        public static object CastInt16ToChar(object val)
        {
            return (char)((short)val);
        }

        [IlrEvaluator(TypeCode.Int16)]
        public static object CastInt16ToInt16(object val)
        {
            // Unboxes and reboxes a short, so any other boxed type throws InvalidCastException.
            return (short)val;
        }

        [IlrEvaluator(TypeCode.Int32)]
        public static object CastInt16ToInt32(object val)
        {
            // Sign-extending widening, exact.
            return (int)((short)val);
        }

        [IlrEvaluator(TypeCode.Int64)]
        public static object CastInt16ToInt64(object val)
        {
            // Sign-extending widening, exact.
            return (long)((short)val);
        }

        [IlrEvaluator(TypeCode.UInt16)]
        public static object CastInt16ToUInt16(object val)
        {
            // Reinterprets the bits: -1 gives 65535.
            return (ushort)((short)val);
        }

        [IlrEvaluator(TypeCode.UInt32)]
        public static object CastInt16ToUInt32(object val)
        {
            // Sign-extends first: -1 gives 4294967295.
            return (uint)((short)val);
        }

        [IlrEvaluator(TypeCode.UInt64)]
        public static object CastInt16ToUInt64(object val)
        {
            // Sign-extends first: -1 gives ulong.MaxValue.
            return (ulong)((short)val);
        }

        [IlrEvaluator(TypeCode.Byte)]
        public static object CastInt16ToByte(object val)
        {
            // Keeps the low 8 bits: 300 gives 44.
            return (byte)((short)val);
        }

        [IlrEvaluator(TypeCode.SByte)]
        public static object CastInt16ToSByte(object val)
        {
            // Keeps the low 8 bits as signed: 200 gives -56.
            return (sbyte)((short)val);
        }

        [IlrEvaluator(TypeCode.Single)]
        public static object CastInt16ToSingle(object val)
        {
            // Every short is exact as a float.
            return (float)((short)val);
        }

        [IlrEvaluator(TypeCode.Double)]
        public static object CastInt16ToDouble(object val)
        {
            // Every short is exact as a double.
            return (double)((short)val);
        }

        [IlrEvaluator(TypeCode.Decimal)]
        public static object CastInt16ToDecimal(object val)
        {
            // Every short is exact as a decimal.
            return (decimal)((short)val);
        }

        [IlrEvaluator(TypeCode.Char)]
        public static object CastUInt32ToChar(object val)
        {
            // Keeps the low 16 bits of the uint.
            return (char)((uint)val);
        }

        [IlrEvaluator(TypeCode.Int16)]
        public static object CastUInt32ToInt16(object val)
        {
            // Keeps the low 16 bits: 65535 gives -1.
            return (short)((uint)val);
        }

        [IlrEvaluator(TypeCode.Int32)]
        public static object CastUInt32ToInt32(object val)
        {
            // Reinterprets the bits in an unchecked context: 4294967295 gives -1.
            return (int)((uint)val);
        }

        [IlrEvaluator(TypeCode.Int64)]
        public static object CastUInt32ToInt64(object val)
        {
            // Zero-extends, so every uint is exact as a long.
            return (long)((uint)val);
        }

        [IlrEvaluator(TypeCode.UInt16)]
        public static object CastUInt32ToUInt16(object val)
        {
            // Keeps the low 16 bits: 65536 gives 0.
            return (ushort)((uint)val);
        }

        [IlrEvaluator(TypeCode.UInt32)]
        public static object CastUInt32ToUInt32(object val)
        {
            // Unboxes and reboxes a uint.
            return (uint)val;
        }

        [IlrEvaluator(TypeCode.UInt64)]
        public static object CastUInt32ToUInt64(object val)
        {
            // Zero-extends, exact.
            return (ulong)((uint)val);
        }

        [IlrEvaluator(TypeCode.Byte)]
        public static object CastUInt32ToByte(object val)
        {
            // Keeps the low 8 bits: 256 gives 0.
            return (byte)((uint)val);
        }

        [IlrEvaluator(TypeCode.SByte)]
        public static object CastUInt32ToSByte(object val)
        {
            // Keeps the low 8 bits as signed: 255 gives -1.
            return (sbyte)((uint)val);
        }

        [IlrEvaluator(TypeCode.Single)]
        public static object CastUInt32ToSingle(object val)
        {
            // Rounds above 2^24: 16777217 gives 16777216.
            return (float)((uint)val);
        }

        [IlrEvaluator(TypeCode.Double)]
        public static object CastUInt32ToDouble(object val)
        {
            // Every uint is exact as a double.
            return (double)((uint)val);
        }

        [IlrEvaluator(TypeCode.Decimal)]
        public static object CastUInt32ToDecimal(object val)
        {
            // Every uint is exact as a decimal.
            return (decimal)((uint)val);
        }

        [IlrEvaluator(TypeCode.Char)]
        public static object CastUInt64ToChar(object val)
        {
            // Keeps the low 16 bits of the ulong.
            return (char)((ulong)val);
        }

        [IlrEvaluator(TypeCode.Int16)]
        public static object CastUInt64ToInt16(object val)
        {
            // Keeps the low 16 bits as signed.
            return (short)((ulong)val);
        }

        [IlrEvaluator(TypeCode.Int32)]
        public static object CastUInt64ToInt32(object val)
        {
            // Keeps the low 32 bits: 4294967297 gives 1.
            return (int)((ulong)val);
        }

        [IlrEvaluator(TypeCode.Int64)]
        public static object CastUInt64ToInt64(object val)
        {
            // Reinterprets the bits: ulong.MaxValue gives -1.
            return (long)((ulong)val);
        }

        [IlrEvaluator(TypeCode.UInt16)]
        public static object CastUInt64ToUInt16(object val)
        {
            // Keeps the low 16 bits.
            return (ushort)((ulong)val);
        }

        [IlrEvaluator(TypeCode.UInt32)]
        public static object CastUInt64ToUInt32(object val)
        {
            // Keeps the low 32 bits.
            return (uint)((ulong)val);
        }

        [IlrEvaluator(TypeCode.UInt64)]
        public static object CastUInt64ToUInt64(object val)
        {
            // Unboxes and reboxes a ulong.
            return (ulong)val;
        }

        [IlrEvaluator(TypeCode.Byte)]
        public static object CastUInt64ToByte(object val)
        {
            // Keeps the low 8 bits.
            return (byte)((ulong)val);
        }

        [IlrEvaluator(TypeCode.SByte)]
        public static object CastUInt64ToSByte(object val)
        {
            // Keeps the low 8 bits as signed.
            return (sbyte)((ulong)val);
        }

        [IlrEvaluator(TypeCode.Single)]
        public static object CastUInt64ToSingle(object val)
        {
            // Rounds to float precision.
            return (float)((ulong)val);
        }

        [IlrEvaluator(TypeCode.Double)]
        public static object CastUInt64ToDouble(object val)
        {
            // Exact only up to 2^53; larger values round.
            return (double)((ulong)val);
        }

        [IlrEvaluator(TypeCode.Decimal)]
        public static object CastUInt64ToDecimal(object val)
        {
            // Every ulong is exact as a decimal.
            return (decimal)((ulong)val);
        }

        [IlrEvaluator(TypeCode.Char)]
        public static object CastUInt16ToChar(object val)
        {
            // Same 16 bits, so 65 gives 'A'.
            return (char)((ushort)val);
        }

        [IlrEvaluator(TypeCode.Int16)]
        public static object CastUInt16ToInt16(object val)
        {
            // Reinterprets the bits: 65535 gives -1.
            return (short)((ushort)val);
        }

        [IlrEvaluator(TypeCode.Int32)]
        public static object CastUInt16ToInt32(object val)
        {
            // Zero-extends, exact.
            return (int)((ushort)val);
        }

        [IlrEvaluator(TypeCode.Int64)]
        public static object CastUInt16ToInt64(object val)
        {
            // Zero-extends, exact.
            return (long)((ushort)val);
        }

        [IlrEvaluator(TypeCode.UInt16)]
        public static object CastUInt16ToUInt16(object val)
        {
            // Unboxes and reboxes a ushort.
            return (ushort)val;
        }

        [IlrEvaluator(TypeCode.UInt32)]
        public static object CastUInt16ToUInt32(object val)
        {
            // Zero-extends, exact.
            return (uint)((ushort)val);
        }

        [IlrEvaluator(TypeCode.UInt64)]
        public static object CastUInt16ToUInt64(object val)
        {
            // Zero-extends, exact.
            return (ulong)((ushort)val);
        }

        [IlrEvaluator(TypeCode.Byte)]
        public static object CastUInt16ToByte(object val)
        {
            // Keeps the low 8 bits: 256 gives 0.
            return (byte)((ushort)val);
        }

        [IlrEvaluator(TypeCode.SByte)]
        public static object CastUInt16ToSByte(object val)
        {
            // Keeps the low 8 bits as signed: 255 gives -1.
            return (sbyte)((ushort)val);
        }

        [IlrEvaluator(TypeCode.Single)]
        public static object CastUInt16ToSingle(object val)
        {
            // Every ushort is exact as a float.
            return (float)((ushort)val);
        }

        [IlrEvaluator(TypeCode.Double)]
        public static object CastUInt16ToDouble(object val)
        {
            // Every ushort is exact as a double.
            return (double)((ushort)val);
        }

        [IlrEvaluator(TypeCode.Decimal)]
        public static object CastUInt16ToDecimal(object val)
        {
            // Every ushort is exact as a decimal.
            return (decimal)((ushort)val);
        }

        [IlrEvaluator(TypeCode.Char)]
        public static object CastByteToChar(object val)
        {
            // Same code value: 65 gives 'A'.
            return (char)((byte)val);
        }

        [IlrEvaluator(TypeCode.Int16)]
        public static object CastByteToInt16(object val)
        {
            // Zero-extends, exact.
            return (short)((byte)val);
        }

        [IlrEvaluator(TypeCode.Int32)]
        public static object CastByteToInt32(object val)
        {
            // Zero-extends, exact.
            return (int)((byte)val);
        }

        [IlrEvaluator(TypeCode.Int64)]
        public static object CastByteToInt64(object val)
        {
            // Zero-extends, exact.
            return (long)((byte)val);
        }

        [IlrEvaluator(TypeCode.UInt16)]
        public static object CastByteToUInt16(object val)
        {
            // Zero-extends, exact.
            return (ushort)((byte)val);
        }

        [IlrEvaluator(TypeCode.UInt32)]
        public static object CastByteToUInt32(object val)
        {
            // Zero-extends, exact.
            return (uint)((byte)val);
        }

        [IlrEvaluator(TypeCode.UInt64)]
        public static object CastByteToUInt64(object val)
        {
            // Zero-extends, exact.
            return (ulong)((byte)val);
        }

        [IlrEvaluator(TypeCode.Byte)]
        public static object CastByteToByte(object val)
        {
            // Unboxes and reboxes a byte.
            return (byte)val;
        }

        [IlrEvaluator(TypeCode.SByte)]
        public static object CastByteToSByte(object val)
        {
            // Reinterprets the bits: 200 gives -56.
            return (sbyte)((byte)val);
        }

        [IlrEvaluator(TypeCode.Single)]
        public static object CastByteToSingle(object val)
        {
            // Every byte is exact as a float.
            return (float)((byte)val);
        }

        [IlrEvaluator(TypeCode.Double)]
        public static object CastByteToDouble(object val)
        {
            // Every byte is exact as a double.
            return (double)((byte)val);
        }

        [IlrEvaluator(TypeCode.Decimal)]
        public static object CastByteToDecimal(object val)
        {
            // Every byte is exact as a decimal.
            return (decimal)((byte)val);
        }

        [IlrEvaluator(TypeCode.Char)]
        public static object CastSByteToChar(object val)
        {
            return (char)((sbyte)val);
        }

        [IlrEvaluator(TypeCode.Int16)]
        public static object CastSByteToInt16(object val)
        {
            // Sign-extending widening, exact.
            return (short)((sbyte)val);
        }

        [IlrEvaluator(TypeCode.Int32)]
        public static object CastSByteToInt32(object val)
        {
            // Sign-extending widening, exact.
            return (int)((sbyte)val);
        }

        [IlrEvaluator(TypeCode.Int64)]
        public static object CastSByteToInt64(object val)
        {
            // Sign-extending widening, exact.
            return (long)((sbyte)val);
        }

        [IlrEvaluator(TypeCode.UInt16)]
        public static object CastSByteToUInt16(object val)
        {
            // Sign-extends first: -1 gives 65535.
            return (ushort)((sbyte)val);
        }

        [IlrEvaluator(TypeCode.UInt32)]
        public static object CastSByteToUInt32(object val)
        {
            // Sign-extends first: -1 gives 4294967295.
            return (uint)((sbyte)val);
        }

        [IlrEvaluator(TypeCode.UInt64)]
        public static object CastSByteToUInt64(object val)
        {
            // Sign-extends first: -1 gives ulong.MaxValue.
            return (ulong)((sbyte)val);
        }

        [IlrEvaluator(TypeCode.Byte)]
        public static object CastSByteToByte(object val)
        {
            // Reinterprets the bits: -1 gives 255.
            return (byte)((sbyte)val);
        }

        [IlrEvaluator(TypeCode.SByte)]
        public static object CastSByteToSByte(object val)
        {
            // Unboxes and reboxes an sbyte.
            return (sbyte)val;
        }

        [IlrEvaluator(TypeCode.Single)]
        public static object CastSByteToSingle(object val)
        {
            // Every sbyte is exact as a float.
            return (float)((sbyte)val);
        }

        [IlrEvaluator(TypeCode.Double)]
        public static object CastSByteToDouble(object val)
        {
            // Every sbyte is exact as a double.
            return (double)((sbyte)val);
        }

        [IlrEvaluator(TypeCode.Decimal)]
        public static object CastSByteToDecimal(object val)
        {
            // Every sbyte is exact as a decimal.
            return (decimal)((sbyte)val);
        }

        [IlrEvaluator(TypeCode.Char)]
        public static object CastSingleToChar(object val)
        {
            // Goes through ushort, truncating toward zero: 65.9f gives 65, i.e. 'A'. Out-of-range
            // values, NaN included, give an unspecified result in an unchecked context.
            return (char)(ushort)((float)val);
        }

        [IlrEvaluator(TypeCode.Int16)]
        public static object CastSingleToInt16(object val)
        {
            // Truncates toward zero: -2.7f gives -2. Out-of-range values and NaN give an
            // unspecified result in an unchecked context.
            return (short)((float)val);
        }

        [IlrEvaluator(TypeCode.Int32)]
        public static object CastSingleToInt32(object val)
        {
            // Truncates toward zero, e.g. 2.9f gives 2, unlike Convert.ToInt32, which rounds.
            return (int)((float)val);
        }

        [IlrEvaluator(TypeCode.Int64)]
        public static object CastSingleToInt64(object val)
        {
            // Truncates toward zero; values outside the long range give an unspecified result in
            // an unchecked context.
            return (long)((float)val);
        }

        [IlrEvaluator(TypeCode.UInt16)]
        public static object CastSingleToUInt16(object val)
        {
            // Truncates toward zero; results outside 0 to 65535 are unspecified in an unchecked
            // context.
            return (ushort)((float)val);
        }

        [IlrEvaluator(TypeCode.UInt32)]
        public static object CastSingleToUInt32(object val)
        {
            // Truncates toward zero; results outside the uint range are unspecified in an
            // unchecked context.
            return (uint)((float)val);
        }

        [IlrEvaluator(TypeCode.UInt64)]
        public static object CastSingleToUInt64(object val)
        {
            // Truncates toward zero; results outside the ulong range are unspecified in an
            // unchecked context.
            return (ulong)((float)val);
        }

        [IlrEvaluator(TypeCode.Byte)]
        public static object CastSingleToByte(object val)
        {
            // Truncates toward zero: 255.9f gives 255.
            return (byte)((float)val);
        }

        [IlrEvaluator(TypeCode.SByte)]
        public static object CastSingleToSByte(object val)
        {
            // Truncates toward zero: -127.5f gives -127.
            return (sbyte)((float)val);
        }

        [IlrEvaluator(TypeCode.Single)]
        public static object CastSingleToSingle(object val)
        {
            // Unboxes and reboxes a float.
            return (float)((float)val);
        }

        [IlrEvaluator(TypeCode.Double)]
        public static object CastSingleToDouble(object val)
        {
            // Widening, exact for every float.
            return (double)((float)val);
        }

        [IlrEvaluator(TypeCode.Decimal)]
        public static object CastSingleToDecimal(object val)
        {
            // Throws OverflowException when the float is NaN, infinite or outside the decimal
            // range.
            return (decimal)((float)((float)val));
        }

        [IlrEvaluator(TypeCode.Char)]
        public static object CastCharToChar(object val)
        {
            // Returns the boxed char unchanged.
            return val;
        }

        [IlrEvaluator(TypeCode.Int16)]
        public static object CastCharToInt16(object val)
        {
            return (short)((char)val);
        }

        [IlrEvaluator(TypeCode.Int32)]
        public static object CastCharToInt32(object val)
        {
            // Gives the code value: 'A' gives 65.
            return (int)((char)val);
        }

        [IlrEvaluator(TypeCode.Int64)]
        public static object CastCharToInt64(object val)
        {
            // Zero-extends, exact.
            return (long)((char)val);
        }

        [IlrEvaluator(TypeCode.UInt16)]
        public static object CastCharToUInt16(object val)
        {
            // Same 16 bits as an unsigned number.
            return (ushort)((char)val);
        }

        [IlrEvaluator(TypeCode.UInt32)]
        public static object CastCharToUInt32(object val)
        {
            // Zero-extends, exact.
            return (uint)((char)val);
        }

        [IlrEvaluator(TypeCode.UInt64)]
        public static object CastCharToUInt64(object val)
        {
            // Zero-extends, exact.
            return (ulong)((char)val);
        }

        [IlrEvaluator(TypeCode.Byte)]
        public static object CastCharToByte(object val)
        {
            // Keeps the low 8 bits: code 321 gives 65.
            return (byte)((char)val);
        }

        [IlrEvaluator(TypeCode.SByte)]
        public static object CastCharToSByte(object val)
        {
            // Keeps the low 8 bits as signed: code 200 gives -56.
            return (sbyte)((char)val);
        }

        [IlrEvaluator(TypeCode.Single)]
        public static object CastCharToSingle(object val)
        {
            // Every char code (at most 65535) is exact as a float.
            return (float)((char)val);
        }

        [IlrEvaluator(TypeCode.Double)]
        public static object CastCharToDouble(object val)
        {
            // Every char code is exact as a double.
            return (double)((char)val);
        }

        [IlrEvaluator(TypeCode.Decimal)]
        public static object CastCharToDecimal(object val)
        {
            // Every char code is exact as a decimal.
            return (decimal)((char)val);
        }

        [IlrEvaluator(TypeCode.Char)]
        public static object CastDoubleToChar(object val)
        {
            // Goes through ushort, truncating toward zero: 65.9 gives 'A'. Out-of-range values are
            // unspecified in an unchecked context.
            return (char)(ushort)((double)val);
        }

        [IlrEvaluator(TypeCode.Int16)]
        public static object CastDoubleToInt16(object val)
        {
            // Truncates toward zero; results outside the short range are unspecified in an
            // unchecked context.
            return (short)((double)val);
        }

        [IlrEvaluator(TypeCode.Int32)]
        public static object CastDoubleToInt32(object val)
        {
            // Truncates toward zero: 2.9 gives 2 and -2.9 gives -2, whereas PosInt32Evaluator's
            // Convert.ToInt32 would give 3 and -3.
            return (int)((double)val);
        }

        [IlrEvaluator(TypeCode.Int64)]
        public static object CastDoubleToInt64(object val)
        {
            // Truncates toward zero; out-of-range values and NaN are unspecified in an unchecked
            // context.
            return (long)((double)val);
        }

        [IlrEvaluator(TypeCode.UInt16)]
        public static object CastDoubleToUInt16(object val)
        {
            // Truncates toward zero into 0 to 65535.
            return (ushort)((double)val);
        }

        [IlrEvaluator(TypeCode.UInt32)]
        public static object CastDoubleToUInt32(object val)
        {
            // Truncates toward zero into the uint range.
            return (uint)((double)val);
        }

        [IlrEvaluator(TypeCode.UInt64)]
        public static object CastDoubleToUInt64(object val)
        {
            // Truncates toward zero into the ulong range.
            return (ulong)((double)val);
        }

        [IlrEvaluator(TypeCode.Byte)]
        public static object CastDoubleToByte(object val)
        {
            // Truncates toward zero: 255.9 gives 255.
            return (byte)((double)val);
        }

        [IlrEvaluator(TypeCode.SByte)]
        public static object CastDoubleToSByte(object val)
        {
            // Truncates toward zero into -128 to 127.
            return (sbyte)((double)val);
        }

        [IlrEvaluator(TypeCode.Single)]
        public static object CastDoubleToSingle(object val)
        {
            // Rounds to the nearest float; magnitudes beyond float range become infinity.
            return (float)((double)val);
        }

        [IlrEvaluator(TypeCode.Double)]
        public static object CastDoubleToDouble(object val)
        {
            // Unboxes and reboxes a double.
            return (double)((double)val);
        }

        [IlrEvaluator(TypeCode.Decimal)]
        public static object CastDoubleToDecimal(object val)
        {
            // Throws OverflowException when the double is NaN, infinite or outside the decimal
            // range.
            return (decimal)((double)((double)val));
        }

        [IlrEvaluator(TypeCode.Char)]
        public static object CastDecimalToChar(object val)
        {
            // Decimal-to-integral conversions truncate toward zero and always check range: 65.9m
            // gives 'A', and 70000m throws OverflowException.
            return (char)((decimal)val);
        }

        [IlrEvaluator(TypeCode.Int16)]
        public static object CastDecimalToInt16(object val)
        {
            // Truncates toward zero and throws OverflowException out of range: 40000m throws,
            // whereas CastInt32ToInt16 would wrap to -25536.
            return (short)((decimal)val);
        }

        [IlrEvaluator(TypeCode.Int32)]
        public static object CastDecimalToInt32(object val)
        {
            // Truncates toward zero: 2.9m gives 2. Values outside the int range throw
            // OverflowException.
            return (int)((decimal)val);
        }

        [IlrEvaluator(TypeCode.Int64)]
        public static object CastDecimalToInt64(object val)
        {
            // Truncates toward zero; throws OverflowException outside the long range.
            return (long)((decimal)val);
        }

        [IlrEvaluator(TypeCode.UInt16)]
        public static object CastDecimalToUInt16(object val)
        {
            // Truncates toward zero: -0.5m gives 0, but -1m throws OverflowException.
            return (ushort)((decimal)val);
        }

        [IlrEvaluator(TypeCode.UInt32)]
        public static object CastDecimalToUInt32(object val)
        {
            // Truncates toward zero; -1m throws OverflowException.
            return (uint)((decimal)val);
        }

        [IlrEvaluator(TypeCode.UInt64)]
        public static object CastDecimalToUInt64(object val)
        {
            // Truncates toward zero; negative whole values throw OverflowException.
            return (ulong)((decimal)val);
        }

        [IlrEvaluator(TypeCode.Byte)]
        public static object CastDecimalToByte(object val)
        {
            // Truncates toward zero: 255.9m gives 255, while 256m throws OverflowException.
            return (byte)((decimal)val);
        }

        [IlrEvaluator(TypeCode.SByte)]
        public static object CastDecimalToSByte(object val)
        {
            // Truncates toward zero; throws OverflowException outside -128 to 127.
            return (sbyte)((decimal)val);
        }

        [IlrEvaluator(TypeCode.Single)]
        public static object CastDecimalToSingle(object val)
        {
            // Converts to the nearest float, which can lose digits but never throws.
            return (float)((float)((decimal)val));
        }

        [IlrEvaluator(TypeCode.Double)]
        public static object CastDecimalToDouble(object val)
        {
            // Converts to the nearest double, which can lose digits but never throws.
            return (double)((double)((decimal)val));
        }

        [IlrEvaluator(TypeCode.Decimal)]
        public static object CastDecimalToDecimal(object val)
        {
            // Unboxes and reboxes a decimal, so any other boxed type throws InvalidCastException.
            return (decimal)val;
        }



        #endregion
    }
}
