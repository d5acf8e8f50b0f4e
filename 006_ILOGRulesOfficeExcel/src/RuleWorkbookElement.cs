/*
 * Exposes a workbook rule artifact's properties to property-browsing and change-notification code.
 * GetProperties supplies the descriptor set that type-descriptor lookups return for this element:
 * each property of the underlying Properties object, wrapped, plus the element's own Error
 * property. GetBrowsableProperties and GetPropertyAsString read through those descriptors. The
 * changing and changed hooks raise the two events, and the changed hook also sets the internal
 * modified flag.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ILOG.Rules.ComponentModel;
using ILOG.Rules.Model;

namespace ILOG.Rules.Office.Excel
{
  public class RuleWorkbookElement: RuleArtifact
  {
    private bool _modified = false;

    public RuleWorkbookElement(RuleArtifactType type, RuleProperties properties)
      : base(type, properties)
    {
    }

    /// <summary>
    /// Null when the element's model is not a WorkbookModel, so callers must handle a missing
    /// manager.
    /// </summary>
    public WorkbookManager WorkbookManager
    {
      get
      {
        WorkbookModel model = this.Model as WorkbookModel;
        if (model == null)
        {
          return null;
        }
        return model.DocumentManager;
      }
    }

    /// <summary>
    /// Set by OnPropertyChanged after every change notification; nothing here clears it, so whoever
    /// reads it is responsible for resetting it.
    /// </summary>
    internal bool IsModified
    {
      get
      {
        return _modified;
      }
      set
      {
        _modified = value;
      }
    }

    public override string ToString()
    {
      return this.FullName;
    }

    public List<System.ComponentModel.PropertyDescriptor> GetBrowsableProperties()
    {
      List<System.ComponentModel.PropertyDescriptor> res = new List<System.ComponentModel.PropertyDescriptor>();
      // Goes through TypeDescriptor on this element, so the list comes from the GetProperties
      // override below and not from the class's own members.
      System.ComponentModel.PropertyDescriptorCollection props = System.ComponentModel.TypeDescriptor.GetProperties(this);
      foreach (System.ComponentModel.PropertyDescriptor prop in props)
      {
        if (prop.IsBrowsable)
        {
          res.Add(prop);
        }
      }
      // Ordered by DisplayName with a culture-sensitive string comparison, so the list matches
      // what a user sees rather than the internal names.
      res.Sort((prop1, prop2) => prop1.DisplayName.CompareTo(prop2.DisplayName));
      return res;
    }

    public string GetPropertyAsString(string propertyName, CultureInfo culture)
    {
      // The name must match a property of Properties; an unknown name yields no descriptor and the
      // calls below fail.
      System.ComponentModel.PropertyDescriptor prop = GetPropertyDescriptor(propertyName);
      object value = prop.GetValue(Properties);
      // Formats through the property's own type converter, with no context, in the culture given.
      return prop.Converter.ConvertToString(null, culture, value);
    }

    internal System.ComponentModel.PropertyDescriptor GetPropertyDescriptor(string propertyName)
    {
      return Properties.GetProperties()[propertyName];
    }


    /// <summary>
    /// Returns false only when a subscriber sets Cancel; with no subscribers the change is always
    /// allowed.
    /// </summary>
    protected virtual bool OnPropertyChanging(System.ComponentModel.PropertyDescriptor propertyDescriptor, object value)
    {
      if (PropertyChanging != null)
      {
        PropertyChangingEventArgs e = new PropertyChangingEventArgs(propertyDescriptor.Name, value);
        PropertyChanging(this, e);
        return !e.Cancel;
      }
      return true;
    }

    protected virtual void OnPropertyChanged(System.ComponentModel.PropertyDescriptor propertyDescriptor)
    {
      if (PropertyChanged != null)
      {
        System.ComponentModel.PropertyChangedEventArgs e = new System.ComponentModel.PropertyChangedEventArgs(propertyDescriptor.Name);
        PropertyChanged(this, e);
      }
      // Set even when no one is subscribed, so the element is still flagged as changed.
      _modified = true;
    }

    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

    public event PropertyChangingEventHandler PropertyChanging;

    protected override System.ComponentModel.PropertyDescriptorCollection GetProperties(Attribute[] attributes)
    {
      System.ComponentModel.PropertyDescriptorCollection propertyDescriptorCollection = System.ComponentModel.TypeDescriptor.GetProperties(Properties, attributes);
      // The capacity only reserves room for the wrapped properties plus the extra one added below.
      List<System.ComponentModel.PropertyDescriptor> properties = new List<System.ComponentModel.PropertyDescriptor>(propertyDescriptorCollection.Count * 2);
      foreach (System.ComponentModel.PropertyDescriptor descriptor in propertyDescriptorCollection)
      {
        properties.Add(new PropertyDescriptorWrapper(descriptor));
      }
      // Reads this element's own descriptors with the custom type descriptor bypassed; calling
      // GetProperties(this) here would recurse back into this override.
      System.ComponentModel.PropertyDescriptorCollection pdAll = System.ComponentModel.TypeDescriptor.GetProperties(this, true);
      for (int i = 0; i < pdAll.Count; i++)
      {
        // Only the first property named Error is appended; every other member of the element stays
        // hidden.
        if (pdAll[i].Name.Equals("Error"))
        {
          properties.Add(pdAll[i]);
          break;
        }
      }
      return new System.ComponentModel.PropertyDescriptorCollection(properties.ToArray());
    }
  }
}
