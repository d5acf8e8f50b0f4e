/*
 * Drives a walk over a business object model: each Visit method takes the visitor and one model
 * element and calls the visitor's own Visit methods on that element's parts, so the visitor
 * decides how far the walk descends. Every step returns a bool, and the && chains stop at the
 * first false, which ends the rest of that walk. A package yields its enums, then its classes,
 * then its nested packages. A class yields its superclasses, nested classes, attributes,
 * constructors, methods and destructor. A method yields the class or enum types of its return
 * value, parameters and exceptions. The forbiddenNestedClasses set is the only mutable state, and
 * it belongs to each instance, including the shared one returned by Instance.
 */
using System;
using System.Collections;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Bom;
using ILOG.J2CsMapping.Collections;
namespace ILOG.CoreRuleEngine.Bom.Util {
    [Serializable]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrDefaultModelVisitPath : IlrModelVisitPath {
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static IlrDefaultModelVisitPath _Instance = new IlrDefaultModelVisitPath();
        [EditorBrowsable(EditorBrowsableState.Never)]
        private HashedSet forbiddenNestedClasses;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrDefaultModelVisitPath() {
            forbiddenNestedClasses = new HashedSet();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool VisitObjectModel(IlrObjectModel_Constants.Visitor vis, IlrObjectModel model) {
            // A model with no default package counts as a successful visit with nothing to do.
            IlrBomPackage defaultPackage = model.GetDefaultPackage();
            return (defaultPackage == null) || vis.VisitPackage(defaultPackage);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool VisitPackageEnums(IlrObjectModel_Constants.Visitor vis, IlrBomPackage pkg) {
            IList enumerations = pkg.GetEnums();
            // A null list from the package is treated as empty. The loop returns false as soon as
            // the visitor declines an enum, and the remaining enums are not visited.
            if (enumerations != null) {
                int size = enumerations.Count;
                for (int i = 0; i < size; i++) {
                    if (!vis.VisitEnum((IlrEnum)enumerations[i])) {
                        return false;
                    }
                }
            }
            return true;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool VisitPackageClasses(IlrObjectModel_Constants.Visitor vis, IlrBomPackage pkg) {
            IList classes = pkg.GetClasses();
            if (classes != null) {
                int size = classes.Count;
                for (int i = 0; i < size; i++) {
                    if (!vis.VisitClass((IlrClass)classes[i])) {
                        return false;
                    }
                }
            }
            return true;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool VisitPackageNestedPackages(IlrObjectModel_Constants.Visitor vis, IlrBomPackage pkg) {
            IList packages = pkg.GetNestedPackages();
            if (packages != null) {
                int size = packages.Count;
                for (int i = 0; i < size; i++) {
                    if (!vis.VisitPackage((IlrBomPackage)packages[i])) {
                        return false;
                    }
                }
            }
            return true;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool VisitPackage(IlrObjectModel_Constants.Visitor vis, IlrBomPackage pkg) {
            // A visitor that collects results sees enums before classes, and nested packages last.
            // A false from any stage skips the later stages.
            return VisitPackageEnums(vis, pkg) && VisitPackageClasses(vis, pkg) &&
                VisitPackageNestedPackages(vis, pkg);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool VisitEnum(IlrObjectModel_Constants.Visitor vis, IlrEnum enumeration) {
            // Enums have no parts on this path, so nothing further is visited.
            return true;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool VisitClassEnclosingClass(IlrObjectModel_Constants.Visitor vis, IlrClass aClass) {
            IlrNamespace enclosingClass = aClass.GetEnclosingNamespace();
            // Only an enclosing namespace that is a class is visited; any other namespace is
            // ignored. This stage is not in VisitClass's chain, so it runs only when called
            // directly.
            if ((enclosingClass is IlrClass)) {
                if (!vis.VisitClass((IlrClass)enclosingClass)) {
                    return false;
                }
            }
            return true;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool VisitClassSuperclasses(IlrObjectModel_Constants.Visitor vis, IlrClass aClass) {
            IList superclasses = aClass.GetSuperclasses();
            // The class is marked before its superclasses are visited. For example, if class B has
            // superclass A and A lists B as nested, then when the visitor walks A through this
            // path, A's nested-class loop skips B while B is in the set.
            Collections.Add((IExtendedCollection)forbiddenNestedClasses, aClass);
            if (superclasses != null) {
                int size = superclasses.Count;
                for (int i = 0; i < size; i++) {
                    IlrClass superclass = (IlrClass)superclasses[i];
                    // A superclass that is already in the set is skipped and does not stop the
                    // loop.
                    if (!Collections.Contains((object)superclass, forbiddenNestedClasses) &&
                        !vis.VisitClass(superclass)) {
                        // Without this step, an ended walk would leave the class in the set, and
                        // later walks with this instance would skip it.
                        Collections.Remove((ISet)forbiddenNestedClasses, aClass);
                        return false;
                    }
                }
            }
            // The class is taken back out of the set on every return.
            Collections.Remove((ISet)forbiddenNestedClasses, aClass);
            return true;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool VisitClassNestedClasses(IlrObjectModel_Constants.Visitor vis, IlrClass aClass) {
            IList classes = aClass.GetNestedClasses();
            if (classes != null) {
                int size = classes.Count;
                for (int i = 0; i < size; i++) {
                    IlrClass c = (IlrClass)classes[i];
                    // Nested classes that are in the set are skipped, which cuts the
                    // superclass-to-nested-class cycle described at the field.
                    if (!Collections.Contains((object)c, forbiddenNestedClasses) && !vis.VisitClass(c)) {
                        return false;
                    }
                }
            }
            return true;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool VisitClassAttributes(IlrObjectModel_Constants.Visitor vis, IlrClass aClass) {
            IList attributes = aClass.GetAttributes();
            if (attributes != null) {
                int size = attributes.Count;
                for (int i = 0; i < size; i++) {
                    if (!vis.VisitAttribute((IlrAttribute)attributes[i])) {
                        return false;
                    }
                }
            }
            return true;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool VisitClassConstructors(IlrObjectModel_Constants.Visitor vis, IlrClass aClass) {
            IList globalVariables = aClass.GetConstructors();
            if (globalVariables != null) {
                int size = globalVariables.Count;
                for (int i = 0; i < size; i++) {
                    // Constructors go to the visitor's VisitMethod, the same entry point used for
                    // methods and the destructor.
                    if (!vis.VisitMethod((IlrConstructor)globalVariables[i])) {
                        return false;
                    }
                }
            }
            return true;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool VisitClassMethods(IlrObjectModel_Constants.Visitor vis, IlrClass aClass) {
            IList methods = aClass.GetMethods();
            if (methods != null) {
                int size = methods.Count;
                for (int i = 0; i < size; i++) {
                    if (!vis.VisitMethod((IlrMethod)methods[i])) {
                        return false;
                    }
                }
            }
            return true;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool VisitClassDestructor(IlrObjectModel_Constants.Visitor vis, IlrClass aClass) {
            // A class without a destructor succeeds here without calling the visitor.
            if (aClass.GetDestructor() != null) {
                if (!vis.VisitMethod(aClass.GetDestructor())) {
                    return false;
                }
            }
            return true;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool VisitClass(IlrObjectModel_Constants.Visitor vis, IlrClass aClass) {
            // Superclasses come first, and by the time the class's own nested classes are visited
            // it has been taken back out of the forbidden set, so they are not blocked by it.
            return VisitClassSuperclasses(vis, aClass) && VisitClassNestedClasses(vis, aClass) &&
                VisitClassAttributes(vis, aClass) && VisitClassConstructors(vis, aClass) &&
                VisitClassMethods(vis, aClass) && VisitClassDestructor(vis, aClass);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private static bool VisitType(IlrObjectModel_Constants.Visitor vis, IlrType type) {
            // Sends a type to the matching visitor callback. A type that is neither a class nor an
            // enum is accepted without any callback and returns true.
            if (type.IsClass()) {
                if (!vis.VisitClass((IlrClass) type)) {
                    return false;
                }
            }
            else {
                if (type.IsEnum()) {
                    if (!vis.VisitEnum((IlrEnum) type)) {
                        return false;
                    }
                }
            }
            return true;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool VisitAttribute(IlrObjectModel_Constants.Visitor vis, IlrAttribute attribute) {
            // An attribute is visited only through its declared type.
            return VisitType(vis, attribute.GetAttributeType());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool VisitMethodReturnType(IlrObjectModel_Constants.Visitor vis, IlrMethod method) {
            return VisitType(vis, method.GetReturnType());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool VisitMethodParameters(IlrObjectModel_Constants.Visitor vis, IlrMethod method) {
            // A null parameter list is treated as empty. Each parameter contributes only its type,
            // through VisitType.
            IList parameters = method.GetParameters();
            if (parameters != null) {
                int size = parameters.Count;
                for (int i = 0; i < size; i++) {
                    IlrParameter p = (IlrParameter)parameters[i];
                    if (!VisitType(vis, p.GetParameterType())) {
                        return false;
                    }
                }
            }
            return true;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool VisitMethodExceptions(IlrObjectModel_Constants.Visitor vis, IlrMethod method) {
            IList exceptions = method.GetMethodExceptions();
            if (exceptions != null) {
                int size = exceptions.Count;
                for (int i = 0; i < size; i++) {
                    // Each declared exception type is passed to the visitor as a class.
                    if (!vis.VisitClass((IlrClass)exceptions[i])) {
                        return false;
                    }
                }
            }
            return true;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool VisitMethod(IlrObjectModel_Constants.Visitor vis, IlrMethod method) {
            return VisitMethodReturnType(vis, method) && VisitMethodParameters(vis, method) &&
                VisitMethodExceptions(vis, method);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static IlrModelVisitPath Instance() {
            // Returns the same instance on every call rather than a new path.
            return _Instance;
        }
    }
}
