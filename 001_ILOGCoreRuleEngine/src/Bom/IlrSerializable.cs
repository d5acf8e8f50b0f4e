namespace ILOG.CoreRuleEngine.Bom
{
    using System.ComponentModel;

    /// <summary>
    /// Marks the model and ruleset classes whose instances may be written to and read back from a stream.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrSerializable
    {
    }
}
