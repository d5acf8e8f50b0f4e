namespace Ilog.Rules.Synchronization
{
    /// <summary>
    /// The signatures of the versions of artifacts known at the last synchronization.
    /// </summary>
    public interface ISignatureVariantTreeCache<T>
    {
    }
}
