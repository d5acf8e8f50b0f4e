/*
 * Builds the element objects of a mutable object model by overriding each factory method of
 * IlrDynamicModelFactory, with every override returning a new Xom-type instance (class, field,
 * restricted field, constructor, method, component property, missing reference) or, for
 * CreateModel, a new IlrReflect. Overloads come in two families: name-based ones that create an
 * element from a name and an owner, and ones that wrap a System.Reflection descriptor (Type,
 * FieldInfo, MethodInfo, ConstructorInfo, PropertyInfo). Several of them hand GetOrCreateModel()
 * to the new element, while others pass only the owning class or generic element, so the model
 * reference an element receives depends on which overload is called.
 */
#region Imports

using System;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Bom.Dynamic;
using ILOG.CoreRuleEngine.Bom.Mutable;

using System.ComponentModel;
using System.Reflection;

#endregion


namespace ILOG.CoreRuleEngine.Factory
{
  /// <summary> 
  /// Factory to create Reflect elements like:
  /// <list>
  ///   <item><description><see cref="IlrReflect"/></description> </item>
  ///   <item><description><see cref="IlrReflectClass"/></description> </item>
  ///   <item><description><see cref="IlrReflectMethod"/></description> </item>
  ///   <item><description><see cref="IlrReflectComponentProperty"/></description> </item>
  ///   <item><description><see cref="IlrReflectAttribute"/></description> </item>
  ///   <item><description><see cref="IlrReflectConstructor"/></description> </item>
  /// </list>
  /// </summary> 

  [EditorBrowsable(EditorBrowsableState.Never)]
  public class IlrReflectFactory : IlrDynamicModelFactory
  {
    /// <summary>
    /// Gives the base factory an existing IlrReflect model to work with.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrReflectFactory(IlrReflect reflect) : base(reflect)
    {
    }

    /// <summary>
    /// Leaves the base factory without a supplied model.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrReflectFactory() : base()
    {
    }

    /// <summary>
    /// Nested, package-level, bound and array classes are built from their parent, generic
    /// definition or component type alone, with no GetOrCreateModel() argument.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override IlrMutableClass CreateNestedClass(IlrMutableClass parentClass, string className)
    {
      return new IlrXomClass(parentClass, className);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
      public override IlrMutableClass CreateClass(IlrMutablePackage parentPackage, string className)
      {
          return new IlrXomClass(parentPackage, className);
      }
      [EditorBrowsable(EditorBrowsableState.Never)]
      public override IlrMutableClass CreateBoundClass(IlrClass genericType, IlrType[] typeParameters)
      {
          return new IlrXomClass(genericType, typeParameters);
      }
      /// <summary>
      /// Builds the same IlrXomClass as CreateClass(Type) but also sets the persistent property
      /// "ilog.rules.bom.classKind" to "raw"; it is the only override here that sets a persistent
      /// property.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public override IlrMutableClass CreateRawClass(Type clazz)
      {
          IlrMutableClass res = new IlrXomClass(GetOrCreateModel(), clazz);
          res.SetPersistentProperty("ilog.rules.bom.classKind", "raw");
          return res;
      }
      [EditorBrowsable(EditorBrowsableState.Never)]
      public override IlrMutableClass CreateArrayClass(IlrType componentType)
      {
          return new IlrXomClass(componentType);
      }
      [EditorBrowsable(EditorBrowsableState.Never)]

      public override IlrMutableClass CreateClass(Type aClass)
      {
          return new IlrXomClass(GetOrCreateModel(), aClass);
      }

      /// <summary>
      /// Creates a field by name only; the FieldInfo overload further down wraps an existing field
      /// instead.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public override IlrMutableAttribute CreateAttribute(IlrMutableClass aClass,
                                                          String name)
      {
          return new IlrXomField(GetOrCreateModel(), name, aClass);
      }

      /// <summary>
      /// Builds a restricted field from an existing attribute, while the next overload builds one
      /// from a bare name; both receive the model from GetOrCreateModel().
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public override IlrMutableAttribute CreateRestrictedAttribute(IlrMutableClass aClass, 
                                                                   IlrAttribute originAttribute)
      {
          return new IlrXomRestrictedField(GetOrCreateModel(), originAttribute, aClass);
      }

      [EditorBrowsable(EditorBrowsableState.Never)]
      public override IlrMutableAttribute CreateRestrictedAttribute(IlrMutableClass aClass, 
                                                                string name)
      {
          return new IlrXomRestrictedField(GetOrCreateModel(), name, aClass);
      }

      [EditorBrowsable(EditorBrowsableState.Never)]
      public override IlrMutableConstructor CreateConstructor(IlrMutableClass aClass)
      {
          return new IlrXomConstructor(GetOrCreateModel(), aClass);
      }

      /// <summary>
      /// Unlike CreateConstructor(IlrMutableClass) above, a named method is built from the owner
      /// and name without the model argument.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public override IlrMutableMethod CreateMethod(IlrMutableClass aClass, 
                                                    String methodName)
      {
          return new IlrXomMethod(aClass, methodName);
      }

