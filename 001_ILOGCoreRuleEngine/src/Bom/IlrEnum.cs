namespace ILOG.CoreRuleEngine.Bom
{
    using System.ComponentModel;

    /// <summary>
    /// An enumerated type: a type whose values are the static references of its domain.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrEnum : IlrType, IlrModelElement, IlrProperties, IlrTransientProperties
    {
    }
}
