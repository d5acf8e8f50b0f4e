/*
 * Declares a data member of a model class. It extends IlrMember with an attribute type, readonly,
 * writeonly, transient and abstract flags, an inverse name as a String, an initial value and
 * reflection FieldInfo handles. IsRestriction and GetOriginAttribute together tie an attribute to
 * another IlrAttribute.
 */
#define NETFX_CORE
#define REFEMIT
#define SILVERLIGHT

namespace ILOG.CoreRuleEngine.Bom
{
    using System;
    using System.ComponentModel;
    using System.Reflection;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrAttribute : IlrMember, IlrModelElement, IlrProperties, 
                                    IlrTransientProperties
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrType GetAttributeType();
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool IsRestriction();
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrAttribute GetOriginAttribute();

        [EditorBrowsable(EditorBrowsableState.Never)]
        bool IsTransient();

        [EditorBrowsable(EditorBrowsableState.Never)]
        bool IsReadonly();

        [EditorBrowsable(EditorBrowsableState.Never)]
        bool IsWriteonly();

        [EditorBrowsable(EditorBrowsableState.Never)]
        bool IsAbstract();

        [EditorBrowsable(EditorBrowsableState.Never)]
        String GetInverse();

        [EditorBrowsable(EditorBrowsableState.Never)]
        bool Visit(IlrObjectModel_Constants.Visitor visitor);
        
        /// <summary>
        /// GetJavaField and GetNativeField both return FieldInfo, which is reflection metadata and
        /// not the field's value; GetInitialValue returns a value as Object.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        FieldInfo GetJavaField();

        [EditorBrowsable(EditorBrowsableState.Never)]
        FieldInfo GetNativeField();

        [EditorBrowsable(EditorBrowsableState.Never)]
        Object GetInitialValue();
    }
}
