using System;
using System.Collections;
using System.Collections.Specialized;
using System.Globalization;

namespace ILOG.Rules.Model
{
  /// <summary>
  /// Collection of RulePackage objects.
  /// </summary>
  public class RulePackageCollection : System.Collections.CollectionBase
  {
    private RulePackage _owner;
    private IDictionary _table;

    /// <summary>
    /// Initializes a new instance of the <see cref="RulePackageCollection"/> class. 
    /// </summary>
    /// <param name="owner">
    /// The package that owns this <see cref="RulePackageCollection"/>.
    /// </param>
    public RulePackageCollection(RulePackage owner)
    {
      _table = new HybridDictionary();
      _owner = owner;
    }

    /// <summary>
    /// Gets the package that owns this <code>RulePackageCollection</code>.
    /// </summary>
    public RulePackage Owner
    {
      get { return _owner; }
    }

    /// <summary>
    /// Creates a package with a given name and adds it in the collection.
    /// </summary>
    /// <param name="fullName"> 
    /// Fully qualified name of the package.
    /// </param>
    /// <returns>
    /// The package that was created and added to the collection.
    /// </returns> 
    public RulePackage Add(string fullName)
    {
      RulePackage package = new RulePackage(fullName);
      Add(package);
      return package;
    }

    // Redefine this method to have a more specific signature.
    /// <summary>
    /// Removes an element from this collection
    /// </summary>
    /// <param name="package"> 
    /// The package to remove. 
    /// </param>
    /// <exception cref="T:System.ArgumentException">
    /// Thrown when:
    /// <list type="bullet">
    ///   <item>
    ///     <description>
    ///     The package specified is not an element of the collection.
    ///     </description>
    ///   </item>
    /// </list>
    /// </exception> 
    public void Remove(RulePackage package)
    {

      // The ownership check runs only when the collection has an owner; a root collection accepts
      // any package.
      if (_owner != null && !_owner.IsChild(package))
      {
        throw new System.ArgumentException(
          ShellResources.GetString(
            "RuleModel.PackageNotChild.Error",              // NLS_MANAGED_STRING
            new object[] { package.FullName }));
      }

      // Removing an element that is not present is a no-op in CollectionBase, but OnRemove is not
      // called for it.
      List.Remove(package);

    }

    /// <summary>
    /// Appends a <see cref="RulePackage"/> to the end of this package collection. 
    /// </summary>
    /// <param name="package">
    /// The package to add.
    /// </param>
    /// <exception cref="T:System.ArgumentException">
    /// Thrown when:
    /// <list type="bullet">
    ///   <item>
    ///     <description>
    ///     The fully qualified name of the package is not a child name of this package collection.
    ///     </description>
    ///   </item>
    /// </list>
    /// </exception> 
    public void Add(RulePackage package)
    {
      if (_owner != null && !_owner.IsChild(package))
      {
        throw new System.ArgumentException(
          ShellResources.GetString(
            "RuleModel.PackageNotChild.Error",      // NLS_MANAGED_STRING
            new object[] { package.FullName }));
      }

      AddImpl(package, true);
    }

    /// <summary>
    /// Inserts a package in this package collection at the specified index. The current package at the 
    /// specified index, and any packages after that index, are then shifted up by one.
    /// </summary>
    /// <param name="index">
    /// The location at which to insert the specified package.
    /// </param>
    /// <param name="package">
    /// The package to insert.
    /// </param>
    public void Insert(int index, RulePackage package)
    {
      // Insert skips the parent nesting that Add performs, so a dotted name lands directly in this
      // collection.
      List.Insert(index, package);
    }

    /// <summary>
    /// Determines the index of a specific package in this package collection.
    /// </summary>
    /// <param name="package">
    /// The package for which to find the index.
    /// </param>
    /// <returns>
    /// The index of the specified package.
    /// </returns>
    public int IndexOf(RulePackage package)
    {
      return List.IndexOf(package);
    }

    /// <summary>
    /// Copies the entire collection to a compatible one-dimensional array, starting at the specified index of the target array.
    /// </summary>
    /// <param name="array">
    /// The destination array.
    /// </param>
    /// <param name="index">
    /// The destination start index.
    /// </param>
    public void CopyTo(RulePackage[] array, int index)
    {
      InnerList.CopyTo(array, index);
    }

    private void AddImpl(RulePackage package, bool addParent)
    {

      // With addParent false the package goes straight into this list; that path is used once the
      // right parent collection has been found.
      string parentName = addParent ? package.GetParentName() : null;
      if (parentName != null && !(_owner != null && string.Equals(parentName, _owner.FullName, StringComparison.Ordinal)))
      {
        // If the parent of <code>rulePackage</code> is not a member of this model,
        // it creates intermediate parents in order to nest <code>rulePackage</code>.
        // For instance, the full name of <code>rulePackage</code>
        // is "a.b.c". If "a" and "a.b" do not exist in this model, they are created.
        // When the model contains only package "a", "a" and "a.b" are created.
        // When the model does not contain any package, "a" and "a.b" are added to
        // this model. If "a.b" does ont exist in the model, "a.b" is created.

        // find the parent.
        RulePackage parent = FindPackage(parentName);
        // If the parent is already in the collection, add <code>rulePackage</code> to
        // it.

        if (parent != null)
        {
          // This method is called by Add(RulePackage).
          // <code>parent</code> and <code>rulePackage</code> are sure to not be
          // null.
          parent.Packages.AddImpl(package, false);
        }
        else
        {

          // Otherwise, the parent is created and set as member of the model.
          // <code>rulePackage</code> is then added to <code>parent</code> but
          // the parent of <code>rulePackage</code> is not evaluated.
          parent = new RulePackage(parentName);

          // The child is nested first and the new parent added afterwards, so the parent's own
          // missing ancestors are created by the recursive Add. For "a.b.c" with nothing present,
          // "a.b" gets "c", then "a" gets "a.b".
          parent.Packages.AddImpl(package, false);
          Add(parent);

        }
      }
      else
      {
        List.Add(package);
      }
    }

