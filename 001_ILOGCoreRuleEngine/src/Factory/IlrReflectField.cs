/*
 * Models a reflected field as an IlrAttribute and reflection member, exposing its XOM field,
 * driver reader and writer, reflected type, and static final value.
 */
using System;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Bom;

namespace ILOG.CoreRuleEngine.Factory
{
	/// <summary>
	/// A reflected field.
	/// </summary>
	/// <remarks>An <code>IlrReflectField</code> wraps a {@link System.Reflection.FieldInfo}.
	/// </remarks>
	[EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrReflectField
         : IlrAttribute, IlrReflectMember
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrAttribute GetXOMField();
                
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrClassDriver_Constants.Reader GetReader();

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrClassDriver_Constants.Writer GetWriter();

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrReflectClass GetReflectType();

        /// <summary>
        /// Returns the value boxed as Object, so primitive constants come back boxed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        Object GetStaticFinalFieldValue();

    }
}
