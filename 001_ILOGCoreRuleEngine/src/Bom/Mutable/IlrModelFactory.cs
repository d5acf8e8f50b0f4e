/*
 * Declares how a mutable object model and its contents are created. One method returns the model
 * itself. The others return new packages, types, members, parameters, domains, values and
 * references, mostly typed as this namespace's mutable interfaces so that callers can complete
 * them through setters. Inputs come in three kinds: plain names with an optional parent package or
 * class, existing model elements (generic classes and methods to bind or make raw, attributes to
 * restrict), and System.Reflection metadata. IlrMutableObjectModel.GetModelFactory returns this
 * interface and GetOrCreateModel returns that model, so each can reach the other.
 */
using System;
using System.Collections;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Bom.Mutable
{
    /// <summary>
    /// EditorBrowsable(Never) only hides the interface and members from IntelliSense completion in
    /// referencing projects; compiled callers can still use all of them.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrModelFactory
    {
        /// <summary>
        /// The only member that takes no argument and returns the model rather than an element; it
        /// pairs with IlrMutableObjectModel.GetModelFactory.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrMutableObjectModel GetOrCreateModel();
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrMutablePackage CreatePackage(string name);
        
        /// <summary>
        /// Takes a parent package plus a name relative to it, unlike the single-name overload
        /// above.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrMutablePackage CreatePackage(IlrMutablePackage parentPackage, string relativeName);
        
        /// <summary>
        /// Returns IlrMutableType rather than IlrMutableClass, and IlrMutablePackage.RemoveEnum
        /// takes IlrEnum, so enums are handled through different types than classes.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrMutableType CreateEnum(IlrMutablePackage parentPackage, string name);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrMutableClass CreateClass(IlrMutablePackage parentPackage, string className);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrMutableClass CreateClass(string className);
        
        /// <summary>
        /// The component type arrives as a read-only IlrType; IlrMutableClass.SetComponentType can
        /// replace it on the result.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrMutableClass CreateArrayClass(IlrType componentType);
        
        /// <summary>
        /// The CreateGenericDefinition overloads differ only in placement or source: no package, an
        /// explicit package, or a reflected Type. All of them take IlrMutableTypeVariable
        /// parameters.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrMutableClass CreateGenericDefinition(string className, IlrMutableTypeVariable[] typeParameters);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrMutableClass CreateGenericDefinition(IlrMutablePackage pkg, string className, IlrMutableTypeVariable[] typeParameters);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrMutableClass CreateNestedGenericDefinition(IlrMutableClass parentClass, string className, IlrMutableTypeVariable[] typeParameters);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrMutableClass CreateGenericDefinition(Type clazz, IlrMutableTypeVariable[] typeParameters);
        
        /// <summary>
        /// Bound and raw creation come in pairs for classes and methods: the bound form takes a
        /// generic element plus IlrType arguments, and the raw form takes the element alone (a
        /// reflected Type for classes).
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrMutableClass CreateBoundClass(IlrClass genericType, IlrType[] typeParameters);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrMutableClass CreateRawClass(Type clazz);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrMutableClass CreateNestedClass(IlrMutableClass parentClass, string className);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrMutableConstructor CreateConstructor(IlrMutableClass aClass);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrMutableDestructor CreateDestructor(IlrMutableClass aClass);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrMutableMethod CreateMethod(IlrMutableClass aClass, string methodName);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrMutableMethod CreateBoundMethod(IlrMethod genericMethod, IlrType[] typeParameters);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrMutableMethod CreateRawMethod(IlrMethod genericMethod);
        
        /// <summary>
        /// This overload receives the owning member as a mutable interface, and the next overload
        /// receives none. IlrMutableParameter.SetDeclaringMember accepts the read-only
        /// IlrMemberWithParameter instead.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrMutableParameter CreateParameter(IlrMutableMemberWithParameter member, string parameterName, IlrType type);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrMutableParameter CreateParameter(string parameterName, IlrType type);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrMutableAttribute CreateAttribute(IlrMutableClass aClass, string name);
        
        /// <summary>
        /// A restricted attribute can start from an existing IlrAttribute or from a bare name.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrMutableAttribute CreateRestrictedAttribute(IlrMutableClass aClass, IlrAttribute originAttribute);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrMutableAttribute CreateRestrictedAttribute(IlrMutableClass aClass, string name);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrMutableComponentProperty CreateComponentProperty(IlrMutableClass aClass, string name);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrMutableIndexedComponentProperty CreateIndexedComponentProperty(IlrMutableClass aClass, string name);
        
        /// <summary>
        /// Only the min and max ints are given here; element type, element domain and the set flag
        /// go through IlrMutableCollectionDomain's setters on the result.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrMutableCollectionDomain CreateCollectionDomain(int min, int max);
        
        /// <summary>
        /// Takes a non-generic IList, so element types are not checked at compile time. It returns
        /// plain IlrDomain, which has no mutable setters in this namespace.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrDomain CreateEnumeratedDomain(IList values);
        
        /// <summary>
        /// The bounded, pattern and intersection domains are created without arguments; bounds,
        /// pattern and member domains are supplied afterwards through their mutable interfaces.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrMutableBoundedDomain CreateBoundedDomain();
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrMutablePatternDomain CreatePatternDomain();
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrMutableDomainIntersection CreateDomainIntersection();
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrMutableStaticReference CreateStaticReference(string name);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrMutableActualValue CreateActualValue();
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrProperties CreateProperties();
        
        /// <summary>
        /// typeTag is passed as a raw int here, in the next overload and in CreateClass(Type, int).
        /// This overload names a wrapper class by string, while the next places the type in a
        /// package instead.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrClass CreatePrimitiveType(string className, string wrapperClassName, int typeTag);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrClass CreatePrimitiveType(IlrMutablePackage pck, string className, int typeTag);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrMissingReference CreateMissingReference(string fullyQualifiedName);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrMutableTypeVariable CreateTypeVariable(string name);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrWildcardType CreateWildcardType();
        
        /// <summary>
        /// From here on, elements are built from System.Reflection metadata; apart from the class
        /// itself, each is created inside an existing IlrMutableClass.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrMutableClass CreateClass(Type aClass);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrMutableConstructor CreateConstructor(IlrMutableClass aClass, System.Reflection.ConstructorInfo constructor);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrMutableMethod CreateMethod(IlrMutableClass aClass, System.Reflection.MethodInfo method);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrMutableAttribute CreateAttribute(IlrMutableClass aClass, System.Reflection.FieldInfo field);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrMutableComponentProperty CreateComponentProperty(IlrMutableClass aClass, System.Reflection.PropertyInfo descriptor);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrMutableIndexedComponentProperty CreateIndexedComponentProperty(IlrMutableClass aClass, System.Reflection.PropertyInfo descriptor);
        
        /// <summary>
        /// These last three members lack EditorBrowsable, so unlike the rest they appear in
        /// completion lists. Both operator creators take a name plus the reflected MethodInfo, and
        /// the cast variant adds an implicit flag.
        /// </summary>
        IlrMutableMethod CreateOperator(IlrMutableClass ilrmutableclass, string name, System.Reflection.MethodInfo method);
        
        IlrMutableMethod CreateCastOperator(IlrMutableClass ilrmutableclass, string name, System.Reflection.MethodInfo method, bool isImplicit);
        
        IlrMutableClass CreateClass(Type aClass, int typeTag);
    }
}
