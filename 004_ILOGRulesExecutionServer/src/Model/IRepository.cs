namespace ILOG.Rules.ExecutionServer.Model
{
    /// <summary>
    /// The repository of ruleapps and their rulesets.
    /// </summary>
    public interface IRepository
    {
    }
}
