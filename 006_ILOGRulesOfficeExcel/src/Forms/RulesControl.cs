using ILOG.Rules.Dtx.Forms;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Office.Interop.Excel;
using MSExcel = Microsoft.Office.Interop.Excel;
using ILOG.Rules.Office.Excel.Data;
using ILOG.Rules.Office.Excel.Utilities;
using System.Xml.Serialization;
using Excel = Microsoft.Office.Interop.Excel;
using ILOG.Rules.Dtx;
using System.ComponentModel;
using ILOG.Rules.Brl.Converter;
using ILOG.Rules.Dtx.RuleTeamServer;
using ILOG.Rules.Xml;
using ILOG.Rules.Model;

namespace ILOG.Rules.Office.Excel.Forms
{
  internal class RulesControl : RulesPreviewControl
  {
    #region Fields
    private readonly AddIn _addIn;
    private System.ComponentModel.IContainer components = null;
    XmlDocument BlxDocument { get; set; }
    /// <summary>
    /// All three are -1 when no rule rows are tracked; ClearSelection restores this state.
    /// </summary>
    int _currentRow = -1;
    int _firstRow = -1;
    int _lastRow = -1;
    /// <summary>
    /// Maps a worksheet row to the id of the rule built from that row; rows that produced no rule
    /// have no entry.
    /// </summary>
    private readonly Dictionary<int, Guid> _rulesIndex = new Dictionary<int, Guid>();
    #endregion

    #region Constructor

    public RulesControl(AddIn addIn)
    {
      _addIn = addIn;
      InitializeComponent();
      // The pane follows the add-in's selection and Excel's workbook and sheet changes.
      _addIn.SheetSelectionChanged += OnSheetSelectionChanged;
      AddIn.Application.WorkbookDeactivate += OnWorkbookDeactivate;
      AddIn.Application.SheetChange += OnSheetChange;
    }
    #endregion

    #region Event Handlers
    private void OnWorkbookDeactivate(Workbook Wb)
    {
      UpdateRules();
    }
    private void OnSheetSelectionChanged(object sender, EventArgs e)
    {
      UpdateRules();
    }

    internal void OnRowRemovedInDT()
    {
      ClearSelection();
      UpdateRules();
    }

    private void OnSheetChange(object Sh, MSExcel.Range Target)
    {
      WorkbookManager manager = _addIn.ActiveWorkbookManager;
      if (manager == null || manager.IsInternalModification) return;
      MSExcel.Range selection = AddIn.Application.ActiveWindow.RangeSelection;
      // Only a full-row selection triggers a rebuild, since edits to such rows may have changed
      // the rules being previewed.
      if (selection.IsFullRowSelected())
      {
        ClearSelection();
        UpdateRules();
      }
    }

    #endregion

    internal void ClearSelection()
    {
      _firstRow = _lastRow = _currentRow = -1;
      _rulesIndex.Clear();
    }

    private void UpdateRules()
    {
      var wbManager = _addIn.ActiveWorkbookManager;
      var wbStore = (wbManager != null) ? wbManager.WorkbookStore : null;
	  // With no active window there is no selection to read, so the preview keeps its current
	  // state.
	  if (AddIn.Application.ActiveWindow == null)
        return;
      MSExcel.Range selection = AddIn.Application.ActiveWindow.RangeSelection;
      Boolean update = false;
      if (wbManager != null && wbManager.IsCurrentSelectionInDT &&
        selection.IsFullRowSelected() && !wbStore.IsHeaderCell(selection))
      {
        update = true;
      }
      if (update)
      {
        // The rule document is rebuilt only when the selected row span changes; otherwise only the
        // highlighted rule may move.
        if (IsNewSelection(selection))
        {
          BlxDocument = new XmlDocument();
          XmlElement ruleSetNode = BlxDocument.CreateElement("Rules", "http://schemas.ilog.com/Rules/7.0/RuleLanguage");
          BlxDocument.AppendChild(ruleSetNode);
          _rulesIndex.Clear();
          DTEnvironment environment = wbStore.Environment;
          if (environment != null)
          {
            // Load rules
            Environment = environment;
            RulePropertiesBuilder propertiesBuilder = new RulePropertiesBuilder(environment.RuleModel.ModelDefinition);
            var brlParser = ((ILoaderEnvironment)environment).GetRuleParser().BrlParser;
            IlrBRLConverter brlConverter = new IlrBRLConverter(brlParser.GetVocabulary(), brlParser.GetDefinition());
            brlConverter.KeepFormatting(false);

            _firstRow = selection.Row;
            _lastRow = _firstRow + selection.RowCount() - 1;
            ILOG.Rules.Dtx.DTDocument dtDocument = wbStore.DTEdit.Document;
            XmlNodeList condActionCol = dtDocument.ActionSets;
            int elementId = 0;
            string[] categories = _addIn.GetRuleElementCategories();
            // Rows past the table's last row are skipped, so a selection reaching below the table
            // previews only the table rows.
            for (int row = selection.Row; row <= wbStore.LastDTRow
                                           && row < selection.Row + selection.RowCount(); row++)
            {
              // Action sets are indexed from the first condition row; e.g. with FirstConditionRow
              // 5, row 7 uses action set 2.
              int conditionIndex = row - wbStore.FirstConditionRow;
              DTActionSet actionSet = condActionCol[conditionIndex] as ILOG.Rules.Dtx.DTActionSet;
              Guid ruleId = AddRuleElement(ruleSetNode, propertiesBuilder, row, actionSet, brlConverter, categories);
              if (ruleId != Guid.Empty)
              {
                _rulesIndex.Add(row, ruleId);
              }
              elementId++;
            }
          }
          _currentRow = wbManager.FirstRowHeaderSelected;
        }
        else
        {
          // Same rows but a different header row: find the last indexed row not after that header
          // row and select its rule without reloading.
          if (wbManager.FirstRowHeaderSelected != _currentRow)
          {
            _currentRow = -1;
            for (int row = selection.Row; row < selection.Row + selection.RowCount(); row++)
            {
              if (row > wbManager.FirstRowHeaderSelected)
                break;
              if (_rulesIndex.ContainsKey(row))
              {
                _currentRow = row;
              }
            }
            // If no selected row up to the header row has a rule, _currentRow stays -1 and no
            // rule is selected.
            if (_rulesIndex.ContainsKey(_currentRow))
              SelectRule(_rulesIndex[_currentRow]);
            return;
          }
        }
      }
      else
      {
        ClearSelection();
      }
      // Guid.Empty is passed when no tracked row maps to a rule.
      Guid ruleToSelect = (_currentRow >= 0 && _rulesIndex.ContainsKey(_currentRow))
                            ? _rulesIndex[_currentRow]
                            : Guid.Empty;
      LoadDocument(BlxDocument, ruleToSelect);
    }


    private bool IsNewSelection(MSExcel.Range selection)
    {
      // The span is new when either its first or its last row differs from the one previously
      // loaded.
      return _firstRow != selection.Row
             || (selection.Row + selection.RowCount() - 1 != _lastRow);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RulesControl));
      this.SuspendLayout();
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Name = "RulesControl";
      this.ResumeLayout(false);
    }
  }
}
