namespace Ilog.Rules.Model.Dataaccess
{
    /// <summary>
    /// The side that holds the artifacts of a synchronization.
    /// </summary>
    public interface IDataProvider
    {
    }
}
