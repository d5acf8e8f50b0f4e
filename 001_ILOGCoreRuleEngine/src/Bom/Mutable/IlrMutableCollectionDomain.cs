/*
 * Completes a collection domain after creation, with separate setters for the set flag, the
 * element type and a domain for each element; min and max go to
 * IlrModelFactory.CreateCollectionDomain instead.
 */
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Bom.Mutable
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrMutableCollectionDomain : IlrCollectionDomain
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetSet(bool isSet);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetElementType(IlrType elementType);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetElementDomain(IlrDomain elementDomain);
    }
}
