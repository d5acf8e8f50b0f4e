/*
 * Defines a traversal over an object model as a set of visit steps. Each step takes the visitor
 * type from IlrObjectModel_Constants and the element to walk. Composite steps such as
 * VisitPackage, VisitClass and VisitMethod sit beside finer steps that each cover one facet, such
 * as a package's nested packages or a class's attributes. Every step returns a bool.
 * IlrObjectModel returns an instance of this interface from GetObjectSystem, and its Visit method
 * takes the same visitor type.
 */
using System.ComponentModel;

using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Bom
{
   [EditorBrowsable(EditorBrowsableState.Never)]
   public interface IlrModelVisitPath
   {
      [EditorBrowsable(EditorBrowsableState.Never)]
      bool VisitObjectModel(IlrObjectModel_Constants.Visitor visitor, IlrObjectModel model);

      /// <summary>
      /// The package facet steps cover nested packages, enums and classes. They take the same
      /// visitor type as VisitPackage, so one visitor object can be passed through all of them.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      bool VisitPackageNestedPackages(IlrObjectModel_Constants.Visitor vis, IlrBomPackage pkg);

      [EditorBrowsable(EditorBrowsableState.Never)]
      bool VisitPackageEnums(IlrObjectModel_Constants.Visitor vis, IlrBomPackage pkg);

      [EditorBrowsable(EditorBrowsableState.Never)]
      bool VisitPackageClasses(IlrObjectModel_Constants.Visitor vis, IlrBomPackage pkg);

      [EditorBrowsable(EditorBrowsableState.Never)]
      bool VisitPackage(IlrObjectModel_Constants.Visitor visitor, IlrBomPackage pkg);

      [EditorBrowsable(EditorBrowsableState.Never)]
      bool VisitEnum(IlrObjectModel_Constants.Visitor visitor, IlrEnum enumeration);

      /// <summary>
      /// The class facets cover the enclosing class, superclasses, nested classes, attributes,
      /// constructors, methods and the destructor, and VisitClass is their composite counterpart.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      bool VisitClassEnclosingClass(IlrObjectModel_Constants.Visitor visitor, IlrClass aClass);

      [EditorBrowsable(EditorBrowsableState.Never)]
      bool VisitClassSuperclasses(IlrObjectModel_Constants.Visitor vis, IlrClass aClass);

      [EditorBrowsable(EditorBrowsableState.Never)]
      bool VisitClassNestedClasses(IlrObjectModel_Constants.Visitor vis, IlrClass aClass);

      [EditorBrowsable(EditorBrowsableState.Never)]
      bool VisitClassAttributes(IlrObjectModel_Constants.Visitor vis, IlrClass aClass);

      [EditorBrowsable(EditorBrowsableState.Never)]
      bool VisitClassConstructors(IlrObjectModel_Constants.Visitor vis, IlrClass aClass);

      [EditorBrowsable(EditorBrowsableState.Never)]
      bool VisitClassMethods(IlrObjectModel_Constants.Visitor vis, IlrClass aClass);

      [EditorBrowsable(EditorBrowsableState.Never)]
      bool VisitClassDestructor(IlrObjectModel_Constants.Visitor vis, IlrClass aClass);

      [EditorBrowsable(EditorBrowsableState.Never)]
      bool VisitClass(IlrObjectModel_Constants.Visitor visitor, IlrClass aClass);

      [EditorBrowsable(EditorBrowsableState.Never)]
      bool VisitAttribute(IlrObjectModel_Constants.Visitor visitor, IlrAttribute attribute);

      /// <summary>
      /// The method facets cover the return type, parameters and exceptions, and VisitMethod is the
      /// composite step for a whole method.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      bool VisitMethodReturnType(IlrObjectModel_Constants.Visitor vis, IlrMethod method);

      [EditorBrowsable(EditorBrowsableState.Never)]
      bool VisitMethodParameters(IlrObjectModel_Constants.Visitor vis, IlrMethod method);

      [EditorBrowsable(EditorBrowsableState.Never)]
      bool VisitMethodExceptions(IlrObjectModel_Constants.Visitor vis, IlrMethod method);

      [EditorBrowsable(EditorBrowsableState.Never)]
      bool VisitMethod(IlrObjectModel_Constants.Visitor visitor, IlrMethod method);
   }
}
