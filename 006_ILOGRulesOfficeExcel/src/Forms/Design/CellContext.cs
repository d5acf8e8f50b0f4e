/*
 * Exposes one Excel cell to an in-place type editor: the edited value is read from and written
 * straight to the cell's Value2, and text direction is fixed to left-to-right. The editor's bounds
 * come from the cell's screen rectangle in the active window, translated into the editor host's
 * client coordinates. The edited element is taken from the descriptor context's instance.
 */
using System;
using Microsoft.Office.Interop.Excel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.ComponentModel;
using ILOG.Rules.Office.Common.Forms.Design;
using ILOG.Rules.Office.Excel.Data;
using System.Windows.Forms;
using System.Drawing;
using ILOG.Rules.Office.Excel.Utilities;
using ILOG.Rules.Windows;
using System.Runtime.InteropServices;

namespace ILOG.Rules.Office.Excel.Forms.Design
{
   internal class CellContext : RsoEditorContext
   {
      readonly Range _cellRange;

      public CellContext(IWin32Window editorHost, UITypeEditor typeEditor, TypeConverter typeConverter, ITypeDescriptorContext descriptorContext, Range cellRange) :
         base(editorHost, typeEditor, typeConverter, descriptorContext)
      {
         _cellRange = cellRange;
      }

      private RuleWorkbookElement EditedDecisionTable
      {
         // Yields null when the descriptor context's instance is not a RuleWorkbookElement.
         get { return DescriptorContext.Instance as RuleWorkbookElement; }
      }

      public override RightToLeft RightToLeft
      {
         get { return RightToLeft.No; }
      }

      public override object Value
      {
         get
         {
            var store = EditedDecisionTable.WorkbookManager.WorkbookStore;
            var dt = store.DTEdit;
            store.GetDescriptor(_cellRange);
            return _cellRange.Value2;
         }
         set
         {
            _cellRange.Value2 = value;
         }
      }

      public override System.Drawing.Rectangle EditorBounds
      {
         get
         {
            // Bounds are measured in the application's active window.
            Window window = _cellRange.Application.ActiveWindow;
            System.Drawing.Rectangle area = System.Drawing.Rectangle.Empty;

            try
            {
               area = ExcelUtilities.RangeToRectangle(window, _cellRange);
            }
            catch (COMException)
            {
               #region marker 104153
               /*
                * This means that the cell in the decision table containing actions 
                * or conditions is scrolled out, there is no way for us to get
                * the editor bounds which we set to an empty rect.
                */
               #endregion marker 104153
            }

            // The rectangle's top-right corner is converted and becomes the new location, so the
            // editor sits at the cell's right edge. For a cell spanning screen x 100 to 180 at top
            // 50, the point (180, 50) is mapped into host client coordinates; an empty rectangle
            // maps screen point (0, 0).
            Win32.POINT pt = new Win32.POINT(area.Right, area.Top);
            Win32.ScreenToClient(EditorHost.Handle, ref pt);
            area.Location = new System.Drawing.Point(pt.x, pt.y);

            return area;
         }
      }
   }
}
