/*
 * Declares a concrete value in the model: GetValue gives the Object itself and GetType gives its
 * model type.
 */
#define NETFX_CORE
#define REFEMIT
#define SILVERLIGHT

namespace ILOG.CoreRuleEngine.Bom
{
    using System;
    using System.ComponentModel;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrActualValue : IlrAbstractValue, IlrProperties, IlrTransientProperties
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        Object GetValue();
        /// <summary>
        /// Returns a model IlrType, not the System.Type that object.GetType gives.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrType GetType();
    }
}
