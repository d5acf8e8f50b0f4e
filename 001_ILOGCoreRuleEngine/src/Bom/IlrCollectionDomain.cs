/*
 * Declares a domain for collection values: GetMin and GetMax give int bounds, IsSet marks set
 * semantics, and GetElementType and GetElementDomain describe each element by its model type and
 * by its own domain.
 */
#define NETFX_CORE
#define REFEMIT
#define SILVERLIGHT

namespace ILOG.CoreRuleEngine.Bom
{
    using System.ComponentModel;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrCollectionDomain : IlrDomain, IlrTransientProperties
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        int GetMin();
        [EditorBrowsable(EditorBrowsableState.Never)]
        int GetMax();
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool IsSet();
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrType GetElementType();
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrDomain GetElementDomain();
    }
}
