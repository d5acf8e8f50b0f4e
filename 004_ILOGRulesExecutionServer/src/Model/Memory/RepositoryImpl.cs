namespace ILOG.Rules.ExecutionServer.Model.Memory
{
    /// <summary>
    /// The repository of the execution unit: it holds nothing itself, the rulesets come from the persistence service.
    /// </summary>
    public class RepositoryImpl : IRepository
    {
    }
}
