/*
 * Declares the reflection-side view of a class for the rule engine factory. It extends IlrClass
 * with access to its owning IlrReflect, its class driver and tester, and its place in the type
 * hierarchy. It also offers lookups for fields, properties, methods, operators and constructors.
 * Lookups match on arrays of IlrReflectClass argument types, optionally with type arguments and an
 * IlrReflectArgument.MatchKind, so members are resolved by comparing reflected classes rather than
 * runtime values. Paired getters and setters hold per-class settings for equality, hashing,
 * finders and a primary key, next to two Parse methods that write to a TextWriter. The file also
 * declares the MethodInvocation delegate shape.
 */
using System;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Bom;
using ILOG.J2CsMapping.IO;

namespace ILOG.CoreRuleEngine.Factory
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrReflectClass
         : IlrClass
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrReflect GetReflect();

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrClassDriver GetDriver();

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrClassDriver_Constants.ClassTester GetTester();

        [EditorBrowsable(EditorBrowsableState.Never)]
        bool IsDynamic();

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrType GetXOMClass();

        [EditorBrowsable(EditorBrowsableState.Never)]
        string GetPackageName();

        [EditorBrowsable(EditorBrowsableState.Never)]
        string GetClassName();

        [EditorBrowsable(EditorBrowsableState.Never)]
        string GetShortClassName();

        [EditorBrowsable(EditorBrowsableState.Never)]
        bool MatchShortClassName(string shortName);

        /// <summary>
        /// GetSuperClass and GetPublicSuperClass both return IlrReflectClass, so walking either
        /// chain stays inside the reflected model and never passes through System.Type.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrReflectClass GetSuperClass();

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrReflectClass GetReflectArrayClass();

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrReflectClass GetComponentClass();

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrType GetPrimitiveType();

        [EditorBrowsable(EditorBrowsableState.Never)]
        bool IsPrimitive();

        [EditorBrowsable(EditorBrowsableState.Never)]
        bool IsNumber();

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrReflectClass GetPublicSuperClass();

        /// <summary>
        /// Compares this class with another reflected class passed as valueType and takes no
        /// runtime object; IsAssignableFrom, by contrast, also receives the right-hand value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool IsPossibleInstanceOf(IlrReflectClass valueType);

        [EditorBrowsable(EditorBrowsableState.Never)]
        bool IsCastableFrom(IlrReflectClass initialType);

        /// <summary>
        /// IsApplicable tests a System.Type and answers with a bool. IsApplicableExtended tests an
        /// IlrType and returns an IlrReflectClass_Constants.Applicable value instead of a bool.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool IsApplicable(System.Type argument);

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrReflectClass_Constants.Applicable IsApplicableExtended(IlrType argument);

        /// <summary>
        /// Receives both the right-hand class and the right-hand value, so an implementation can
        /// decide from the value as well as from its declared class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool IsAssignableFrom(IlrReflectClass rightType, object rightValue);

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrReflectField[] GetAllFields();

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrReflectComponentProperty[] GetAllProperties();

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrReflectIndexedComponentProperty[] GetAllIndexedProperties();

        /// <summary>
        /// GetAllMethods and GetAllOperators filter by name and return arrays, so several overloads
        /// sharing one name come back together for the caller to rank.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrReflectMethod[] GetAllMethods(string name);

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrReflectMethod[] GetAllOperators(string name);

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrReflectConstructor[] GetAllConstructors();

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrReflectComponentProperty GetReflectComponentProperty(string propName);

        /// <summary>
        /// The name alone may match several indexed properties; the params array of index argument
        /// classes selects among them.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrReflectIndexedComponentProperty GetIndexedComponentProperty(string name, params IlrReflectClass[] args);

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrReflectField GetField(string fieldName);

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrReflectConstructor GetDefaultConstructor();

        /// <summary>
        /// There are three ways to pick one constructor: by exact argument classes here, by
        /// variable-arity matching in GetVarargsConstructor, or by a signature string in the string
        /// overload.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrReflectConstructor GetConstructor(params IlrReflectClass[] args);

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrReflectConstructor GetVarargsConstructor(params IlrReflectClass[] args);

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrReflectConstructor GetConstructor(string signature);

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrReflectMethod GetMethod(string name, params IlrReflectClass[] args);

        /// <summary>
        /// Adds a MatchKind to the name and argument classes, choosing how strictly argument
        /// classes must match.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrReflectMethod GetMethod(string name, IlrReflectClass[] args, IlrReflectArgument.MatchKind matchKind);

        /// <summary>
        /// The typeArgs array carries explicit type arguments separately from the argument classes,
        /// and the last overload combines them with a MatchKind.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrReflectMethod GetMethod(string name, IlrReflectClass[] args, IlrReflectClass[] typeArgs);

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrReflectMethod GetMethod(string name, IlrReflectClass[] args, IlrReflectClass[] typeArgs, IlrReflectArgument.MatchKind matchKind);

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrReflectMethod GetVarArgsMethod(string name, params IlrReflectClass[] args);

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrReflectMethod GetVarArgsMethod(string name, IlrReflectClass[] args, IlrReflectClass[] typeArgs);

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrReflectMethod GetOperator(string name, params IlrReflectClass[] args);

        /// <summary>
        /// Selects a method by a signature string instead of argument classes; IlrReflectMethod
        /// exposes a GetSignature string of its own.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrReflectMethod GetMethod(string name, string signature);

        /// <summary>
        /// Each of the equality, hashing and finder switches comes as an Is/Set pair of bools. The
        /// primary key and finders are set as strings.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool IsUsingEquals();

        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetUsingEquals(bool value_ren);

        [EditorBrowsable(EditorBrowsableState.Never)]
        bool IsUsingHashers();

        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetUsingHashers(bool value_ren);

        [EditorBrowsable(EditorBrowsableState.Never)]
        bool IsUsingFinders();

        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetUsingFinders(bool value_ren);

        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetPrimaryKey(string value_ren);

        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetFinders(string[] value_ren);

        /// <summary>
        /// Returns the IlrReflectField resolved as the primary key and takes a TextWriter as the
        /// output for messages produced while parsing; ParseFinders does the same for finders.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrReflectField ParsePrimaryKey(System.IO.TextWriter writer);

        [EditorBrowsable(EditorBrowsableState.Never)]
        IlrReflectFinder[] ParseFinders(System.IO.TextWriter writer);

        [EditorBrowsable(EditorBrowsableState.Never)]
        Object GetArrivalDelay();

        [EditorBrowsable(EditorBrowsableState.Never)]
        Object GetMatchingHorizon();

        #region Native Enum
        /// <summary>
        /// A read-only property and three methods describe a native enum: its underlying reflected
        /// type, its names as strings and its values as an untyped System.Array.
        /// </summary>
        bool IsNativeEnum { get; }

        IlrReflectClass GetNativeEnumType();

        string[] GetNativeEnumNames();

        System.Array GetNativeEnumValues();
        #endregion
    }

    /// <summary>
    /// Takes a target object and an argument array and returns the result boxed as object.
    /// </summary>
    public delegate System.Object MethodInvocation(System.Object obj, System.Object[] args);
}
