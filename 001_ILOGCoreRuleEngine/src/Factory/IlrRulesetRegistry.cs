/*
 * Keeps a registry of package element factories, one per package name, gathered from a ruleset
 * factory and from subscribed element containers. The packages list and the packagesByName map are
 * created together on the first add and kept in step, so each name maps to the one factory held in
 * the list. The lookup methods usually ask the ruleset or package factory first. They fall back to
 * the containers in subscription order and stop at the first non-null answer. Some of them instead
 * let the containers' results replace the package's own. Detaching the ruleset factory prunes
 * package entries that never received a package element.
 */
using System;
using System.Collections;
using ILOG.J2CsMapping.Collections;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Factory
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrRulesetRegistry
    {
        /// <summary>
        /// Passed to every package element factory this registry creates.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrReflect reflect;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrRulesetFactory rulesetFactory;
        /// <summary>
        /// Subscribed containers, searched in subscription order. The list is null until the first
        /// Subscribe and is never set back to null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ArrayList elementContainers;
        /// <summary>
        /// Holds the same factories as the packages list, keyed by name. Both collections are
        /// created together on the first add and set to null together by CloseParsing.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IDictionary packagesByName;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IList packages;

        #region Constructors
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrRulesetRegistry(IlrReflect reflect_0)
        {
            reflect = reflect_0;
        }
        #endregion

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetRulesetFactory(IlrRulesetFactory ruleset)
        {
            // Null detaches the current factory. Its back-link to this registry is cleared, then
            // CloseParsing drops packages that have no package element.
            if (ruleset == null)
            {
                if (rulesetFactory != null)
                {
                    rulesetFactory.SetRulesetRegistry(null);
                }
                rulesetFactory = ruleset;
                CloseParsing();
                return;
            }
            // A non-null factory's packages are merged by name. A previously set factory is not
            // detached on this path.
            rulesetFactory = ruleset;
            AddPackagesFromRuleset();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void AddPackagesFromRuleset()
        {
            IlrPackageFactory[] packages = rulesetFactory.GetPackages();
            int nb = packages.Length;
            for (int i = 0; i < nb; i++)
            {
                IlrPackageFactory p = packages[i];
                // An entry with the same name is reused, so the package factory is attached to it
                // rather than creating a duplicate.
                IlrPackageElementFactory newElement = AddPackage(p.GetName());
                newElement.SetPackageFactory(p);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrRulesetFactory GetRulesetFactory()
        {
            return rulesetFactory;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void CloseParsing()
        {
            // Entries to drop are collected first and removed in a second pass, so the packages
            // list is not changed while it is being walked.
            IList subList = new ArrayList();
            if (packages == null)
            {
                return;
            }
            int nb = packages.Count;
            for (int i = 0; i < nb; i++)
            {
                IlrPackageElementFactory pElem = ((IlrPackageElementFactory)packages[i]);
                if (pElem.GetPackageElement() == null)
                {
                    ILOG.J2CsMapping.Collections.Collections.Add(subList, pElem);
                }
            }
            nb = subList.Count;
            for (int i = 0; i < nb; i++)
            {
                IlrPackageElementFactory pElem = ((IlrPackageElementFactory)subList[i]);
                ILOG.J2CsMapping.Collections.Collections.Remove(packages, pElem);
                // The map is keyed by package name, so the element's entry is removed by its name.
                ILOG.J2CsMapping.Collections.Collections.Remove(packagesByName, pElem.GetName());
            }
            // When nothing survives, both collections return to null. GetPackages then yields an
            // empty array, and GetDefaultPackage yields null.
            if (packages.Count == 0)
            {
                packages = null;
                packagesByName = null;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Subscribe(IlrRulesetElementContainer container)
        {
            if (elementContainers == null)
            {
                elementContainers = new ArrayList();
            }
            // A container that is already present is ignored, so its packages are not merged a
            // second time.
            if (elementContainers.IndexOf(container) == -1)
            {
                ILOG.J2CsMapping.Collections.Collections.Add(elementContainers, container);
                AddPackagesFromContainer(container);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Unsubscribe(IlrRulesetElementContainer container)
        {
            if (elementContainers == null)
            {
                return;
            }
            // Only the container list changes. Packages already merged from this container stay in
            // the registry.
            ILOG.J2CsMapping.Collections.Collections.Remove(elementContainers, container);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void AddPackagesFromContainer(IlrRulesetElementContainer container)
        {
            IList ps = container.GetPackages();
            // A container that reports no package list adds nothing.
            if (ps == null)
            {
                return;
            }
            int nb = ps.Count;
            for (int i = 0; i < nb; i++)
            {
                IlrPackageElement p = ((IlrPackageElement)ps[i]);
                IlrPackageElementFactory newElement = AddPackage(p.GetName());
                newElement.SetPackageElement(p);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrPackageElementFactory AddPackage(string name)
        {
            IlrPackageElementFactory pkg = GetOrCreatePackageElementFactory(name);
            return pkg;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrPackageElementFactory GetOrCreatePackageElementFactory(string name)
        {
            IlrPackageElementFactory pkg = null;
            // On the first call both collections are created, and the lookup is skipped because
            // the map is empty.
            if (packagesByName == null)
            {
                packagesByName = new Hashtable();
                packages = new ArrayList();
            }
            else
            {
                pkg = (IlrPackageElementFactory)ILOG.J2CsMapping.Collections.Collections.Get(packagesByName, name);
            }
            // A new factory is put in the map and appended to the list together, which keeps the
            // two in step.
            if (pkg == null)
            {
                pkg = new IlrPackageElementFactory(reflect, name);
                ILOG.J2CsMapping.Collections.Collections.Put(packagesByName, name, pkg);
                ILOG.J2CsMapping.Collections.Collections.Add(packages, pkg);
            }
            return pkg;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void AddPackage(IlrPackageFactory pkg)
        {
            // The same get-or-create by name as the private AddPackage, but it attaches a package
            // factory instead of a package element.
            IlrPackageElementFactory newElement = GetOrCreatePackageElementFactory(pkg.name);
            newElement.SetPackageFactory(pkg);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public ArrayList GetRulesetParameters(int modifier)
        {
            ArrayList parameters = new ArrayList();
            // The ruleset factory's variables come first, then each container's in subscription
            // order. Containers that return null are skipped. A ruleset factory must be set.
            parameters.AddRange(rulesetFactory.GetVariables(modifier));
            if (elementContainers != null)
            {
                {
                    int len = elementContainers.Count;
                    IlrRulesetElementContainer container;
                    IList varFs;
                    for (int i = 0; i < len; i++)
                    {
                        container = (IlrRulesetElementContainer)elementContainers[i];
                        varFs = container.GetRulesetParameters(modifier);
                        if (varFs != null)
                        {
                            parameters.AddRange(varFs);
                        }
                    }
                }
            }
            return parameters;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public ArrayList GetVariablesFromPackage(IlrPackageFactory pkg)
        {
            ArrayList variables = new ArrayList();
            // Once any container has subscribed, only the containers' variables are returned, and
            // the package's own variables are not added. This holds even after every container
            // unsubscribes, which yields an empty list. The package's own variables are used only
            // when no container was ever subscribed.
            if (elementContainers != null)
            {
                {
                    int len = elementContainers.Count;
                    IlrRulesetElementContainer container;
                    IList varFs;
                    for (int i = 0; i < len; i++)
                    {
                        container = (IlrRulesetElementContainer)elementContainers[i];
                        varFs = container.GetVariablesFromPackage(pkg.name);
                        if (varFs != null)
                        {
                            variables.AddRange(varFs);
                        }
                    }
                }
                return variables;
            }
            if (pkg != null)
            {
                variables.AddRange(pkg.GetVariables());
            }
            return variables;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public ArrayList GetImportedLocalVariables(IlrPackageFactory pkg, bool shortName)
        {
            ArrayList result = new ArrayList();
            ArrayList temp = new ArrayList();
            // A null package gives an empty list. shortName chooses between short-name lookup and
            // fully qualified lookup. The fully qualified lookup also receives this registry.
            if (pkg != null)
            {
                if (shortName)
                {
                    pkg.GetAccessibleVariablesWithShortName(temp);
                }
                else
                {
                    pkg.GetAccessibleVariablesWithFQNName(this, temp);
                }
                result.AddRange(temp);
            }
            return result;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public ArrayList GetMatchingFunctionsFromPackage(IlrPackageFactory pkgF, string name, IlrReflectClass[] cls, IlrReflectArgument.MatchKind matchKind)
        {
            ArrayList result = new ArrayList();
            // As with variables, once any container has subscribed, the containers' matches
            // replace the package's own. Otherwise the package factory's own matching functions
            // are returned.
            if (elementContainers != null)
            {
                {
                    int len = elementContainers.Count;
                    IlrRulesetElementContainer container;
                    for (int i = 0; i < len; i++)
                    {
                        container = (IlrRulesetElementContainer)elementContainers[i];
                        IList functs = container.GetMatchingFunctionsFromPackage(pkgF.name, name, cls, matchKind);
                        if (functs != null)
                        {
                            result.AddRange(functs);
                        }
                    }
                }
                return result;
            }
            result.AddRange(pkgF.GetMatchingFunctions(name, cls, matchKind));
            return result;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public ArrayList GetImportedMatchingFunctions(IlrPackageFactory pkgF, string name, IlrReflectClass[] cls, IlrReflectArgument.MatchKind matchKind)
        {
            // The search is delegated to the package factory, with this registry passed along.
            ArrayList result = pkgF.FindMatchingFunctions(this, name, cls, matchKind);
            return result;
        }

        /// <summary> Looks for the matching functions in ruleset that have the specified name and signature (passed as a
        /// row of RClass.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ArrayList GetImportedMatchingFunctions(IlrPackageFactory pkgF, string name, IlrReflectClass[] cls)
        {
            ArrayList result = pkgF.FindMatchingFunctions(this, name, cls);
            return result;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public ArrayList FindMorePreciseFunction(ArrayList functions)
        {
            // A non-empty result from the static ruleset helper is returned at once. With no
            // container subscribed, an empty result becomes null.
            ArrayList temp = IlrRulesetFactory.FindMorePreciseFunction(functions);
            if (temp.Count > 0)
            {
                return temp;
            }
            if (elementContainers == null)
            {
                return null;
            }
            int nb = elementContainers.Count;
            for (int i = 0; i < nb; i++)
            {
                IlrRulesetElementContainer container = ((IlrRulesetElementContainer)elementContainers[i]);
                temp = IlrRulesetFactory.FindMorePreciseFunction(functions);
                if (functions.Count > 0)
                {
                    return temp;
                }
            }
            return temp;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrTaskElement GetTaskFromPackage(IlrPackageFactory pkgFactory, string name)
        {
            // The package's own task takes precedence. Containers are asked only when it has none,
            // and the first non-null answer ends the search. If none is found, the result is null.
            IlrTaskElement task = pkgFactory.GetTask(name);
            if (task == null && elementContainers != null)
            {
                {
                    int len = elementContainers.Count;
                    IlrRulesetElementContainer container;
                    for (int i = 0; i < len; i++)
                    {
                        container = (IlrRulesetElementContainer)elementContainers[i];
                        task = container.GetTask(pkgFactory.name, name);
                        if (task != null)
                        {
                            break;
                        }
                    }
                }
            }
            return task;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public ArrayList GetImportedTasks(IlrPackageFactory pkgFactory, string name)
        {
            ArrayList result = pkgFactory.FindTasks(this, name);
            return result;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrRuleElement GetRule(IlrPackageFactory pkgFactory, string name)
        {
            // Same order as GetTaskFromPackage: first the package factory, then the containers in
            // subscription order, stopping at the first rule found.
            IlrRuleElement rule = pkgFactory.GetRule(name);
            if (rule == null && elementContainers != null)
            {
                {
                    int len = elementContainers.Count;
                    IlrRulesetElementContainer container;
                    for (int i = 0; i < len; i++)
                    {
                        container = (IlrRulesetElementContainer)elementContainers[i];
                        rule = container.GetRule(pkgFactory.name, name);
                        if (rule != null)
                        {
                            break;
                        }
                    }
                }
            }
            return rule;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrPackageElementFactory GetPackage(string pkgName)
        {
            // Null before any package has been added, or after CloseParsing has emptied the
            // registry.
            if (packagesByName == null)
            {
                return null;
            }
            IlrPackageElementFactory pkg = (IlrPackageElementFactory)ILOG.J2CsMapping.Collections.Collections.Get(packagesByName, pkgName);
            return pkg;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrPackageElementFactory[] GetPackages()
        {
            // Returns a fresh array in insertion order, or an empty array rather than null.
            if (packages == null)
            {
                return new IlrPackageElementFactory[0];
            }
            IlrPackageElementFactory[] result = new IlrPackageElementFactory[packages.Count];
            ILOG.J2CsMapping.Collections.Collections.ToArray(packages, result);
            return result;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrPackageElementFactory GetDefaultPackage()
        {
            if (packages == null)
            {
                return null;
            }
            // The default package is stored under the empty name. If it is missing, a new factory
            // is built but not put in the map or list, so each such call returns a different
            // object.
            IlrPackageElementFactory pkg = (IlrPackageElementFactory)ILOG.J2CsMapping.Collections.Collections.Get(packagesByName, "");
            if (pkg == null)
            {
                pkg = new IlrPackageElementFactory(reflect, "");
            }
            // When the entry has no package factory and a ruleset factory is set, the ruleset's
            // default package factory is attached to it.
            if (pkg.GetPackageFactory() == null && rulesetFactory != null)
            {
                pkg.SetPackageFactory(rulesetFactory.GetDefaultPackage());
            }
            return pkg;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrHierarchicalPropertyElement GetHierarchicalProperty(string name)
        {
            // The ruleset factory is asked first and must be set. Its answer takes precedence over
            // every container.
            IlrHierarchicalPropertyElement property = rulesetFactory.GetHierarchicalProperty(name);
            if (property != null)
            {
                return property;
            }
            if (elementContainers != null)
            {
                {
                    int len = elementContainers.Count;
                    IlrRulesetElementContainer container;
                    for (int i = 0; i < len; i++)
                    {
                        container = (IlrRulesetElementContainer)elementContainers[i];
                        property = container.GetHierarchicalProperty(name);
                        if (property != null)
                        {
                            return property;
                        }
                    }
                }
            }
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object GetPropertyType(string name)
        {
            // Same precedence as GetHierarchicalProperty: the ruleset factory first, then the
            // containers in subscription order, with null when none knows the name.
            object property = rulesetFactory.GetPropertyType(name);
            if (property != null)
            {
                return property;
            }
            if (elementContainers != null)
            {
                {
                    int len = elementContainers.Count;
                    IlrRulesetElementContainer container;
                    for (int i = 0; i < len; i++)
                    {
                        container = (IlrRulesetElementContainer)elementContainers[i];
                        property = container.GetPropertyType(name);
                        if (property != null)
                        {
                            return property;
                        }
                    }
                }
            }
            return null;
        }
    }
}