      /// <summary>
      /// Bound methods take the generic method plus its type arguments, and raw methods take the
      /// generic method alone.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public override IlrMutableMethod CreateBoundMethod(IlrMethod genericMethod, 
                                                         IlrType[] typeParameters)
      {
          return new IlrXomMethod(genericMethod, typeParameters);
      }

      [EditorBrowsable(EditorBrowsableState.Never)]
      public override IlrMutableMethod CreateRawMethod(IlrMethod genericMethod)
      {
          return new IlrXomMethod(genericMethod);
      }

      /// <summary>
      /// Returns a fresh IlrReflect on each call, so repeated calls yield distinct models.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public override IlrMutableObjectModel CreateModel()
      {
          return new IlrReflect();
      }

      /// <summary>
      /// The reflection-backed field, constructor and method overloads pass only the owning class
      /// and the descriptor to the Xom constructors.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public override IlrMutableAttribute CreateAttribute(IlrMutableClass aClass, 
                                                          FieldInfo field)
      {
          return new IlrXomField(aClass, field);
      }

      [EditorBrowsable(EditorBrowsableState.Never)]
      public override IlrMutableConstructor CreateConstructor(
         IlrMutableClass aClass, 
         ConstructorInfo constructor)
      {
          return new IlrXomConstructor(aClass, constructor);
      }

      [EditorBrowsable(EditorBrowsableState.Never)]
      public override IlrMutableMethod CreateMethod(IlrMutableClass aClass, 
                                                    MethodInfo method)
      {
          return new IlrXomMethod(aClass, method);
      }

      /// <summary>
      /// Primitive types are built either in the model with a wrapper class name or inside a given
      /// package without one; both carry the integer type tag.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public override IlrClass CreatePrimitiveType(String className, 
                                                 String wrapperClassName, 
                                                 int typeTag)
      {
          return new IlrXomClass(GetOrCreateModel(), className, 
                                 wrapperClassName, typeTag);
      }

      [EditorBrowsable(EditorBrowsableState.Never)]
      public override IlrClass CreatePrimitiveType(IlrMutablePackage pck, 
                                                   String className,
                                                   int typeTag)
      {
          return new IlrXomClass(pck, className, typeTag);
      }

      /// <summary>
      /// Records an unresolved type by its fully qualified name inside the model from
      /// GetOrCreateModel().
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public override IlrMissingReference CreateMissingReference(
          String fullyQualifiedName)
      {
          return new IlrXomMissingReference(GetOrCreateModel(), 
                                            fullyQualifiedName);
      }

      /// <summary>
      /// Name-based component properties, plain or indexed, receive the model, the name and the
      /// owning class, in that order.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public override IlrMutableComponentProperty CreateComponentProperty(
          IlrMutableClass aClass, String name)
      {
          return new IlrXomComponentProperty(GetOrCreateModel(), name, aClass);
      }

      [EditorBrowsable(EditorBrowsableState.Never)]
      public override IlrMutableIndexedComponentProperty
      CreateIndexedComponentProperty(
          IlrMutableClass aClass, String name)
      {
          return new IlrXomIndexedComponentProperty(GetOrCreateModel(), name, 
                                                    aClass);
      }

      /// <summary>
      /// The PropertyInfo overloads, plain and indexed, build the property from the owning class
      /// and descriptor only.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public override IlrMutableComponentProperty CreateComponentProperty(
          IlrMutableClass aClass,
          PropertyInfo descriptor)
      {
          return new IlrXomComponentProperty(aClass, descriptor);
      }

      [EditorBrowsable(EditorBrowsableState.Never)]
      public override IlrMutableIndexedComponentProperty 
      CreateIndexedComponentProperty(IlrMutableClass aClass, 
                                     PropertyInfo descriptor)
      {
          return new IlrXomIndexedComponentProperty(aClass, descriptor);
      }

      /// <summary>
      /// Like CreateClass(Type) but also passes an integer type tag to the class constructor.
      /// </summary>
      public override IlrMutableClass CreateClass(Type aClass, int typeTag)
      {
          IlrMutableClass result = new IlrXomClass(GetOrCreateModel(), 
                                                   aClass, typeTag);
          return result;
      }

      /// <summary>
      /// The operator name is supplied separately from the MethodInfo, so the resulting method's
      /// name need not match the CLR method name.
      /// </summary>
      public override IlrMutableMethod CreateOperator(
          IlrMutableClass ilrmutableclass, 
          string name, 
          MethodInfo method)
      {
          return new IlrXomMethod(ilrmutableclass, name, method);
      }

      /// <summary>
      /// Passes isImplicit before the MethodInfo, an argument order that differs from
      /// CreateOperator; keep it when changing either call.
      /// </summary>
      public override IlrMutableMethod CreateCastOperator (
          IlrMutableClass ilrmutableclass, 
          string name,
          MethodInfo method, 
          bool isImplicit)
      {
          return new IlrXomMethod(ilrmutableclass, name, isImplicit, method);
      }
  }
}
