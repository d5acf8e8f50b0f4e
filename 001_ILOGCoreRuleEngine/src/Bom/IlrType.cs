/*
 * The common contract for types in the model, with an Is predicate for each of primitive, enum,
 * class, missing reference, type variable and wildcard. On top of the model-element name forms, it
 * adds raw name forms and two domain accessors. It also provides compatibility checks, array
 * navigation, access to the native System.Type and a Detach operation.
 */
using System;
using System.Collections;
using System.ComponentModel;

using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Bom
{
   [EditorBrowsable(EditorBrowsableState.Never)]
   public interface IlrType : IlrModelElement, IlrProperties, IlrTransientProperties
   {
      [EditorBrowsable(EditorBrowsableState.Never)]
      string GetRawName();

      [EditorBrowsable(EditorBrowsableState.Never)]
      string GetFullyQualifiedRawName();

      [EditorBrowsable(EditorBrowsableState.Never)]
      bool IsPrimitiveType();

      [EditorBrowsable(EditorBrowsableState.Never)]
      bool IsEnum();

      [EditorBrowsable(EditorBrowsableState.Never)]
      bool IsClass();

      [EditorBrowsable(EditorBrowsableState.Never)]
      bool IsMissingReference();

      [EditorBrowsable(EditorBrowsableState.Never)]
      bool IsTypeVariable();

      [EditorBrowsable(EditorBrowsableState.Never)]
      bool IsWildcardType();

      [EditorBrowsable(EditorBrowsableState.Never)]
      IlrDomain GetDomain();

      [EditorBrowsable(EditorBrowsableState.Never)]
      IlrDomain GetLocalDomain();

      /// <summary>
      /// Each compatibility check takes another IlrType: assignability, applicability as an
      /// argument, and castability. IsInstantiableTo also takes an IDictionary named bindings along
      /// with the target type.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      bool IsAssignableFrom(IlrType otherClass);

      [EditorBrowsable(EditorBrowsableState.Never)]
      bool IsApplicable(IlrType argument);

      [EditorBrowsable(EditorBrowsableState.Never)]
      bool IsCastableTo(IlrType otherClass);

      [EditorBrowsable(EditorBrowsableState.Never)]
      bool IsInstantiableTo(IDictionary bindings, IlrType otherType);

      /// <summary>
      /// HasArrayType, GetArrayType and GetArrayClass lead from a type to its array form, while
      /// IsArray and GetComponentType work on the array side.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      bool HasArrayType();

      [EditorBrowsable(EditorBrowsableState.Never)]
      IlrType GetArrayType();

      [EditorBrowsable(EditorBrowsableState.Never)]
      IlrClass GetArrayClass();

      [EditorBrowsable(EditorBrowsableState.Never)]
      bool IsArray();

      [EditorBrowsable(EditorBrowsableState.Never)]
      IlrType GetComponentType();

      /// <summary>
      /// GetJavaClass and GetNativeClass both return a System.Type.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      Type GetJavaClass();

      [EditorBrowsable(EditorBrowsableState.Never)]
      Type GetNativeClass();

      [EditorBrowsable(EditorBrowsableState.Never)]
      void Detach();
   }
}
