using System;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Factory;
using ILOG.J2CsMapping.IO;
using ILOG.J2CsMapping.Reflect;
namespace ILOG.CoreRuleEngine.Engine.Base
{
    ///
	/// <summary> * Represents a constant value. Such values can be instances of the Java
	///	 * primitive values, such as <code>int</code>, <code>long</code> or
	///	 * <code>double</code>, the <code>String</code> class, <br/>
	///	 * <p>
	///	 * </p>
	///	 * 
	///	 * Objects of this class are usually created by calling
	///	 * {@link IlrRtValueFactory#makeConstantValue}.</summary>
	///	 * 
	///	 * @see IlrRtValueFactory#makeConstantValue
	///	 
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class IlrRtConstantValue : IlrRtValue
    {
        ///
		/// <summary> * If this value represents a constant of a class, <code>field</code>
		///	 * denotes the field holding the constant in the class.</summary>
		///	 * @see #getField()
		///	 
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectField field;
        ///
		/// <summary> * If this value represens a constant of a class, <code>objectValue</code>
		///	 * gives the object containing this constant.</summary>
		///	 * @see #getObjectValue()
		///	 
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrRtValue objectValue;
        ///
		/// <summary> * The value constant.</summary>
		///	 
        [EditorBrowsable(EditorBrowsableState.Never)]
        private Object value_ren;
        ///
		/// <summary> * Constructs a Java constant. This constructor is used where the
		///	 * constant cannot be recognized by the ruleset parser and need to be
		///	 * specified from the outside. Examples are the <code>Java</code>
		///	 * primitive values, such as <code>int</code>, <code>long</code> and
		///	 * <code>double</code> and the <code>String</code> class.
		///	 * @param reflect the symbol table where we should look for type informations. This parameter cannot be <code>null</code>.
		///	 * @param type the type of the value. This parameter cannot be <code>null</code>.
		///	 * @param value the Java constant.
		///	 
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrRtConstantValue(IlrReflect reflect, IlrReflectClass type, Object value_ren) : base(reflect, type) {
            // A literal constant. Its field stays null, so equivalence compares the stored value
            // and serialization writes it.
            this.value_ren = value_ren;
        }
        ///
		/// <summary> * Constructs a constant that is the (static or instance) value of a
		///	 * field. The value is retrieved from either the <code>objectValue</code>
		///	 * or the static value (which is stored in the corresponding
		///	 * class).</summary>
		///	 * @param field contains the field value. This parameter cannot be <code>null</code>.
		///	 * @param objectValue contains the corresponding Object (can be <code>null</code> for static fields).
		///	 
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrRtConstantValue(IlrReflectField field, IlrRtValue objectValue) : base(field.GetReflect(), field.GetReflectType()) {
            this.field = field;
            this.objectValue = objectValue;

            // Read once at construction. The value is fetched as static, through a null target,
            // even when objectValue is given.
            value_ren = GetStaticFinalFieldValue();
        }
        //Serialization implementation
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void WriteObject(IlObjectOutputStream stream)
        {
            stream.DefaultWriteObject();
            // Only literal constants serialize their value. Field constants are re-read on load.
            if (this.field == null)
            {
                stream.WriteObject(value_ren);
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ReadObject(IlObjectInputStream stream)
        {
            stream.DefaultReadObject();
            if (this.field == null)
            {
                this.value_ren = stream.ReadObject();
            }
            else
            {
                // Re-derived from the field after deserialization, so it reflects the field's
                // value at load time.
                this.value_ren = GetStaticFinalFieldValue();
            }
        }

        ///
		/// <summary> * See {@link IlrRtValue#isEquivalentTo}.</summary>
		///	 
        [EditorBrowsable(EditorBrowsableState.Never)]public override bool IsEquivalentTo(IlrRtValue arg, int level) {
            // Unwrap casts
            arg = IlrRtValue.UnwrapValue(arg);
            // Ensure arg is congruent
            if (!(arg is IlrRtConstantValue)) {
                return false;
            }
            IlrRtConstantValue value_ren = (IlrRtConstantValue)arg;
            // Field constants are compared by field and holder, never by the stored value.
            if (field != null) {
                bool fieldOk = field.Equals(value_ren.field);
                bool objectOk = true;
                if (objectValue == null) {
                    objectOk = (value_ren.objectValue == null);
                }else{
                    // Reached only when this holder is non-null, so the result is false.
                    if (value_ren.objectValue == null) {
                        objectOk = (objectValue == null);
                    }else{
                        // For static fields the holders are not compared, as long as both are
                        // present.
                        if (field.IsStatic()) {
                            objectOk = true;
                        }else{
                            objectOk = objectValue.Equals(value_ren.objectValue);
                        }
                    }
                }
                return fieldOk && objectOk;
            }
            // Two null literals are equivalent whatever their types are.
            if (this.value_ren == null) {
                return value_ren.value_ren == null;
            }
            // Both type and value must be equal. For example, an int 1 and a long 1 do not match.
            return type.Equals(value_ren.type) && this.value_ren.Equals(value_ren.value_ren);
        }

        ///
		/// <summary> * Gets the constant value.</summary>
		///	 * @return the value.
		///	 
        [EditorBrowsable(EditorBrowsableState.Never)]public Object GetValue() {
            return value_ren;
        }

        ///
		/// <summary> * See {@link IlrRtValue#exploreValue}.</summary>
		///	 
        [EditorBrowsable(EditorBrowsableState.Never)]public override System.Object ExploreValue(IlrValueExplorer explorer) {
            return explorer.ExploreValue(this);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]private object GetStaticFinalFieldValue() {
            // Dynamic fields are read through their reader with no target. With no reader, the
            // value is null.
            if (this.field.IsDynamic()) {
                IlrClassDriver_Constants.Reader reader = field.GetReader();
                if (reader == null) {
                    return null;
                }
                return reader.Get(null);
            }
            System.Reflection.FieldInfo nativeField = this.field.GetNativeField();
            try {
                // A null target reads the static field value.
                return nativeField.GetValue(null);
            }
            catch (System.MemberAccessException exc) {
                throw new IlrSystemRuntimeException(exc, nativeField);
            }
            catch (System.ArgumentException exc) {
                throw new IlrSystemRuntimeException(exc, nativeField);
            }
            catch (System.Exception exc) {
                // Errors from the reflective access itself are wrapped as system errors. Any other
                // exception is wrapped as a user runtime error.
                throw new ILOG.Rules.UserRuntimeException(exc, nativeField);
            }
        }
    }
}
