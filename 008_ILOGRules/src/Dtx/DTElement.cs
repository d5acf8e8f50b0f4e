using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using ILOG.Rules.Dt.Model.Expression;
using ILOG.Rules.Xml;
using ILOG.Rules.Dt.Model.Common;
using ILOG.Rules.Dt;
namespace ILOG.Rules.Dtx
{
/// <summary>
/// XML element of a decision table document.
/// </summary>
public class DTElement : XmlElement, ILOG.Rules.Dt.Model.Common.DTModelElement, ILOG.Rules.Dt.Model.DTElement, ILOG.Rules.Shared.Model.IlrDecorableElement, ICloneable
{
/// <summary>
/// Property names starting with this prefix live only in memory and are never written to the XML;
/// every other name is stored as a Property child element.
/// </summary>
public const string TransientPrefix = "*:";
protected static readonly int EnabledFlag;
protected static readonly int MustValidateFlag;
protected static readonly int TaggedFlag;
protected static readonly int IsValidFlag;
internal static readonly int CheckExpressionErrorFlag;
protected static int LastUsedFlag;
private System.Collections.Specialized.BitVector32 _flags;
private System.Collections.Specialized.HybridDictionary _transientProperties;
/// <summary>
/// Each mask is chained off the previous one, so the five flags take distinct consecutive bits;
/// subclasses chain further flags from LastUsedFlag to avoid colliding with these.
/// </summary>
static DTElement()
{
    EnabledFlag               = System.Collections.Specialized.BitVector32.CreateMask();
    MustValidateFlag          = System.Collections.Specialized.BitVector32.CreateMask(EnabledFlag);
    TaggedFlag                = System.Collections.Specialized.BitVector32.CreateMask(MustValidateFlag);
    IsValidFlag               = System.Collections.Specialized.BitVector32.CreateMask(TaggedFlag);
    CheckExpressionErrorFlag  = System.Collections.Specialized.BitVector32.CreateMask(IsValidFlag);
    // Subclasses must call CreateMask(LastUsedFlag) for their own flags and then advance
    // LastUsedFlag, or two flags would share a bit.
    LastUsedFlag              = CheckExpressionErrorFlag;
}
protected internal DTElement(String prefix, String localName, String namespaceURI, DTDocument dtDocument)
    : base(prefix, localName, namespaceURI, dtDocument) {
    // New elements start with only MustValidateFlag set, so the first Validate() call always runs
    // ValidateCore; Enabled, Tagged and IsValid start false.
    _flags = new System.Collections.Specialized.BitVector32(MustValidateFlag);
}
public DTDocument DTDocument{
    get { return (DTDocument)OwnerDocument; }
}
public DTDocument OwnerDTDocument {
    get { return (DTDocument)OwnerDocument; }
}
/// <summary>
/// Gets the <code>IlrDTExpressionManager</code> associated to the <code>DTElement</code>.
/// </summary>
/// <returns><code>IlrDTExpressionManager</code></returns>
public IlrDTExpressionManager ExpressionManager {
    get { return DTDocument.ExpressionManager; }
}
public bool GetFlag(int flag) {
    return _flags[flag];
}
public void SetFlag(int flag, bool value) {
    _flags[flag] = value;
}
internal void Invalidate() {
    InvalidateCore();
}
/// <summary>
/// Sets <code>this</code> invalid, so that it is revalidated at the next call of the
/// <code>Validate()</code> method.
/// </summary>
protected virtual void InvalidateCore() {
    SetFlag(MustValidateFlag, true);
}
/// <summary>
/// Validates the <code>DTElement</code> if it must be validated.
/// </summary>
public void Validate() {
    // The flag is cleared before ValidateCore runs, so a nested Validate() call on this element
    // during validation returns at once instead of recursing.
    if (GetFlag(MustValidateFlag)) {
        SetFlag(MustValidateFlag,false);
        ValidateCore();
    }
}
protected virtual void ValidateCore() {}
public bool IsTagged {
    get { return GetFlag(TaggedFlag); }
    set { SetFlag(TaggedFlag, value); }
}
internal void CallOnAttributeChanged(XmlAttribute attribute) {
    OnAttributeChanged(attribute);
}
/// <summary>
/// Called when an attribute of this element has changed.
/// </summary>
/// <param name="attribute">changed attribute</param>
protected virtual void OnAttributeChanged(XmlAttribute attribute) {
}
/// <summary>
/// The new element is not attached to the tree; the caller must insert it where it belongs.
/// </summary>
internal DTElement CreateTextElement(String localName, String text, bool useCData) {
    DTElement element = new DTElement(null, localName, NamespaceURI, DTDocument);
    DTUtilities.SetElementText(element, text, useCData);
    return element;
}
public override string ToString() {
    return "DTElement: <" + LocalName + "/>";
}
/// <summary>
/// Gets the property specified by the <code>propertyName</code> argument.
/// Depending on whether <code>propertyName</code> corresponds to a
/// transient or persistent property, respectively <code>GetTransientProperty(String)</code>
/// or <code>GetPersistentProperty(String)</code> is called.
/// </summary>
/// <param name="propertyName">the name of the property to get</param>
/// <returns>the value of the required property which may be <code>null</code>.</returns>
public Object GetProperty(String propertyName) {
    if (IsTransientProperty(propertyName)) {
        return GetTransientProperty(propertyName);
    }
    return GetPersistentProperty(propertyName);
}
/// <summary>
/// Sets the property specified by the <code>propertyName</code> argument.
/// Depending on whether <code>propertyName</code> corresponds to a
/// transient or persistent property, respectively <code>SetTransientProperty(String, Object)</code>
/// or <code>SetPersistentProperty(String, String)</code> is called.
/// </summary>
/// <param name="propertyName">a non-<code>null</code> property name</param>
/// <param name="value">a new value for the property or <code>null</code> to reset it</param>
public void SetProperty(String propertyName, Object value) {
    if (IsTransientProperty(propertyName)) {
        SetTransientProperty(propertyName, value);
    }else{
        // Persistent values are converted to their XML schema string form, so GetProperty later
        // returns a string rather than the original object type.
        SetPersistentProperty(propertyName, XmlSchemaUtilities.ToXmlString(value));
    }
}
private static bool IsTransientProperty(Object key) {
    // A non-string key is never transient; the explicit interface members pass key.ToString(), so
    // any key reaching here is already a string.
    return (key is String) && ((String)key).StartsWith(TransientPrefix);
}
/// <summary>
/// Gets the value of a transient property.
/// </summary>
/// <param name="propertyName">the name of the property to get</param>
/// <returns>the value of the required property which may be <code>null</code>.</returns>
public Object GetTransientProperty(String propertyName) {
    // The dictionary is created lazily, so an element that never set a transient property answers
    // null without allocating one.
    if (_transientProperties == null) return null;
    return _transientProperties[propertyName];
}
/// <summary>
/// Gets the value of a persistent property.
/// </summary>
/// <param name="propertyName">the name of the property to get</param>
/// <returns>the value of the required property which may be <code>null</code>.</returns>
public String GetPersistentProperty(String propertyName) {
    // Only the first Property whose Name matches is read; duplicates after it are ignored.
    XmlElement propertiesElement = this.Element("Properties");
    if (propertiesElement != null) {
        XmlElement property =
        propertiesElement
            .Elements("Property")
            .Where(e => e.GetAttribute("Name") == propertyName)
            .FirstOrDefault();

        return property == null ? null : property.InnerText;
    }
    return null;
}
/// <summary>
/// Sets the value of a transient property.
/// </summary>
/// <param name="propertyName">a non-<code>null</code> property name</param>
/// <param name="value">a new value for the property or <code>null</code> to reset it</param>
public void SetTransientProperty(String propertyName, Object value) {
    // A null value means removal, so a transient property can never hold null; with no dictionary
    // yet there is nothing to remove.
    if (value != null) {
        TransientProperties[propertyName] = value;
    }else if (_transientProperties != null) {
        _transientProperties.Remove(propertyName);
    }
}
/// <summary>
/// Sets the value of a persistent property.
/// </summary>
/// <param name="propertyName">a non-<code>null</code>, non transient property name</param>
/// <param name="value">a new value for the property or <code>null</code> to reset it</param>
public void SetPersistentProperty(String propertyName, String value) {
    XmlElement propertiesElement = this.Element("Properties");
    XmlElement property =
    propertiesElement == null ?
        null :
        propertiesElement
            .Elements("Property")
            .Where(e => e.GetAttribute("Name") == propertyName)
            .FirstOrDefault();

    // A non-null value creates the Properties container and the Property entry on demand; null
    // removes the entry.
    if (value != null) {
        if (propertiesElement == null) {
            propertiesElement = OwnerDocument.CreateElement(null, "Properties", "http://schemas.ilog.com/Rules/7.0/DecisionTable");
            // Inserting after a null reference node places the element as the first child, ahead
            // of the definition's other content.
            InsertAfter(propertiesElement, null);  // As first child
        }
        if (property == null) {
            property = OwnerDocument.CreateElement(null, "Property", "http://schemas.ilog.com/Rules/7.0/DecisionTable");
            property.SetAttribute("Name", propertyName);
            property.InnerText = value;
            propertiesElement.AppendChild(property);
        }else{
            property.InnerText = value;
        }

    }else{
        if (property != null) {
            property.Remove();
            // The container is dropped once its last Property is removed, so an element without
            // persistent properties carries no empty Properties element.
            if (!propertiesElement.Elements().Any()) {
                propertiesElement.Remove();
            }
        }
    }
}

/// <summary>
/// Accessing this property allocates the dictionary; read paths use the field directly so they stay
/// allocation-free.
/// </summary>
private System.Collections.IDictionary TransientProperties{
    get{
        if (_transientProperties == null)
            _transientProperties = new System.Collections.Specialized.HybridDictionary();
        return _transientProperties;
    }
}

/// <summary>
/// Queries whether <code>this</code> has any transient property.
/// </summary>
/// <returns><b>true</b> if <code>this</code> includes some transient property.</returns>
public bool HasTransientProperties{
    get { return _transientProperties != null && _transientProperties.Count > 0; }
}

#region IlrDecorableElement Members

object ILOG.Rules.Shared.Model.IlrDecorableElement.Clone(){
    return Clone();
}

object ILOG.Rules.Shared.Model.IlrDecorableElement.GetProperty(object key){
    return GetProperty(key.ToString());
}

void ILOG.Rules.Shared.Model.IlrDecorableElement.SetProperty(object key, object value){
    SetProperty(key.ToString(), value);
}

/// <summary>
/// Transient entries are copied first, and persistent entries are written afterwards, so a
/// persistent name overwrites a transient one with the same key; the result is a snapshot, and
/// editing it does not change the element.
/// </summary>
System.Collections.IDictionary ILOG.Rules.Shared.Model.IlrDecorableElement.GetProperties(){
    System.Collections.Hashtable properties =
        (_transientProperties != null) ?
        new System.Collections.Hashtable(_transientProperties) :
        new System.Collections.Hashtable();

    XmlElement propertiesElement = this.Element("Properties");
    if (propertiesElement != null) {
        foreach (XmlElement element in propertiesElement.Elements("Property")) {
            String key = element.GetAttribute("Name");
            properties[key] = element.InnerText;
        }
    }
    return properties;
}

void ILOG.Rules.Shared.Model.IlrDecorableElement.AddProperties(System.Collections.IDictionary properties)
{
    // Each entry goes through SetProperty, so names are routed to transient or persistent storage
    // by prefix, and a null value removes the property.
    foreach(System.Collections.DictionaryEntry e in properties)
        SetProperty(e.Key.ToString(), e.Value);
}

void ILOG.Rules.Shared.Model.IlrDecorableElement.ClearProperties(){
    // Clears both stores; ClearVolatileProperties below drops only the in-memory transient ones
    // and leaves the XML untouched.
    _transientProperties = null;
    XmlElement propertiesElement = this.Element("Properties");
    if (propertiesElement != null)
        propertiesElement.Remove();
}

public void ClearVolatileProperties(){
    _transientProperties = null;
}

#endregion

ILOG.Rules.Dt.Model.Common.DTModel ILOG.Rules.Dt.Model.Common.DTModelElement.GetModel() { return DTDocument; }
}
}
