namespace Ilog.Rules.Synchronization
{
    /// <summary>
    /// Where the signatures of the last synchronization are kept.
    /// </summary>
    public interface IBaseSignatureVariantStore
    {
    }
}
