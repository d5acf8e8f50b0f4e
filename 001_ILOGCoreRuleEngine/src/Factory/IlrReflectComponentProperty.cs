/*
 * Describes a reflected component property: the XOM property it stands for, plus read and write
 * access in three forms each, namely driver invokers, native MethodInfo accessors and
 * IlrReflectMethod wrappers. CanRead and CanWrite flags report which side is available. The file
 * also declares the PropertyGetter and PropertySetter delegate shapes.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using ILOG.CoreRuleEngine.Bom;
using ILOG.J2CsMapping.Reflect;

namespace ILOG.CoreRuleEngine.Factory
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrReflectComponentProperty : IlrComponentProperty, IlrReflectMember
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrComponentProperty GetXOMComponentProperty();

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrClassDriver_Constants.Invoker GetReaderInvoker();

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrClassDriver_Constants.Invoker GetWriterInvoker();

        [EditorBrowsable(EditorBrowsableState.Never)]
        MethodInfo GetNativeReadMethod();

        [EditorBrowsable(EditorBrowsableState.Never)]
        MethodInfo GetNativeWriteMethod();

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrReflectMethod GetReflectReadMethod();

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrReflectMethod GetReflectWriteMethod();

        /// <summary>
        /// Through a reference typed as this interface, GetType returns the property's
        /// IlrReflectClass rather than a System.Type. Keep the reference typed as the interface
        /// when the reflected class is wanted.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrReflectClass GetType();

        [EditorBrowsable(EditorBrowsableState.Never)]
        bool CanWrite();

        [EditorBrowsable(EditorBrowsableState.Never)]
        bool CanRead();
    }

    /// <summary>
    /// Reads a property from the given object and returns the value boxed as object.
    /// </summary>
    public delegate System.Object PropertyGetter(System.Object obj);
    /// <summary>
    /// Writes val into the given object and returns nothing.
    /// </summary>
    public delegate void PropertySetter(System.Object obj, System.Object val);
}
