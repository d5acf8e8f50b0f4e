/*
 * Declares a visitor over the engine's runtime value nodes, with one ExploreValue overload for
 * each node class. C# picks among these overloads at compile time from the argument's static type.
 * A caller must therefore know the concrete node class where it writes the call. An argument typed
 * only as some shared base would not match any overload listed here. The explorer, not the node,
 * decides what each overload computes and returns.
 */
namespace ILOG.CoreRuleEngine.Engine.Base
{
    /// <summary>
    /// EditorBrowsable(Never) only hides this interface and its members from IntelliSense in other
    /// projects. They can still be called and implemented normally, so the attribute does not make
    /// any overload optional for an implementer.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public interface IlrValueExplorer
    {
        /// <summary>
        /// Every overload returns object. Any value-type result comes back boxed, and the caller
        /// has to cast it to whatever type the particular explorer produces.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        object ExploreValue(IlrRtConstantValue value_ren);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        object ExploreValue(IlrRtContextValue value_ren);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        object ExploreValue(IlrRtInstanceValue value_ren);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        object ExploreValue(IlrRtScopeValue value_ren);

        /// <summary>
        /// The interface gives no default bodies, so an implementing explorer has to supply every
        /// overload. Adding a node type here breaks every existing explorer until it gains the
        /// matching method.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        object ExploreValue(IlrVariableBinding value_ren);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        object ExploreValue(IlrRtCastValue value_ren);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        object ExploreValue(IlrRtUnaryValue value_ren);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        object ExploreValue(IlrRtBinaryValue value_ren);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        object ExploreValue(IlrRtArrayLength value_ren);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        object ExploreValue(IlrRtArrayElement value_ren);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        object ExploreValue(IlrRtObjectValue value_ren);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        object ExploreValue(IlrRtEventTimeValue value_ren);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        object ExploreValue(IlrRtStaticFieldValue value_ren);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        object ExploreValue(IlrRtFieldValue value_ren);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        object ExploreValue(IlrRtTestValue value_ren);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        object ExploreValue(IlrStaticMethodValue value_ren);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        object ExploreValue(IlrMethodValue value_ren);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        object ExploreValue(IlrFunctionValue value_ren);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        object ExploreValue(IlrRtNewInstanceValue value_ren);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        object ExploreValue(IlrRtNewArrayInstanceValue value_ren);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        object ExploreValue(IlrRtIntervalValue value_ren);

        /// <summary>
        /// These two overloads name their parameter arg rather than value_ren. Positional calls are
        /// unaffected, but a caller using named arguments must use the name that the targeted
        /// overload declares.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        object ExploreValue(IlrRtComponentPropertyValue arg);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        object ExploreValue(IlrRtIndexedComponentPropertyValue arg);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        object ExploreValue(IlrRtAsValue value_ren);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        object ExploreValue(IlrRtCollectInSourceValue value_ren);

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        object ExploreValue(IlrRtPropertyAccessValue value_ren);

    }
}
