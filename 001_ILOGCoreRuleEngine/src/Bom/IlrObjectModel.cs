/*
 * Describes the root of an object model. It exposes a default package, primitive and core types, a
 * class loader Assembly and registered message handlers, and it looks up packages, types, classes
 * and other elements by fully qualified name. Native types enter the model through AddNativeClass
 * and the MapNative methods, and GetClassReference and GetTypeReference obtain references by Type
 * or by name. Diagnostics go through Error and Warning, and the handlers are managed with
 * AddMessageHandler and RemoveMessageHandler. Other models can be merged into this one, parts can
 * be removed with an IlrSelector, and traversal runs through Visit along the path returned by
 * GetObjectSystem.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

using ILOG.CoreRuleEngine.Util;
using ILOG.CoreRuleEngine.Util.Resources;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Util;
using ILOG.CoreRuleEngine.Bom.Util;
using ILOG.CoreRuleEngine.Bom.Util.Platform;

namespace ILOG.CoreRuleEngine.Bom
{
   [EditorBrowsable(EditorBrowsableState.Never)]
   public interface IlrObjectModel : IlrProperties, IlrTransientProperties, IlrVisitable
   {
      [EditorBrowsable(EditorBrowsableState.Never)]
      IlrNativeBinding GetNativeBinding();

      /// <summary>
      /// Registers a handler, and RemoveMessageHandler is its counterpart. HasMessageHandler
      /// reports whether any handler is registered.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      void AddMessageHandler(IlrModelMessageHandler handler);

      [EditorBrowsable(EditorBrowsableState.Never)]
      void RemoveMessageHandler(IlrModelMessageHandler handler);

      [EditorBrowsable(EditorBrowsableState.Never)]
      bool HasMessageHandler();

      /// <summary>
      /// Each severity has two forms: one takes an element and plain text, and the other takes a
      /// ready-made IlrModelMessage of the kind that IlrModelMessageHandler receives.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      void Error(IlrModelElement element, string message);

      [EditorBrowsable(EditorBrowsableState.Never)]
      void Warning(IlrModelElement element, string message);

      [EditorBrowsable(EditorBrowsableState.Never)]
      void Error(IlrModelMessage message);

      [EditorBrowsable(EditorBrowsableState.Never)]
      void Warning(IlrModelMessage message);

      [EditorBrowsable(EditorBrowsableState.Never)]
      IlrModelVisitPath GetObjectSystem();

      /// <summary>
      /// The class loader is represented as a System.Reflection Assembly, and SetClassLoader
      /// replaces it.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      Assembly GetClassLoader();

      [EditorBrowsable(EditorBrowsableState.Never)]
      void SetClassLoader(Assembly classLoader);

      [EditorBrowsable(EditorBrowsableState.Never)]
      IlrObjectModel_Constants.Kind GetKind();

      [EditorBrowsable(EditorBrowsableState.Never)]
      IlrObjectModel_Constants.Platform GetPlatform();

      [EditorBrowsable(EditorBrowsableState.Never)]
      void SetMappingComponentProperties(bool flag);

      [EditorBrowsable(EditorBrowsableState.Never)]
      bool IsMappingComponentProperties();

      /// <summary>
      /// The three Merge overloads build on one another: the first takes a whole model, the second
      /// also takes an IlrSelector, and the third also takes an IIterator of initial types. Each
      /// returns a bool.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      bool Merge(IlrObjectModel objectModel);

      [EditorBrowsable(EditorBrowsableState.Never)]
      bool Merge(IlrObjectModel objectModel, IlrSelector selector);

      [EditorBrowsable(EditorBrowsableState.Never)]
      bool Merge(IlrObjectModel objectModel, IlrSelector selector, IIterator initialTypes);

      /// <summary>
      /// Native mapping accepts either a System.Type, whose parameter is named javaClass here, or a
      /// type or class name given as a string.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      IlrType AddNativeClass(Type javaClass);

      [EditorBrowsable(EditorBrowsableState.Never)]
      IlrType MapNativeType(Type javaClass);

      [EditorBrowsable(EditorBrowsableState.Never)]
      IlrClass MapNativeClass(Type javaClass);

      /// <summary>
      /// A call with only a name string binds to the single-string MapNativeClass overload below
      /// and not to this one. C# prefers a match in normal form over the expanded form of a params
      /// parameter. This overload is reached when you pass type parameters or an explicit array.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      IlrClass MapNativeClass(string rawClassName, params IlrType[] typeParameters);

      [EditorBrowsable(EditorBrowsableState.Never)]
      IlrType MapNativeType(string className);

      [EditorBrowsable(EditorBrowsableState.Never)]
      IlrClass MapNativeClass(string className);

      /// <summary>
      /// Remove works by IlrSelector, and RemoveClass removes one given class. Both return a bool.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      bool Remove(IlrSelector selector);

      [EditorBrowsable(EditorBrowsableState.Never)]
      bool RemoveClass(IlrClass aClass);

      [EditorBrowsable(EditorBrowsableState.Never)]
      IlrBomPackage GetDefaultPackage();

      /// <summary>
      /// These core-type accessors cover the object class, the string class and two interfaces. The
      /// Is predicates below test any IlrType against the same four types.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      IlrClass GetObjectClass();

      [EditorBrowsable(EditorBrowsableState.Never)]
      string GetObjectClassname();

      [EditorBrowsable(EditorBrowsableState.Never)]
      IlrClass GetStringClass();

      [EditorBrowsable(EditorBrowsableState.Never)]
      IlrClass GetCloneableInterface();

      [EditorBrowsable(EditorBrowsableState.Never)]
      IlrClass GetSerializableInterface();

      [EditorBrowsable(EditorBrowsableState.Never)]
      bool IsObjectClass(IlrType aClass);

      [EditorBrowsable(EditorBrowsableState.Never)]
      bool IsStringClass(IlrType aClass);

      [EditorBrowsable(EditorBrowsableState.Never)]
      bool IsCloneableInterface(IlrType aClass);

      [EditorBrowsable(EditorBrowsableState.Never)]
      bool IsSerializableInterface(IlrType aClass);

      /// <summary>
      /// Lookups by fully qualified name start with GetModelElement for any element and narrow to
      /// packages, types and classes. GetClass also has a form that takes a raw name and concrete
      /// type parameters. GetGenericClass takes only a count, matching
      /// IlrNamespace.GetGenericClass.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      IlrModelElement GetModelElement(string fullyQualifiedName);

      [EditorBrowsable(EditorBrowsableState.Never)]
      IlrBomPackage GetPackage(string fullyQualifiedName);

      [EditorBrowsable(EditorBrowsableState.Never)]
      IlrType GetType(string fullyQualifiedName);

      [EditorBrowsable(EditorBrowsableState.Never)]
      IlrClass GetClass(string fullyQualifiedName);

      [EditorBrowsable(EditorBrowsableState.Never)]
      IlrClass GetClass(string rawClassName, IlrType[] typeParameters);

      [EditorBrowsable(EditorBrowsableState.Never)]
      IlrClass GetGenericClass(string rawClassName, int numberOfTypeParameters);

      /// <summary>
      /// The reference getters come in Type and name forms. The class form that takes an IlrType
      /// array supplies concrete type parameters, mirroring GetClass with a raw name and type
      /// parameters.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      IlrClass GetClassReference(Type javaClass);

      [EditorBrowsable(EditorBrowsableState.Never)]
      IlrType GetTypeReference(Type javaClass);

      [EditorBrowsable(EditorBrowsableState.Never)]
      IlrClass GetClassReference(string fqn);

      [EditorBrowsable(EditorBrowsableState.Never)]
      IlrClass GetClassReference(string fqn, IlrType[] typeParameters);

      [EditorBrowsable(EditorBrowsableState.Never)]
      IlrType GetTypeReference(string fqn);

      /// <summary>
      /// Missing references are enumerated through an IIterator, and IsSupportingMissingReferences
      /// is a separate flag.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      IIterator GetMissingReferences();

      [EditorBrowsable(EditorBrowsableState.Never)]
      bool IsSupportingMissingReferences();

      /// <summary>
      /// Takes the same visitor type as every step of IlrModelVisitPath and returns a bool.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      bool Visit(IlrObjectModel_Constants.Visitor visitor);

      /// <summary>
      /// AllPackages, AllEnums and AllClasses return iterators, whereas GetPrimitiveTypes returns a
      /// list.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      IIterator AllPackages();

      [EditorBrowsable(EditorBrowsableState.Never)]
      IIterator AllEnums();

      [EditorBrowsable(EditorBrowsableState.Never)]
      IIterator AllClasses();

      [EditorBrowsable(EditorBrowsableState.Never)]
      IList GetPrimitiveTypes();

      /// <summary>
      /// GetPrimitiveType returns an IlrClass when looked up by name, while the accessors for void
      /// and each primitive below return IlrType.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      IlrClass GetPrimitiveType(string name);

      [EditorBrowsable(EditorBrowsableState.Never)]
      IlrType GetVoidType();

      [EditorBrowsable(EditorBrowsableState.Never)]
      IlrType GetBooleanType();

      [EditorBrowsable(EditorBrowsableState.Never)]
      IlrType GetByteType();

      [EditorBrowsable(EditorBrowsableState.Never)]
      IlrType GetCharType();

      [EditorBrowsable(EditorBrowsableState.Never)]
      IlrType GetFloatType();

      [EditorBrowsable(EditorBrowsableState.Never)]
      IlrType GetDoubleType();

      [EditorBrowsable(EditorBrowsableState.Never)]
      IlrType GetShortType();

      [EditorBrowsable(EditorBrowsableState.Never)]
      IlrType GetIntType();

      [EditorBrowsable(EditorBrowsableState.Never)]
      IlrType GetLongType();

      /// <summary>
      /// GetFormat, GetResources and GetLocale supply format, resource and culture objects. GetFQN
      /// and GetShortname each take a name string and return a string.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      IlrFormat GetFormat();

      [EditorBrowsable(EditorBrowsableState.Never)]
      string GetFQN(string name);

      [EditorBrowsable(EditorBrowsableState.Never)]
      string GetShortname(string name);

      [EditorBrowsable(EditorBrowsableState.Never)]
      IlrResources GetResources();

      /// <summary>
      /// GetDoubleModeForLiterals and IsBusiness are flags that take no arguments.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      bool GetDoubleModeForLiterals();

      [EditorBrowsable(EditorBrowsableState.Never)]
      CultureInfo GetLocale();

      [EditorBrowsable(EditorBrowsableState.Never)]
      bool IsBusiness();
   }
}
