using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Bom.Dynamic;
using ILOG.CoreRuleEngine.Bom.Mutable;
using ILOG.CoreRuleEngine.Bom.Util;
using ILOG.CoreRuleEngine.Util;
using ILOG.J2CsMapping.Collections;
using System;
using System.Collections;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Bom.Dynamic
{
  /// <summary>
  /// <para>
  /// <code>IlrDynamicModelElement</code> is the common root class for a model element
  /// that is built dynamically.
  /// The dynamic BOM model includes class, method, and field.
  /// IlrDynamicModelElement has all the features of a generic mutable model element, and can support persistent properties.
  /// It allows you to do the following:
  /// <ul>
  /// <li> control the visibility, retrieve the name, and FullyQualifiedName</li>
  /// <li> use properties</li>
  /// </ul>
  /// Subclasses of IlrDynamicModelElement are created by IlrDynamicObjectModel and
  /// should not be created by hand.
  /// Concrete implementations of this interface may depend on the programming language
  /// of the elements represented by the model.
  /// </para>
  /// </summary>
  [Serializable]
  [EditorBrowsable(EditorBrowsableState.Never)]
  public abstract class IlrDynamicModelElement : IlrMutableModelElement
  {
    /// <summary>
    /// <para>
    /// The name of the visibility property.
    /// This is <code>"visible"</code>.
    /// </para>
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private const string VisibilityPropName = "visible";

    /// <summary>
    /// <para>
    /// This property is used to give the HIDDEN property
    /// if the visibility property is not to be used
    /// to hide an element.
    /// This is <code>"false"</code>.
    /// </para>
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private const string HiddenPropVal = "false";

    /// <summary>
    /// <para>
    /// Qualifier that specifies that a class is a package.
    /// The value is <code>0</code>.
    /// </para>
    /// </summary>
    /// <see cref="GetQualifiers()">GetQualifiers()</see>
    /// <see cref="SetQualifiers(int)">SetQualifiers(int)</see>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public const int PACKAGE_VISIBILITY = 0;

    /// <summary>
    /// <para>
    /// Qualifier that specifies that a resolution bind class is
    /// an operator ruleset.
    /// The value is <code>1</code>.
    /// </para>
    /// </summary>
    /// <see cref="GetQualifiers()">GetQualifiers()</see>
    /// <see cref="SetQualifiers(int)">SetQualifiers(int)</see>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public const int OPERATOR_QUALIFIER = 1 << 0;

    /// <summary>
    /// <para>
    /// Qualifier that specifies that a method or field has public
    /// visibility.
    /// The value is <code>2</code>.
    /// </para>
    /// </summary>
    /// <see cref="GetQualifiers()">GetQualifiers()</see>
    /// <see cref="SetQualifiers(int)">SetQualifiers(int)</see>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public const int PUBLIC_VISIBILITY = 1 << 1;

    /// <summary>
    /// <para>
    /// Qualifier that specifies that a method or field has protected
    /// visibility.
    /// The value is <code>4</code>.
    /// </para>
    /// </summary>
    /// <see cref="GetQualifiers()">GetQualifiers()</see>
    /// <see cref="SetQualifiers(int)">SetQualifiers(int)</see>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public const int PROTECTED_VISIBILITY = 1 << 2;

    /// <summary>
    /// <para>
    /// Qualifier that specifies that a method or field has private
    /// visibility.
    /// The value is <code>8</code>.
    /// </para>
    /// </summary>
    /// <see cref="GetQualifiers()">GetQualifiers()</see>
    /// <see cref="SetQualifiers(int)">SetQualifiers(int)</see>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public const int PRIVATE_VISIBILITY = 1 << 3;

    /// <summary>
    /// <para>
    /// Qualifier that clear all visibility qualifier.
    /// The value is <code>-15</code>.
    /// </para>
    /// </summary>
    /// <see cref="SetQualifiers(int)">SetQualifiers(int)</see>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public const int CLEAR_VISIBILITY = ~(PUBLIC_VISIBILITY | PROTECTED_VISIBILITY
        | PRIVATE_VISIBILITY | PACKAGE_VISIBILITY);

    /// <summary>
    /// <para>
    /// Qualifier that specifies that a method or field is static.
    /// The value is <code>16</code>.
    /// </para>
    /// </summary>
    /// <see cref="GetQualifiers()">GetQualifiers()</see>
    /// <see cref="SetQualifiers(int)">SetQualifiers(int)</see>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public const int STATIC_QUALIFIER = 1 << 4;

    /// <summary>
    /// <para>
    /// Qualifier that specifies that a method or field is final.
    /// The value is <code>32</code>.
    /// </para>
    /// </summary>
    /// <see cref="GetQualifiers()">GetQualifiers()</see>
    /// <see cref="SetQualifiers(int)">SetQualifiers(int)</see>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public const int FINAL_QUALIFIER = 1 << 5;

    /// <summary>
    /// <para>
    /// Qualifier that specifies that a field is
    /// transient.
    /// The value is <code>64</code>.
    /// </para>
    /// </summary>
    /// <see cref="GetQualifiers()">GetQualifiers()</see>
    /// <see cref="SetQualifiers(int)">SetQualifiers(int)</see>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public const int TRANSIENT_QUALIFIER = 1 << 6;

    /// <summary>
    /// <para>
    /// Qualifier that specifies that a field is
    /// volatile.
    /// The value is <code>128</code>.
    /// </para>
    /// </summary>
    /// <see cref="GetQualifiers()">GetQualifiers()</see>
    /// <see cref="SetQualifiers(int)">SetQualifiers(int)</see>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public const int VOLATILE_QUALIFIER = 1 << 7;

    /// <summary>
    /// <para>
    /// Qualifier that specifies that a method is
    /// synchronized.
    /// The value is <code>256</code>.
    /// </para>
    /// </summary>
    /// <see cref="GetQualifiers()">GetQualifiers()</see>
    /// <see cref="SetQualifiers(int)">SetQualifiers(int)</see>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public const int SYNCHRONIZED_QUALIFIER = 1 << 8;

    /// <summary>
    /// <para>
    /// Qualifier that specifies that a method or a class is
    /// abstract.
    /// The value is <code>512</code>.
    /// </para>
    /// </summary>
    /// <see cref="GetQualifiers()">GetQualifiers()</see>
    /// <see cref="SetQualifiers(int)">SetQualifiers(int)</see>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public const int ABSTRACT_QUALIFIER = 1 << 9;

    /// <summary>
    /// <para>
    /// Qualifier that specifies that a class is
    /// an interface.
    /// The value is <code>1024</code>.
    /// </para>
    /// </summary>
    /// <see cref="GetQualifiers()">GetQualifiers()</see>
    /// <see cref="SetQualifiers(int)">SetQualifiers(int)</see>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public const int INTERFACE_QUALIFIER = 1 << 10;

    /// <summary>
    /// <para>
    /// Qualifier that specifies that a method or a constructor
    /// supports variable arguments.
    /// The value is <code>2048</code>.
    /// </para>
    /// </summary>
    /// <see cref="GetQualifiers()">GetQualifiers()</see>
    /// <see cref="SetQualifiers(int)">SetQualifiers(int)</see>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public const int VARARGS_QUALIFIER = 1 << 11;

    /// <summary>
    /// <para>
    /// Qualifier that specifies that a field or an index property cannot
    /// be modified.
    /// The value is <code>4096</code>.
    /// </para>
    /// </summary>
    /// <see cref="GetQualifiers()">GetQualifiers()</see>
    /// <see cref="SetQualifiers(int)">SetQualifiers(int)</see>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public const int READONLY_QUALIFIER = 1 << 12;

    /// <summary>
    /// <para>
    /// Qualifier that specifies that an index property cannot
    /// be read.
    /// The value is <code>8192</code>.
    /// </para>
    /// </summary>
    /// <see cref="GetQualifiers()">GetQualifiers()</see>
    /// <see cref="SetQualifiers(int)">SetQualifiers(int)</see>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public const int WRITEONLY_QUALIFIER = 1 << 13;

    /// <summary>
    /// <para>
    /// The object model that owns this model element.
    /// </para>
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private IlrObjectModel objectModel;

    /// <summary>
    /// <para>
    /// The name of this model element.
    /// </para>
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private string name;

    /// <summary>
    /// <para>
    /// The properties associated to this model element.
    /// </para>
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private IlrProperties properties;

    /// <summary>
    /// <para>
    /// Cache of the fully qualified name of this model element.
    /// </para>
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public string fullyQualifiedName;

    /// <summary>
    /// <para>
    /// Mapping between qualifier value and its descriptive name.
    /// </para>
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected internal readonly static IDictionary Modifiers;

    static IlrDynamicModelElement()
    {
      {
        // The table maps single qualifier bits to keywords. Visibility bits are not listed, and
        // PACKAGE_VISIBILITY is 0 and so cannot be tested as a bit.
        Modifiers = (new System.Collections.Hashtable());
        Collections.Put(Modifiers, OPERATOR_QUALIFIER, "operator");
        Collections.Put(Modifiers, STATIC_QUALIFIER, "static");
        Collections.Put(Modifiers, FINAL_QUALIFIER, "final");
        Collections.Put(Modifiers, TRANSIENT_QUALIFIER, "transient");
        Collections.Put(Modifiers, VOLATILE_QUALIFIER, "volatile");
        Collections.Put(Modifiers, SYNCHRONIZED_QUALIFIER, "synchronized");
        Collections.Put(Modifiers, ABSTRACT_QUALIFIER, "abstract");
        Collections.Put(Modifiers, INTERFACE_QUALIFIER, "interface");
        Collections.Put(Modifiers, VARARGS_QUALIFIER, "varArgs");
        Collections.Put(Modifiers, READONLY_QUALIFIER, "readonly");
        Collections.Put(Modifiers, WRITEONLY_QUALIFIER, "writeonly");
      };
    }
    #region Constructors

    /// <summary>
    /// <para>
    /// Constructs a new dynamic model element.
    /// </para>
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected internal IlrDynamicModelElement()
    {
      // Both caches start empty. The qualified name is computed on first request, and the property
      // set is created on first write.
      fullyQualifiedName = null;
      properties = null;
    }

    /// <summary>
    /// <para>
    /// Constructs a new dynamic model element with no name associated to it.
    /// </para>
    /// </summary>
    /// <param name="objectModel">the object model that owns this model element</param>
    /// <see cref="GetObjectModel()">GetObjectModel()</see>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected internal IlrDynamicModelElement(IlrObjectModel objectModel)
    {
      fullyQualifiedName = null;
      properties = null;
      this.objectModel = objectModel;
    }

    /// <summary>
    /// <para>
    /// Constructs a new dynamic model element.
    /// </para>
    /// </summary>
    /// <param name="objectModel">the object model that owns this model element</param>
    /// <param name="name">the name of this model element</param>
    /// <see cref="GetObjectModel()">GetObjectModel()</see>
    /// <see cref="GetName()">GetName()</see>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected internal IlrDynamicModelElement(IlrObjectModel objectModel, string name)
    {
      fullyQualifiedName = null;
      properties = null;
      this.objectModel = objectModel;
      this.name = name;
    }

    #endregion

    #region Model element

    /// <summary>
    /// <para>
    /// Gets the object model this model element belongs to.
    /// </para>
    /// <para>
    /// Returns an IlrObjectModel.
    /// </para>
    /// </summary>
    /// <returns>an IlrObjectModel</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IlrObjectModel GetObjectModel()
    {
      return (IlrObjectModel)objectModel;
    }

    /// <summary>
    /// <para>
    /// Gets the dynamic object model this model element belongs to.
    /// </para>
    /// <para>
    /// Returns an IlrDynamicObjectModel.
    /// </para>
    /// </summary>
    /// <returns>an IlrDynamicObjectModel</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrDynamicObjectModel GetDynamicObjectModel()
    {
      // This returns null when the owner is not a dynamic object model or is unset. Callers that
      // fire events or test for listeners rely on this null check.
      if (objectModel is IlrDynamicObjectModel)
      {
        return (IlrDynamicObjectModel)objectModel;
      }
      return null;
    }

    /// <summary>
    /// <para>
    /// Sets the object model this model element belongs to.
    /// </para>
    /// </summary>
    /// <param name="objectModel">the object model that owns this model element</param>
    /// <see cref="GetObjectModel()">GetObjectModel()</see>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void SetObjectModel(IlrObjectModel objectModel)
    {
      this.objectModel = objectModel;
    }

    /// <summary>
    /// <para>
    /// Tests whether this IlrDynamicModelElement is visible.
    /// </para>
    /// <para>
    /// This does not mean much in the case of a dynamic element.
    /// Returns false if the element has a property visibility with value false.
    /// </para>
    /// <para>
    /// Return true if this IlrDynamicModelElement is visible
    /// </para>
    /// </summary>
    /// <returns>true if visible</returns>
    /// <see cref="SetVisible(bool)">SetVisible(bool)</see>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual bool IsVisible()
    {
      {
        object value = GetPropertyValue(VisibilityPropName);
        // An element counts as hidden only when the "visible" property holds the string "false". A
        // missing property set, a missing property or any non-string value all leave the element
        // visible.
        return !(value is string) || !value.Equals(HiddenPropVal);
      }
    }

    /// <summary>
    /// <para>
    /// Gets the object model that owns this dynamic model element.
    /// </para>
    /// <para>
    /// Returns an IlrMutableObjectModel.
    /// </para>
    /// </summary>
    /// <returns>an IlrMutableObjectModel</returns>
    /// <see cref="GetObjectModel()">GetObjectModel()</see>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IlrMutableObjectModel GetMutableObjectModel()
    {
      // The cast yields null for a null owner and throws InvalidCastException for an owner that is
      // not mutable.
      return (IlrMutableObjectModel)objectModel;
    }

    /// <summary>
    /// <para>
    /// Changes the visibility of this IlrDynamicModelElement.
    /// Sets the property visibility to false if the context value is false.
    /// </para>
    /// </summary>
    /// <param name="visibleFlag">the new visibility state</param>
    /// <see cref="IsVisible()">IsVisible()</see>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void SetVisible(bool visibleFlag)
    {
      if (visibleFlag)
      {
        // Showing the element removes the property rather than storing "true", so a visible
        // element carries no "visible" entry. With no property set at all, this does nothing and
        // fires no event.
        RemoveProperty(VisibilityPropName);
      }
      else
      {
        // Hiding stores "false" as a persistent property. The base SupportsPersistentProperties
        // returns false, so on an element that does not override it this call throws
        // NotSupportedException.
        SetPersistentProperty(VisibilityPropName, HiddenPropVal);
      }
    }

    /// <summary>
    /// <para>
    /// Gets the name of this model element.
    /// </para>
    /// <para>
    /// Returns a string.
    /// </para>
    /// </summary>
    /// <returns>a string</returns>
    /// <see cref="SetName(string)">SetName(string)</see>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual string GetName()
    {
      return name;
    }

    /// <summary>
    /// <para>
    /// Sets the name of this model element.
    /// </para>
    /// </summary>
    /// <param name="name">the new name</param>
    /// <see cref="GetName()">GetName()</see>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void SetName(string name)
    {
      // An update event fires on every call, even when the new name equals the old one.
      string oldName = InternalSetName(name);
      FireUpdate("name", oldName, name);
    }

    /// <summary>
    /// <para>
    /// Internal method that sets the name and flushes the FullyQualifiedName cache
    /// when a previous name has changed.
    /// </para>
    /// </summary>
    /// <param name="name">the new name</param>
    /// <returns>the older name of this model element</returns>
    /// <see cref="SetName(string)">SetName(string)</see>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected internal string InternalSetName(string name)
    {
      {
        // The old name is read before it is overwritten because SetName needs it as the old value
        // of the "name" event.
        string oldName = this.name;
        this.name = name;
        // The cached qualified names are flushed only when a previous name existed. Naming an
        // element for the first time skips the visitor, since no name could have been cached from
        // it yet.
        if (oldName != null)
        {
          (new CacheFlusher()).Visit(this);
        }
        return oldName;
      }
    }


    /// <summary>
    /// <para>
    /// Remove blank space in name
    /// </para>
    /// </summary>
    /// <param name="name">the name to parse</param>
    /// <returns>name without spaces</returns>
    /// <see cref="GetName()">GetName()</see>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected internal static string ToJavaIdentifier(string name)
    {
      if (name == null)
      {
        return null;
      }
      // Only the space character is replaced. For example, "my field" becomes "my_field", while
      // tabs and other whitespace are kept.
      string trName = name.Replace(' ', '_');
      return trName;
    }

    /// <summary>
    /// <para>
    /// Gets the namespace in which this model element is defined.
    /// </para>
    /// <para>
    /// Returns an IlrNamespace.
    /// </para>
    /// </summary>
    /// <returns>an IlrNamespace</returns>
    /// <see cref="GetFullyQualifiedName()">GetFullyQualifiedName()</see>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract IlrNamespace GetEnclosingNamespace();

    /// <summary>
    /// <para>
    /// Gets the fully qualified name of this model element.
    /// This full name includes the name space in which this model element is
    /// defined.
    /// </para>
    /// <para>
    /// Returns a string.
    /// </para>
    /// </summary>
    /// <returns>a string</returns>
    /// <see cref="GetName()">GetName()</see>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual string GetFullyQualifiedName()
    {
      {
        // A null cache means the name must be computed again. CacheFlusher resets the field to
        // null whenever a name above or on this element changes.
        if (fullyQualifiedName == null)
        {
          fullyQualifiedName = IlrModelUtilities.GetFullyQualifiedName(this);
        }
        return fullyQualifiedName;
      }
    }

    /// <summary>
    /// <para>
    /// Gets the display name of this model element.
    /// </para>
    /// <para>
    /// Returns a string.
    /// </para>
    /// </summary>
    /// <returns>a string</returns>
    /// <see cref="GetName()">GetName()</see>
    /// <see cref="GetFullyQualifiedName()">GetFullyQualifiedName()</see>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual string GetDisplayName()
    {
      return GetFullyQualifiedName();
    }

    /// <summary>
    /// <para>
    /// Gets the displayed name of this model element.
    /// </para>
    /// <para>
    /// Returns a string.
    /// </para>
    /// </summary>
    /// <returns>a string</returns>
    /// <see cref="GetName()">GetName()</see>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual string GetShortDisplayName()
    {
      return GetName();
    }

    /// <summary>
    /// <para>
    /// Internal method for using utilizing unused spaces in internal arrays.
    /// </para>
    /// <para>
    /// May not work correctly for all implementations.
    /// </para>
    /// </summary>
    /// <param name="list">list</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected internal void TrimToSize(ArrayList list)
    {
      // A null list is ignored. Otherwise the list's capacity is trimmed, then each dynamic
      // element inside trims its own storage.
      if (list != null)
      {
        list.TrimToSize();
        int size = list.Count;
        for (int i = 0; i < size; i++)
        {
          object item = list[i];
          if (item is IlrDynamicModelElement)
          {
            ((IlrDynamicModelElement)item).TrimToSize();
          }
        }
      }
    }

    /// <summary>
    /// <para>
    /// Internal method for using unused spaces in internal arrays.
    /// </para>
    /// <para>
    /// May not work correctly for all implementations.
    /// </para>
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void TrimToSize()
    {
    }
    #endregion

    #region Transient properties

    /// <summary>
    /// <para>
    /// Gets an iterator over property names.
    /// </para>
    /// <para>
    /// Returns an IIterator.
    /// </para>
    /// </summary>
    /// <returns>an IIterator</returns>
    /// <see cref="GetProperty(string)">GetProperty(string)</see>
    /// <see cref="ILOG.CoreRuleEngine.Bom.IlrTransientProperties.PropertyNames()">ILOG.CoreRuleEngine.Bom.IlrTransientProperties.PropertyNames()</see>
  [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual IIterator PropertyNames()
    {
      if (properties == null)
      {
        // An element without properties yields an empty iterator rather than null.
        return new IteratorAdapter(ILOG.J2CsMapping.Collections.Collections.EMPTY_LIST.GetEnumerator());
      }
      return properties.PropertyNames();
    }

    /// <summary>
    /// <para>
    /// Gets the value of a property by name.
    /// Returns null if no properties are associated to this element.
    /// </para>
    /// <para>
    /// Returns an object.
    /// </para>
    /// <para>
    /// May throw an ArgumentNullException exception.
    /// </para>
    /// </summary>
    /// <param name="propertyName">the name of the property to retrieve</param>
    /// <returns>an object</returns>
    /// <exception cref="ArgumentNullException">thrown when the context is `null`.</exception>
    /// <see cref="GetPropertyValue(string)">GetPropertyValue(string)</see>
    /// <see cref="ILOG.CoreRuleEngine.Bom.IlrTransientProperties.GetPropertyValue(System.String)">ILOG.CoreRuleEngine.Bom.IlrTransientProperties.GetPropertyValue(System.String)</see>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public object GetProperty(string propertyName)
    {
      if (properties != null)
      {
        // No property set means no properties, so this returns null without creating one.
        return ((IlrTransientProperties)properties).GetPropertyValue(propertyName);
      }
      return null;
    }

    /// <summary>
    /// <para>
    /// Sets the value of a property by name.
    /// </para>
    /// <para>
    /// May throw an ArgumentNullException exception.
    /// </para>
    /// </summary>
    /// <param name="propertyName">the name of the property being set</param>
    /// <param name="value">the value assigned to the property</param>
    /// <exception cref="ArgumentNullException">thrown when the context is `null`.</exception>
    /// <see cref="SetPropertyValue(string, object)">SetPropertyValue(string, object)</see>
    /// <see cref="ILOG.CoreRuleEngine.Bom.IlrTransientProperties.SetPropertyValue(System.String, System.Object)">ILOG.CoreRuleEngine.Bom.IlrTransientProperties.SetPropertyValue(System.String, object)</see>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void SetProperty(string propertyName, object value)
    {
      SetPropertyValue(propertyName, value);
    }

    /// <summary>
    /// <para>
    /// Gets the value of a property by name.
    /// </para>
    /// <para>
    /// Returns an object.
    /// </para>
    /// <para>
    /// May throw an ArgumentNullException exception.
    /// </para>
    /// </summary>
    /// <param name="propertyName">the name of the property being retrieved</param>
    /// <returns>an object</returns>
    /// <exception cref="ArgumentNullException">thrown when the context is `null`.</exception>
    /// <see cref="GetProperty(string)">GetProperty(string)</see>
    /// <see cref="ILOG.CoreRuleEngine.Bom.IlrTransientProperties.GetPropertyValue(System.String)">ILOG.CoreRuleEngine.Bom.IlrTransientProperties.GetPropertyValue(System.String)</see>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual object GetPropertyValue(string propertyName)
    {
      return GetPropertyValue(propertyName, null);
    }

    /// <summary>
    /// <para>
    /// Gets the value of a property by name.
    /// </para>
    /// <para>
    /// Returns an object.
    /// </para>
    /// <para>
    /// May throw an ArgumentNullException exception.
    /// </para>
    /// </summary>
    /// <param name="propertyName">the name of the property being retrieved</param>
    /// <param name="defaultValue">the default value</param>
    /// <returns>an object</returns>
    /// <exception cref="ArgumentNullException">thrown when the context is `null`.</exception>
    /// <see cref="GetProperty(string)">GetProperty(string)</see>
    /// <see cref="ILOG.CoreRuleEngine.Bom.IlrTransientProperties.GetPropertyValue(System.String, System.Object)">ILOG.CoreRuleEngine.Bom.IlrTransientProperties.GetPropertyValue(System.String, object)</see>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual object GetPropertyValue(string propertyName, object defaultValue)
    {
      // The default value is returned both when no property set exists and, through the property
      // set, when the name is absent.
      if (properties != null)
      {
        return ((IlrTransientProperties)properties).GetPropertyValue(propertyName, defaultValue);
      }
      return defaultValue;
    }

    /// <summary>
    /// <para>
    /// Sets the value of a property by name.
    /// </para>
    /// <para>
    /// May throw an ArgumentNullException exception.
    /// </para>
    /// </summary>
    /// <param name="propertyName">the name of the property being set</param>
    /// <param name="value">the value to be assigned to the property</param>
    /// <exception cref="ArgumentNullException">thrown when the context is `null`.</exception>
    /// <see cref="SetProperty(string, object)">SetProperty(string, object)</see>
    /// <see cref="ILOG.CoreRuleEngine.Bom.IlrTransientProperties.SetPropertyValue(System.String, System.Object)">ILOG.CoreRuleEngine.Bom.IlrTransientProperties.SetPropertyValue(System.String, object)</see>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void SetPropertyValue(string propertyName, object value)
    {
      // The old value stays null on the first write and whenever no listener is registered, so
      // listeners may receive null even when a value was replaced.
      object oldValue = null;
      if (properties == null)
      {
        // The property set is created lazily on first write, so elements that never use properties
        // hold none.
        properties = new IlrDynamicProperties();
      }
      else
      {
        // The current value is only looked up when someone listens, which saves a lookup on the
        // common path.
        if (HasListeners())
        {
          oldValue = ((IlrTransientProperties)properties).GetPropertyValue(propertyName);
        }
      }
      properties.SetPropertyValue(propertyName, value);
      // Property events carry the property name prefixed with "@", for example "@visible". This
      // keeps them apart from member events such as "name".
      FireUpdate("@" + propertyName, oldValue, value);
    }

    /// <summary>
    /// <para>
    /// Removes the property from the set associated to this transient property
    /// holder.
    /// </para>
    /// <para>
    /// May throw an ArgumentNullException exception.
    /// </para>
    /// </summary>
    /// <param name="propertyName">the name of the property to remove</param>
    /// <exception cref="ArgumentNullException">thrown when the context is `null`.</exception>
    /// <see cref="ILOG.CoreRuleEngine.Bom.IlrTransientProperties.RemoveProperty(System.String)">ILOG.CoreRuleEngine.Bom.IlrTransientProperties.RemoveProperty(System.String)</see>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void RemoveProperty(string propertyName)
    {
      if (properties != null)
      {
        // Nothing happens when no property set exists. Otherwise the removal event fires even if
        // the property was absent, with a null old value in that case.
        object oldValue = null;
        if (HasListeners())
        {
          oldValue = GetProperty(propertyName);
        }
        properties.RemoveProperty(propertyName);
        FireUpdate("@" + propertyName, oldValue, null);
      }
    }

    /// <summary>
    /// <para>
    /// Sets the value of a persistent String property by name.
    /// </para>
    /// <para>
    /// May throw an ArgumentNullException exception and a NotSupportedException exception.
    /// </para>
    /// </summary>
    /// <param name="propertyName">The name of the property being set.</param>
    /// <param name="value">The value assigned to the property.</param>
    /// <exception cref="ArgumentNullException">thrown when the context is `null`.</exception>
    /// <see cref="ILOG.CoreRuleEngine.Bom.IlrTransientProperties.SetPersistentProperty(System.String, System.String)">ILOG.CoreRuleEngine.Bom.IlrTransientProperties.SetPersistentProperty(System.String, string)</see>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void SetPersistentProperty(string propertyName, string
      value)
    {
      // Persistent storage is refused with NotSupportedException unless a subclass enables it. The
      // property set is neither created nor changed before the refusal.
      if (SupportsPersistentProperties())
      {
        {
          object oldValue = null;
          if (properties == null)
          {
            properties = new IlrDynamicProperties();
          }
          else
          {
            if (HasListeners())
            {
              oldValue = GetProperty(propertyName);
            }
          }
          properties.SetPersistentProperty(propertyName, value);
          FireUpdate("@" + propertyName, oldValue, value);
        }
      }
      else
      {
        throw new System.NotSupportedException();
      }
    }

    /// <summary>
    /// <para>
    /// Sets a persistent property.
    /// </para>
    /// <para>
    /// May throw an ArgumentNullException exception and a NotSupportedException exception.
    /// </para>
    /// </summary>
    /// <param name="propertyName">The name of the property being set.</param>
    /// <param name="value">The value assigned to the property.</param>
    /// <exception cref="ArgumentNullException">thrown when the context is `null`.</exception>
    /// <see cref="ILOG.CoreRuleEngine.Bom.IlrTransientProperties.SetPersistentProperty(System.String, ILOG.CoreRuleEngine.Bom.IlrProperties)">ILOG.CoreRuleEngine.Bom.IlrTransientProperties.SetPersistentProperty(System.String, ILOG.CoreRuleEngine.Bom.IlrProperties)</see>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void SetPersistentProperty(string propertyName, IlrProperties
      value)
    {
      // This follows the same rules as the string overload: it throws when persistence is
      // unsupported, and the old value is looked up only when listeners exist.
      if (SupportsPersistentProperties())
      {
        {
          object oldValue = null;
          if (properties == null)
          {
            properties = new IlrDynamicProperties();
          }
          else
          {
            if (HasListeners())
            {
              oldValue = GetProperty(propertyName);
            }
          }
          properties.SetPersistentProperty(propertyName, value);
          FireUpdate("@" + propertyName, oldValue, value);
        }
      }
      else
      {
        throw new System.NotSupportedException();
      }
    }

    /// <summary>
    /// <para>
    /// Tests whether the specified property is stored in a persistent way or not.
    /// </para>
    /// <para>
    /// Returns true if property is persistent.
    /// </para>
    /// <para>
    /// May throw an ArgumentNullException exception.
    /// </para>
    /// </summary>
    /// <param name="propertyName">The name of the property to test.</param>
    /// <returns>true if property is persistent</returns>
    /// <exception cref="ArgumentNullException">thrown when the context is `null`.</exception>
    /// <see cref="SetPersistentProperty(string, IlrProperties)">SetPersistentProperty(string, IlrProperties)</see>
    /// <see cref="SetPersistentProperty(string, string)">SetPersistentProperty(string, string)</see>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual bool IsPropertyPersistent(string propertyName)
    {
      // An element without a property set has no persistent properties.
      return properties != null && properties.IsPropertyPersistent(propertyName);
    }

    /// <summary>
    /// <para>
    /// Returns whether this transient property holder can store property in a persistent way.
    /// </para>
    /// </summary>
    /// <returns>the persistence status of this transient property holder.</returns>
    /// <see cref="SetPersistentProperty(string, IlrProperties)">SetPersistentProperty(string, IlrProperties)</see>
    /// <see cref="SetPersistentProperty(string, string)">SetPersistentProperty(string, string)</see>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual bool SupportsPersistentProperties()
    {
      // Subclasses must override this to allow SetPersistentProperty and SetVisible(false).
      return false;
    }

    /// <summary>
    /// <para>
    /// Returns the value of the specified property as a String value.
    /// Return null if the properties associated to this element are null or if
    /// the specified property is not a String value.
    /// </para>
    /// <para>
    /// Returns a string.
    /// </para>
    /// <para>
    /// May throw an ArgumentNullException exception.
    /// </para>
    /// </summary>
    /// <param name="propName">the name of the String property to retrieve</param>
    /// <returns>a string</returns>
    /// <exception cref="ArgumentNullException">thrown when the context is `null`.</exception>
    /// <see cref="GetPropertyValue(string)">GetPropertyValue(string)</see>
    /// <see cref="SetStringProp(string, string)">SetStringProp(string, string)</see>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected internal string GetStringProp(string propName)
    {
      // Non-string values are reported as null, the same as an absent property.
      object value = GetPropertyValue(propName);
      if (value is string)
      {
        return (string)value;
      }
      return null;
    }

    /// <summary>
    /// <para>
    /// Sets the String value of a persistent property.
    /// If the context value is `null` or the empty string then the property is removed.
    /// </para>
    /// <para>
    /// May throw an ArgumentNullException exception.
    /// </para>
    /// </summary>
    /// <param name="propName">the name of the property being set</param>
    /// <param name="value">the value to be assigned to the property</param>
    /// <exception cref="ArgumentNullException">thrown when the context is `null`.</exception>
    /// <see cref="SetPersistentProperty(string, string)">SetPersistentProperty(string, string)</see>
    /// <see cref="GetStringProp(string)">GetStringProp(string)</see>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected internal void SetStringProp(string propName, string value)
    {
      // A null or empty value removes the property rather than storing "". For example,
      // SetStringProp("doc", "") leaves GetStringProp("doc") returning null.
      if (value != null && !value.Equals(""))
      {
        SetPersistentProperty(propName, value);
      }
      else
      {
        RemoveProperty(propName);
      }
    }

    /// <summary>
    /// <para>
    /// Adds all the properties in the given map of properties to this set.
    /// </para>
    /// </summary>
    /// <param name="properties">an IlrProperties</param>
    /// <see cref="ILOG.CoreRuleEngine.Bom.IlrTransientProperties.AddAll(ILOG.CoreRuleEngine.Bom.IlrProperties)">ILOG.CoreRuleEngine.Bom.IlrTransientProperties.AddAll(ILOG.CoreRuleEngine.Bom.IlrProperties)</see>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void AddAll(IlrProperties properties)
    {
      // Bulk addition creates the property set if needed but fires no update events, unlike the
      // single-property setters.
      if (this.properties == null)
      {
        this.properties = new IlrDynamicProperties();
      }
      this.properties.AddAll(properties);
    }
    #endregion

    /// <summary>
    /// <para>
    /// Internal method that returns a real type if the given argument type represents
    /// a missing reference.
    /// </para>
    /// <para>
    /// Returns an IlrType.
    /// </para>
    /// </summary>
    /// <param name="type">an IlrType</param>
    /// <returns>an IlrType</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IlrType FixType(IlrType type)
    {
      // A type reporting IsMissingReference is cast to IlrDynamicMissingReference. Any other
      // implementation returning true here would throw InvalidCastException.
      if (type != null && type.IsMissingReference())
      {
        {
          IlrDynamicMissingReference reference = (IlrDynamicMissingReference)type;
          IlrType realreference = reference.GetRealType();
          // While the missing reference has not been resolved to a real type, the missing
          // reference itself is returned unchanged.
          if (realreference != null)
          {
            return realreference;
          }
        }
      }
      return type;
    }

    /// <summary>
    /// <para>
    /// Internal method that tests whether event listeners are associated to this
    /// mutable model element through its dynamic object model.
    /// </para>
    /// <para>
    /// Returns true if listeners are registered to this dynamic object model.
    /// </para>
    /// </summary>
    /// <returns>true if listeners are registered</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected internal bool HasListeners()
    {
      // Without a dynamic object model there is nobody to notify, so this reports false.
      return GetDynamicObjectModel() != null && GetDynamicObjectModel().HasListeners();
    }

    /// <summary>
    /// <para>
    /// Internal method that fires an update event for a string argument.
    /// </para>
    /// </summary>
    /// <param name="property">the property name</param>
    /// <param name="oldValue">the old value</param>
    /// <param name="value">the new value</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected internal void FireUpdate(string property, object oldValue, object
      value)
    {
      // Events are only sent through a dynamic object model. Elements owned by another kind of
      // model, or by none, fire nothing.
      if (GetDynamicObjectModel() != null)
      {
        GetDynamicObjectModel().FireUpdate(this, property, oldValue, value);
      }
    }

    /// <summary>
    /// <para>
    /// Internal method that fires an update event for a boolean argument.
    /// </para>
    /// </summary>
    /// <param name="property">the property name</param>
    /// <param name="oldValue">the old value</param>
    /// <param name="value">the new value</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected internal void FireUpdate(string property, bool oldValue, bool
      value)
    {
      // Unlike the object overload, this one suppresses the event when the old and new values are
      // equal.
      if (GetDynamicObjectModel() != null && oldValue != value)
      {
        GetDynamicObjectModel().FireUpdate(this, property, oldValue, value);
      }
    }

    /// <summary>
    /// <para>
    /// Visitor that clears the cached fully qualified names of a model element
    /// and of the members it contains.
    /// </para>
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class CacheFlusher : IlrVisitor
    {
      /// <summary>
      /// <para>
      /// Clears the cached fully qualified name of a dynamic model element.
      /// </para>
      /// </summary>
      /// <param name="modelElement">the model element to inspect</param>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Inspect(IlrModelElement modelElement)
      {
        // Only dynamic elements hold a cache. Other model elements visited here are left
        // untouched.
        if (modelElement is IlrDynamicModelElement)
        {
          ((IlrDynamicModelElement)modelElement).fullyQualifiedName = null;
        }
      }

      /// <summary>
      /// <para>
      /// Clears the cached names of a class and visits its members and array type.
      /// </para>
      /// </summary>
      /// <param name="clazz">the class to inspect</param>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Inspect(IlrClass clazz)
      {
        // The class's own cache is cleared first. Then every member is visited, because member
        // qualified names embed the class name.
        Inspect((IlrModelElement)clazz);
        IterateVisit(clazz.GetMethods());
        IterateVisit(clazz.GetAttributes());
        IterateVisit(clazz.GetComponentProperties());
        IterateVisit(clazz.GetIndexedComponentProperties());
        IterateVisit(clazz.GetConstructors());
        Visit(clazz.GetDestructor());
        // HasArrayType is checked instead of calling GetArrayType directly. GetArrayType would
        // create the array class on demand just to flush it.
        if (clazz.HasArrayType())
        {
          Visit(clazz.GetArrayType());
        }
      }

      /// <summary>
      /// <para>
      /// Clears the cached raw name of a dynamic class, then inspects it as a class.
      /// </para>
      /// </summary>
      /// <param name="clazz">the dynamic class to inspect</param>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Inspect(IlrDynamicClass clazz)
      {
        // The raw-name cache only exists on dynamic classes, so it is cleared here before the
        // shared class handling runs.
        clazz.fullyQualifiedRawName = null;
        Inspect((IlrClass)clazz);
      }
    }
  }
}
