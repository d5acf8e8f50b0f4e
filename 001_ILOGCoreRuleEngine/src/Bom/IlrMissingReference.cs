/*
 * Declares a model IlrType that carries a fully qualified name, which can be set and read, and an
 * int from GetLineNumber; it has no members of its own beyond these three.
 */
#define NETFX_CORE
#define REFEMIT
#define SILVERLIGHT

namespace ILOG.CoreRuleEngine.Bom
{
    using System;
    using System.ComponentModel;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrMissingReference : IlrType, IlrModelElement, IlrProperties, 
                                           IlrTransientProperties
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetFullyQualifiedName(String fqn);
        [EditorBrowsable(EditorBrowsableState.Never)]
        String GetFullyQualifiedName();
        [EditorBrowsable(EditorBrowsableState.Never)]
        int GetLineNumber();
    }
}
