/*
 * Hides the font, text alignment, background color and foreground color properties from decision
 * table columns. Properties of other elements are returned unchanged.
 */
using System;
using System.Collections.Generic;

using System.ComponentModel;

using System.Windows.Forms;
using ILOG.Rules.Dtx.Forms.Design;
using ILOG.Rules.ComponentModel;

namespace ILOG.Rules.Office.Excel.Forms
{
  class ExcelTypeDescriptor : DTableElementDescriptor
  {
    public ExcelTypeDescriptor(DTableComponent component, string componentKey)
      : base(component, componentKey)
    {
    }

    public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
    {
      PropertyDescriptorCollection props = base.GetProperties(attributes);
      object descriptor = OwnerObject;
      if (!(descriptor is DTColumnDescriptor))
        return props;

      // The remaining properties keep their original order.
      List<PropertyDescriptor> kept = new List<PropertyDescriptor>();
      foreach (PropertyDescriptor desc in props)
      {
        if (IsBrowsable(desc))
        {
          kept.Add(desc);
        }
      }

      return new PropertyDescriptorCollection(kept.ToArray());
    }

    /// <summary>
    /// Only properties with a LocalizedDisplayNameAttribute can be hidden. Their display name is
    /// compared with localized names from the attribute's own resource provider, so the match uses
    /// the same resources that produced the name.
    /// </summary>
    private bool IsBrowsable(PropertyDescriptor desc)
    {
      bool result = true;
      LocalizedDisplayNameAttribute disp = desc.Attributes[typeof(LocalizedDisplayNameAttribute)] as LocalizedDisplayNameAttribute;
      if (disp != null)
      {
        IResourceProvider provider = disp.ResourceProvider;
        string nameID = desc.DisplayName;
        if (nameID.Equals(provider.GetResourceString("DTColumn.Font.DisplayName")))
          result = false;
        else if (nameID.Equals(provider.GetResourceString("DTColumn.TextAlign.DisplayName")))
          result = false;
        else if (nameID.Equals(provider.GetResourceString("DTColumn.BackColor.DisplayName")))
          result = false;
        else if (nameID.Equals(provider.GetResourceString("DTColumn.ForeColor.DisplayName")))
          result = false;
      }
      return result;
    }
  }
}
