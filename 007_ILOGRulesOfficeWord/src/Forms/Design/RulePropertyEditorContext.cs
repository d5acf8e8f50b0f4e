using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using ILOG.Rules.Office.Common.Forms;
using ILOG.Rules.Office.Common.Forms.Design;
using ILOG.Rules.Office.Common;
using ILOG.Rules.Windows;
using ILOG.Rules.Windows.Forms;
using ILOG.Rules.Office.Word.Services;
using ILOG.Rules.Office.Word.Utilities;

namespace ILOG.Rules.Office.Word.Forms.Design
{
  using Word = Microsoft.Office.Interop.Word;

  /// <summary>
  /// Describes the context in which a value editor is invoked for a
  /// property of a rule artifact.
  /// </summary>
  internal class RulePropertyEditorContext : RsoEditorContext
  {
    readonly RuleDocumentManager _docManager;
    readonly Word.ContentControl _control;

    public RulePropertyEditorContext(RuleDocumentManager docManager,
                                     IWin32Window editorHost,
                                     UITypeEditor typeEditor,
                                     TypeConverter typeConverter,
                                     ITypeDescriptorContext descriptorContext,
                                     Word.ContentControl control)
      : base(editorHost, typeEditor, typeConverter, descriptorContext)
    {
      _docManager = docManager;
      _control = control;
    }

    #region IEditorContext Members

    /// <summary>
    /// Gets whether the text of the editor must appear from right to left.
    /// </summary>
    /// <value>
    /// One of the <see cref="T:System.Windows.Forms.RightToLeft"/> values.
    /// </value>
    /// <remarks>
    /// Not supported: always return RightToLeft.No
    /// </remarks>
    public override RightToLeft RightToLeft
    {
      get { return RightToLeft.No; }
    }

    /// <summary>
    /// Gets or sets the value currently assigned to the editor.
    /// </summary>
    /// <value>
    /// The value currently assigned to the editor.
    /// </value>
    public override object Value
    {
      get
      {
        // Reads and writes go straight through the property descriptor, so type conversion and
        // validation are whatever that descriptor applies.
        return DescriptorContext.PropertyDescriptor.GetValue(
          DescriptorContext.Instance);
      }
      set
      {
        DescriptorContext.PropertyDescriptor.SetValue(DescriptorContext.Instance,
          value);
      }
    }

    /// <summary>
    /// Gets the bounds of the editor.
    /// </summary>
    /// <value>
    /// A <see cref="T:System.Drawing.Rectangle"/> that represents the bounds
    /// of the editor.
    /// </value>
    public override Rectangle EditorBounds
    {
      get
      {
        Word.Window activeWindow = _control.Application.ActiveWindow;
        // Stays at 100 when Word fails to report the view or zoom, which gives an unscaled margin.
        int zoomPercentage = 100;
        Word.WdViewType viewType;
        try
        {
          viewType = activeWindow.View.Type;
          zoomPercentage =
            activeWindow.ActivePane.Zooms.Item(viewType).Percentage;
        }
        catch (System.Runtime.InteropServices.COMException)
        {
        }
        Rectangle valueBounds = Rectangle.Empty;
        try
        {
          // Empty bounds are kept on a COM failure, so the editor still opens, inflated and
          // positioned from the origin.
          valueBounds = WordUtilities.RangeToRectangle(activeWindow,
            _control.Range);
        }
        catch (System.Runtime.InteropServices.COMException)
        {
        }
        // Widens the box by 3 pixels per side at 100% zoom, scaled with zoom; at 150% that is 4
        // pixels after integer division, height unchanged.
        valueBounds.Inflate(3 * zoomPercentage / 100, 0);
        // Convert the bounds coordinates from Office client to EditorHost client.
        Win32.POINT ptTopLeft = new Win32.POINT(valueBounds.X, valueBounds.Y);
        // Only the top-left corner is mapped from screen to host client coordinates; the size is
        // kept.
        Win32.ScreenToClient(EditorHost.Handle, ref ptTopLeft);
        valueBounds.Location = new Point(ptTopLeft.x, ptTopLeft.y);
        return valueBounds;
      }
    }

    /// <summary>
    /// Get an editor resource
    /// </summary>
    public override object GetEditorResource(string name)
    {
      if (name == "DropDownList#Font")
      {
        // Verdana 10 is the fallback handed to the conversion alongside the control's Word font.
        Font verdanaFont = new Font("Verdana", 10.0f);
        return WordUtilities.ToWin32Font(_control.Range.Font, verdanaFont);
      }
      else if (name == "CurrentCulture")
      {
        // Editors receive the rule culture of the document store rather than the thread culture.
        return _docManager.DocumentStore.RuleCulture;
      }
      // Any other resource name is left to the base context.
      return base.GetEditorResource(name);
    }
    #endregion IEditorContext Members
  }
}
