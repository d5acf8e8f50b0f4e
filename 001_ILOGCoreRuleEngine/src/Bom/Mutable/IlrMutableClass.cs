/*
 * Lets a class in the model be edited in place. Nested classes and members can be replaced
 * wholesale by Set methods taking a non-generic IList, added one at a time by Add methods, or
 * removed by Remove methods that return a bool. Placement works in both directions: AddToClass and
 * AddToPackage take the parent, while AddNestedClass is called on the parent. Through
 * IlrMutableType the class also inherits SetDomain, SetName, SetVisible and TrimToSize.
 */
using System.Collections;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Bom.Mutable
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrMutableClass : IlrClass, IlrMutableType
    {
        /// <summary>
        /// Each Remove method takes the read-only interface of the element, so elements not typed
        /// as mutable can be passed in; the bool result is its only report of the outcome.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool RemoveNestedClass(IlrClass aClass);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool RemoveMethod(IlrMethod method);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool RemoveAttribute(IlrAttribute attribute);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool RemoveComponentProperty(IlrComponentProperty componentProperty);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool RemoveIndexedComponentProperty(IlrIndexedComponentProperty componentProperty);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool RemoveConstructor(IlrConstructor constructor);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool MoveOut(IlrClass clazz);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        void AddToClass(IlrMutableClass parentClass);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        void AddToPackage(IlrMutablePackage parentPackage);
        
        /// <summary>
        /// Visibility is chosen by calling one of four parameterless setters rather than by passing
        /// a value; IlrMutableMember declares the same four.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetInterface(bool interfaceFlag);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetPackageVisibility();
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetPublic();
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetProtected();
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetPrivate();
        
        /// <summary>
        /// IlrMutableMember and IlrMutableMethod declare setters with the same names, but this
        /// interface extends neither of them, so classes and members are edited through separate
        /// declarations.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetStatic(bool flag);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetSealed(bool flag);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetAbstract(bool flag);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetComponentType(IlrType componentType);
        
        /// <summary>
        /// These list setters take a non-generic IList, so the element kind (IlrClass,
        /// IlrConstructor, IlrMethod and so on) is unchecked at compile time; their Add
        /// counterparts are typed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetNestedClasses(IList nestedClasses);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        void AddNestedClass(IlrClass aClass);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetSuperclasses(IList superclasses);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        void AddSuperclass(IlrClass aClass);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetConstructors(IList constructors);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        void AddConstructor(IlrConstructor constructor);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetMethods(IList methods);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        void AddMethod(IlrMethod method);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetAttributes(IList attributes);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        void AddAttribute(IlrAttribute attribute);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetComponentProperties(IList componentProperties);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        void AddComponentProperty(IlrComponentProperty componentProperty);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetIndexedComponentProperties(IList componentProperties);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        void AddIndexedComponentProperty(IlrIndexedComponentProperty componentProperty);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetDestructor(IlrDestructor destructor);
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetImplicit(bool flag);
        
        /// <summary>
        /// Takes IlrType[], which accepts bound types as well as type variables, whereas
        /// IlrMutableMethod.SetTypeParameters takes IlrMutableTypeVariable[].
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetTypeParameters(IlrType[] typeParameters);
    }
}
