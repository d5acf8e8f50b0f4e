/*
 * Describes one type in the business object model: its full and short names, category, declaring
 * type, base type, interfaces, nested types and runtime members. It also carries a set of
 * BOM-defined properties that all types share through one static property holder. Model builders
 * create types and wire their relationships through the internal Set methods. SetBaseType and
 * SetInterfaces clear a cached flag so IsCollection is recomputed. Lookups search nested types,
 * runtime members and a side collection of property accessors that SetRuntimeMembers rebuilds.
 * Equality is by full name, and literal values are turned into expression text according to the
 * type's id.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using ILOG.Rules.Collections;
using ILOG.Rules.BusinessObjectModel;
using ILOG.Rules.ComponentModel;

namespace ILOG.Rules.BusinessModel
{
  /// <summary>
  /// Represents a BOM type.
  /// Defines the common protocol for java and dotnet implementations
  /// </summary>
  public class BomType : BomMember
  {

    /// <summary>
    /// Shared empty result for GetMethods, so callers receive an empty array rather than null.
    /// </summary>
    protected static readonly BomMethod[] NoMethod = new BomMethod[0];

    /// <summary>
    /// A single holder serves every BomType. Its descriptors are filled once, in the static
    /// constructor.
    /// </summary>
    private static readonly BomPropertyHolder TypeProperties;

    protected static readonly int IsCollectionFlag;  //true if this type implements System.Collections.ICollection, meaningful only if IsCollectionSetFlag is set
    protected static readonly int IsCollectionSetFlag; //is IsCollection computed or not?

    protected BomModel _model;
    private BomRuntimeMemberCollection _runtimeMembers;
    private BomTypeCollection _nestedTypes;
    private BomTypeRef _typeRef;
    private BomNamespace _modelNamespace;
    private BomType _baseType;
    private BomTypeCollection _interfaces;
    private BomTypeCategory _category;
    private readonly string _fullName;
    private bool _isExternal;
    private BomTypeMatching _matching;

    private Assembly _modelAssembly;

    private string _asmName;

    private BomRuntimeMemberCollection _propertiesMethods;

    static BomType()
    {
      // CreateMask(previous) returns the bit above previous, so the two flags take the next two
      // free bits after BomElement's flags. For example, if LastUsedFlag were 4, the flags would
      // be 8 and 16. LastUsedFlag is then advanced so later allocations do not overlap.
      IsCollectionFlag = System.Collections.Specialized.BitVector32.CreateMask(BomElement.LastUsedFlag);
      IsCollectionSetFlag = System.Collections.Specialized.BitVector32.CreateMask(IsCollectionFlag);
      BomElement.LastUsedFlag = IsCollectionSetFlag;
      TypeProperties = new BomPropertyHolder();
      // Member-level descriptors are added before the type-specific ones.
      AddMemberProperties(TypeProperties);
      AddTypeProperties(TypeProperties);
    }

    /// <summary>
    /// Only used by model builders.
    /// </summary>
    internal BomType(BomModel model, string fullName, BomTypeCategory category)
      : this(model, null, fullName, category)
    { }

    /// <summary>
    /// Only used by model builders.
    /// </summary>
    internal BomType(BomType declaringType, string fullName, BomTypeCategory category)
      : this(declaringType.Model, declaringType, fullName, category)
    { }

    /// <summary>
    /// Only used by model builders.
    /// </summary>
    internal BomType(BomModel model, BomType declaringType, string fullName, BomTypeCategory category)
    {
      _model = model;
      _declaringType = declaringType;
      _category = category;

      _fullName = fullName;
      _isExternal = false; // correct value set by SetIsExternal

      // The short name is the text after the last '.' for top-level types and after the last '+'
      // for nested ones. For example, a nested "A.B+C" gives "C" and a top-level "A.B" gives "B".
      int i = fullName.LastIndexOf(declaringType == null ? "." : "+");
      Name = i == -1 ? fullName : FullName.Substring(i + 1);

      // Collections start as shared empty instances until the builders call the Set methods.
      _nestedTypes = BomTypeCollection.EmptyTypes;
      _interfaces = BomTypeCollection.EmptyTypes;
      _runtimeMembers = BomRuntimeMemberCollection.EmptyRuntimeMembers;
    }

    public override BomMemberTypes MemberType
    {
      get { return DeclaringType == null ? BomMemberTypes.Type : BomMemberTypes.NestedType; }
    }

    /// <summary>
    /// Gets the type reference for this bom type.
    /// </summary>
    public BomTypeRef TypeRef
    {
      get
      {
        // Resolved from the model by full name on first access, then cached.
        if (_typeRef == null)
        {
          _typeRef = Model.GetTypeRef(FullName);
        }
        return _typeRef;
      }
    }

    //gets a unique name for this member
    public override string FullName
    {
      get { return this._fullName; }
    }

    public bool IsBootType
    {
      get { return BomUtilities.IsBootType(this.FullName); }
    }

    public bool IsBrlBootType
    {
      get { return BomUtilities.IsBrlBootType(this.FullName); }
    }

    public BomTypeCategory Category
    {
      get { return _category; }
      set { _category = value; }
    }

    /// <summary>
    /// Returns the namespace in which this type is defined.
    /// This property name chosen for .NET is simply "Namespace"
    /// because the .NET implementation always have namespaces.
    /// </summary>
    public string Namespace
    {
      get
      {
        // A model namespace takes precedence. Otherwise the text before the last '.' is used:
        // "A.B.C" gives "A.B" and a name without dots gives an empty string.
        if (ModelNamespace != null)
        {
          return ModelNamespace.FullName;
        }
        var separatorIndex = FullName.LastIndexOf(".");
        if (separatorIndex != -1)
        {
          return FullName.Substring(0, separatorIndex);
        }
        return String.Empty;
      }
    }

    /// <summary>
    /// Gets the model namespace for this type.
    /// </summary>
    public BomNamespace ModelNamespace
    {
      get { return _modelNamespace; }
    }

    internal void SetModelNamespace(BomNamespace ns)
    {
      _modelNamespace = ns;
    }

    public sealed override string UniqueName
    {
      get { return FullName; }
    }

    public override BomModel Model
    {
      get { return _model; }
    }

    public BomTypeExtender Extender
    {
      get
      {
        // BomTypeExtenderCollection keys extenders by ExtendedTypeName. This therefore finds the
        // extender that extends this type, not one named after it.
        return Model.TypeExtenders[FullName];
      }
    }

    public string AssemblyName
    {
      get { return _asmName; }
      set { _asmName = value; }
    }

    public void SetAssemblyRef(AssemblyName asmRef)
    {
    }

    public override Assembly ModelAssembly
    {
      get
      {
        // Nested types report their declaring type's assembly, recursively up to the top-level
        // type.
        return DeclaringType != null ? DeclaringType.ModelAssembly : _modelAssembly;
      }
    }

    internal void SetModelAssembly(Assembly asm)
    {
      _modelAssembly = asm;
    }

    public bool IsExternal
    {
      get
      {
        return _isExternal;
      }
    }

    internal void SetIsExternal(bool isExternal)
    {
      _isExternal = isExternal;
    }

    protected override string DefaultDisplayTextImpl
    {
      get { return Name; }
    }

    public bool IsValueType
    {
      get
      {
        // Only the base chain is searched, not the type itself, for a type named System.ValueType.
        for (BomType btype = this.BaseType; btype != null; btype = btype.BaseType)
        {
          if (btype.FullName.Equals("System.ValueType"))
          {
            return true;
          }
        }
        return false;
      }
    }

    public BomMethod GetMethod(String methodName)
    {
      // Methods are matched on the full name "TypeFullName.methodName". Overloads share that name,
      // so this returns the first one in member order.
      String s = FullName + "." + methodName;
      foreach (BomMember m in this.RuntimeMembers)
      {
        if (((m.MemberType & BomMemberTypes.Method) != 0)
          && (m.FullName == s))
        {
          return m as BomMethod;
        }
      }
      return null;
    }

    public BomType GetNestedType(String typeName)
    {
      // Nested types are keyed as "Outer+Inner", the same separator the constructor splits on.
      return NestedTypes[FullName + "+" + typeName];
    }

    public BomMethod[] GetMethods(String methodName)
    {
      ArrayList meths = new ArrayList();
      String prefix = FullName + "." + methodName;
      foreach (BomMember m in this.RuntimeMembers)
      {
        if (((m.MemberType & BomMemberTypes.Method) != 0)
          && (m.FullName == prefix))
        {
          meths.Add(m);
        }
      }

      // When more than one overload matches, all of them are returned in member order.
      return (meths.Count > 0) ? (BomMethod[])meths.ToArray(typeof(BomMethod)) : NoMethod;
    }

    public IEnumerator GetAllMembersEnumerator()
    {
      // Enumerates nested types first, then runtime members.
      return new CompositeEnumerator(NestedTypes.GetEnumerator(), RuntimeMembers.GetEnumerator());
    }

    public BomMember GetMember(String uniqueName)
    {
      // Lookup order is nested types, then runtime members, then property accessor methods. A null
      // from one collection moves the search to the next.
      BomMember member = this.NestedTypes[uniqueName];
      if (member == null)
      {
        member = this.RuntimeMembers[uniqueName];
        if (member == null && _propertiesMethods != null)
        {
          member = _propertiesMethods[uniqueName];
        }
      }
      return member;
    }

    public virtual bool IsSubclassOf(BomType type)
    {
      BomType pt = this;
      // A type is not its own subclass. Comparisons use the overloaded ==, so they compare full
      // names.
      if (pt == type)
      {
        return false;
      }
      pt = pt.BaseType;
      while (pt != null)
      {
        if (pt == type)
        {
          return true;
        }
        pt = pt.BaseType;
      }

      return false;
    }

    public virtual bool IsAssignableFrom(BomType fromType)
    {
      return IsAssignableFromCore(fromType);
    }

    private bool IsAssignableFromCore(BomType fromType)
    {
      // A non-interface type with no base type, such as a hierarchy root, accepts any type.
      // Otherwise the source must be the same type or a subclass.
      if ((this._baseType == null && this.Category != BomTypeCategory.Interface)
          || ((fromType == this) || fromType.IsSubclassOf(this)))
      {
        return true;
      }
      // Any numeric type is accepted for any numeric target, whatever the width. For example, a
      // Double target accepts an Int source.
      if (this.TypeRef.IsNumericType && fromType.TypeRef.IsNumericType)
      {
        return true;
      }
      // An interface target is matched against every interface of the source, including those
      // inherited through its base types and other interfaces.
      if (this.Category == BomTypeCategory.Interface)
      {
        foreach (BomType ift in fromType.AllInterfaces)
        {
          if ((ift == this) || ift.IsSubclassOf(this))
          {
            return true;
          }
        }
      }

      return false;
    }

    public BomType BaseType
    {
      get { return this._baseType; }
    }

    internal void SetBaseType(BomType baseType)
    {
      _baseType = baseType;
      // The base chain decides IsCollection, so the cached answer is discarded.
      SetFlag(IsCollectionSetFlag, false); //reset lazy evaluation
    }

    //interfaces of this type
    public BomTypeCollection Interfaces
    {
      get
      {
        if (this._interfaces == null)
        {
          this._interfaces = BomTypeCollection.EmptyTypes;
        }
        return this._interfaces;
      }
    }

    internal void SetInterfaces(BomTypeCollection interfaces)
    {
      this._interfaces = interfaces;
      SetFlag(IsCollectionSetFlag, false); //reset lazy evaluation
    }

    /// <summary>
    /// True if this type is a collection
    /// </summary>
    public bool IsCollection
    {
      get
      {
        if (!GetFlag(IsCollectionSetFlag))
        {
          // ICollection is looked up by name in this model. If the model lacks it, the type is
          // never a collection. Both bits are written so the check runs once until the base type
          // or interfaces change.
          BomType collectionType = Model.FindType(typeof(ICollection).FullName);
          var iscoll = collectionType != null && collectionType.IsAssignableFrom(this);
          SetFlag(IsCollectionSetFlag, true);
          SetFlag(IsCollectionFlag, iscoll);
        }
        return GetFlag(IsCollectionFlag);
      }
    }

    //all interfaces, at any level, of this type
    public BomTypeCollection AllInterfaces
    {
      get
      {
        // A new collection is built on every call. It gathers direct interfaces, then recursively
        // those of each interface and of the base type.
        BomTypeCollection allInterfaces = new BomTypeCollection();
        allInterfaces.AddRange(Interfaces);
        foreach (BomType iface in Interfaces)
        {
          allInterfaces.Merge(iface.AllInterfaces);
        }

        if (BaseType != null)
        {
          allInterfaces.Merge(BaseType.AllInterfaces);
        }
        return allInterfaces;
      }
    }

    /// <summary>
    /// Gets the collection of the run-time members for this type.
    /// </summary>
    public BomRuntimeMemberCollection RuntimeMembers
    {
      get { return _runtimeMembers; }
    }

    /// <summary>
    /// Sets the collection of the run-time members for this type.
    /// </summary>
    internal void SetRuntimeMembers(BomRuntimeMemberCollection runtimeMembers)
    {
      _runtimeMembers = runtimeMembers;
      if (runtimeMembers != null)
      {
        // Rebuilds the accessor side collection from each property's get and set methods, so
        // GetMember can also find accessors by unique name. A null argument drops that collection
        // entirely.
        if (_propertiesMethods == null)
        {
          _propertiesMethods = new BomRuntimeMemberCollection();
        }
        else
        {
          _propertiesMethods.Clear();
        }
        foreach (BomRuntimeMember item in runtimeMembers)
        {
          var property = item as BomProperty;
          if (property != null)
          {
            UpdatePropertiesMethods(property, true);
          }
        }
      }
      else if (_propertiesMethods != null)
      {
        _propertiesMethods.Clear();
        _propertiesMethods = null;
      }
    }

    internal void ClearPropertiesMethods()
    {
      if (_propertiesMethods != null)
      {
        _propertiesMethods.Clear();
      }
    }

    internal void UpdatePropertiesMethods(BomProperty prop, bool add)
    {
      // Requires _propertiesMethods to exist, which SetRuntimeMembers ensures before calling this.
      // Getters and setters are added only when present.
      if (prop.GetMethod != null)
      {
        _propertiesMethods.Add(prop.GetMethod);
      }
      if (prop.SetMethod != null)
      {
        _propertiesMethods.Add(prop.SetMethod);
      }
    }

    /// <summary>
    /// Gets the collection of the nested types for this type.
    /// </summary>
    public BomTypeCollection NestedTypes
    {
      get
      {
        if (this._nestedTypes == null)
        {
          this._nestedTypes = BomTypeCollection.EmptyTypes;
        }
        return this._nestedTypes;
      }
    }

    /// <summary>
    /// Sets the collection of the nested types for this type.
    /// </summary>
    internal void SetNestedTypes(BomTypeCollection nestedTypes)
    {
      this._nestedTypes = nestedTypes;
    }


    #region Properties defined in the Bom

    //type properties coming from the BOM (managed attributes)
    protected static void AddTypeProperties(BomPropertyHolder propertyHolder)
    {
      Attribute[] attributes;
      BomPropertyDescriptor prop;

      // ValueConverter
      Attribute[] categoryAttributes = new Attribute[] { BrlPropertyAttribute.Yes };
      // The first three descriptors share the BRL-only attribute set.
      attributes = BomPropertyDescriptor.CreateAttributes(BomMemberProperties.ValueConverterProp, null, true, categoryAttributes);
      prop = new BomPropertyDescriptor(BomMemberProperties.ValueConverterProp, typeof(String), attributes);
      propertyHolder.Descriptors.Add(prop);

      // ValueEditor
      attributes = BomPropertyDescriptor.CreateAttributes(BomMemberProperties.ValueEditorProp, null, true, categoryAttributes);
      prop = new BomPropertyDescriptor(BomMemberProperties.ValueEditorProp, typeof(String), attributes);
      propertyHolder.Descriptors.Add(prop);

      // ValueDescriptor
      Assembly asm = typeof(BomPropertyDescriptor).Assembly;
      string designAsmName = "ILOG.Rules.Design";
      // Builds an assembly-qualified editor type name from this assembly's full name with the
      // simple name swapped. This keeps version, culture and public key identical to the running
      // assembly.
      string designTypeName = "ILOG.Rules.BusinessModel.Value.Design.BomValueDescriptorEditor" + ", " + asm.FullName.Replace(asm.GetName().Name, designAsmName);
      attributes = BomPropertyDescriptor.CreateAttributes(BomMemberProperties.ValueDescriptorProp, null, true, designTypeName, null, categoryAttributes);
      prop = new BomPropertyDescriptor(BomMemberProperties.ValueDescriptorProp, typeof(String), attributes);
      propertyHolder.Descriptors.Add(prop);

      // AutomaticVariable
      categoryAttributes = new Attribute[] { new CategoryAttribute("BRLDF"), BrowsableAttribute.No };
      // From this point on, descriptors are in the "BRLDF" category and are hidden from browsing.
      attributes = BomPropertyDescriptor.CreateAttributes("AutomaticVariable", true, true, categoryAttributes);
      prop = new BomPropertyDescriptor("AutomaticVariable", typeof(Boolean), attributes);
      propertyHolder.Descriptors.Add(prop);

      // ValueType
      categoryAttributes = new Attribute[] { new CategoryAttribute("BRLDF"), BrlPropertyAttribute.Yes, BrowsableAttribute.No };
      attributes = BomPropertyDescriptor.CreateAttributes("ValueType", false, true, categoryAttributes);
      prop = new BomPropertyDescriptor("ValueType", typeof(Boolean), attributes);
      propertyHolder.Descriptors.Add(prop);

      // DefaultValue
      attributes = BomPropertyDescriptor.CreateAttributes("DefaultValue", null, false, categoryAttributes);
      prop = new BomPropertyDescriptor("DefaultValue", typeof(string), attributes);
      propertyHolder.Descriptors.Add(prop);

      // Suffix
      attributes = BomPropertyDescriptor.CreateAttributes("DecoratedValueDescriptor.suffix", null, true, categoryAttributes);
      prop = new BomPropertyDescriptor("DecoratedValueDescriptor.suffix", typeof(string), attributes);
      propertyHolder.Descriptors.Add(prop);

      // Prefix
      attributes = BomPropertyDescriptor.CreateAttributes("DecoratedValueDescriptor.prefix", null, true, categoryAttributes);
      prop = new BomPropertyDescriptor("DecoratedValueDescriptor.prefix", typeof(string), attributes);
      propertyHolder.Descriptors.Add(prop);

      // Nullable
      attributes = BomPropertyDescriptor.CreateAttributes("Nullable", true, true, categoryAttributes);
      prop = new BomPropertyDescriptor("Nullable", typeof(Boolean), attributes);
      propertyHolder.Descriptors.Add(prop);

      // LabelAfter
      categoryAttributes = new Attribute[] { new CategoryAttribute("BRLDF"), BrlPropertyAttribute.Yes, BrowsableAttribute.No, LocalizableAttribute.Yes };
      // The last two descriptors are also marked localizable. They are therefore kept as language
      // resources when the model is localizable.
      attributes = BomPropertyDescriptor.CreateAttributes("valueDescriptor.labelAfter", null, true, categoryAttributes);
      prop = new BomPropertyDescriptor("valueDescriptor.labelAfter", typeof(string), attributes);
      propertyHolder.Descriptors.Add(prop);

      // Article
      attributes = BomPropertyDescriptor.CreateAttributes("valueDescriptor.article", null, true, categoryAttributes);
      prop = new BomPropertyDescriptor("valueDescriptor.article", typeof(string), attributes);
      propertyHolder.Descriptors.Add(prop);
    }

    public override PropertyHolder PropertyHolder
    {
      get { return TypeProperties; }
    }


    #endregion

    public override bool Equals(object obj)
    {
      // Falls back to comparing full names when the base comparison does not match.
      if (base.Equals(obj))
      {
        return true;
      }
      else
      {
        return Equals(this, obj as BomType);
      }
    }

    private static bool Equals(BomType t1, BomType t2)
    {
      // The casts to object avoid recursing into the overloaded == operator.
      if ((object)t1 == (object)t2)
      {
        return true;
      }
      if ((object)t1 == null || (object)t2 == null)
      {
        return false;
      }
      // Distinct instances with the same full name are equal, even when they belong to different
      // models.
      return t1.FullName == t2.FullName;
    }

    public static bool operator ==(BomType t1, BomType t2)
    {
      return Equals(t1, t2);
    }

    public static bool operator !=(BomType t1, BomType t2)
    {
      return !Equals(t1, t2);
    }

    public override int GetHashCode()
    {
      // The hash is derived from FullName, in line with Equals.
      if (FullName == null)
      {
        return 0;
      }
      return FullName.GetHashCode();
    }

    public BomTypeMatching GetMatching()
    {
      // Created once from the extender and cached. If there is no extender, the result stays null
      // and creation is retried on the next call.
      if (_matching == null)
      {
        BomTypeExtender ext = (BomTypeExtender)Extender;
        if (ext != null)
        {
          _matching = BomTypeMatching.Create(ext);
        }
      }
      return _matching;
    }

    public virtual string GetTranslation()
    {
      string translation = BomMemberProperties.GetTranslation(this);
      // The fallback is the full name with nesting markers turned into dots: "A.B+C" becomes
      // "A.B.C".
      return translation != null ? translation : FullName.Replace("+", ".");
    }

    public virtual string GetLiteralTranslation(string literalValue)
    {
      BomTypeId typeCode = TypeRef.TypeId;
      if (typeCode == BomTypeId.String)
      {
        //always express a string literal with double quotes in the dotnet implementation
        if (!literalValue.StartsWith("\"") || !literalValue.EndsWith("\""))
        {
          literalValue = QuoteAndEscape(literalValue);
        }
      }
      else if (typeCode == BomTypeId.Char)
      {
        // Characters are wrapped in single quotes without any escaping.
        if (!literalValue.StartsWith("'") || !literalValue.EndsWith("'"))
        {
          literalValue = string.Format(System.Globalization.CultureInfo.InvariantCulture, "'{0}'", literalValue);
        }
      }
      else
      {
        if (TypeRef.IsNumericType)
        {
          //we try to be as precise as possible in expressing the literal
          if (typeCode == BomTypeId.Decimal)
          {
            literalValue = literalValue + "M";
          }
          else if (typeCode == BomTypeId.Double)
          {
            literalValue = literalValue + "D";
          }
          else if (typeCode == BomTypeId.Float)
          {
            literalValue = literalValue + "F";
          }
          else
          {
            if (typeCode == BomTypeId.UInt || typeCode == BomTypeId.ULong || typeCode == BomTypeId.UShort)
            {
              literalValue = literalValue + "U";
            }
            if (typeCode == BomTypeId.ULong || typeCode == BomTypeId.Long)
            {
              literalValue = literalValue + "L";
            }
          }
        }
        else
        {
          // Other types get a quoted string passed to a static ConvertFromString on this object's
          // runtime class, with a cast to the type. For a type N.Money and the value 12, the
          // result is (N.Money) <class>.ConvertFromString("12", "N.Money", ?context).
          if (!literalValue.StartsWith("\"") || !literalValue.EndsWith("\""))
          {
            literalValue = QuoteAndEscape(literalValue);
          }
          literalValue = string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0}) {1}.ConvertFromString({2}, \"{3}\", ?context)", FullName, GetType().FullName, literalValue, FullName);
        }
      }
      return literalValue;
    }

    private static string QuoteAndEscape(string str)
    {
      // Each double quote and backslash is prefixed with a backslash, so a"b becomes "a\"b". The
      // buffer is sized for the worst case, where every character is escaped.
      var newValue = new System.Text.StringBuilder(str.Length * 2);
      newValue.Append('"');
      for (int i = 0; i < str.Length; i++)
      {
        char c = str[i];
        if (c == '"' || c == '\\')
        {
          newValue.Append('\\');
        }
        newValue.Append(c);
      }
      newValue.Append('"');
      return newValue.ToString();
    }

    internal void ClearUnresolvedMembers()
    {
      if (this.NestedTypes.Count > 0)
      {
        // Iterates over a copy so items can be removed inside the loop. Unresolved nested types
        // are dropped whole, and resolved ones are cleaned recursively.
        foreach (BomType item in this.NestedTypes.ToArray())
        {
          if (BomMemberProperties.IsUnresolved(item))
          {
            this.NestedTypes.Remove(item);
          }
          else
          {
            item.ClearUnresolvedMembers();
          }
        }
      }


      if (this.RuntimeMembers.Count > 0)
      {
        // Unresolved runtime members are removed without recursion, since they hold no members of
        // their own here.
        foreach (BomRuntimeMember item in this.RuntimeMembers.ToArray())
        {
          if (BomMemberProperties.IsUnresolved(item))
          {
            this.RuntimeMembers.Remove(item);
          }
        }
      }
    }

    internal virtual BomType Copy(BomType declaringType, BomTypeImporter typeImporter)
    {
      // Only the name, category, declaring type, external flag and properties are copied. Members,
      // base type and interfaces are not set by this method.
      BomType copy = new BomType(typeImporter.TargetModel, declaringType, FullName, Category);
      copy.SetIsExternal(this.IsExternal);
      copy.CopyPropertiesFrom(this);

      return copy;
    }
  }
}
