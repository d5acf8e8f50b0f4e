/*
 * Presents one package of a composite object model as a read-only package. It keeps only the
 * composite model and a fully qualified name, with null standing for the default package. Queries
 * for nested packages, classes and namespaces first ask the composite model for every underlying
 * package on the same path. They then merge those packages' answers by fully qualified name and
 * resolve each name back through the composite model, so callers get the composite model's objects
 * rather than the underlying elements. Enum queries return null, the property bag is empty, and
 * setters and alternate-name accessors throw NotSupportedException.
 */
namespace ILOG.CoreRuleEngine.Factory.Proxy
{
    using System;
    using System.Collections;
    using ILOG.CoreRuleEngine.Bom;
    using ILOG.CoreRuleEngine.Bom.Util;
    using ILOG.CoreRuleEngine.Util;
    using ILOG.J2CsMapping.Collections;
    
    [Serializable]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrPackageProxy : IlrBomPackage, IlrNamespace, IlrModelElement, IlrProperties, IlrTransientProperties, IlrVisitable
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrCompositeReflect compositeModel;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal string fullyQualifiedName;
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrPackageProxy(IlrCompositeReflect compositeModel, string name)
        {
            this.compositeModel = compositeModel;
            this.fullyQualifiedName = name;
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual bool IsDefaultPackage()
        {
            return fullyQualifiedName == null;
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IlrBomPackage GetEnclosingPackage()
        {
            // The default package has no enclosing package.
            if (fullyQualifiedName == null)
            {
                return null;
            }
            // The package named by the first element of the split name is looked up through the
            // composite model, not through an underlying package.
            string[] packages = IlrPackageUtilities.GetSplitName(fullyQualifiedName);
            return compositeModel.GetPackage(packages[0]);
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual bool Visit(IlrObjectModel_Constants.Visitor visitor)
        {
            throw new NotSupportedException();
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IList GetNestedPackages()
        {
            // Several underlying packages can share this path. Their nested packages are merged by
            // fully qualified name, so a name that appears in more than one of them yields a
            // single entry.
            IList packages = compositeModel.GetPackagesFromPath(fullyQualifiedName);
            ISet allNestedPackages = new HashedSet();
            for (int k = 0; k < packages.Count; k++)
            {
                IList list = ((IlrBomPackage)packages[k]).GetNestedPackages();
                if (list != null)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        Collections.Add(allNestedPackages, ((IlrBomPackage)list[i]).GetFullyQualifiedName());
                    }
                }
            }
            // With no nested package anywhere, the result is null rather than an empty list, so
            // callers must check for null.
            if (allNestedPackages.Count == 0)
            {
                return null;
            }
            // Each collected name is resolved back through the composite model. The order follows
            // the set's enumeration, not the order of the underlying packages.
            IList newNestedPackages = new ArrayList(allNestedPackages.Count);
            IIterator iterator = new IteratorAdapter(allNestedPackages.GetEnumerator());
            while (iterator.HasNext())
            {
                newNestedPackages.Add(compositeModel.GetPackage((string)iterator.Next()));
            }
            return newNestedPackages;
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IlrNamespace GetNamespace(string name)
        {
            // The first underlying package that yields a class or a package wins. Lookups that
            // return anything else, including null, let the search go on to the next package.
            IList packages = compositeModel.GetPackagesFromPath(fullyQualifiedName);
            for (int k = 0; k < packages.Count; k++)
            {
                IlrNamespace nsProxy = ((IlrBomPackage)packages[k]).GetNamespace(name);
                if (nsProxy is IlrClass)
                {
                    // The underlying class is swapped for the composite model's class proxy.
                    return compositeModel.GetClassProxy((IlrClass)nsProxy);
                }
                if (nsProxy is IlrBomPackage)
                {
                    // A package hit is resolved again by its fully qualified name, giving the
                    // composite model's package for that path instead of one underlying package.
                    return compositeModel.GetPackage(nsProxy.GetFullyQualifiedName());
                }
            }
            return null;
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IList GetEnums()
        {
            // Enums are not surfaced here, so Types, ModelElementIterator and Accept all receive
            // null for enums.
            return null;
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IList GetClasses()
        {
            // Merges classes by fully qualified name across every underlying package on this path,
            // in the same way GetNestedPackages merges packages.
            IList packages = compositeModel.GetPackagesFromPath(fullyQualifiedName);
            ISet allClassNames = new HashedSet();
            for (int k = 0; k < packages.Count; k++)
            {
                IList classes = ((IlrBomPackage)packages[k]).GetClasses();
                if (classes != null)
                {
                    for (int i = 0; i < classes.Count; i++)
                    {
                        Collections.Add(allClassNames, ((IlrClass)classes[i]).GetFullyQualifiedName());
                    }
                }
            }
            // Returns null when no package contributes a class. The list built below can still end
            // up empty if every proxy lookup returns null.
            if (allClassNames.Count == 0)
            {
                return null;
            }
            IList newClasses = new ArrayList(allClassNames.Count);
            IIterator iterator = new IteratorAdapter(allClassNames.GetEnumerator());
            while (iterator.HasNext())
            {
                // Names the composite model cannot map to a class proxy are dropped rather than
                // added as null entries.
                IlrClass classProxy = compositeModel.GetClassProxy((string)iterator.Next());
                if (classProxy != null)
                {
                    newClasses.Add(classProxy);
                }
            }
            return newClasses;
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IlrClass GetGenericClass(string rawClassName, int numberOfTypeParameters)
        {
            // Searches the merged class list, which is null when there are no classes.
            return IlrModelUtilities.GetGenericClass(GetClasses(), rawClassName, numberOfTypeParameters);
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IIterator Types()
        {
            // Enumerates enums and then classes; since GetEnums returns null here, only the merged
            // classes can appear.
            return new IteratorAdapter(new IlrConcatenationList(GetEnums(), GetClasses()).GetEnumerator());
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IlrBomPackage GetNestedPackage(string name)
        {
            // In the default package the simple name is already fully qualified. Otherwise it is
            // prefixed: package com.acme with name rules gives com.acme.rules.
            if (IsDefaultPackage())
            {
                return compositeModel.GetPackage(name);
            }
            return compositeModel.GetPackage(fullyQualifiedName + "." + name);
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IlrEnum GetEnum(string name)
        {
            return null;
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IlrClass GetClass(string name)
        {
            // Builds the name the same way as GetNestedPackage: com.acme with Rule looks up
            // com.acme.Rule, while the default package looks up Rule alone.
            if (IsDefaultPackage())
            {
                return compositeModel.GetClassProxy(name);
            }
            return compositeModel.GetClassProxy(fullyQualifiedName + "." + name);
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IIterator AllPackages()
        {
            // The recursive walks over packages, enums and classes are delegated to shared model
            // utilities, starting from this proxy.
            return IlrModelUtilities.AllPackages(this);
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IIterator AllEnums()
        {
            return IlrModelUtilities.AllEnums(this);
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IIterator AllClasses()
        {
            return IlrModelUtilities.AllClasses(this);
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IlrObjectModel GetObjectModel()
        {
            // The owning model reported here is the composite model, not the model of any
            // underlying package.
            return compositeModel;
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IlrNamespace GetEnclosingNamespace()
        {
            return GetEnclosingPackage();
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual bool IsVisible()
        {
            // Proxies are always reported as visible, and SetVisible refuses any change.
            return true;
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void SetVisible(bool visibleFlag)
        {
            throw new NotSupportedException();
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual string GetName()
        {
            // The default package has no name. Otherwise the simple name is derived from the
            // qualified name by the package utilities.
            if (fullyQualifiedName == null)
            {
                return null;
            }
            return IlrPackageUtilities.GetName(fullyQualifiedName);
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual string GetFullyQualifiedName()
        {
            return fullyQualifiedName;
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public string GetAlternateName()
        {
            throw new NotSupportedException();
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool SetAlternateName(string alternateName)
        {
            throw new NotSupportedException();
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual string GetDisplayName()
        {
            // Display names reuse the plain names: the full name here, and the simple name in the
            // short and alternate forms. All of them are therefore null for the default package.
            return GetFullyQualifiedName();
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual string GetShortDisplayName()
        {
            return GetName();
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public string GetAlternateDisplayName()
        {
            return GetName();
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual bool SupportsPersistentProperties()
        {
            // No persistent properties are supported, so both persistent setters and
            // IsPropertyPersistent throw.
            return false;
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void SetPersistentProperty(string propertyName, string value)
        {
            throw new NotSupportedException();
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void SetPersistentProperty(string propertyName, IlrProperties value)
        {
            throw new NotSupportedException();
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual bool IsPropertyPersistent(string propertyName)
        {
            throw new NotSupportedException();
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void AddAll(IlrProperties properties)
        {
            throw new NotSupportedException();
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IIterator PropertyNames()
        {
            // The property bag is always empty: no names are listed, lookups return null, and the
            // mutators throw.
            return new IteratorAdapter(Collections.EMPTY_LIST.GetEnumerator());
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual object GetPropertyValue(string propertyName)
        {
            return null;
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual object GetPropertyValue(string propertyName, object defaultValue)
        {
            // Null is returned even when a defaultValue is supplied.
            return null;
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void SetPropertyValue(string propertyName, object value)
        {
            throw new NotSupportedException();
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void RemoveProperty(string propertyName)
        {
            throw new NotSupportedException();
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IIterator ModelElementIterator()
        {
            // Concatenates nested packages, enums and classes, in that order; any of the three may
            // be null.
            IList all = new IlrConcatenationList(GetNestedPackages(), GetEnums(), GetClasses());
            return new IteratorAdapter(all.GetEnumerator());
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Accept(IlrVisitor visitor)
        {
            // Visits enums, then classes, then nested packages, which differs from the order used
            // by ModelElementIterator.
            visitor.IterateVisit(GetEnums());
            visitor.IterateVisit(GetClasses());
            visitor.IterateVisit(GetNestedPackages());
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override string ToString()
        {
            // Gives "package com.acme" for a named package, and "package " followed by an empty
            // name for the default package.
            return "package " + (IsDefaultPackage() ? "" : GetFullyQualifiedName());
        }
    }
}
