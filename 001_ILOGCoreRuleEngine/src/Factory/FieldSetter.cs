namespace ILOG.CoreRuleEngine.Factory
{
    /// <summary>
    /// Writes a field of a given object.
    /// </summary>
    public delegate void FieldSetter(object obj, object val);
}
