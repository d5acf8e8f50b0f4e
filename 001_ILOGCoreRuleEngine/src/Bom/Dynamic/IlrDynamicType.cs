using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Bom.Dynamic;
using ILOG.CoreRuleEngine.Bom.Mutable;
using System;
using System.Collections;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Bom.Dynamic
{
  /// <summary>
  /// <para>
  /// <code>IlrDynamicType</code> is the abstract root class representing mutable types.
  /// Such types include classes, enumerations, references, and primitives.
  /// Subclasses such as IlrDynamicClass and IlrDynamicDynamicEnum can have practically all the features of a class, including
  /// methods, attributes, constructors, constants, static initializers, native
  /// classes, and so forth.
  /// </para>
  /// <para>
  /// Because this is dynamic, instances of IlrDynamicType are created using the
  /// IlrDynamicObjectModel through the makeXXX methods.
  /// IlrDynamicType instances cannot be generally assigned if they come from different
  /// Object Models.
  /// </para>
  /// <para>
  /// The Java semantics allow you to retrieve array classes from types, but the
  /// array types are created on demand only when it is requested for the first
  /// time. Although this is not bad behavior per se, it might break some Bre
  /// applications that assume that the array types are either always or never
  /// present.
  /// </para>
  /// </summary>
  [Serializable]
  [EditorBrowsable(EditorBrowsableState.Never)]
  public abstract class IlrDynamicType : IlrDynamicModelElement, IlrMutableType
  {
    /// <summary>
    /// This is the cached array class. It is created on the first GetArrayClass call and stays null
    /// until then.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected internal IlrMutableClass arrayClass;

    /// <summary>
    /// <para>
    /// Detaches this type from its object model.
    /// </para>
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract void Detach();

    /// <summary>
    /// <para>
    /// Gets the native class that reflects this type.
    /// </para>
    /// <para>
    /// Returns a Type.
    /// </para>
    /// </summary>
    /// <returns>a Type</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract Type GetNativeClass();

    #region Constructors

    /// <summary>
    /// <para>
    /// Constructs a type that will not belong to any Java domain.
    /// Keeping default constructors without arguments is required for
    /// serialization/deserialization.
    /// No object model is specified in the constructor.
    /// </para>
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected internal IlrDynamicType()
    {
    }

    /// <summary>
    /// <para>
    /// Constructs a new IlrDynamicType.
    /// </para>
    /// </summary>
    /// <param name="objectModel">the model that owns this element</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected internal IlrDynamicType(IlrObjectModel objectModel)
      : base(objectModel)
    {
    }

    /// <summary>
    /// <para>
    /// Constructs a new IlrDynamicType with the specified name.
    /// </para>
    /// </summary>
    /// <param name="objectModel">the model that owns this element</param>
    /// <param name="name">element name</param>
    /// <see cref="ILOG.CoreRuleEngine.Bom.Dynamic.IlrDynamicModelElement.GetName()">IlrDynamicModelElement.GetName()</see>
    /// <see cref="ILOG.CoreRuleEngine.Bom.IlrModelElement.GetObjectModel()">IlrModelElement.GetObjectModel()</see>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected internal IlrDynamicType(IlrObjectModel objectModel, string name)
      : base(objectModel, name)
    {
    }
    #endregion

    #region IlrType interface

    /// <summary>
    /// <para>
    /// Tests whether this type represents a primitive type.
    /// </para>
    /// <para>
    /// Returns true if this type is a primitive type.
    /// </para>
    /// </summary>
    /// <returns>true if this is a primitive type</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual bool IsPrimitiveType()
    {
      return false;
    }

    /// <summary>
    /// <para>
    /// Tests whether this type represents an enum type.
    /// </para>
    /// <para>
    /// Returns true if this type is a enum type.
    /// </para>
    /// </summary>
    /// <returns>true if this type is a enum type.</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual bool IsEnum()
    {
      return false;
    }

    /// <summary>
    /// <para>
    /// Tests whether this type represents a real class.
    /// </para>
    /// <para>
    /// Returns true if this type is a class.
    /// </para>
    /// </summary>
    /// <returns>true if this type a class</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual bool IsClass()
    {
      return false;
    }

    /// <summary>
    /// <para>
    /// Tests whether this IlrType refers to a type variable.
    /// </para>
    /// <para>
    /// Returns true if this IlrType refers to a type variable.
    /// </para>
    /// </summary>
    /// <returns>true if this IlrType refers to a type variable.</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual bool IsTypeVariable()
    {
      return false;
    }

    /// <summary>
    /// <para>
    /// Tests whether this IlrType refers to a wildcard type.
    /// </para>
    /// <para>
    /// Returns true if this IlrType refers to a wildcard type.
    /// </para>
    /// </summary>
    /// <returns>true if this IlrType refers to a wildcard type.</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual bool IsWildcardType()
    {
      return false;
    }

    /// <summary>
    /// <para>
    /// Tests whether this IlrType refers to a missing class or interface.
    /// </para>
    /// <para>
    /// Returns true if this IlrType refers to a missing reference.
    /// </para>
    /// </summary>
    /// <returns>true if this IlrType refers to a missing reference.</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual bool IsMissingReference()
    {
      return false;
    }

    /// <summary>
    /// <para>
    /// Tests whether this type represents an array.
    /// </para>
    /// <para>
    /// Returns true if this type is an array.
    /// </para>
    /// </summary>
    /// <returns>true if this IlrType is an array</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual bool IsArray()
    {
      return false;
    }

    /// <summary>
    /// <para>
    /// Returns whether this type has an array type already.
    /// </para>
    /// <para>
    /// Returns true if this type has an array type.
    /// </para>
    /// </summary>
    /// <returns>true if this type has an array type</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual bool HasArrayType()
    {
      // This only reports whether the array class already exists and never creates it, so it is
      // safe to call while visiting or flushing.
      return arrayClass != null;
    }

    /// <summary>
    /// <para>
    /// Returns the array class for of this type that is a class.
    /// If this element is an array class, this returns null.
    /// </para>
    /// <para>
    /// Returns an IlrType.
    /// </para>
    /// </summary>
    /// <returns>an IlrType</returns>
    /// <see cref="GetArrayClass()">GetArrayClass()</see>
    /// <see cref="ILOG.CoreRuleEngine.Bom.IlrType.GetArrayType()">ILOG.CoreRuleEngine.Bom.IlrType.GetArrayType()</see>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IlrType GetArrayType()
    {
      // This always goes through GetArrayClass, so it creates the array class when none exists
      // yet.
      return GetArrayClass();
    }

    /// <summary>
    /// <para>
    /// Returns the array class for of this type that is a class.
    /// If this element is an array class, this returns null.
    /// </para>
    /// <para>
    /// Returns an IlrClass.
    /// </para>
    /// </summary>
    /// <returns>an IlrClass</returns>
    /// <see cref="ILOG.CoreRuleEngine.Bom.IlrType.GetArrayType()">ILOG.CoreRuleEngine.Bom.IlrType.GetArrayType()</see>
    /// <see cref="GetArrayType()">GetArrayType()</see>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IlrClass GetArrayClass()
    {
      if (arrayClass == null)
      {
        // The array class is created once, through the owning dynamic model's factory, and reused
        // afterwards. A type without a dynamic object model fails here with
        // NullReferenceException.
        arrayClass = GetDynamicObjectModel().GetModelFactory().CreateArrayClass(this);
      }
      return arrayClass;
    }

    /// <summary>
    /// <para>
    /// Gets the component type for this array type.
    /// If this type is not an array, this returns null.
    /// For instance, the component type of a type for an array of <code>double</code>
    /// is the <code>double</code> type.
    /// </para>
    /// <para>
    /// Returns an IlrType.
    /// </para>
    /// </summary>
    /// <returns>an IlrType</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IlrType GetComponentType()
    {
      // Non-array types have no component type. Array subclasses override this.
      return null;
    }

    /// <summary>
    /// <para>
    /// Gets the <code>IlrDomain</code> of this type.
    /// </para>
    /// <para>
    /// Returns an IlrDomain.
    /// </para>
    /// </summary>
    /// <returns>an IlrDomain</returns>
    /// <see cref="ILOG.CoreRuleEngine.Bom.IlrType.GetDomain()">ILOG.CoreRuleEngine.Bom.IlrType.GetDomain()</see>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IlrDomain GetDomain()
    {
      return null;
    }

    /// <summary>
    /// <para>
    /// Gets the local <code>IlrDomain</code> of this type.
    /// </para>
    /// <para>
    /// Returns an IlrDomain.
    /// </para>
    /// </summary>
    /// <returns>an IlrDomain</returns>
    /// <see cref="GetDomain()">GetDomain()</see>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IlrDomain GetLocalDomain()
    {
      return null;
    }

    /// <summary>
    /// <para>
    /// Gets the raw name of this type.
    /// </para>
    /// <para>
    /// Returns a string.
    /// </para>
    /// </summary>
    /// <returns>a string</returns>
    /// <see cref="GetName()">GetName()</see>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual string GetRawName()
    {
      // By default the raw name is the plain name.
      return GetName();
    }

    /// <summary>
    /// <para>
    /// Gets the fully qualified raw name of this type.
    /// </para>
    /// <para>
    /// Returns a string.
    /// </para>
    /// </summary>
    /// <returns>a string</returns>
    /// <see cref="GetRawName()">GetRawName()</see>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual string GetFullyQualifiedRawName()
    {
      // By default the qualified raw name is the qualified name. Dynamic classes keep a separate
      // cache for it.
      return GetFullyQualifiedName();
    }

    /// <summary>
    /// <para>
    /// Gets the dynamic domain of this type.
    /// </para>
    /// <para>
    /// Returns an IlrDynamicDomain.
    /// </para>
    /// </summary>
    /// <returns>an IlrDynamicDomain</returns>
    /// <see cref="GetDomain()">GetDomain()</see>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IlrDynamicDomain GetDynamicDomain()
    {
      // This returns null when there is no domain or when the domain is not a dynamic one.
      IlrDomain domain = GetDomain();
      if (domain is IlrDynamicDomain)
      {
        return (IlrDynamicDomain)domain;
      }
      return null;
    }

    /// <summary>
    /// <para>
    /// Sets the domain to which this type belongs.
    /// This operation is not supported.
    /// </para>
    /// </summary>
    /// <param name="domain">an IlrDomain</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void SetDomain(IlrDomain domain)
    {
      // Domains cannot be set on this base type, and this call always throws.
      throw new System.NotSupportedException();
    }

    /// <summary>
    /// <para>
    /// Tests whether this type can be assigned from another type.
    /// </para>
    /// <para>
    /// Returns true if the type is assignable from otherType.
    /// </para>
    /// </summary>
    /// <param name="otherType">
    /// A <code>IlrType</code>
    /// </param>
    /// <returns>true if the type is assignable from otherType</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual bool IsAssignableFrom(IlrType otherType)
    {
      // Assignability is decided entirely by the owning model's casting policy, so a dynamic
      // object model must be set.
      return GetDynamicObjectModel().GetCastingPolicy().IsAssignableFrom(this, otherType);
    }

    /// <summary>
    /// <para>
    /// Tests whether this type can be applicable from another type.
    /// </para>
    /// <para>
    /// Returns true if the type is applicable from argument.
    /// </para>
    /// </summary>
    /// <param name="argument">an IlrType</param>
    /// <returns>true if the type is applicable from argument</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual bool IsApplicable(IlrType argument)
    {
      IlrType primtype = this;
      if (argument == null)
      {
        // A null argument stands for a null value, which fits any non-primitive type but no
        // primitive one.
        return !primtype.IsPrimitiveType();
      }
      else if (primtype.IsAssignableFrom(argument))
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// <para>
    /// Tests whether this type can be casted to another type.
    /// </para>
    /// <para>
    /// Returns true if the type is castable to otherType.
    /// </para>
    /// </summary>
    /// <param name="otherType">an IlrType</param>
    /// <returns>true if the type is castable to otherType</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual bool IsCastableTo(IlrType otherType)
    {
      // Castability is also delegated to the casting policy and needs a dynamic object model.
      return GetDynamicObjectModel().GetCastingPolicy().IsCastableTo(this, otherType);
    }

    /// <summary>
    /// <para>
    /// Tests whether this type is instantiable to another type.
    /// </para>
    /// <para>
    /// Returns true if the type is instantiable to otherType.
    /// </para>
    /// </summary>
    /// <param name="bindings">a IDictionary</param>
    /// <param name="otherType">an IlrType</param>
    /// <returns>true if the type is instantiable to otherType</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual bool IsInstantiableTo(IDictionary bindings, IlrType otherType)
    {
      // Identity is the only direct match at this level. Type variables and similar types override
      // this to use the bindings.
      if (this == otherType)
      {
        return true;
      }
      // Array types match when their component types match, checked recursively. For example,
      // comparing two-dimensional arrays recurses twice down to the element types. The IsArray
      // checks come first so that GetComponentType is never called on a type that returns null.
      return IsArray() && otherType.IsArray() && GetComponentType().IsInstantiableTo(bindings, otherType.GetComponentType());
    }

    /// <summary>
    /// <para>
    /// Gets the <code>Class</code> object that reflects this type.
    /// </para>
    /// <para>
    /// Returns a Type.
    /// </para>
    /// </summary>
    /// <returns>a Type</returns>
    /// <see cref="ILOG.CoreRuleEngine.Bom.IlrType.GetJavaClass()">ILOG.CoreRuleEngine.Bom.IlrType.GetJavaClass()</see>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual Type GetJavaClass()
    {
      // This is kept for the IlrType contract and simply returns the native class.
      return GetNativeClass();
    }
    #endregion
  }
}
