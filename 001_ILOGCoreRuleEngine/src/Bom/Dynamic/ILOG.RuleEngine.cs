/*
 * Models a tree of packages inside a mutable object model. Each package keeps its nested packages
 * and classes in name-keyed hashtables and its enums in a list, and each of these stays null until
 * the first entry is added. Packages are created through the object model's factory, and a package
 * joins its parent by calling the parent's AddNestedPackage, so the parent finds a child by the
 * child's current name. For that reason, renaming and moving take the package out under its old
 * key before the change and put it back afterwards. Parameters hold their declaring member, type
 * and domain, and their setters report each change through FireUpdate with the old and new values;
 * a pattern domain does the same for its pattern string.
 */
namespace ILOG.CoreRuleEngine.Bom.Dynamic
{
    using ILOG.CoreRuleEngine.Bom;
    using ILOG.CoreRuleEngine.Bom.Mutable;
    using ILOG.CoreRuleEngine.Bom.Util;
    using ILOG.CoreRuleEngine.Util;
    using ILOG.J2CsMapping.Collections;
    using ILOG.J2CsMapping.IO;
    using ILOG.J2CsMapping.Util;
    using ILOG.J2CsMapping.Util.Logging;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Package element whose content maps stay null until first use; a package with no enclosing
    /// package counts as the default package.
    /// </summary>
    [Serializable, EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrDynamicPackage : IlrDynamicModelElement, IlrMutablePackage, IlrBomPackage, IlrNamespace, IlrMutableModelElement, IlrModelElement, IlrProperties, IlrTransientProperties, IlrVisitable
    {
        /// <summary>
        /// Parent package; null marks the default package, which IsDefaultPackage,
        /// SetEnclosingPackage and ToString all test for.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrBomPackage enclosingPackage;
        /// <summary>
        /// Nested packages keyed by their simple name from GetName; adding a second package with
        /// the same name replaces the first under that key.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IDictionary nestedPackages;
        /// <summary>
        /// Classes keyed by GetInternalClassname, so a generic class and a non-generic class with
        /// the same raw name sit under different keys.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IDictionary classes;
        /// <summary>
        /// Enums are kept as a list, not a map, so lookup by name scans the list and nothing stops
        /// the same enum being added twice.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IList enums;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrDynamicPackage()
        {
            this.enums = null;
            this.classes = null;
            this.nestedPackages = null;
            this.enclosingPackage = null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrDynamicPackage(IlrObjectModel objectModel) : base(objectModel)
        {
            this.enums = null;
            this.classes = null;
            this.nestedPackages = null;
            this.enclosingPackage = null;
        }

        /// <summary>
        /// Registers with the parent only after the base constructor has set the name, because the
        /// parent keys its map by that name; a null parent leaves this package as a default
        /// package.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrDynamicPackage(IlrObjectModel objectModel, string name, IlrMutablePackage enclosingPackage) : base(objectModel, name)
        {
            this.enums = null;
            this.classes = null;
            this.nestedPackages = null;
            this.enclosingPackage = null;
            if (enclosingPackage != null)
            {
                this.enclosingPackage = enclosingPackage;
                enclosingPackage.AddNestedPackage(this);
            }
        }

        /// <summary>
        /// Places the new package directly under the object model's default package.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrDynamicPackage(string name, IlrDynamicObjectModel objectModel)
            : this(objectModel, name, objectModel.GetMutableDefaultPackage())
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrDynamicPackage(string name, IlrMutablePackage parentPackage)
            : this(parentPackage.GetObjectModel(), name, parentPackage)
        {
        }

        /// <summary>
        /// Goes through MakePackage, so a subclass that overrides MakePackage also changes what
        /// this returns; the cast throws if the result is not an IlrDynamicPackage.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrDynamicPackage AddPackage(string name)
        {
            return (IlrDynamicPackage) this.MakePackage(name);
        }

        /// <summary>
        /// The factory receives this package as the owner of the new class; the cast throws if the
        /// factory returns something other than an IlrDynamicClass.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrDynamicClass AddClass(string name)
        {
            return (IlrDynamicClass) this.GetDynamicObjectModel().GetModelFactory().CreateClass(this, name);
        }

        /// <summary>
        /// Takes the factory from GetMutableObjectModel, whereas AddClass and MakePackage take it
        /// from GetDynamicObjectModel.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrDynamicEnum AddEnum(string name)
        {
            return (IlrDynamicEnum) this.GetMutableObjectModel().GetModelFactory().CreateEnum(this, name);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IlrMutablePackage MakePackage(string relName)
        {
            return this.GetDynamicObjectModel().GetModelFactory().CreatePackage(this, relName);
        }

        /// <summary>
        /// The object model is told of the removal only when a package with that name was found and
        /// removed here; false means nothing changed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool RemovePackage(IlrBomPackage pkg)
        {
            if (this.MoveOut(pkg))
            {
                this.GetDynamicObjectModel().PackageRemoved(pkg);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Unlike package and class removal, no notice is sent to the object model for an enum.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool RemoveEnum(IlrEnum enumeration)
        {
            return this.MoveOut(enumeration);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool RemoveClass(IlrClass aClass)
        {
            if (this.MoveOut(aClass))
            {
                this.GetDynamicObjectModel().ClassRemoved(aClass);
                return true;
            }
            return false;
        }

        /// <summary>
        /// True exactly when no enclosing package is set, as with the no-argument and
        /// object-model-only constructors or a null parent.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool IsDefaultPackage()
        {
            return (this.GetEnclosingPackage() == null);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IlrNamespace GetEnclosingNamespace()
        {
            return this.GetEnclosingPackage();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IlrBomPackage GetEnclosingPackage()
        {
            return this.enclosingPackage;
        }

        /// <summary>
        /// Renaming has to re-key the parent's map: the package is taken out under its old name,
        /// renamed, then re-added under the new one. Without the MoveOut first, the old key would
        /// still point at this package. If the parent is not mutable, only the name changes.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SetName(string name)
        {
            IlrBomPackage enclosingPackage = this.GetEnclosingPackage();
            IlrMutablePackage mutablePackage = null;
            if (enclosingPackage is IlrMutablePackage)
            {
                mutablePackage = (IlrMutablePackage) enclosingPackage;
                mutablePackage.MoveOut(this);
            }
            base.SetName(name);
            if (mutablePackage != null)
            {
                mutablePackage.AddNestedPackage(this);
            }
        }

        /// <summary>
        /// Returns null both when there is no parent and when the parent is not a dynamic package.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrDynamicPackage GetDynamicEnclosingPackage()
        {
            if (this.enclosingPackage is IlrDynamicPackage)
            {
                return (IlrDynamicPackage) this.enclosingPackage;
            }
            return null;
        }

        /// <summary>
        /// The default package cannot be moved. Otherwise the package leaves the old parent's map,
        /// the field is updated, it joins the new parent's map, the CacheFlusher visitor walks this
        /// package, and only then are listeners told of the change.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void SetEnclosingPackage(IlrBomPackage enclosingPackage)
        {
            if (this.IsDefaultPackage())
            {
                throw new NotSupportedException("Cannot move default package");
            }
            // The old parent is kept so the update event can report it.
            object oldValue = this.enclosingPackage;
            ((IlrMutablePackage) this.enclosingPackage).MoveOut(this);
            this.enclosingPackage = enclosingPackage;
            ((IlrMutablePackage) enclosingPackage).AddNestedPackage(this);
            new IlrDynamicModelElement.CacheFlusher().Visit(this);
            this.FireUpdate("enclosingPackage", oldValue, enclosingPackage);
        }

        /// <summary>
        /// Delegates to the object system's package visit, which decides the result.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool Visit(IlrObjectModel_Constants.Visitor visitor)
        {
            return this.GetObjectModel().GetObjectSystem().VisitPackage(visitor, this);
        }

        /// <summary>
        /// Visits enums, then classes, then nested packages; the map values are copied into new
        /// lists first, so the visitor walks snapshots rather than the live maps.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void Accept(IlrVisitor visitor)
        {
            visitor.IterateVisit(this.enums);
            if (this.classes != null)
            {
                visitor.IterateVisit(new ArrayList(this.classes.Values));
            }
            if (this.nestedPackages != null)
            {
                visitor.IterateVisit(new ArrayList(this.nestedPackages.Values));
            }
        }

        /// <summary>
        /// Returns a fresh copy, so editing the result does not affect the package. It is null only
        /// if no nested package was ever added; once the map exists, removing every entry gives an
        /// empty list instead.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IList GetNestedPackages()
        {
            if (this.nestedPackages == null)
            {
                return null;
            }
            return new ArrayList(this.nestedPackages.Values);
        }

        /// <summary>
        /// Replaces the whole set, keying each package by its name, so a later element with the
        /// same name overwrites an earlier one. A null list drops the map and the getters return
        /// null again. Each element must be an IlrBomPackage or the cast throws.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void SetNestedPackages(IList nestedPackages)
        {
            if (nestedPackages != null)
            {
                if (this.nestedPackages == null)
                {
                    this.nestedPackages = new Hashtable(nestedPackages.Count);
                }
                else
                {
                    this.nestedPackages.Clear();
                }
                foreach (object element in nestedPackages)
                {
                    IlrBomPackage pkg = (IlrBomPackage) element;
                    Collections.Put(this.nestedPackages, pkg.GetName(), pkg);
                }
            }
            else
            {
                this.nestedPackages = null;
            }
        }

        /// <summary>
        /// Called by the child's constructor, SetName, SetEnclosingPackage and ReadObject; a
        /// package already stored under the same name is replaced.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void AddNestedPackage(IlrBomPackage nestedPackage)
        {
            if (this.nestedPackages == null)
            {
                this.nestedPackages = new Hashtable();
            }
            Collections.Put(this.nestedPackages, nestedPackage.GetName(), nestedPackage);
        }

        /// <summary>
        /// Matches by name only, so whatever package is stored under pkg's name is removed, even if
        /// it is a different object.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool MoveOut(IlrBomPackage pkg)
        {
            if ((this.nestedPackages != null) && (Collections.Remove(this.nestedPackages, pkg.GetName()) != null))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the live list itself, unlike GetClasses and GetNestedPackages, which return
        /// copies.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IList GetEnums()
        {
            return this.enums;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void SetEnums(IList enums)
        {
            this.enums = enums;
        }

        /// <summary>
        /// Creates the list on first use and appends without checking for duplicates.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void AddEnum(IlrEnum enumeration)
        {
            if (this.enums == null)
            {
                this.enums = new ArrayList();
            }
            Collections.Add(this.enums, enumeration);
        }

        /// <summary>
        /// Checks Contains first so the result tells whether anything was removed; only the first
        /// equal entry goes.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool MoveOut(IlrEnum enumeration)
        {
            if ((this.enums != null) && this.enums.Contains(enumeration))
            {
                Collections.Remove(this.enums, enumeration);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns a copy of the map values, or null if no class was ever added.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IList GetClasses()
        {
            if (this.classes == null)
            {
                return null;
            }
            return new ArrayList(this.classes.Values);
        }

        /// <summary>
        /// Same replacement rules as SetNestedPackages, but keys come from GetInternalClassname.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void SetClasses(IList classes)
        {
            if (classes != null)
            {
                if (this.classes == null)
                {
                    this.classes = new Hashtable(classes.Count);
                }
                else
                {
                    this.classes.Clear();
                }
                foreach (object element in classes)
                {
                    IlrClass clazz = (IlrClass) element;
                    Collections.Put(this.classes, this.GetInternalClassname(clazz), clazz);
                }
            }
            else
            {
                this.classes = null;
            }
        }

        /// <summary>
        /// Example: raw name "Map" with two type parameters gives the key "Map-2", while a
        /// non-generic "Map" is stored as just "Map".
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private string GetInternalClassname(IlrClass clazz)
        {
            if (clazz.GetGenericInfo() == null)
            {
                return clazz.GetRawName();
            }
            return (clazz.GetRawName() + "-" + clazz.GetGenericInfo().GetTypeParameters().Length);
        }

        /// <summary>
        /// A class with the same internal key replaces the one already stored.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void AddClass(IlrClass clazz)
        {
            if (this.classes == null)
            {
                this.classes = new Hashtable();
            }
            Collections.Put(this.classes, this.GetInternalClassname(clazz), clazz);
        }

        /// <summary>
        /// Looks the class up by its internal key, so any class stored under that key is removed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool MoveOut(IlrClass clazz)
        {
            if ((this.classes != null) && (Collections.Remove(this.classes, this.GetInternalClassname(clazz)) != null))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Yields nested packages, then enums, then classes, built from the getters' current lists.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IIterator ModelElementIterator()
        {
            IList list = new IlrConcatenationList(this.GetNestedPackages(), this.GetEnums(), this.GetClasses());
            return new IteratorAdapter(list.GetEnumerator());
        }

        /// <summary>
        /// A nested package wins over a class with the same key. Classes are looked up by internal
        /// key, so finding a generic class needs the "-N" suffix.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IlrNamespace GetNamespace(string name)
        {
            if (this.nestedPackages != null)
            {
                object nested = Collections.Get(this.nestedPackages, name);
                if (nested != null)
                {
                    return (IlrNamespace) nested;
                }
            }
            if (this.classes != null)
            {
                return (IlrNamespace) Collections.Get(this.classes, name);
            }
            return null;
        }

        /// <summary>
        /// Yields enums, then classes; nested packages are left out.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IIterator Types()
        {
            return new IteratorAdapter(new IlrConcatenationList(this.GetEnums(), this.GetClasses()).GetEnumerator());
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IlrBomPackage GetNestedPackage(string name)
        {
            if (this.nestedPackages == null)
            {
                return null;
            }
            return (IlrBomPackage) Collections.Get(this.nestedPackages, name);
        }

        /// <summary>
        /// Linear search by name over the enum list through IlrModelUtilities.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IlrEnum GetEnum(string name)
        {
            if (this.GetEnums() == null)
            {
                return null;
            }
            return (IlrEnum) IlrModelUtilities.GetModelElement(this.GetEnums(), name);
        }

        /// <summary>
        /// The key is the internal class name, so a generic class is found only with its suffix,
        /// e.g. GetClass("Map-2").
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IlrClass GetClass(string name)
        {
            if (this.classes == null)
            {
                return null;
            }
            return (IlrClass) Collections.Get(this.classes, name);
        }

        /// <summary>
        /// Searches the copied class list rather than the map, matching on raw name and number of
        /// type parameters.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IlrClass GetGenericClass(string rawClassName, int numberOfTypeParameters)
        {
            return IlrModelUtilities.GetGenericClass(this.GetClasses(), rawClassName, numberOfTypeParameters);
        }

        /// <summary>
        /// Delegates the recursive walk to IlrModelUtilities, starting from this package.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IIterator AllPackages()
        {
            return IlrModelUtilities.AllPackages(this);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IIterator AllEnums()
        {
            return IlrModelUtilities.AllEnums(this);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IIterator AllClasses()
        {
            return IlrModelUtilities.AllClasses(this);
        }

        /// <summary>
        /// Example: the default package prints "IlrPackage &lt;default&gt;"; any other package
        /// prints its fully qualified name.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string ToString()
        {
            return ("IlrPackage " + (this.IsDefaultPackage() ? "<default>" : this.GetFullyQualifiedName()));
        }

        /// <summary>
        /// Only the enum list is trimmed; the hashtables are left as they are.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void TrimToSize()
        {
            if (this.enums is ArrayList)
            {
                this.TrimToSize((ArrayList) this.enums);
            }
        }

        /// <summary>
        /// Layout: default fields, then each class, each enum and each nested package, then a null
        /// that ends the sequence. Example: two classes, one enum and no nested packages give four
        /// writes after the default fields, the last being null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void WriteObject(IlObjectOutputStream stream)
        {
            stream.DefaultWriteObject();
            IList classes = this.GetClasses();
            int count = (classes == null) ? 0 : classes.Count;
            for (int i = 0; i < count; i++)
            {
                stream.WriteObject(classes[i]);
            }
            count = (this.enums == null) ? 0 : this.enums.Count;
            for (int j = 0; j < count; j++)
            {
                stream.WriteObject(this.enums[j]);
            }
            IList packages = this.GetNestedPackages();
            count = (packages == null) ? 0 : packages.Count;
            for (int k = 0; k < count; k++)
            {
                stream.WriteObject(packages[k]);
            }
            stream.WriteObject(null);
        }

        /// <summary>
        /// Reads the default fields, then re-registers with the restored parent under its name,
        /// then reads up to the null marker that WriteObject writes.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ReadObject(IlObjectInputStream stream)
        {
            stream.DefaultReadObject();
            if (this.enclosingPackage != null)
            {
                ((IlrMutablePackage) this.enclosingPackage).AddNestedPackage(this);
            }
            // The objects read here are not stored; the loop only moves past them and stops at the
            // first null.
            object element = null;
            do
            {
                element = stream.ReadObject();
            }
            while (null != element);
        }
    }
}
namespace ILOG.CoreRuleEngine.Bom.Dynamic
{
    using ILOG.CoreRuleEngine.Bom;
    using ILOG.CoreRuleEngine.Bom.Mutable;
    using ILOG.CoreRuleEngine.Util;
    using ILOG.J2CsMapping.Util;
    using ILOG.J2CsMapping.Util.Logging;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Parameter whose owning member, type and domain are plain fields; each setter fires an update
    /// naming the property, with the old and new values.
    /// </summary>
    [Serializable, EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrDynamicParameter : IlrDynamicModelElement, IlrMutableParameter, IlrMutableModelElement, IlrParameter, IlrModelElement, IlrProperties, IlrTransientProperties
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrMemberWithParameter declaringMember;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrType type;
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrDomain domain;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrDynamicParameter()
        {
            this.domain = null;
            this.type = null;
            this.declaringMember = null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrDynamicParameter(IlrObjectModel objectModel, string name) : base(objectModel, name)
        {
            this.domain = null;
            this.type = null;
            this.declaringMember = null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrDynamicParameter(IlrObjectModel objectModel, string name, IlrType type) : base(objectModel, name)
        {
            this.domain = null;
            this.type = null;
            this.declaringMember = null;
            this.type = type;
        }

        /// <summary>
        /// The fields are set before the parameter adds itself to the member, so the member already
        /// sees its type. A null member leaves the parameter unattached.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrDynamicParameter(IlrObjectModel objectModel, string name, IlrType type, IlrMutableMemberWithParameter member) : base(objectModel, name)
        {
            this.domain = null;
            this.type = null;
            this.declaringMember = null;
            this.declaringMember = member;
            this.type = type;
            if (member != null)
            {
                member.AddParameter(this);
            }
        }

        /// <summary>
        /// The object model is taken from the method, so the method must not be null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrDynamicParameter(string name, IlrType type, IlrMutableMemberWithParameter method) : this(method.GetObjectModel(), name, type, method)
        {
        }

        /// <summary>
        /// The qualified name is just the name, with no prefix, which fits GetEnclosingNamespace
        /// returning null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string GetFullyQualifiedName()
        {
            return this.GetName();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IlrNamespace GetEnclosingNamespace()
        {
            return null;
        }

        /// <summary>
        /// Null when the declaring member is not a method, that is, another kind of member with
        /// parameters.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IlrMethod GetMethod()
        {
            if (this.declaringMember is IlrMethod)
            {
                return (IlrMethod) this.declaringMember;
            }
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrDynamicMethod GetDynamicMethod()
        {
            if (this.declaringMember is IlrDynamicMethod)
            {
                return (IlrDynamicMethod) this.declaringMember;
            }
            return null;
        }

        /// <summary>
        /// Routes through SetDeclaringMember, so the update is fired under "declaringMember".
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetMethod(IlrMethod method)
        {
            this.SetDeclaringMember(method);
        }

        /// <summary>
        /// While the model is linking, the stored type is passed through FixType and the result is
        /// written back into the field, so later reads return the fixed type.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IlrType GetParameterType()
        {
            if ((this.type != null) && this.GetDynamicObjectModel().IsLinking())
            {
                this.type = this.FixType(this.type);
            }
            return this.type;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IlrMemberWithParameter GetDeclaringMember()
        {
            return this.declaringMember;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void SetDeclaringMember(IlrMemberWithParameter declaringMember)
        {
            object oldValue = this.declaringMember;
            this.declaringMember = declaringMember;
            this.FireUpdate("declaringMember", oldValue, declaringMember);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrDynamicType GetDynamicType()
        {
            if (this.type is IlrDynamicType)
            {
                return (IlrDynamicType) this.type;
            }
            return null;
        }

        /// <summary>
        /// Stores the type as given; any fixing happens later, when GetParameterType is called
        /// during linking.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void SetParameterType(IlrType type)
        {
            IlrType oldValue = this.type;
            this.type = type;
            this.FireUpdate("parameterType", oldValue, type);
        }

        /// <summary>
        /// A non-null domain must be an IlrDynamicDomain, or the cast throws. The domain is told
        /// this parameter is its related element before listeners are notified.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void SetParameterDomain(IlrDomain domain)
        {
            IlrDomain oldValue = this.domain;
            this.domain = domain;
            if (domain != null)
            {
                ((IlrDynamicDomain) domain).SetRelatedElement(this);
            }
            this.FireUpdate("parameterDomain", oldValue, domain);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IlrDomain GetParameterDomain()
        {
            return this.domain;
        }
    }

    /// <summary>
    /// Domain described by a pattern string, which is null until SetPattern is called.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrDynamicPatternDomain : IlrDynamicDomain, IlrMutablePatternDomain, IlrPatternDomain, IlrDomain, IlrTransientProperties
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        private string pattern;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual string GetPattern()
        {
            return this.pattern;
        }

        /// <summary>
        /// Fires an update under "pattern" with the old and new strings.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void SetPattern(string pattern)
        {
            string oldValue = this.pattern;
            this.pattern = pattern;
            this.FireUpdate("pattern", oldValue, pattern);
        }
    }
}
