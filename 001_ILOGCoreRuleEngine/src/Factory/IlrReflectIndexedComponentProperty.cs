/*
 * Combines a component property with parameter handling for indexed properties. It adds the
 * indexed type, separate indexed reader and writer invokers, and a Match test on index argument
 * classes.
 */
using System.ComponentModel;
using ILOG.CoreRuleEngine.Bom;

namespace ILOG.CoreRuleEngine.Factory
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrReflectIndexedComponentProperty
         : IlrReflectComponentProperty, IlrReflectMemberWithParameter, IlrIndexedComponentProperty
    {

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrIndexedComponentProperty GetXOMIndexedComponentProperty();

        /// <summary>
        /// GetIndexedType is separate from the GetType inherited from IlrReflectComponentProperty,
        /// so the two can differ.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrReflectClass GetIndexedType();

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrClassDriver_Constants.Invoker GetIndexedReaderInvoker();

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrClassDriver_Constants.Invoker GetIndexedWriterInvoker();

        /// <summary>
        /// Returns only a bool, whereas IlrReflectMethod.Match returns an IlrMethod.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool Match(IlrReflectClass[] argumentTypes);
    }
}
