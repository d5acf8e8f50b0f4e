/*
 * Builds JIT expressions that read or write a static indexed property by calling an invoker method
 * on driverExpr. Both builders get an integer invoker index for the property from jitterDriver,
 * box the index expressions into one arguments expression, and pass the index first. Reads unbox
 * the result to the property's type; writes box the value and return the call.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential
{
    public partial class IlrJitterClassDriverJitter
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr MakeReadAt(ILOG.CoreRuleEngine.Factory.IlrReflectIndexedComponentProperty property, ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr driverExpr, ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr[] indexExprs)
        {
            // The index is emitted as an integer constant, so the generated call names the
            // property by number rather than carrying the property object.
            int invokerIndex = jitterDriver.AddIndexedReaderInvokerIndex(property);
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITIntExpr indexExpr = jitFactory.MakeInt(invokerIndex);
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr argumentsExpr = boxJitter.MakeBoxedArguments(indexExprs);
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr invokeExpr = jitFactory.MakeInvoke(driverExpr, jitInvokeStaticIndexedReaderMethod, new ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr[] {indexExpr, argumentsExpr});
            // The cast selects the component-property GetType, which gives the property's reflect
            // class, not the CLR type of the property object.
            ILOG.CoreRuleEngine.Factory.IlrReflectClass propertyType = ((ILOG.CoreRuleEngine.Factory.IlrReflectComponentProperty)property).GetType();
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr unboxedExpr = boxJitter.MakeUnbox(invokeExpr, propertyType);
            return unboxedExpr;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr MakeWriteAt(ILOG.CoreRuleEngine.Factory.IlrReflectIndexedComponentProperty property, ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr driverExpr, ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr[] indexExprs, ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr valueExpr)
        {
            int invokerIndex = jitterDriver.AddIndexedWriterInvokerIndex(property);
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITIntExpr indexExpr = jitFactory.MakeInt(invokerIndex);
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr argumentsExpr = boxJitter.MakeBoxedArguments(indexExprs);
            // The value is boxed so the writer gets it in the same boxed form as the index
            // arguments.
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr boxedValueExpr = boxJitter.MakeBox(valueExpr);
            ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr invokeExpr = jitFactory.MakeInvoke(driverExpr, jitInvokeStaticIndexedWriterMethod, new ILOG.CoreRuleEngine.Jit.Lang.SolbevanJITExpr[] {indexExpr, argumentsExpr, boxedValueExpr});
            return invokeExpr;
        }
    }
}
