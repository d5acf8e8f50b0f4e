/*
 * Declares a read-only view of an expression used in tests. It exposes the expression's type, kind
 * code, whether it is constant, its target object, arguments, function or method, and typed
 * accessors for constant values.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public interface IlrTestingExpression
    {
        /// <summary>
        /// This GetType returns the rule model's IlrType and has the same empty signature as
        /// object.GetType. An implementing class cannot declare both, so it has to implement this
        /// one explicitly. Calls made through an IlrTestingExpression reference bind here.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        ILOG.CoreRuleEngine.Bom.IlrType GetType();

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        int GetKind();

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        bool IsConstant();

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        IlrTestingExpression GetObject();

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        IlrTestingExpression[] GetArguments();

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        IlrFunction GetFunction();

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        ILOG.CoreRuleEngine.Bom.IlrMethod GetMethod();

        /// <summary>
        /// Booleans, characters, strings and dates each have their own typed accessor, while
        /// GetNumberValue returns object. Callers of GetNumberValue must cast to whichever numeric
        /// type the implementation boxed.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        bool GetBooleanValue();

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        object GetNumberValue();

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        char GetCharacterValue();

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        string GetStringValue();

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        System.DateTime GetDateValue();

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        object GetObjectValue();

    }
}
