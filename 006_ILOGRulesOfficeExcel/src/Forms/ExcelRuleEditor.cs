/*
 * Rule text editor for the Excel edit bar that keeps clicks on the completion menu working and
 * lets code set its text without raising change notifications.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using ILOG.Rules.Blx.Forms;

namespace ILOG.Rules.Office.Excel.Forms
{
  internal class ExcelRuleEditor : EditBarRuleEditor
  {
    private const int WM_KILLFOCUS = 0x0008;
    private const int ENM_CHANGE = 0x0001;

    protected override void WndProc(ref Message msg)
    {

      // Losing focus while the mouse is over the visible completion menu hands focus to the
      // completion control before base processing runs.
      if (msg.Msg == WM_KILLFOCUS)
      {
        if (PredictionsViewVisible)
        {
          Rectangle rct = new Rectangle(PredictionsViewHost.RuleCompletionMenu.Location,
                        PredictionsViewHost.RuleCompletionMenu.Size);
          Point cursorPt = Control.MousePosition;
          if (rct.Contains(cursorPt.X, cursorPt.Y))
          {
            PredictionsViewHost.RuleCompletionMenu.CompletionControl.Focus();
          }
        }
      }
      base.WndProc(ref msg);
    }

    /// <summary>
    /// Change notifications are masked only for this one assignment.
    /// </summary>
    internal void SetTextCore(string text)
    {
      SuspendWmChangeEvent();
      Text = text;
      ResumeWmChangeEvent();
    }

    private void SuspendWmChangeEvent()
    {
      WmNotifyEventMask &= ~ENM_CHANGE; 
    }

    private void ResumeWmChangeEvent()
    {
      WmNotifyEventMask |= ENM_CHANGE;
    }
  }
}
