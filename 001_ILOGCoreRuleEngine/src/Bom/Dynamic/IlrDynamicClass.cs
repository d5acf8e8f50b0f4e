using ILOG.CoreRuleEngine.Bom.Mutable;
using ILOG.CoreRuleEngine.Bom.Util;
using ILOG.CoreRuleEngine.Bom.Util.Platform;
using ILOG.CoreRuleEngine.Util;
using ILOG.J2CsMapping.Collections;
using System;
using System.Collections;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Bom.Dynamic
{
  /// <summary>
  /// <para>
  /// A class of a dynamic object model: a class declared in the model, a class that reflects a
  /// native type, a primitive type, an array class, a generic definition or one of its bound
  /// instances.
  /// </para>
  /// <para>
  /// The members, superclasses and nested classes of a class that reflects a native type are
  /// read from the native binding of the object model the first time they are asked for. Detach
  /// reads them all at once and drops the native type, so that the model keeps its own copy.
  /// </para>
  /// </summary>
  [Serializable]
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class IlrDynamicClass : IlrDynamicType, IlrMutableClass
  {
    private const int SUPERCLASSES = 1;
    private const int CONSTRUCTORS = 2;
    private const int METHODS = 4;
    private const int ATTRIBUTES = 8;
    private const int PROPERTIES = 16;
    private const int ALL = 31;

    /// <summary>
    /// The index of this class in the inheritance hierarchy of its object model, -1 until the
    /// class is registered there.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal int classIndex = -1;

    /// <summary>
    /// The cached fully qualified raw name; null until computed, and reset by the CacheFlusher
    /// when a name changes.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected internal string fullyQualifiedRawName;

    /// <summary>
    /// The tag of a primitive type, -1 for other classes.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected internal int typeTag = -1;

    private IlrNamespace enclosingNamespace;
    private int qualifiers;
    private bool implicitFlag;
    private Type nativeClass;
    private IlrType componentType;
    private IlrDomain domain;
    private IList superclasses;
    private IList nestedClasses;
    private IList constructors;
    private IlrMethodCollection methods = new IlrMethodCollection();
    private IList attributes;
    private IList componentProperties;
    private IList indexedComponentProperties;
    private IlrDestructor destructor;
    private IlrDynamicGenericClassInfo genericInfo;

    /// <summary>
    /// The parts already read from the native type (or mapped from the generic definition).
    /// </summary>
    private int loaded = ALL;

    #region Constructors

    /// <summary>
    /// Constructs a class that belongs to no package: the base of a missing reference, which
    /// stands for a class not known yet and is not entered in the inheritance hierarchy.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrDynamicClass(IlrObjectModel objectModel, string name)
      : base(objectModel, name)
    {
      InitQualifiers();
    }

    /// <summary>
    /// Constructs a class declared in a package.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrDynamicClass(IlrObjectModel objectModel, string className, IlrMutablePackage parentPackage)
      : base(objectModel, className)
    {
      InitQualifiers();
      AddToPackage(parentPackage);
      Register();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrDynamicClass(string className, IlrMutablePackage parentPackage)
      : this(parentPackage.GetObjectModel(), className, parentPackage)
    {
    }

    /// <summary>
    /// Constructs a class nested in another class.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrDynamicClass(string className, IlrMutableClass parentClass)
      : base(parentClass.GetObjectModel(), className)
    {
      InitQualifiers();
      AddToClass(parentClass);
      Register();
    }

    /// <summary>
    /// Constructs the class of the arrays of componentType. It is not listed in any package.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrDynamicClass(IlrType componentType)
      : base(componentType.GetObjectModel(), componentType.GetName() + "[]")
    {
      InitQualifiers();
      this.componentType = componentType;
      if (componentType.GetNativeClass() != null)
      {
        nativeClass = GetObjectModel().GetNativeBinding().GetNativeArrayClass(componentType);
      }
      if (nativeClass != null)
      {
        loaded = 0;
      }
      else
      {
        IlrClass objectClass = GetObjectModel().GetObjectClass();
        superclasses = new ArrayList();
        if (objectClass != null)
        {
          superclasses.Add(objectClass);
        }
      }
      Register();
    }

    /// <summary>
    /// Constructs a generic definition declared in a package.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrDynamicClass(IlrMutablePackage pkg, string className, IlrMutableTypeVariable[] typeParameters)
      : base(pkg.GetObjectModel(), className)
    {
      InitQualifiers();
      InitTypeVariables(typeParameters);
      AddToPackage(pkg);
      Register();
    }

    /// <summary>
    /// Constructs a generic definition nested in another class.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrDynamicClass(IlrMutableClass parentClass, string className, IlrMutableTypeVariable[] typeParameters)
      : base(parentClass.GetObjectModel(), className)
    {
      InitQualifiers();
      InitTypeVariables(typeParameters);
      AddToClass(parentClass);
      Register();
    }

    /// <summary>
    /// Constructs the generic definition that reflects a native generic type.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrDynamicClass(IlrObjectModel objectModel, Type clazz, IlrMutableTypeVariable[] typeParameters)
      : base(objectModel)
    {
      InitQualifiers();
      InitTypeVariables(typeParameters);
      InitNativeClass(clazz);
    }

    /// <summary>
    /// Constructs the instance of a generic definition bound to the given type parameters. A
    /// native definition gives a native bound type; otherwise the superclasses and members of
    /// the definition are mapped on the type parameters when first asked for.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrDynamicClass(IlrClass genericType, IlrType[] typeParameters)
      : base(genericType.GetObjectModel(), genericType.GetRawName())
    {
      enclosingNamespace = genericType.GetEnclosingNamespace();
      genericInfo = new IlrDynamicGenericClassInfo(genericType, typeParameters, GetMutableObjectModel());
      qualifiers = (genericType is IlrDynamicClass) ? ((IlrDynamicClass)genericType).qualifiers : 0;
      Type genericClass = genericType.GetNativeClass();
      if (genericClass != null)
      {
        nativeClass = GetObjectModel().GetNativeBinding().BindGenericClass(this, genericClass, typeParameters);
      }
      loaded = 0;
      Register();
    }

    /// <summary>
    /// Constructs the class that reflects a native type.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrDynamicClass(IlrObjectModel objectModel, Type clazz)
      : base(objectModel)
    {
      InitQualifiers();
      InitNativeClass(clazz);
    }

    /// <summary>
    /// Constructs the class that reflects a native type standing for the primitive type of the
    /// given tag.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrDynamicClass(IlrObjectModel objectModel, Type clazz, int typeTag)
      : base(objectModel)
    {
      InitQualifiers();
      this.typeTag = typeTag;
      InitNativeClass(clazz);
    }

    /// <summary>
    /// Constructs a primitive type. It has no members and belongs to no package; its native type
    /// is the one of its tag.
    /// </summary>
    /// <param name="wrapperClassName">The name of the boxed form of the type; the native types
    /// of both are given by the tag.</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrDynamicClass(IlrObjectModel objectModel, string className, string wrapperClassName, int typeTag)
      : base(objectModel, className)
    {
      InitPrimitive(typeTag);
      Register();
    }

    /// <summary>
    /// Constructs a primitive type declared in a package.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrDynamicClass(IlrMutablePackage pck, string className, int typeTag)
      : base(pck.GetObjectModel(), className)
    {
      InitPrimitive(typeTag);
      AddToPackage(pck);
      Register();
    }

    private void InitQualifiers()
    {
      // Business object models make every new class public, like their members.
      if (GetObjectModel() != null && GetObjectModel().IsBusiness())
      {
        qualifiers = PUBLIC_VISIBILITY;
      }
    }

    private void InitPrimitive(int typeTag)
    {
      qualifiers = PUBLIC_VISIBILITY | FINAL_QUALIFIER;
      this.typeTag = typeTag;
      nativeClass = IlrNativeBinding.GetPrimitiveClass(typeTag);
    }

    private void InitTypeVariables(IlrMutableTypeVariable[] typeParameters)
    {
      foreach (IlrMutableTypeVariable typeParameter in typeParameters)
      {
        typeParameter.SetDeclaringElement(this);
      }
      genericInfo = new IlrDynamicGenericClassInfo(typeParameters, this, GetMutableObjectModel());
    }

    /// <summary>
    /// The binding gives the name, the modifiers and the enclosing package or class of the
    /// native type; the members are read later.
    /// </summary>
    private void InitNativeClass(Type clazz)
    {
      nativeClass = clazz;
      // The binding sets the enclosing package or class before it gives the name; the class is
      // filed in its package once it has its name.
      InternalSetName(GetObjectModel().GetNativeBinding().IntrospectClass(this, clazz));
      if (enclosingNamespace is IlrMutablePackage)
      {
        ((IlrMutablePackage)enclosingNamespace).AddClass(this);
      }
      loaded = 0;
      Register();
    }

    private void Register()
    {
      IlrDynamicObjectModel model = GetObjectModel() as IlrDynamicObjectModel;
      if (model != null)
      {
        classIndex = model.AddClass(this);
      }
    }
    #endregion

    #region Loading

    /// <summary>
    /// Reads a part of the class from the native type, or maps it from the generic definition,
    /// the first time it is asked for.
    /// </summary>
    private void Load(int part)
    {
      if ((loaded & part) != 0)
      {
        return;
      }
      // Marked first: the members created below register themselves in this class.
      loaded |= part;
      if (nativeClass == null)
      {
        if (genericInfo != null && !genericInfo.IsGenericDefinition())
        {
          MapFromDefinition(part);
        }
        return;
      }
      IlrNativeBinding binding = GetObjectModel().GetNativeBinding();
      IlrModelFactory factory = GetMutableObjectModel().GetModelFactory();
      switch (part)
      {
        case SUPERCLASSES:
          superclasses = binding.CreateSuperClasses(this);
          SuperclassesChanged();
          break;
        case CONSTRUCTORS:
          binding.CreateConstructors(false, this, GetList(ref constructors), factory);
          break;
        case METHODS:
          binding.CreateMethods(methods.GetNames(), this, methods, factory);
          break;
        case ATTRIBUTES:
          Hashtable byName = new Hashtable();
          foreach (IlrAttribute attribute in GetList(ref attributes))
          {
            byName[attribute.GetName()] = attribute;
          }
          binding.CreateAttributes(false, this, byName, factory);
          break;
        case PROPERTIES:
          binding.CreateComponentProperties(false, this, GetList(ref componentProperties),
            GetList(ref indexedComponentProperties), factory);
          break;
      }
    }

    /// <summary>
    /// Gives a bound instance the superclasses, attributes, constructors and methods of its
    /// definition, with the type variables replaced by the type parameters.
    /// </summary>
    private void MapFromDefinition(int part)
    {
      IlrClass definition = genericInfo.GetGenericDefinition();
      IlrModelFactory factory = GetMutableObjectModel().GetModelFactory();
      switch (part)
      {
        case SUPERCLASSES:
          superclasses = new ArrayList();
          foreach (IlrType superclass in definition.GetSuperclasses())
          {
            superclasses.Add(genericInfo.MapParameter(superclass));
          }
          SuperclassesChanged();
          break;
        case ATTRIBUTES:
          foreach (IlrAttribute attribute in IlrCollections.Vector(definition.GetAttributes()))
          {
            IlrMutableAttribute copy = factory.CreateAttribute(this, attribute.GetName());
            copy.SetAttributeType(genericInfo.MapParameter(attribute.GetAttributeType()));
            copy.SetStatic(attribute.IsStatic());
            copy.SetFinal(attribute.IsFinal());
          }
          break;
        case CONSTRUCTORS:
          foreach (IlrConstructor constructor in IlrCollections.Vector(definition.GetConstructors()))
          {
            MapParameters(constructor, factory.CreateConstructor(this), factory);
          }
          break;
        case METHODS:
          foreach (IlrMethod method in definition.GetMethods())
          {
            IlrMutableMethod copy = factory.CreateMethod(this, method.GetName());
            copy.SetReturnType(genericInfo.MapParameter(method.GetReturnType()));
            copy.SetStatic(method.IsStatic());
            copy.SetAbstract(method.IsAbstract());
            MapParameters(method, copy, factory);
          }
          break;
      }
    }

    private void MapParameters(IlrMemberWithParameter origin, IlrMutableMemberWithParameter copy, IlrModelFactory factory)
    {
      IList parameters = origin.GetParameters();
      for (int i = 0; parameters != null && i < parameters.Count; i++)
      {
        IlrParameter parameter = (IlrParameter)parameters[i];
        factory.CreateParameter(copy, parameter.GetName(), genericInfo.MapParameter(parameter.GetParameterType()));
      }
    }

    private static IList GetList(ref IList list)
    {
      if (list == null)
      {
        list = new ArrayList();
      }
      return list;
    }

    private void SuperclassesChanged()
    {
      IlrDynamicObjectModel model = GetObjectModel() as IlrDynamicObjectModel;
      if (model != null && classIndex >= 0)
      {
        model.UpdateSuperclassChangeTimestamp(this);
      }
    }
    #endregion

    #region IlrType interface

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override bool IsClass()
    {
      return true;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override bool IsPrimitiveType()
    {
      return typeTag >= 0;
    }

    /// <summary>
    /// The tag of the primitive type (see the TYPE_TAG constants of IlrNativeBinding), -1 for a
    /// class that is not primitive.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public int GetTypeTag()
    {
      return typeTag;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override bool IsArray()
    {
      return componentType != null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override IlrType GetComponentType()
    {
      return componentType;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void SetComponentType(IlrType componentType)
    {
      IlrType oldComponentType = this.componentType;
      this.componentType = componentType;
      FireUpdate("componentType", oldComponentType, componentType);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override Type GetNativeClass()
    {
      return nativeClass;
    }

    /// <summary>
    /// Reads everything the native type gives, then drops the native type and the native links
    /// of the members, so that the model keeps its own copy.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override void Detach()
    {
      if (nativeClass == null)
      {
        return;
      }
      for (int part = SUPERCLASSES; part <= PROPERTIES; part <<= 1)
      {
        Load(part);
      }
      foreach (IList members in new IList[] { constructors, methods.GetAll(), attributes, componentProperties, indexedComponentProperties })
      {
        for (int i = 0; members != null && i < members.Count; i++)
        {
          if (members[i] is IlrDynamicMember)
          {
            ((IlrDynamicMember)members[i]).Detach();
          }
        }
      }
      if (typeTag < 0)
      {
        nativeClass = null;
      }
    }

    /// <summary>
    /// The domain of this class, or else the one it inherits from its first superclass.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override IlrDomain GetDomain()
    {
      if (domain != null)
      {
        return domain;
      }
      IlrClass superclass = GetFirstSuperclass();
      return (superclass == null) ? null : superclass.GetDomain();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override IlrDomain GetLocalDomain()
    {
      return domain;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override void SetDomain(IlrDomain domain)
    {
      IlrDomain oldDomain = this.domain;
      this.domain = domain;
      FireUpdate("domain", oldDomain, domain);
    }

    /// <summary>
    /// The name of a generic class followed by its type parameters, such as "List&lt;T&gt;".
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override string GetName()
    {
      if (genericInfo == null)
      {
        return base.GetName();
      }
      IlrClassUtilities.GenericSignatureWriter writer = new IlrClassUtilities.GenericSignatureWriter(this);
      writer.Write(genericInfo.GetTypeParameters());
      return base.GetName() + writer.ToString();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override string GetRawName()
    {
      return base.GetName();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override string GetFullyQualifiedRawName()
    {
      if (fullyQualifiedRawName == null)
      {
        fullyQualifiedRawName = IlrModelUtilities.GetFullyQualifiedRawName(this);
      }
      return fullyQualifiedRawName;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override IlrNamespace GetEnclosingNamespace()
    {
      return (componentType != null) ? componentType.GetEnclosingNamespace() : enclosingNamespace;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override bool SupportsPersistentProperties()
    {
      return true;
    }
    #endregion

    #region IlrClass interface

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IlrClass_Constants.IlrGenericClassInfo GetGenericInfo()
    {
      return genericInfo;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void SetTypeParameters(IlrType[] typeParameters)
    {
      foreach (IlrType typeParameter in typeParameters)
      {
        if (typeParameter is IlrMutableTypeVariable)
        {
          ((IlrMutableTypeVariable)typeParameter).SetDeclaringElement(this);
        }
      }
      genericInfo = new IlrDynamicGenericClassInfo(typeParameters, this, GetMutableObjectModel());
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual bool IsInterface()
    {
      return (qualifiers & INTERFACE_QUALIFIER) != 0;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual bool IsStatic()
    {
      return (qualifiers & STATIC_QUALIFIER) != 0;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual bool IsPublic()
    {
      return (qualifiers & PUBLIC_VISIBILITY) != 0;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual bool IsPrivate()
    {
      return (qualifiers & PRIVATE_VISIBILITY) != 0;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual bool IsProtected()
    {
      return (qualifiers & PROTECTED_VISIBILITY) != 0;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual bool IsSealed()
    {
      return (qualifiers & FINAL_QUALIFIER) != 0;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual bool IsAbstract()
    {
      return (qualifiers & ABSTRACT_QUALIFIER) != 0;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual bool IsImplicit()
    {
      return implicitFlag;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IList GetSuperclasses()
    {
      Load(SUPERCLASSES);
      return superclasses;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IList GetNestedClasses()
    {
      return nestedClasses;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IList GetConstructors()
    {
      Load(CONSTRUCTORS);
      return constructors;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IList GetMethods()
    {
      Load(METHODS);
      return methods.GetAll();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IList GetMethods(string name)
    {
      Load(METHODS);
      ICollection homonyms = methods.GetHomonyms(name);
      return (homonyms == null) ? null : new ArrayList(homonyms);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IList GetAttributes()
    {
      Load(ATTRIBUTES);
      return attributes;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IList GetComponentProperties()
    {
      Load(PROPERTIES);
      return componentProperties;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IList GetIndexedComponentProperties()
    {
      Load(PROPERTIES);
      return indexedComponentProperties;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IlrDestructor GetDestructor()
    {
      return destructor;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual bool Visit(IlrObjectModel_Constants.Visitor visitor)
    {
      return GetObjectModel().GetObjectSystem().VisitClass(visitor, this);
    }

    /// <summary>
    /// Uses the inheritance hierarchy of the object model when both classes are registered in
    /// it, and walks the superclasses otherwise.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual bool IsSubclassOf(IlrClass otherClass)
    {
      IlrDynamicClass other = otherClass as IlrDynamicClass;
      IlrDynamicObjectModel model = GetObjectModel() as IlrDynamicObjectModel;
      if (other != null && model != null && classIndex >= 0 && other.classIndex >= 0
          && other.GetObjectModel() == model)
      {
        return model.IsSubclassOf(classIndex, other.classIndex);
      }
      for (IIterator it = AllSuperclasses(); it.HasNext(); )
      {
        if (it.Next() == otherClass)
        {
          return true;
        }
      }
      return false;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IlrClass GetFirstSuperclass()
    {
      return IlrClassUtilities.GetFirstSuperclass(this);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IlrClass GetFirstVisibleSuperclass()
    {
      return IlrClassUtilities.GetFirstVisibleSuperclass(this);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IIterator AllSuperclasses()
    {
      return IlrClassUtilities.AllSuperclasses(this);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IIterator AllMethods()
    {
      return IlrClassUtilities.AllMethods(this);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IIterator AllAttributes()
    {
      return IlrClassUtilities.AllAttributes(this);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IIterator AllComponentProperties()
    {
      return IlrClassUtilities.AllComponentProperties(this);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IIterator AllIndexedComponentProperties()
    {
      return IlrClassUtilities.AllIndexedComponentProperties(this);
    }

    /// <summary>The superclasses of this class that are interfaces.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IIterator Interfaces()
    {
      IList supers = GetSuperclasses();
      return SelectInterfaces(new IteratorAdapter((supers == null ? new ArrayList() : supers).GetEnumerator()));
    }

    /// <summary>The interfaces this class inherits from, at any depth.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IIterator AllInterfaces()
    {
      return SelectInterfaces(AllSuperclasses());
    }

    private static IIterator SelectInterfaces(IIterator classes)
    {
      ArrayList interfaces = new ArrayList();
      while (classes.HasNext())
      {
        IlrClass clazz = (IlrClass)classes.Next();
        if (clazz != null && clazz.IsInterface() && !interfaces.Contains(clazz))
        {
          interfaces.Add(clazz);
        }
      }
      return new IteratorAdapter(interfaces.GetEnumerator());
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IIterator AllInheritedMethods()
    {
      return IlrClassUtilities.AllInheritedMethods(this);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IIterator AllInheritedAttributes()
    {
      return IlrClassUtilities.AllInheritedAttributes(this);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IIterator Neighbours()
    {
      return IlrClassUtilities.Neighbours(this);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IIterator Members()
    {
      return IlrClassUtilities.Members(this);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IIterator AllMembers()
    {
      return IlrClassUtilities.AllMembers(this);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IIterator AllInheritedMembers()
    {
      return IlrClassUtilities.AllInheritedMembers(this);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IIterator MembersSorted(IComparer comparator)
    {
      return IlrClassUtilities.MembersSorted(this, comparator, null);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IIterator AllMembersSorted(IComparer comparator)
    {
      return IlrClassUtilities.AllMembersSorted(this, comparator, null);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IIterator MembersSorted(IComparer comparator, IlrSelector selector)
    {
      return IlrClassUtilities.MembersSorted(this, comparator, selector);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IIterator AllMembersSorted(IComparer comparator, IlrSelector selector)
    {
      return IlrClassUtilities.AllMembersSorted(this, comparator, selector);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IlrConstructor GetConstructor(params IlrType[] arguments)
    {
      return IlrClassUtilities.GetConstructor(GetConstructors(), arguments);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IlrMethod GetMethod(string name, params IlrType[] arguments)
    {
      return IlrClassUtilities.GetMethod(GetMethods(name), name, arguments);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IlrMethod GetMethod(string name, IList arguments)
    {
      return IlrClassUtilities.GetMethod(GetMethods(name), name, arguments);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IlrAttribute GetAttribute(string name)
    {
      return (IlrAttribute)IlrModelUtilities.GetModelElement(GetAttributes(), name);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IlrComponentProperty GetComponentProperty(string name)
    {
      return (IlrComponentProperty)IlrModelUtilities.GetModelElement(GetComponentProperties(), name);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IlrIndexedComponentProperty GetIndexedComponentProperty(string name, params IlrType[] arguments)
    {
      return IlrClassUtilities.GetIndexedComponentProperty(GetIndexedComponentProperties(), name, arguments);
    }
    #endregion

    #region IlrNamespace interface

    /// <summary>The nested classes, the attributes and the methods of this class.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IIterator ModelElementIterator()
    {
      IList list = new IlrConcatenationList(GetNestedClasses(), GetAttributes(), GetMethods());
      return new IteratorAdapter(list.GetEnumerator());
    }

    /// <summary>The nested class of the given raw name that is not generic.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IlrNamespace GetNamespace(string name)
    {
      return GetClass(name);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IlrClass GetClass(string name)
    {
      return IlrModelUtilities.GetGenericClass(GetNestedClasses(), name, 0);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IlrClass GetGenericClass(string rawClassName, int numberOfTypeParameters)
    {
      return IlrModelUtilities.GetGenericClass(GetNestedClasses(), rawClassName, numberOfTypeParameters);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IList GetClasses()
    {
      return GetNestedClasses();
    }
    #endregion

    #region IlrMutableClass interface

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void AddToPackage(IlrMutablePackage parentPackage)
    {
      MoveFromParent();
      enclosingNamespace = parentPackage;
      // A package files its classes by name: a class still without one is filed when named.
      if (parentPackage != null && base.GetName() != null)
      {
        parentPackage.AddClass(this);
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void AddToClass(IlrMutableClass parentClass)
    {
      MoveFromParent();
      enclosingNamespace = parentClass;
      if (parentClass != null)
      {
        parentClass.AddNestedClass(this);
      }
    }

    private void MoveFromParent()
    {
      if (enclosingNamespace is IlrMutablePackage && base.GetName() != null)
      {
        ((IlrMutablePackage)enclosingNamespace).MoveOut(this);
      }
      else if (enclosingNamespace is IlrMutableClass)
      {
        ((IlrMutableClass)enclosingNamespace).MoveOut(this);
      }
      fullyQualifiedName = null;
      fullyQualifiedRawName = null;
    }

    /// <summary>Removes a nested class from this class without telling the model.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual bool MoveOut(IlrClass clazz)
    {
      return nestedClasses != null && Remove(nestedClasses, clazz);
    }

    /// <summary>Removes a nested class from this class and from the model.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual bool RemoveNestedClass(IlrClass aClass)
    {
      if (MoveOut(aClass))
      {
        GetDynamicObjectModel().ClassRemoved(aClass);
        return true;
      }
      return false;
    }

    private static bool Remove(IList list, object element)
    {
      int index = list.IndexOf(element);
      if (index < 0)
      {
        return false;
      }
      list.RemoveAt(index);
      return true;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual bool RemoveMethod(IlrMethod method)
    {
      if (!methods.Contains(method))
      {
        return false;
      }
      methods.Remove(method);
      return true;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual bool RemoveAttribute(IlrAttribute attribute)
    {
      return attributes != null && Remove(attributes, attribute);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual bool RemoveComponentProperty(IlrComponentProperty componentProperty)
    {
      return componentProperties != null && Remove(componentProperties, componentProperty);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual bool RemoveIndexedComponentProperty(IlrIndexedComponentProperty componentProperty)
    {
      return indexedComponentProperties != null && Remove(indexedComponentProperties, componentProperty);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual bool RemoveConstructor(IlrConstructor constructor)
    {
      return constructors != null && Remove(constructors, constructor);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void SetInterface(bool interfaceFlag)
    {
      SetQualifier(interfaceFlag, INTERFACE_QUALIFIER);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void SetPackageVisibility()
    {
      qualifiers &= CLEAR_VISIBILITY;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void SetPublic()
    {
      qualifiers = (qualifiers & CLEAR_VISIBILITY) | PUBLIC_VISIBILITY;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void SetProtected()
    {
      qualifiers = (qualifiers & CLEAR_VISIBILITY) | PROTECTED_VISIBILITY;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void SetPrivate()
    {
      qualifiers = (qualifiers & CLEAR_VISIBILITY) | PRIVATE_VISIBILITY;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void SetStatic(bool flag)
    {
      SetQualifier(flag, STATIC_QUALIFIER);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void SetSealed(bool flag)
    {
      SetQualifier(flag, FINAL_QUALIFIER);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void SetAbstract(bool flag)
    {
      SetQualifier(flag, ABSTRACT_QUALIFIER);
    }

    private void SetQualifier(bool flag, int mask)
    {
      qualifiers = flag ? (qualifiers | mask) : (qualifiers & ~mask);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void SetImplicit(bool flag)
    {
      implicitFlag = flag;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void SetNestedClasses(IList nestedClasses)
    {
      this.nestedClasses = nestedClasses;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void AddNestedClass(IlrClass aClass)
    {
      if (!GetList(ref nestedClasses).Contains(aClass))
      {
        nestedClasses.Add(aClass);
      }
    }

    /// <summary>
    /// Replaces the superclasses; the inheritance hierarchy of the model is told.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void SetSuperclasses(IList superclasses)
    {
      loaded |= SUPERCLASSES;
      IList oldSuperclasses = this.superclasses;
      this.superclasses = superclasses;
      SuperclassesChanged();
      FireUpdate("superclasses", oldSuperclasses, superclasses);
    }

    /// <summary>
    /// Adds a superclass. A class has one superclass that is not an interface: the object class,
    /// which readers add by default, gives way to any other class, and is not added after one.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void AddSuperclass(IlrClass aClass)
    {
      Load(SUPERCLASSES);
      IlrClass objectClass = GetObjectModel().GetObjectClass();
      if (aClass == objectClass)
      {
        foreach (IlrClass superclass in GetList(ref superclasses))
        {
          if (!superclass.IsInterface())
          {
            return;
          }
        }
      }
      else if (!aClass.IsInterface() && superclasses != null)
      {
        superclasses.Remove(objectClass);
      }
      if (!GetList(ref superclasses).Contains(aClass))
      {
        superclasses.Add(aClass);
        SuperclassesChanged();
        FireUpdate("superclasses", null, aClass);
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void SetConstructors(IList constructors)
    {
      loaded |= CONSTRUCTORS;
      this.constructors = constructors;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void AddConstructor(IlrConstructor constructor)
    {
      if (!GetList(ref constructors).Contains(constructor))
      {
        constructors.Add(constructor);
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void SetMethods(IList methods)
    {
      loaded |= METHODS;
      this.methods.Clear();
      if (methods != null)
      {
        this.methods.AddAll(methods);
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void AddMethod(IlrMethod method)
    {
      if (!methods.Contains(method))
      {
        methods.Add(method);
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void SetAttributes(IList attributes)
    {
      loaded |= ATTRIBUTES;
      this.attributes = attributes;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void AddAttribute(IlrAttribute attribute)
    {
      if (AddAttributeInternal(attribute))
      {
        FireUpdate("attributes", null, attribute);
      }
    }

    /// <summary>
    /// Adds without firing the update event; returns false when it was there already.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal bool AddAttributeInternal(IlrAttribute attribute)
    {
      if (GetList(ref attributes).Contains(attribute))
      {
        return false;
      }
      attributes.Add(attribute);
      return true;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void SetComponentProperties(IList componentProperties)
    {
      loaded |= PROPERTIES;
      this.componentProperties = componentProperties;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void AddComponentProperty(IlrComponentProperty componentProperty)
    {
      if (AddComponentPropertyInternal(componentProperty))
      {
        FireUpdate("componentProperties", null, componentProperty);
      }
    }

    /// <summary>
    /// Adds without firing the update event; returns false when it was there already.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal bool AddComponentPropertyInternal(IlrComponentProperty componentProperty)
    {
      if (GetList(ref componentProperties).Contains(componentProperty))
      {
        return false;
      }
      componentProperties.Add(componentProperty);
      return true;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void SetIndexedComponentProperties(IList componentProperties)
    {
      loaded |= PROPERTIES;
      this.indexedComponentProperties = componentProperties;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void AddIndexedComponentProperty(IlrIndexedComponentProperty componentProperty)
    {
      if (AddIndexedComponentPropertyInternal(componentProperty))
      {
        FireUpdate("indexedComponentProperties", null, componentProperty);
      }
    }

    /// <summary>
    /// Adds without firing the update event; returns false when it was there already.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal bool AddIndexedComponentPropertyInternal(IlrIndexedComponentProperty componentProperty)
    {
      if (GetList(ref indexedComponentProperties).Contains(componentProperty))
      {
        return false;
      }
      indexedComponentProperties.Add(componentProperty);
      return true;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void SetDestructor(IlrDestructor destructor)
    {
      this.destructor = destructor;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override void TrimToSize()
    {
      foreach (IList list in new IList[] { superclasses, nestedClasses, constructors, attributes,
        componentProperties, indexedComponentProperties })
      {
        if (list is ArrayList)
        {
          TrimToSize((ArrayList)list);
        }
      }
    }
    #endregion

    /// <summary>
    /// Generic information of a class. A generic definition and all its bound instances share
    /// one registry of the instances and of the raw class.
    /// </summary>
    [Serializable]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class IlrDynamicGenericClassInfo : IlrDynamicGenericInfo, IlrClass_Constants.IlrGenericClassInfo
    {
      [Serializable]
      internal class Instances
      {
        internal IDictionary boundTypes = new Hashtable();
        internal IlrClass definition;
        internal IlrClass rawClass;
      }

      internal Instances instances;

      /// <summary>The information of a bound instance of genericClass.</summary>
      internal IlrDynamicGenericClassInfo(IlrClass genericClass, IlrType[] typeParameters, IlrMutableObjectModel objectModel)
        : base(genericClass.GetGenericInfo().GetTypeParameters(), typeParameters, objectModel)
      {
        instances = ((IlrDynamicGenericClassInfo)genericClass.GetGenericInfo()).instances;
      }

      /// <summary>The information of the generic definition whose type variables are given.</summary>
      internal IlrDynamicGenericClassInfo(IlrType[] typeVariables, IlrClass definition, IlrMutableObjectModel objectModel)
        : base(typeVariables, objectModel)
      {
        instances = new Instances();
        instances.definition = definition;
        instances.boundTypes[new IlrGenericParameters(typeVariables)] = definition;
      }

      /// <summary>
      /// Returns the cached instance when there is one; otherwise checks every bound of the type
      /// variables against the parameters and returns null when one is not met. Throws
      /// ArgumentException when the parameter count differs.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public virtual IlrClass BindGenericParameters(IlrType[] parameters)
      {
        IlrType[] typeVariables = instances.definition.GetGenericInfo().GetTypeParameters();
        if (typeVariables.Length != parameters.Length)
        {
          throw new ArgumentException();
        }
        IlrGenericParameters key = new IlrGenericParameters(parameters);
        IlrClass clazz = (IlrClass)instances.boundTypes[key];
        if (clazz != null)
        {
          return clazz;
        }
        IDictionary typeMap = new Hashtable();
        for (int i = 0; i < parameters.Length; i++)
        {
          typeMap[typeVariables[i]] = parameters[i];
        }
        for (int i = 0; i < parameters.Length; i++)
        {
          IlrType[] bounds = (typeVariables[i] is IlrTypeVariable) ? ((IlrTypeVariable)typeVariables[i]).GetBounds() : null;
          for (int j = 0; bounds != null && j < bounds.Length; j++)
          {
            if (!MapParameter(bounds[j], typeMap).IsAssignableFrom(parameters[i]))
            {
              return null;
            }
          }
        }
        clazz = objectModel.GetModelFactory().CreateBoundClass(instances.definition, parameters);
        instances.boundTypes[key] = clazz;
        return clazz;
      }

      [EditorBrowsable(EditorBrowsableState.Never)]
      public virtual IlrClass GetGenericDefinition()
      {
        return instances.definition;
      }

      /// <summary>
      /// The raw class of a native definition is made once from its native type; a definition
      /// declared in the model is its own raw class.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public virtual IlrClass GetRawClass()
      {
        if (instances.rawClass == null)
        {
          Type nativeDefinition = instances.definition.GetNativeClass();
          instances.rawClass = (nativeDefinition == null) ? instances.definition
            : objectModel.GetModelFactory().CreateRawClass(nativeDefinition);
        }
        return instances.rawClass;
      }

      [EditorBrowsable(EditorBrowsableState.Never)]
      public override bool IsGenericDefinition()
      {
        return this == instances.definition.GetGenericInfo();
      }

      [EditorBrowsable(EditorBrowsableState.Never)]
      public override IList GetInstances()
      {
        return new ArrayList(instances.boundTypes.Values);
      }
    }
  }
}
