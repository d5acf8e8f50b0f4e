namespace ILOG.CoreRuleEngine.Factory
{
    /// <summary>
    /// Reads a field of a given object.
    /// </summary>
    public delegate object FieldGetter(object obj);
}
