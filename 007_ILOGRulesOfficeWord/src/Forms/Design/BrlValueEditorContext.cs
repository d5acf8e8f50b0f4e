using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

using ILOG.Rules.Brl.Brldf;
using ILOG.Rules.Office.Common.Forms.Design;
using ILOG.Rules.Office.Common.Forms;
using ILOG.Rules.Office.Common;
using ILOG.Rules.Office.Word.Services;
using ILOG.Rules.Office.Word.Utilities;
using ILOG.Rules.Parser;
using ILOG.Rules.Windows;
using ILOG.Rules.Windows.Forms;

namespace ILOG.Rules.Office.Word.Forms.Design
{
  using Word = Microsoft.Office.Interop.Word;

  /// <summary>
  /// Describes the context in which a value editor is invoked for a condition
  /// or an action part in a rule.
  /// </summary>
  internal class BrlValueEditorContext : RsoEditorContext
  {
    ILOG.Rules.Brl.Value.Descriptor.IlrValueDescriptor _valueDescriptor;
    RuleTextRegion _valueRegion;

    public BrlValueEditorContext(IWin32Window editorHost,
                                 UITypeEditor typeEditor,
                                 ITypeDescriptorContext descriptorContext,
                                 ILOG.Rules.Brl.Value.Descriptor.IlrValueDescriptor valueDescriptor,
                                 RuleTextRegion valueRegion)
      : base(editorHost, typeEditor, null, descriptorContext)
    {
      _valueDescriptor = valueDescriptor;
      _valueRegion = valueRegion;
    }

    /// <summary>
    /// Get the edited rule
    /// </summary>
    RuleDocumentArtifact EditedRule
    {
      get 
      { 
        // Null when the descriptor context instance is not a RuleDocumentArtifact, and every
        // member below then dereferences it without a check.
        return DescriptorContext.Instance as RuleDocumentArtifact; 
      }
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
    /// Gets the default value based on the value descriptor.
    /// </summary>
    /// <value>
    /// The default value that can be assigned to the editor.
    /// </value>
    object DefaultValue
    {
      get
      {
        RuleDocumentParser parser = EditedRule.DocumentManager.Parser;
        IlrBRLDefinition definition = parser.GetRuleParser(
          EditedRule).BrlParser.GetDefinition();
        // The default arrives as text and is parsed with the same rule definition used for the
        // document text, so both paths yield the same value type.
        string textValue = _valueDescriptor.GetDefaultValue(definition);
        try
        {
          return _valueDescriptor.GetValue(textValue, definition);
        }
        catch
        {
          // A default text that fails to parse gives null rather than an exception to the editor.
          return null;
        }
      }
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
        // Get the value from the read-only value region.
        if (_valueRegion.Length == 0)
        {
          // An empty region means no value has been typed yet, so the editor opens on the
          // descriptor default.
          return DefaultValue;
        }
        RuleDocumentParser parser = EditedRule.DocumentManager.Parser;
        IlrBRLDefinition definition = parser.GetRuleParser(
          EditedRule).BrlParser.GetDefinition();
        string ruleText = EditedRule.RuleText;
        // Offset and Length are taken to be positions in the plain rule text, not in the Word
        // range.
        string textValue = ruleText.Substring(_valueRegion.Offset,
                                              _valueRegion.Length);
        try
        {
          return _valueDescriptor.GetValue(textValue, definition);
        }
        catch
        {
          // Unparsable text in the region falls back to the default instead of failing the editor.
          return DefaultValue;
        }
      }
      set
      {
        try
        {
          RuleDocumentParser parser = EditedRule.DocumentManager.Parser;
          IlrBRLDefinition definition = parser.GetRuleParser(
            EditedRule).BrlParser.GetDefinition();
          string textValue = _valueDescriptor.GetLocalizedText(value, definition);
          Word.Range valueRange = EditedRule.RegionToRange(_valueRegion);
          // The start is kept before the text is replaced, because assigning Text changes the
          // range extent.
          int valueStart = valueRange.Start;
          // Set the text of the range.
          valueRange.Text = textValue;
          // Move the selection after the edited value.
          valueRange.Start = valueStart + textValue.Length;
          // A collapsed range at the end of the new text leaves the caret after the value; for a
          // start of 120 and text "42", the caret lands at 122.
          valueRange.End = valueRange.Start;
          valueRange.Select();
        }
        catch
        {
        }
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
        Word.Range valueRange = EditedRule.RegionToRange(_valueRegion);
        Word.Window activeWindow = EditedRule.DocumentManager.Document.ActiveWindow;
        Rectangle valueBounds = Rectangle.Empty;
        try
        {
          // When Word cannot compute the rectangle the bounds stay empty and only the location
          // conversion follows.
          valueBounds = WordUtilities.RangeToRectangle(activeWindow, valueRange);
        }
        catch (System.Runtime.InteropServices.COMException)
        {
        }
        // Convert the bounds coordinates from Office client to EditorHost client.
        Win32.POINT ptTopLeft = new Win32.POINT(valueBounds.X, valueBounds.Y);
        // The rectangle is in screen coordinates; only the top-left corner is converted, so width
        // and height are kept.
        Win32.ScreenToClient(EditorHost.Handle, ref ptTopLeft);
        valueBounds.Location = new Point(ptTopLeft.x, ptTopLeft.y);
        return valueBounds;
      }
    }
    #endregion
  }
}
