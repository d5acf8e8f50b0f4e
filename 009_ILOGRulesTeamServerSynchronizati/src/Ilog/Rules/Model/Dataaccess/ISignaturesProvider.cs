namespace Ilog.Rules.Model.Dataaccess
{
    /// <summary>
    /// The side that lists the signatures of a synchronization.
    /// </summary>
    public interface ISignaturesProvider
    {
    }
}
