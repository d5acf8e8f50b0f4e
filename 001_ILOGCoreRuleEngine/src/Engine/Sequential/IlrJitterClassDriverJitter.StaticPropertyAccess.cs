namespace ILOG.CoreRuleEngine.Engine.Sequential
{
    using System;
    using System.Diagnostics;
    using System.ComponentModel;

    using ILOG.CoreRuleEngine.Factory;
    using ILOG.CoreRuleEngine.Bom.Util;
    using ILOG.CoreRuleEngine.Jit;
    using ILOG.CoreRuleEngine.Jit.Lang;

    public partial class IlrJitterClassDriverJitter
    {
        #region Public API

        /// <summary>
        /// Makes a Jitter code to write a definition value in a Java field whose type is an unsigned long.
        /// </summary>
        /// <param name="property">The reflect property whose write accessor is to be jitted.</param>
        /// <param name="driverExpr">The Jitter expression yielding the driver object.</param>
        /// <param name="objectExpr">The object of the class to jitter in which this write accessor is to be jitted.</param>
        /// <param name="valueExpr">The Jitter expression yielding the value to write.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal SolbevanJITExpr MakeWriteULong(IlrReflectComponentProperty property,
                                           SolbevanJITExpr driverExpr,
                                           SolbevanJITExpr objectExpr,
                                           SolbevanJITExpr valueExpr)
        {
            return MakeWrite(property, driverExpr, objectExpr, valueExpr, 
                             jitWriteULongMethod);
        }

        /// <summary>
        /// Makes a Jitter code to write a definition value in a Java field whose type is a decimal.
        /// </summary>
        /// <param name="property">The reflect property whose write accessor is to be jitted.</param>
        /// <param name="driverExpr">The Jitter expression yielding the driver object.</param>
        /// <param name="objectExpr">The object of the class to jitter in which this write accessor is to be jitted.</param>
        /// <param name="valueExpr">The Jitter expression yielding the value to write.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal SolbevanJITExpr MakeWriteDecimal(IlrReflectComponentProperty property,
                                             SolbevanJITExpr driverExpr,
                                             SolbevanJITExpr objectExpr,
                                             SolbevanJITExpr valueExpr)
        {
            return MakeWrite(property, driverExpr, objectExpr, valueExpr, 
                             jitWriteDecimalMethod);
        }

        /// <summary>
        /// Makes a Jitter code to write a definition value in a Java field whose type is a date.
        /// </summary>
        /// <param name="property">The reflect property whose write accessor is to be jitted.</param>
        /// <param name="driverExpr">The Jitter expression yielding the driver object.</param>
        /// <param name="objectExpr">The object of the class to jitter in which this write accessor is to be jitted.</param>
        /// <param name="valueExpr">The Jitter expression yielding the value to write.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal SolbevanJITExpr MakeWriteDate(IlrReflectComponentProperty property,
                                          SolbevanJITExpr driverExpr,
                                          SolbevanJITExpr objectExpr,
                                          SolbevanJITExpr valueExpr)
        {
            return MakeWrite(property, driverExpr, objectExpr, valueExpr, 
                             jitWriteDateMethod);
        }

        /// <summary>
        /// Makes a Jitter code to read a definition value of a type which is not natively implemented in .NET.
        /// </summary>
        /// <param name="property">The property to read.</param>
        /// <param name="driverExpr">The Jitter expression yielding the driver object.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal SolbevanJITExpr MakeRead(IlrReflectComponentProperty property,
                                     SolbevanJITExpr driverExpr)
        {
            // Chooses the driver read method from the property's native type. The order of the
            // tests matters: first a type with no native class, then raw generics, then each kind.
            IlrReflectClass type = property.GetType();
            Type nativeType = type.GetNativeClass();
            // With no native class there is no type to cast to, so the value is read as a plain
            // object with no cast.
            if (nativeType == null)
            {
                return MakeReadObject(property, driverExpr, null);
            }
            SolbevanJITType jitType = jitReflect.GetType(nativeType);
            // A generic type used raw in the object model is mapped to its raw form, so the kind
            // tested below and any cast type match the unparameterised class.
            if (jitType.IsGeneric() && IlrClassUtilities.IsRawClass(type))
            {
                jitType = jitType.GetRawType();
            }

            int kind = jitType.GetKind();
            // The loop runs again only for an enum. That case swaps in the underlying
            // type and tests its kind, so an enum over int is read as an int. Every other kind
            // either returns or throws, so the loop cannot end without a result.
            while (true)
            {
                switch (kind)
                {
                case SolbevanJITType_Constants.BOOLEAN:
                    return MakeReadBoolean(property, driverExpr);
                case SolbevanJITType_Constants.BYTE:
                    return MakeReadByte(property, driverExpr);
                case SolbevanJITType_Constants.SHORT:
                    return MakeReadShort(property, driverExpr);
                case SolbevanJITType_Constants.INT:
                    return MakeReadInt(property, driverExpr);
                case SolbevanJITType_Constants.LONG:
                    return MakeReadLong(property, driverExpr);
                case SolbevanJITType_Constants.FLOAT:
                    return MakeReadFloat(property, driverExpr);
                case SolbevanJITType_Constants.DOUBLE:
                    return MakeReadDouble(property, driverExpr);
                case SolbevanJITType_Constants.CHAR:
                    return MakeReadChar(property, driverExpr);
                case SolbevanJITType_Constants.SBYTE:
                    return MakeReadSByte(property, driverExpr);
                case SolbevanJITType_Constants.USHORT:
                    return MakeReadUShort(property, driverExpr);
                case SolbevanJITType_Constants.UINT:
                    return MakeReadUInt(property, driverExpr);
                case SolbevanJITType_Constants.ULONG:
                    return MakeReadULong(property, driverExpr);
                case SolbevanJITType_Constants.DECIMAL:
                    return MakeReadDecimal(property, driverExpr);
                case SolbevanJITType_Constants.DATE:
                    return MakeReadDate(property, driverExpr);
                // A string is a class kind, so it must be tested before the general object path.
                // Otherwise it would be read through the object reader and cast, instead of the
                // dedicated string reader.
                case SolbevanJITType_Constants.CLASS:
                    if (nativeType.Equals(typeof(string)))
                    {
                        return MakeReadString(property, driverExpr);
                    }
                    else
                    {
                        return MakeReadObject(property, driverExpr, jitType);
                    }
                case SolbevanJITType_Constants.INTERFACE:
                case SolbevanJITType_Constants.ARRAY:
                    return MakeReadObject(property, driverExpr, jitType);
                // The loop does not return here; the break leaves only the switch, and the next
                // pass dispatches on the unwrapped kind.
                case SolbevanJITType_Constants.ENUM:
                    jitType = jitType.GetUnderlyingType();
                    kind = jitType.GetKind();
                    break;
                // Any kind not listed has no matching driver method. It is reported as a jitter
                // error rather than falling back to an object read.
                default:
                    Debug.Assert(false);
                    throw new IlrJitterException();
                }
            }
        }

        #endregion Public API

        #region Private API

        #region Helper API

        /// <summary>
        /// Makes a read accessor with an invoke to a particular JITTER Driver method.
        /// </summary>
        ///<param name="property">The reflect property whose read accessor is to be jitted.</param>
        ///<param name="driverExpr">The Jitter expression yielding the driver object.</param>
        ///<param name="jitMethod">The jitter method to invoke.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITExpr MakeRead(IlrReflectComponentProperty property, 
                                    SolbevanJITExpr driverExpr, SolbevanJITMethod jitMethod)
        {
            // The property is registered with the driver, which returns the index used to find its
            // reader. The emitted call passes only that index, so the driver must receive the same
            // property here and when it resolves the index at run time.
            int propertyIndex = jitterDriver.AddReaderInvokerIndex(property);
            SolbevanJITIntExpr propertyIndexExpr = jitFactory.MakeInt(propertyIndex);

            // The invocation takes exactly one argument, the property index. The driver method
            // chosen decides the type of the result.
            return jitFactory.MakeInvoke(driverExpr, jitMethod,
                                        new SolbevanJITExpr[] { propertyIndexExpr });
        }

        /// <summary>
        /// Makes a read accessor for a boolean value.
        /// </summary>
        /// <param name="property">The reflect property whose read accessor is to be jitted.</param>
        /// <param name="driverExpr">The Jitter expression yielding the driver object.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal SolbevanJITExpr MakeReadBoolean(IlrReflectComponentProperty property,
                                            SolbevanJITExpr driverExpr)
        {
            return MakeRead(property, driverExpr, jitReadStaticBooleanMethod);
        }

        /// <summary>
        /// Makes a read accessor for a byte value.
        /// </summary>
        /// <param name="property">The reflect property whose read accessor is to be jitted.</param>
        /// <param name="driverExpr">The Jitter expression yielding the driver object.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal SolbevanJITExpr MakeReadByte(IlrReflectComponentProperty property,
                                         SolbevanJITExpr driverExpr)
        {
            return MakeRead(property, driverExpr, jitReadStaticByteMethod);
        }

        /// <summary>
        /// Makes a read accessor for a short value.
        /// </summary>
        /// <param name="property">The reflect property whose read accessor is to be jitted.</param>
        /// <param name="driverExpr">The Jitter expression yielding the driver object.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal SolbevanJITExpr MakeReadShort(IlrReflectComponentProperty property,
                                          SolbevanJITExpr driverExpr)
        {
            return MakeRead(property, driverExpr, jitReadStaticShortMethod);
        }

        /// <summary>
        /// Makes a read accessor for a int value.
        /// </summary>
        /// <param name="property">The reflect property whose read accessor is to be jitted.</param>
        /// <param name="driverExpr">The Jitter expression yielding the driver object.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal SolbevanJITExpr MakeReadInt(IlrReflectComponentProperty property,
                                        SolbevanJITExpr driverExpr)
        {
            return MakeRead(property, driverExpr, jitReadStaticIntMethod);
        }

        /// <summary>
        /// Makes a read accessor for a long value.
        /// </summary>
        /// <param name="property">The reflect property whose read accessor is to be jitted.</param>
        /// <param name="driverExpr">The Jitter expression yielding the driver object.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal SolbevanJITExpr MakeReadLong(IlrReflectComponentProperty property,
                                         SolbevanJITExpr driverExpr)
        {
            return MakeRead(property, driverExpr, jitReadStaticLongMethod);
        }

        /// <summary>
        /// Makes a read accessor for a float value.
        /// </summary>
        /// <param name="property">The reflect property whose read accessor is to be jitted.</param>
        /// <param name="driverExpr">The Jitter expression yielding the driver object.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal SolbevanJITExpr MakeReadFloat(IlrReflectComponentProperty property,
                                          SolbevanJITExpr driverExpr)
        {
            return MakeRead(property, driverExpr, jitReadStaticFloatMethod);
        }

        /// <summary>
        /// Makes a read accessor for a double value.
        /// </summary>
        /// <param name="property">The reflect property whose read accessor is to be jitted.</param>
        /// <param name="driverExpr">The Jitter expression yielding the driver object.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal SolbevanJITExpr MakeReadDouble(IlrReflectComponentProperty property,
                                           SolbevanJITExpr driverExpr)
        {
            return MakeRead(property, driverExpr, jitReadStaticDoubleMethod);
        }

        /// <summary>
        /// Makes a read accessor for a char value.
        /// </summary>
        /// <param name="property">The reflect property whose read accessor is to be jitted.</param>
        /// <param name="driverExpr">The Jitter expression yielding the driver object.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal SolbevanJITExpr MakeReadChar(IlrReflectComponentProperty property,
                                         SolbevanJITExpr driverExpr)
        {
            return MakeRead(property, driverExpr, jitReadStaticCharMethod);
        }

        /// <summary>
        /// Makes a read accessor for a String value.
        /// </summary>
        /// <param name="property">The reflect property whose read accessor is to be jitted.</param>
        /// <param name="driverExpr">The Jitter expression yielding the driver object.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal SolbevanJITExpr MakeReadString(IlrReflectComponentProperty property,
                                           SolbevanJITExpr driverExpr)
        {
            return MakeRead(property, driverExpr, jitReadStaticStringMethod);
        }

        /// <summary>
        /// Makes a read accessor for a Object value.
        /// </summary>
        /// <param name="property">The reflect property whose read accessor is to be jitted.</param>
        /// <param name="driverExpr">The Jitter expression yielding the driver object.</param>
        /// <param name="type">null or the cast type.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal SolbevanJITExpr MakeReadObject(IlrReflectComponentProperty property,
                                           SolbevanJITExpr driverExpr,
                                           SolbevanJITType type)
        {
            // Every object read goes through the object reader. The result is typed only as far as
            // the optional cast below narrows it.
            SolbevanJITExpr jitExpr = MakeRead(property, driverExpr,
                                          jitReadStaticObjectMethod);
            // With a null type the expression stays typed as the object reader's result. MakeRead
            // passes null when the property has no native class.
            if (type != null)
            {
              jitExpr = jitFactory.MakeCast(jitExpr, type);
            }
            return jitExpr;
        }

        /// <summary>
        /// Makes a read accessor for a sbyte value.
        /// </summary>
        /// <param name="property">The reflect property whose read accessor is to be jitted.</param>
        /// <param name="driverExpr">The Jitter expression yielding the driver object.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal SolbevanJITExpr MakeReadSByte(IlrReflectComponentProperty property,
                                          SolbevanJITExpr driverExpr)
        {
            return MakeRead(property, driverExpr, jitReadStaticSByteMethod);
        }

        /// <summary>
        /// Makes a read accessor for a ushort value.
        /// </summary>
        /// <param name="property">The reflect property whose read accessor is to be jitted.</param>
        /// <param name="driverExpr">The Jitter expression yielding the driver object.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal SolbevanJITExpr MakeReadUShort(IlrReflectComponentProperty property,
                                           SolbevanJITExpr driverExpr)
        {
            return MakeRead(property, driverExpr, jitReadStaticUShortMethod);
        }

        /// <summary>
        /// Makes a read accessor for a uint value.
        /// </summary>
        /// <param name="property">The reflect property whose read accessor is to be jitted.</param>
        /// <param name="driverExpr">The Jitter expression yielding the driver object.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal SolbevanJITExpr MakeReadUInt(IlrReflectComponentProperty property,
                                         SolbevanJITExpr driverExpr)
        {
            return MakeRead(property, driverExpr, jitReadStaticUIntMethod);
        }

        /// <summary>
        /// Makes a read accessor for a ulong value.
        /// </summary>
        /// <param name="property">The reflect property whose read accessor is to be jitted.</param>
        /// <param name="driverExpr">The Jitter expression yielding the driver object.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal SolbevanJITExpr MakeReadULong(IlrReflectComponentProperty property,
                                          SolbevanJITExpr driverExpr)
        {
            return MakeRead(property, driverExpr, jitReadStaticULongMethod);
        }

        /// <summary>
        /// Makes a read accessor for a decimal value.
        /// </summary>
        /// <param name="property">The reflect property whose read accessor is to be jitted.</param>
        /// <param name="driverExpr">The Jitter expression yielding the driver object.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal SolbevanJITExpr MakeReadDecimal(IlrReflectComponentProperty property,
                                            SolbevanJITExpr driverExpr)
        {
            return MakeRead(property, driverExpr, jitReadStaticDecimalMethod);
        }

        /// <summary>
        /// Makes a read accessor for a date value.
        /// </summary>
        /// <param name="property">The reflect property whose read accessor is to be jitted.</param>
        /// <param name="driverExpr">The Jitter expression yielding the driver object.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal SolbevanJITExpr MakeReadDate(IlrReflectComponentProperty property,
                                         SolbevanJITExpr driverExpr)
        {
            return MakeRead(property, driverExpr, jitReadStaticDateMethod);
        }

        /// <summary>
        /// Makes a Jitter code to write a definition value of a type which is not natively implemented in .NET.
        /// </summary>
        /// <param name="property">The reflect property whose write accessor is to be jitted.</param>
        /// <param name="driverExpr">The Jitter expression yielding the driver object.</param>
        /// <param name="valueExpr">The Jitter expression yielding the value to write.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal SolbevanJITExpr MakeWrite(IlrReflectComponentProperty property,
                                      SolbevanJITExpr driverExpr, 
                                      SolbevanJITExpr valueExpr)
        {
            // This mirrors the read dispatch, with the same order of tests, so a property reads
            // and writes through driver methods of the same kind.
            IlrReflectClass type = property.GetType();
            Type nativeType = type.GetNativeClass();
            if (nativeType == null)
            {
                // With no native class the value is written through the object writer, which
                // accepts any value without a type-specific conversion.
                return MakeWriteObject(property, driverExpr, valueExpr);
            }
            SolbevanJITType jitType = jitReflect.GetType(nativeType);
            // A raw generic is reduced to its raw type, so the kind tested below is that of the
            // unparameterised class.
            if (jitType.IsGeneric() &&
                IlrClassUtilities.IsRawClass(type))
            {
                jitType = jitType.GetRawType();
            }

            int kind = jitType.GetKind();
            // As in the read dispatch, only an enum goes round the loop again, with its
            // underlying kind. Every other case returns or throws.
            while (true)
            {
                switch (kind)
                {
                    case SolbevanJITType_Constants.BOOLEAN:
                        return MakeWriteBoolean(property, driverExpr,
                                                valueExpr);
                    case SolbevanJITType_Constants.BYTE:
                        return MakeWriteByte(property, driverExpr,
                                              valueExpr);
                    case SolbevanJITType_Constants.SHORT:
                        return MakeWriteShort(property, driverExpr,
                                              valueExpr);
                    case SolbevanJITType_Constants.INT:
                        return MakeWriteInt(property, driverExpr,
                                            valueExpr);
                    case SolbevanJITType_Constants.LONG:
                        return MakeWriteLong(property, driverExpr,
                                              valueExpr);
                    case SolbevanJITType_Constants.FLOAT:
                        return MakeWriteFloat(property, driverExpr,
                                              valueExpr);
                    case SolbevanJITType_Constants.DOUBLE:
                        return MakeWriteDouble(property, driverExpr,
                                               valueExpr);
                    case SolbevanJITType_Constants.CHAR:
                        return MakeWriteChar(property, driverExpr,
                                             valueExpr);
                    case SolbevanJITType_Constants.SBYTE:
                        return MakeWriteSByte(property, driverExpr,
                                              valueExpr);
                    case SolbevanJITType_Constants.USHORT:
                        return MakeWriteUShort(property, driverExpr,
                                               valueExpr);
                    case SolbevanJITType_Constants.UINT:
                        return MakeWriteUInt(property, driverExpr,
                                             valueExpr);
                    case SolbevanJITType_Constants.ULONG:
                        return MakeWriteULong(property, driverExpr,
                                              valueExpr);
                    case SolbevanJITType_Constants.DECIMAL:
                        return MakeWriteDecimal(property, driverExpr,
                                                valueExpr);
                    case SolbevanJITType_Constants.DATE:
                        return MakeWriteDate(property, driverExpr, valueExpr);
                    // A string is tested ahead of the general class case, so it gets the string
                    // writer instead of the object writer.
                    case SolbevanJITType_Constants.CLASS:
                        if (nativeType.Equals(typeof(string)))
                        {
                            return MakeWriteString(property, driverExpr,
                                                   valueExpr);
                        }
                        else
                        {
                            return MakeWriteObject(property, driverExpr, valueExpr);
                        }
                    case SolbevanJITType_Constants.INTERFACE:
                    case SolbevanJITType_Constants.ARRAY:
                        return MakeWriteObject(property, driverExpr, valueExpr);
                    case SolbevanJITType_Constants.ENUM:
                        jitType = jitType.GetUnderlyingType();
                        kind = jitType.GetKind();
                        break;
                    // Unknown kinds raise a jitter error; no write call is generated for them.
                    default:
                        Debug.Assert(false);
                        throw new IlrJitterException();
                }
            }
        }

        /// <summary>
        /// Makes a write accessor with an invoke to a particular JITTER Driver method.
        /// </summary>
        ///<param name="property">The reflect property whose write accessor is to be jitted.</param>
        ///<param name="driverExpr">The Jitter expression yielding the driver object.</param>
        ///<param name="valueExpr">The Jitter expression yielding the value to write.</param>
        ///<param name="jitMethod">The jitter method to invoke.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SolbevanJITExpr MakeWrite(IlrReflectComponentProperty property, 
                                     SolbevanJITExpr driverExpr, 
                                     SolbevanJITExpr valueExpr,
                                     SolbevanJITMethod jitMethod)
        {
            // This registers the property in the driver's writer table, which is separate from the
            // reader table used by the read path. The index returned is valid only for the writer
            // methods.
            int propertyIndex = jitterDriver.AddWriterInvokerIndex(property);
            SolbevanJITIntExpr propertyIndexExpr = jitFactory.MakeInt(propertyIndex);

            // The argument order is index then value, and the driver's write method must take them
            // in that order.
            return jitFactory.MakeInvoke(driverExpr, jitMethod,
                                        new SolbevanJITExpr[]{propertyIndexExpr,
                                                    valueExpr});
        }

        /// <summary>
        /// Makes a write accessor for a boolean value.
        /// </summary>
        /// <param name="property">The reflect property whose write accessor is to be jitted.</param>
        /// <param name="driverExpr">The Jitter expression yielding the driver object.</param>
        /// <param name="valueExpr">The Jitter expression yielding the value to write.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal SolbevanJITExpr MakeWriteBoolean(IlrReflectComponentProperty property,
                                             SolbevanJITExpr driverExpr,
                                             SolbevanJITExpr valueExpr)
        {
            return MakeWrite(property, driverExpr, valueExpr,
                             jitWriteStaticBooleanMethod);
        }

        /// <summary>
        /// Makes a write accessor for a byte value.
        /// </summary>
        /// <param name="property">The reflect property whose write accessor is to be jitted.</param>
        /// <param name="driverExpr">The Jitter expression yielding the driver object.</param>
        /// <param name="valueExpr">The Jitter expression yielding the value to write.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal SolbevanJITExpr MakeWriteByte(IlrReflectComponentProperty property,
                                          SolbevanJITExpr driverExpr,
                                          SolbevanJITExpr valueExpr)
        {
            return MakeWrite(property, driverExpr, valueExpr,
                             jitWriteStaticByteMethod);
        }

        /// <summary>
        /// Makes a write accessor for a short value.
        /// </summary>
        /// <param name="property">The reflect property whose write accessor is to be jitted.</param>
        /// <param name="driverExpr">The Jitter expression yielding the driver object.</param>
        /// <param name="valueExpr">The Jitter expression yielding the value to write.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal SolbevanJITExpr MakeWriteShort(IlrReflectComponentProperty property, 
                                           SolbevanJITExpr driverExpr, SolbevanJITExpr valueExpr)
        {
            return MakeWrite(property, driverExpr, valueExpr,
                             jitWriteStaticShortMethod);
        }

        /// <summary>
        /// Makes a write accessor for a int value.
        /// </summary>
        /// <param name="property">The reflect property whose write accessor is to be jitted.</param>
        /// <param name="driverExpr">The Jitter expression yielding the driver object.</param>
        /// <param name="valueExpr">The Jitter expression yielding the value to write.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal SolbevanJITExpr MakeWriteInt(IlrReflectComponentProperty property,
                                         SolbevanJITExpr driverExpr,
                                         SolbevanJITExpr valueExpr)
        {
            return MakeWrite(property, driverExpr, valueExpr,
                             jitWriteStaticIntMethod);
        }

        /// <summary>
        /// Makes a write accessor for a long value.
        /// </summary>
        /// <param name="property">The reflect property whose write accessor is to be jitted.</param>
        /// <param name="driverExpr">The Jitter expression yielding the driver object.</param>
        /// <param name="valueExpr">The Jitter expression yielding the value to write.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal SolbevanJITExpr MakeWriteLong(IlrReflectComponentProperty property,
                                          SolbevanJITExpr driverExpr,
                                          SolbevanJITExpr valueExpr)
        {
            return MakeWrite(property, driverExpr, valueExpr,
                             jitWriteStaticLongMethod);
        }

        /// <summary>
        /// Makes a write accessor for a float value.
        /// </summary>
        /// <param name="property">The reflect property whose write accessor is to be jitted.</param>
        /// <param name="driverExpr">The Jitter expression yielding the driver object.</param>
        /// <param name="valueExpr">The Jitter expression yielding the value to write.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal SolbevanJITExpr MakeWriteFloat(IlrReflectComponentProperty property,
                                           SolbevanJITExpr driverExpr,
                                           SolbevanJITExpr valueExpr)
        {
            return MakeWrite(property, driverExpr, valueExpr,
                             jitWriteStaticFloatMethod);
        }

        /// <summary>
        /// Makes a write accessor for a double value.
        /// </summary>
        /// <param name="property">The reflect property whose write accessor is to be jitted.</param>
        /// <param name="driverExpr">The Jitter expression yielding the driver object.</param>
        /// <param name="valueExpr">The Jitter expression yielding the value to write.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal SolbevanJITExpr MakeWriteDouble(IlrReflectComponentProperty property,
                                            SolbevanJITExpr driverExpr,
                                            SolbevanJITExpr valueExpr)
        {
            return MakeWrite(property, driverExpr, valueExpr,
                             jitWriteStaticDoubleMethod);
        }

        /// <summary>
        /// Makes a write accessor for a char value.
        /// </summary>
        /// <param name="property">The reflect property whose write accessor is to be jitted.</param>
        /// <param name="driverExpr">The Jitter expression yielding the driver object.</param>
        /// <param name="valueExpr">The Jitter expression yielding the value to write.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal SolbevanJITExpr MakeWriteChar(IlrReflectComponentProperty property,
                                          SolbevanJITExpr driverExpr,
                                          SolbevanJITExpr valueExpr)
        {
            return MakeWrite(property, driverExpr, valueExpr,
                             jitWriteStaticCharMethod);
        }

        /// <summary>
        /// Makes a write accessor for a String value.
        /// </summary>
        /// <param name="property">The reflect property whose write accessor is to be jitted.</param>
        /// <param name="driverExpr">The Jitter expression yielding the driver object.</param>
        /// <param name="valueExpr">The Jitter expression yielding the value to write.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal SolbevanJITExpr MakeWriteString(IlrReflectComponentProperty property,
                                            SolbevanJITExpr driverExpr,
                                            SolbevanJITExpr valueExpr)
        {
            return MakeWrite(property, driverExpr, valueExpr,
                             jitWriteStaticStringMethod);
        }

        /// <summary>
        /// Makes a write accessor for a Object value.
        /// </summary>
        /// <param name="property">The reflect property whose write accessor is to be jitted.</param>
        /// <param name="driverExpr">The Jitter expression yielding the driver object.</param>
        /// <param name="valueExpr">The Jitter expression yielding the value to write.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal SolbevanJITExpr MakeWriteObject(IlrReflectComponentProperty property,
                                            SolbevanJITExpr driverExpr,
                                            SolbevanJITExpr valueExpr)
        {
            return MakeWrite(property, driverExpr, valueExpr,
                             jitWriteStaticObjectMethod);
        }

        /// <summary>
        /// Makes a write accessor for a sbyte value.
        /// </summary>
        /// <param name="property">The reflect property whose write accessor is to be jitted.</param>
        /// <param name="driverExpr">The Jitter expression yielding the driver object.</param>
        /// <param name="valueExpr">The Jitter expression yielding the value to write.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal SolbevanJITExpr MakeWriteSByte(IlrReflectComponentProperty property,
                                           SolbevanJITExpr driverExpr,
                                           SolbevanJITExpr valueExpr)
        {
            return MakeWrite(property, driverExpr, valueExpr,
                             jitWriteStaticSByteMethod);
        }

        /// <summary>
        /// Makes a write accessor for a ushort value.
        /// </summary>
        /// <param name="property">The reflect property whose write accessor is to be jitted.</param>
        /// <param name="driverExpr">The Jitter expression yielding the driver object.</param>
        /// <param name="valueExpr">The Jitter expression yielding the value to write.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal SolbevanJITExpr MakeWriteUShort(IlrReflectComponentProperty property,
                                            SolbevanJITExpr driverExpr,
                                            SolbevanJITExpr valueExpr)
        {
            return MakeWrite(property, driverExpr, valueExpr,
                             jitWriteStaticUShortMethod);
        }

        /// <summary>
        /// Makes a write accessor for a uint value.
        /// </summary>
        /// <param name="property">The reflect property whose write accessor is to be jitted.</param>
        /// <param name="driverExpr">The Jitter expression yielding the driver object.</param>
        /// <param name="valueExpr">The Jitter expression yielding the value to write.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal SolbevanJITExpr MakeWriteUInt(IlrReflectComponentProperty property,
                                          SolbevanJITExpr driverExpr,
                                          SolbevanJITExpr valueExpr)
        {
            return MakeWrite(property, driverExpr, valueExpr,
                             jitWriteStaticUIntMethod);
        }

        /// <summary>
        /// Makes a write accessor for a ulong value.
        /// </summary>
        /// <param name="property">The reflect property whose write accessor is to be jitted.</param>
        /// <param name="driverExpr">The Jitter expression yielding the driver object.</param>
        /// <param name="valueExpr">The Jitter expression yielding the value to write.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal SolbevanJITExpr MakeWriteULong(IlrReflectComponentProperty property,
                                           SolbevanJITExpr driverExpr,
                                           SolbevanJITExpr valueExpr)
        {
            return MakeWrite(property, driverExpr, valueExpr,
                             jitWriteStaticULongMethod);
        }

        /// <summary>
        /// Makes a write accessor for a decimal value.
        /// </summary>
        /// <param name="property">The reflect property whose write accessor is to be jitted.</param>
        /// <param name="driverExpr">The Jitter expression yielding the driver object.</param>
        /// <param name="valueExpr">The Jitter expression yielding the value to write.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal SolbevanJITExpr MakeWriteDecimal(IlrReflectComponentProperty property,
                                             SolbevanJITExpr driverExpr,
                                             SolbevanJITExpr valueExpr)
        {
            return MakeWrite(property, driverExpr, valueExpr,
                             jitWriteStaticDecimalMethod);
        }

        /// <summary>
        /// Makes a write accessor for a date value.
        /// </summary>
        /// <param name="property">The reflect property whose write accessor is to be jitted.</param>
        /// <param name="driverExpr">The Jitter expression yielding the driver object.</param>
        /// <param name="valueExpr">The Jitter expression yielding the value to write.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal SolbevanJITExpr MakeWriteDate(IlrReflectComponentProperty property,
                                          SolbevanJITExpr driverExpr,
                                          SolbevanJITExpr valueExpr)
        {
            return MakeWrite(property, driverExpr, valueExpr,
                             jitWriteStaticDateMethod);
        }

        #endregion Helper API

        #region Property Invoke API

        /// <summary>
        /// Makes a Jitter code to read an indexed value.
        /// </summary>
        /// <remarks>
        /// Makes a Jitter code to read an indexed value - replaces the
        /// IlrIndexedComponentProperty's IlrIndexedReadCode.
        /// </remarks>
        /// <param name="property">
        /// The indexed reflect property whose read accessor is to be jitted.
        /// </param>
        /// <param name="driverExpr">
        /// The Jitter expression yielding the driver object.
        /// </param>
        /// <param name="objectExpr">The object of the class to jitter in which
        /// this read accessor is to be jitted.</param>
        /// <param name="indexExprs">The Jitter expressions yielding the index
        /// values to read the property with.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal SolbevanJITExpr MakeReadAt(IlrReflectIndexedComponentProperty property, SolbevanJITExpr driverExpr, SolbevanJITExpr objectExpr, SolbevanJITExpr[] indexExprs)
        {
            // Indexed readers have their own registration in the driver, so this index is separate
            // from the plain reader and writer indexes.
            int propertyIndex = jitterDriver.AddIndexedReaderInvokerIndex(property);
            SolbevanJITIntExpr propertyIndexExpr = jitFactory.MakeInt(propertyIndex);

            // However many index expressions there are, they travel as one boxed argument. This
            // keeps a single driver method signature for any number of indexes.
            SolbevanJITExpr boxedIndexes = boxJitter.MakeBoxedArguments(indexExprs);

            // The argument order is target object, property index, boxed indexes. Unlike the plain
            // reads, this call carries the object being read.
            SolbevanJITExpr jitExpr = jitFactory.MakeInvoke(driverExpr,jitInvokeIndexedReaderMethod,
                                                    new SolbevanJITExpr[]{
                                                        objectExpr,
                                                        propertyIndexExpr,
                                                        boxedIndexes});
            // The cast selects the component property's type, which is the declared value type,
            // for the unbox below.
            IlrReflectClass type = ((IlrReflectComponentProperty)property).GetType();
            // The indexed reader's result is unboxed to the property's declared type, so callers
            // get a typed value and not a boxed object.
            return boxJitter.MakeUnbox(jitExpr, type);
        }

        /// <summary>
        /// Makes a Jitter code to write an indexed value.
        /// </summary>
        /// <remarks>
        /// Makes a Jitter code to write an indexed value ; replaces an
        /// IlrIndexedComponentProperty's IlrIndexedWriteCode.
        /// </remarks>
        /// <param name="property">
        /// The indexed reflect property whose write accessor is to be jitted.
        /// </param>
        /// <param name="driverExpr">The Jitter expression yielding the driver
        /// object.</param>
        /// <param name="objectExpr">The object of the class to jitter in which
        /// this write accessor is to be jitted.</param>
        /// <param name="indexExprs">
        /// The Jitter expressions yielding the index values to write in
        /// the property.
        /// </param>
        /// <param name="valueExpr">
        /// The Jitter expression yielding the value to set.
        /// </param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal SolbevanJITExpr MakeWriteAt(IlrReflectIndexedComponentProperty property, SolbevanJITExpr driverExpr, SolbevanJITExpr objectExpr, SolbevanJITExpr[] indexExprs, SolbevanJITExpr valueExpr)
        {
            // This registers the property in the driver's indexed writer table, which is separate
            // from the indexed reader table.
            int propertyIndex = jitterDriver.AddIndexedWriterInvokerIndex(property);
            SolbevanJITIntExpr propertyIndexExpr = jitFactory.MakeInt(propertyIndex);

            SolbevanJITExpr boxedIndexes = boxJitter.MakeBoxedArguments(indexExprs);
            // The value is boxed as well as the indexes, so one driver writer can serve every
            // value type.
            SolbevanJITExpr boxedValue = boxJitter.MakeBox(valueExpr);

            // The argument order is target object, property index, boxed indexes, boxed value. No
            // unbox follows, since the write yields no property value.
            return jitFactory.MakeInvoke(driverExpr,jitInvokeIndexedWriterMethod,
                                        new SolbevanJITExpr[]{
                                                    objectExpr,
                                                    propertyIndexExpr,
                                                    boxedIndexes,
                                                    boxedValue});
        }

        #endregion Property Invoke API

        #endregion Private API
    }
}
