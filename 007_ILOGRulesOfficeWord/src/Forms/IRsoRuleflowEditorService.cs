/*
 * Defines what a ruleflow editor host must offer: saving, ending an edit session with an optional
 * save prompt, and committing changes. It also lets callers report editing state and editor
 * changes, run checks over ruleflow elements, track the selection, and attach an error message to
 * an element.
 */
using System.Collections.Generic;

using ILOG.Rules.Rfx.Forms;
using ILOG.Rules.Utilities;

namespace ILOG.Rules.Office.Word.Forms
{
  internal interface IRsoRuleflowEditorService {
    void Save();
    bool StopEdit(bool promptSave);
    void CommitChanges();
    bool IsEditing { get; }
    void NotifyEditorChanged();
    void StartCheck(IEnumerable<IRuleflowElement> elements);
    void TrackSelection();
    void CheckError(IRuleflowElement element, ErrorMessage message);
  }
}
