namespace ILOG.CoreRuleEngine.Bom
{
    using System.ComponentModel;

    /// <summary>
    /// A value of the object model: either an actual value or a static reference. It carries properties.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrAbstractValue : IlrProperties, IlrTransientProperties
    {
    }
}
