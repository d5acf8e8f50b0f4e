/*
 * Extends the dynamic attribute with the reflection-side field interface. The reader and writer
 * accessors come from the declaring class's driver, are fetched together once under the instance
 * lock, and stay cached even when absent. A static final value is read through the driver's reader
 * for dynamic fields and through FieldInfo.GetValue otherwise. The casts require the object model
 * to be an IlrReflect and the type and declaring class to be IlrReflectClass.
 */
namespace ILOG.CoreRuleEngine.Factory
{
    using System;
    using System.ComponentModel;
    using System.Reflection;
    using System.Runtime.CompilerServices;

    using ILOG.CoreRuleEngine;
    using ILOG.CoreRuleEngine.Bom;
    using ILOG.CoreRuleEngine.Bom.Dynamic;
    using ILOG.CoreRuleEngine.Bom.Mutable;

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Serializable]
    internal sealed class IlrXomField
                : IlrDynamicAttribute, IlrReflectField
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrXomField(IlrMutableClass aClass, FieldInfo field)
            : base(aClass, field)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrXomField(IlrObjectModel objectModel, string name,
                             IlrMutableClass aClass)
            : base (objectModel, name, aClass)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflect GetReflect()
        {
            return (IlrReflect)GetObjectModel();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string ToString()
        {
            // Gives "type declaringClass.name"; for example a field count of type int in class
            // Shop.Order prints "int Shop.Order.count".
            string declClass = GetDeclaringReflectClass().
                               GetFullyQualifiedName();
            return GetReflectType().GetFullyQualifiedName() + " " +
                   declClass + "." + GetName();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrAttribute GetXOMField()
        {
            return this;
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        [MethodImpl(MethodImplOptions.Synchronized)]
        public IlrClassDriver_Constants.Reader GetReader()
        {
            // Both accessors are filled by one InitializeAccessors call, and both getters lock the
            // same instance, so it runs at most once.
            if ( ! accessorsInitialized )
            {
                InitializeAccessors();
            }
            return reader;
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        [MethodImpl(MethodImplOptions.Synchronized)]
        public IlrClassDriver_Constants.Writer GetWriter()
        {
            if ( ! accessorsInitialized )
            {
                InitializeAccessors();
            }
            return writer;
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        private void InitializeAccessors()
        {
            // The flag is set first, so with no driver both accessors stay null and the lookup is
            // not repeated.
            accessorsInitialized = true;
            IlrClassDriver driver = GetDeclaringReflectClass().GetDriver();
            if ( null != driver )
            {
                reader = driver.GetReader(this);
                writer = driver.GetWriter(this);
            }
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectClass GetDeclaringReflectClass()
        {
            return (IlrReflectClass) GetDeclaringClass();
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectClass GetReflectType()
        {
            return (IlrReflectClass) GetAttributeType();
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        public Object GetStaticFinalFieldValue()
        {
            // A dynamic field has no FieldInfo, so its value comes from the driver's reader with a
            // null target; without a reader the result is null.
            if ( IsDynamic() )
            {
                IlrClassDriver_Constants.Reader reader = GetReader();
                return null == reader ? null : reader.Get(null);
            }
            else
            {
                FieldInfo field = GetNativeField();
                try
                {
                    // A null target reads the value of a static field.
                    return field.GetValue(null);
                }
                catch (System.MemberAccessException error)
                {
                    throw error;
                }
                catch (System.ArgumentException error)
                {
                    throw error;
                }
            }
        }


        //-------------------------------------------------------------------------
        // Accessors

        [EditorBrowsable(EditorBrowsableState.Never)]
        private Boolean accessorsInitialized;

        /// <summary>
        /// Set together with writer by InitializeAccessors; null when the driver gives none.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrClassDriver_Constants.Reader reader;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrClassDriver_Constants.Writer writer;


    }
}