    /// <summary>
    /// Determines whether this package collection contains a specific package.
    /// </summary>
    /// <param name="package">
    /// The package to locate in this package collection.
    /// </param>
    /// <returns>
    /// True if the package is found in this package collection; otherwise, false.
    /// </returns> 
    public bool Contains(RulePackage package)
    {
      // Only direct members are found, because the table holds only this level; FindPackage
      // searches deeper.
      return package != null && _table.Contains(package.FullName);
    }

    /// <summary>
    /// Returns the RulePackage from this collection with the specified index.
    /// </summary>
    public RulePackage this[int index]
    {
      get
      {
        return (RulePackage)List[index];
      }
      set
      {
        List[index] = value;
      }
    }

    /// <summary>
    /// Find a package using its full name.
    /// </summary>
    /// <param name="fullName">
    /// The fully qualified name of the package.
    /// </param>
    /// <returns>
    /// The package with the specified fully qualified name if it exists, otherwise
    /// null.
    /// </returns>
    public RulePackage FindPackage(string fullName)
    {

      // Looks here first, then descends into the first child whose name prefixes the target.
      RulePackage package = (RulePackage)_table[fullName];

      if (package == null)
      {
        foreach (RulePackage p in InnerList)
        {
          if (p.IsChild(fullName))
          {
            package = p.Packages.FindPackage(fullName);
            break;
          }
        }
      }
      return package;
    }

    // The package is stored in the table using information regarding the owner's package,
    // so the name is local to DistinctFrom this owner.
    /// <summary>
    /// Returns the RulePackage from this collection with the specified name.
    /// </summary>
    public RulePackage this[string name]
    {
      get
      {
        string fullName = name;
        // An owner with an empty full name counts as a root, so the name is used as it stands.
        if (_owner != null && _owner.FullName.Length > 0)
        {
          // A . character is located between the name of the parent package and
          // the name of the child package because the two names are
          // concatenated.
          fullName = string.Format(CultureInfo.InvariantCulture, "{0}.{1}", _owner.FullName, name);
        }
        return (RulePackage)_table[fullName];
      }
    }

    // Redefine this method to do specific operation when an element is added to
    // this collection.
    //
    // obj must be a RulePackage object.
    protected override void OnInsert(int index, object obj)
    {
      RulePackage package = obj as RulePackage;
      if (package == null)
      {
        // CollectionBase calls this before the element is stored, so throwing here keeps
        // non-package values out of the list.
        throw new System.ArgumentException(string.Empty);
      }

      OnPackageAdded(package);
    }

    protected override void OnSet(int index, object oldValue, object newValue)
    {
      RulePackage oldPackage = oldValue as RulePackage;
      RulePackage package = newValue as RulePackage;
      if (package == null)
      {
        throw new System.ArgumentException(string.Empty);
      }
      if (oldPackage.FullName != package.FullName && _table.Contains(package.FullName))
      {
        throw new System.ArgumentException(
          ShellResources.GetString("RuleModel.PackageAlreadyExists.Error", new object[] { package.FullName }));
      }

      // A replaced package is detached before the new one is registered, so reusing the same name
      // in place does not raise a duplicate error.
      OnPackageRemoved(oldPackage);
      OnPackageAdded(package);
    }

    protected override void OnRemove(int index, object obj)
    {
      OnPackageRemoved((RulePackage)obj);
    }

    /// <summary>
    /// Clear does not raise OnRemove per item, so parents are reset here and the model is not
    /// notified.
    /// </summary>
    protected override void OnClear()
    {
      foreach (RulePackage package in InnerList)
      {
        package.SetParent(null);
      }
      _table.Clear();
    }

    private void OnPackageAdded(RulePackage package)
    {

      // Test if a package with this name already exists.
      if (_table.Contains(package.FullName))
      {
        throw new System.ArgumentException(
          ShellResources.GetString(
            "RuleModel.PackageAlreadyExists.Error",
            new object[] { package.FullName }));
      }

      _table.Add(package.FullName, package);
      package.SetParent(Owner);
      RuleModel model = package.Model;
      if (model != null)
      {
        model.OnElementAdded(package);
      }
    }

    private void OnPackageRemoved(RulePackage package)
    {

      RuleModel model = package.Model;
      package.SetParent(null);
      _table.Remove(package.FullName);

      if (model != null)
      {
        model.OnElementRemoved(package);
      }
    }
  }
}
