/*
 * Declares the generic information of a model type: its type parameters, whether all of them are
 * bound, whether it is a generic definition, and an IList of its instances. MapParameter takes a
 * parameter from the origin definition and returns the IlrType it maps to.
 */
#define NETFX_CORE
#define REFEMIT
#define SILVERLIGHT

namespace ILOG.CoreRuleEngine.Bom
{
    using System.ComponentModel;
    using System.Collections;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrGenericInfo
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrType[] GetTypeParameters();
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool IsFullyBound();
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrType MapParameter(IlrType originParameter);
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool IsGenericDefinition();
        [EditorBrowsable(EditorBrowsableState.Never)]
        IList GetInstances();
    }
}
