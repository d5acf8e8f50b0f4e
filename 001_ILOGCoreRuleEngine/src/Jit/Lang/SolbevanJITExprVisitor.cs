

/*
 * Extends the mutable-expression visitor to every expression node of the Jit.Lang tree. These
 * include literal kinds, this and null, type and annotation nodes, operators, casts and type
 * tests, object and array creation, invocation, length, the let forms and the conditional. An
 * implementation must also handle the four inherited forms. Any such visitor can be passed
 * wherever a SolbevanJITMutableExprVisitor is expected, such as SolbevanJITMutableExpr.Accept.
 */
namespace ILOG.CoreRuleEngine.Jit.Lang {
    /// <summary>
    /// Because the visitor inherits local, field, property and index visits, a class implementing
    /// this interface satisfies both contracts at once.
    /// </summary>
    public interface SolbevanJITExprVisitor: SolbevanJITMutableExprVisitor {
        void Visit(SolbevanJITCodeExpr expression);
        /// <summary>
        /// The fourteen literal kinds from BooleanExpr through DateExpr are the same kinds for
        /// which SolbevanJITNativeInterpreter has GetDefault and GetX(FieldInfo) methods.
        /// </summary>
        void Visit(SolbevanJITBooleanExpr expression);
        void Visit(SolbevanJITByteExpr expression);
        void Visit(SolbevanJITShortExpr expression);
        void Visit(SolbevanJITIntExpr expression);
        void Visit(SolbevanJITLongExpr expression);
        void Visit(SolbevanJITFloatExpr expression);
        void Visit(SolbevanJITDoubleExpr expression);
        void Visit(SolbevanJITCharExpr expression);
        void Visit(SolbevanJITSByteExpr expression);
        void Visit(SolbevanJITUShortExpr expression);
        void Visit(SolbevanJITUIntExpr expression);
        void Visit(SolbevanJITULongExpr expression);
        void Visit(SolbevanJITDecimalExpr expression);
        void Visit(SolbevanJITDateExpr expression);
        void Visit(SolbevanJITStringExpr expression);
        void Visit(SolbevanJITTypeExpr expression);
        void Visit(SolbevanJITAnnotationExpr expression);
        void Visit(SolbevanJITNullExpr expression);
        void Visit(SolbevanJITThisExpr expression);
        void Visit(SolbevanJITBinaryExpr expression);
        void Visit(SolbevanJITUnaryExpr expression);
        void Visit(SolbevanJITNaryExpr expression);
        void Visit(SolbevanJITCastExpr expression);
        void Visit(SolbevanJITInstanceOfExpr expression);
        void Visit(SolbevanJITNewExpr expression);
        void Visit(SolbevanJITConstructExpr expression);
        void Visit(SolbevanJITInvokeExpr expression);
        void Visit(SolbevanJITNewArrayExpr expression);
        void Visit(SolbevanJITNewFilledArrayExpr expression);
        void Visit(SolbevanJITLengthExpr expression);
        void Visit(SolbevanJITLetExpr expression);
        void Visit(SolbevanJITLetStatExpr expression);
        /// <summary>
        /// IfExpr is the conditional expression that yields a value. The statement form is handled
        /// by SolbevanJITStatVisitor.
        /// </summary>
        void Visit(SolbevanJITIfExpr expression);
    }
}
