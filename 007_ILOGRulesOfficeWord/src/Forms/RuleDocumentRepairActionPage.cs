/*
 * Shows one wizard page listing the document's orphan items and lets the user pick a repair action
 * for each, then applies those actions. Initialize stores the wizard and fills the table from its
 * OrphanControls and OrphanArtifacts dictionaries. Each row carries an OrphanRuleDescriptor in its
 * Tag, which holds the row's status, artifact type and chosen action. The context menu changes the
 * action on the selected rows, and PerformWork1 later runs ApplyRepairAction on every row in table
 * order, using the wizard's DocumentManager.
 */
#pragma warning disable 1591

#region References

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using ILOG.Rules.Blx.Office;
using ILOG.Rules.Model;
using ILOG.Rules.Windows.Forms;
using ILOG.Rules.Windows.Forms.Wizards;
using ILOG.Rules.Office.Common.Forms;
using ILOG.Rules.Office.Word.Data;
using ILOG.Rules.Office.Word.Utilities;
using Microsoft.Office.Interop.Word;
using Control = System.Windows.Forms.Control;

#endregion

namespace ILOG.Rules.Office.Word.Forms
{
  public class RuleDocumentRepairActionPage : UserControl, IWizardPage
  {
    /// <summary>
    /// Set only by Initialize; SetupRecoverTable and the descriptors read it, so the table cannot
    /// be built before the wizard hands itself over.
    /// </summary>
    private RuleDocumentRepairWizard _repairWizard;
    private IContainer components;
    private ExtendedListView _recoverTable;
    private System.Windows.Forms.ContextMenuStrip _recoverTableContextMenu;

    public RuleDocumentRepairActionPage()
    {
      InitializeComponent();
      _recoverTable.SmallImageList = RsoIcons.ArtifactsImageList;
    }

    /// <summary>
    /// Rebuilds the columns and all rows. Control entries show OK in the display column and a red
    /// Missing in the structure column; artifact entries show the reverse. The action column starts
    /// with each descriptor's default action.
    /// </summary>
    private void SetupRecoverTable()
    {
      string missingString = WordAddInMessages.GetString("RuleDocRepairWizard.Missing.Text");
      string okString = WordAddInMessages.GetString("RuleDocRepairWizard.OK.Text");
      Dictionary<Guid, ContentControl> orphanControls = _repairWizard.OrphanControls;
      Dictionary<Guid, RuleDocumentArtifact> orphanArtifacts = _repairWizard.OrphanArtifacts;

      // Setup values
      _recoverTable.Items.Clear();

      _recoverTable.Columns.Clear();
      // Four tenths of the leftover width go to the name and two tenths each to the other three
      // columns. With a table 526 pixels wide, (526 - 26) / 10 = 50, so the name column is 200 and
      // the others 100, plus 22 for the icon column.
      int columnWidth = (_recoverTable.Width - 26) / 10;
      _recoverTable.Columns.Add(string.Empty, 22, HorizontalAlignment.Left);
      _recoverTable.Columns.Add(WordAddInMessages.GetString("RuleDocRepairWizard.RuleNameColumn.Text"), 4 * columnWidth, HorizontalAlignment.Left);
      _recoverTable.Columns.Add(WordAddInMessages.GetString("RuleDocRepairWizard.DisplayColumn.Text"), 2 * columnWidth, HorizontalAlignment.Left);
      _recoverTable.Columns.Add(WordAddInMessages.GetString("RuleDocRepairWizard.StructureColumn.Text"), 2 * columnWidth, HorizontalAlignment.Left);
      _recoverTable.Columns.Add(WordAddInMessages.GetString("RuleDocRepairWizard.ActionColumn.Text"), 2 * columnWidth, HorizontalAlignment.Left);

      // Sized for both dictionaries together, and each loop below fills one slot per entry through
      // itemCounter.
      var items = new ListViewItem[orphanControls.Count + orphanArtifacts.Count];
      // Staging buffer shared by both loops: every slot gets a new SubItem on each pass before
      // AddRange. These four sub-items follow the item's own empty text, so the action cell is
      // SubItems[4].
      var subItems = new ExtendedListViewItem.SubItem[4];
      int itemCounter = 0;

      foreach (KeyValuePair<Guid, ContentControl> e in orphanControls)
      {
        RuleArtifactType artifactType = RuleArtifactType.BalRule;
        Guid guid;
        if (WordAddInUtilities.IsRuleflowControl(e.Value, out guid))
          artifactType = RuleArtifactType.Ruleflow;

        ContentControl namePropertyControl = GetNamePropertyControl(e.Value);
        // Falls back to the GUID key text when the control has no mapped Name property child.
        string name = namePropertyControl != null ? namePropertyControl.Range.Text : e.Key.ToString();

        var descriptor = new OrphanRuleDescriptor(_repairWizard.DocumentManager, e);

        var item = new OrphanRuleItem(artifactType, descriptor);
        item.UseItemStyleForSubItems = false;
        subItems[0] = new OrphanRuleItem.SubItem(item, name, name);
        subItems[1] = new OrphanRuleItem.SubItem(item, okString);
        subItems[2] = new OrphanRuleItem.SubItem(item, missingString) { ForeColor = Color.Red };
        subItems[3] = new OrphanRuleItem.SubItem(item, GetActionDisplayText(descriptor.RepairAction));
        item.SubItems.AddRange(subItems);
        items[itemCounter++] = item;
      }

      foreach (KeyValuePair<Guid, RuleDocumentArtifact> e in orphanArtifacts)
      {
        var descriptor = new OrphanRuleDescriptor(_repairWizard.DocumentManager, e);
        var item = new OrphanRuleItem(e.Value.ArtifactType, descriptor);
        item.UseItemStyleForSubItems = false;
        subItems[0] = new OrphanRuleItem.SubItem(item, e.Value.FullName);
        subItems[1] = new OrphanRuleItem.SubItem(item, missingString) { ForeColor = Color.Red };
        subItems[2] = new OrphanRuleItem.SubItem(item, okString);
        subItems[1].ForeColor = Color.Red;
        subItems[3] = new OrphanRuleItem.SubItem(item, GetActionDisplayText(descriptor.RepairAction));
        item.SubItems.AddRange(subItems);
        items[itemCounter++] = item;
      }
      _recoverTable.Items.AddRange(items);
      _recoverTable.UpdateColumnIcons();
    }

    /// <summary>
    /// Returns the first child rule-property control mapped to "Name" in the 1.1 Properties
    /// namespace. Both the local name and the namespace must match, and it returns null when no
    /// child qualifies.
    /// </summary>
    private static ContentControl GetNamePropertyControl(ContentControl artifactControl)
    {
      var childControls = artifactControl.GetChildControls();
      foreach (ContentControl childControl in childControls)
      {
        if (childControl.IsRulePropertyControl())
        {
          XmlQualifiedName propertyName = RuleDocumentStore.GetMappedPropertyName(childControl);
          if (propertyName != null && "Name".Equals(propertyName.Name) && "http://schemas.ilog.com/Rules/1.1/Properties".Equals(propertyName.Namespace))
          {
            return childControl;
          }
        }
      }
      return null;
    }

    /// <summary>
    /// Collects typed property values from the control's child property controls. Each mapped name
    /// is looked up among the descriptors of an empty 7.0 RuleLanguage property set. Its text is
    /// converted with that descriptor's converter in the store's rule culture.
    /// </summary>
    private static Dictionary<XmlQualifiedName, object> GetRuleProperties(RuleDocumentManager documentManager, ContentControl artifactControl)
    {
      var properties = new Dictionary<XmlQualifiedName, object>();

      var declarationProperties = documentManager.DocumentModel.CreateEmptyProperties("http://schemas.ilog.com/Rules/7.0/RuleLanguage");
      PropertyDescriptorCollection pdc = declarationProperties.GetProperties();
      var culture = documentManager.DocumentStore.RuleCulture;

      var childControls = artifactControl.GetChildControls();
      foreach (ContentControl childControl in childControls)
      {
        if (childControl.IsRulePropertyControl())
        {
          XmlQualifiedName propertyName = RuleDocumentStore.GetMappedPropertyName(childControl);
          if (propertyName != null)
          {
            // The collection is keyed by the qualified name's "namespace:name" string form, and
            // names with no descriptor are skipped.
            PropertyDescriptor pd = pdc[propertyName.ToString()];
            if (pd != null)
            {
              try
              {
                string text = childControl.Range.Text;
                // Blank or whitespace-only text is skipped. When two controls map to the same
                // name, the first converted value is kept. A conversion that throws drops only
                // that property.
                if (text.Trim().Length != 0)
                {
                  object value = pd.Converter.ConvertFromString(null, culture, childControl.Range.Text);
                  if (!properties.ContainsKey(propertyName))
                    properties.Add(propertyName, value);
                }
              }
              catch { }
            }
          }
        }
      }
      return properties;
    }

    private enum RepairAction
    {
      Delete = 0,
      AddToRuleDoc = 1,
      AddToRuleStore = 2,
      Ignore = 3
    }
    
    /// <summary>
    /// Keeps the enum values found in every array, in declaration order. For {Delete, AddToRuleDoc}
    /// and {Delete, AddToRuleStore} the result is {Delete}. If any array is empty, the result is
    /// empty too.
    /// </summary>
    private static RepairAction[] IntersectActions(IEnumerable<RepairAction[]> allActions)
    {
      var result = new List<RepairAction>();

      foreach (RepairAction action in Enum.GetValues(typeof(RepairAction)))
      {
        bool contained = true;
        foreach (RepairAction[] actions in allActions)
        {
          if (Array.IndexOf(actions, action) == -1)
          {
            contained = false;
            break;
          }
        }
        if (contained)
          result.Add(action);
      }
      return result.ToArray();
    }

    private enum OrphanRuleStatus
    {
      MissingIxbeLixDoc,
      MissingIxbeLixStore,
      Unknown,
    }
    
    /// <summary>
    /// Holds one table row's repair state. _data is the raw dictionary pair that the row was built
    /// from. The cast in each repair method only matches the status chosen in the constructor.
    /// </summary>
    private class OrphanRuleDescriptor
    {
      private readonly object _data;
      private RepairAction _repairAction;
      private readonly OrphanRuleStatus _status;
      private readonly RuleArtifactType _artifactType;
      private readonly RuleDocumentManager _documentManager;

      public OrphanRuleDescriptor(RuleDocumentManager documentManager, object data)
      {
        _documentManager = documentManager;
        _data = data;
        // Control pairs get status MissingIxbeLixStore, and their type comes from the control
        // kind. Artifact pairs get MissingIxbeLixDoc with the artifact's own type. Anything else
        // becomes Unknown.
        if (data is KeyValuePair<Guid, ContentControl>)
        {
          _status = OrphanRuleStatus.MissingIxbeLixStore;
          ContentControl artifactCC = ((KeyValuePair<Guid, ContentControl>)data).Value;
          Guid guid;
          if (artifactCC.IsRuleControl(out guid))
            _artifactType = RuleArtifactType.BalRule;
          else if (artifactCC.IsRuleflowControl(out guid))
            _artifactType = RuleArtifactType.Ruleflow;
          else
            _artifactType = null;
        }
        else if (_data is KeyValuePair<Guid, RuleDocumentArtifact>)
        {
          _status = OrphanRuleStatus.MissingIxbeLixDoc;
          _artifactType = ((KeyValuePair<Guid, RuleDocumentArtifact>)data).Value.ArtifactType;
        }
        else
        {
          _status = OrphanRuleStatus.Unknown;
          _artifactType = null;
        }
        // Must come last, because the default reads _status and _artifactType set above.
        _repairAction = DefaultRepairAction;
      }

      public RepairAction RepairAction
      {
        get { return _repairAction; }
        set { _repairAction = value; }
      }

      /// <summary>
      /// BrlRule and Ruleflow types default to adding the missing side, or Ignore for Unknown
      /// status. Every other type defaults to Delete.
      /// </summary>
      private RepairAction DefaultRepairAction
      {
        get
        {
          if (_artifactType.IsA(RuleArtifactType.BrlRule)
            || _artifactType.IsA(RuleArtifactType.Ruleflow))
          {
            switch (_status)
            {
              case OrphanRuleStatus.MissingIxbeLixDoc:
                return RepairAction.AddToRuleDoc;
              case OrphanRuleStatus.MissingIxbeLixStore:
                return RepairAction.AddToRuleStore;
              default:
                return RepairAction.Ignore;
            }
          }
          else
            return RepairAction.Delete;
        }
      }

      /// <summary>
      /// Lists the actions the context menu may offer for this row. Ignore is never offered, and
      /// Unknown BrlRule or Ruleflow rows get an empty list.
      /// </summary>
      public RepairAction[] GetAvailableActions()
      {
        if (_artifactType.IsA(RuleArtifactType.BrlRule)
          || _artifactType.IsA(RuleArtifactType.Ruleflow))
        {
          switch (_status)
          {
            case OrphanRuleStatus.MissingIxbeLixDoc:
              return new[] { RepairAction.Delete, RepairAction.AddToRuleDoc };
            case OrphanRuleStatus.MissingIxbeLixStore:
              return new[] { RepairAction.Delete, RepairAction.AddToRuleStore };
            default:
              return new RepairAction[0];
          }
        }
        else
          return new[] { RepairAction.Delete };
      }

      /// <summary>
      /// Ignore, and any value without a case, leaves the document and the store untouched.
      /// </summary>
      public void ApplyRepairAction()
      {
        switch (_repairAction)
        {
          case RepairAction.AddToRuleDoc:
            AddToRuleDoc();
            break;
          case RepairAction.AddToRuleStore:
            AddToRuleStore();
            break;
          case RepairAction.Delete:
            Delete();
            break;
          default:
            break;
        }
      }

      /// <summary>
      /// Collapses the range to the end of the last paragraph, so the new artifact is appended
      /// after all existing content. It reuses the stored artifact's GUID, then resets the diagram
      /// tag if the inserted artifact is a ruleflow.
      /// </summary>
      private void AddToRuleDoc()
      {
        Range insertPoint = _documentManager.Document.Paragraphs.Last.Range;
        insertPoint.Start = insertPoint.End;
        RuleDocumentArtifact r = ((KeyValuePair<Guid, RuleDocumentArtifact>)_data).Value;
        _documentManager.InsertNewRuleArtifact(new RuleCreationInfo(_artifactType), insertPoint, r.Guid, false);
        RuleDocumentArtifact doc = _documentManager.GetRuleArtifact(r.Guid);
        if (doc != null && doc.IsA(RuleArtifactType.Ruleflow))
        {
          doc.DiagramControl.Tag = WordDocumentUtilities.CreateRuleflowDiagramTag(null);
        }
        r.Invalidate();
      }

      /// <summary>
      /// If the manager already knows an artifact under this GUID, it only regenerates the ruleflow
      /// definition and resets the diagram tag. Otherwise it builds a new BalRule artifact whose
      /// Uuid is the key and copies the properties read from the control. A property the artifact
      /// rejects is skipped, and the artifact is added to the model before the store.
      /// </summary>
      private void AddToRuleStore()
      {
        KeyValuePair<Guid, ContentControl> kv = (KeyValuePair<Guid, ContentControl>)_data;
        RuleDocumentArtifact a = _documentManager.GetRuleArtifact(kv.Key);
        if (a != null)
        {
          _documentManager.DocumentStore.GenerateNewRuleflowDefinition(a);
          if (a.DiagramControl != null)
          {
            a.DiagramControl.Tag = WordDocumentUtilities.CreateRuleflowDiagramTag(null);
          }
        }
        else
        {
          ContentControl artifactControl = kv.Value;        
          Dictionary<XmlQualifiedName,object> props = GetRuleProperties(_documentManager, artifactControl);
          a = (RuleDocumentArtifact)_documentManager.DocumentModel.CreateNewRuleArtifact(RuleArtifactType.BalRule);
          a.Properties["Uuid"] = kv.Key.ToString();
          foreach (KeyValuePair<XmlQualifiedName, object> kvp in props)
          {
            try
            {
              a.Properties[kvp.Key.Name, kvp.Key.Namespace] = kvp.Value;
            }
            catch
            {
            }
          }
          _documentManager.DocumentModel.AddRuleArtifact(a);
          _documentManager.DocumentStore.AddArtifact(a);
        }
      }

      /// <summary>
      /// Removes whichever side exists. Artifact rows are removed from both the model and the
      /// store. Control rows delete the Word content control together with its contents.
      /// </summary>
      private void Delete()
      {
        switch (_status)
        {
          case OrphanRuleStatus.MissingIxbeLixDoc:
            KeyValuePair<Guid, RuleDocumentArtifact> kv = (KeyValuePair<Guid, RuleDocumentArtifact>)_data;
            _documentManager.DocumentModel.RemoveRuleArtifact(kv.Value);
            _documentManager.DocumentStore.RemoveArtifact(kv.Value);
            break;
          case OrphanRuleStatus.MissingIxbeLixStore:
            ((KeyValuePair<Guid, ContentControl>)_data).Value.Delete(true);
            break;
        }
      }
    }

    /// <summary>
    /// Uses image 1 of the list for ruleflows and 0 otherwise, and keeps the descriptor in Tag so
    /// Descriptor can read it back.
    /// </summary>
    private class OrphanRuleItem : ExtendedListViewItem
    { 
      public OrphanRuleItem(RuleArtifactType artifactType, OrphanRuleDescriptor orphanDescriptor) :
        base(string.Empty, artifactType.IsA(RuleArtifactType.Ruleflow) ? 1 : 0)
      {
        Tag = orphanDescriptor;
      }

      public OrphanRuleDescriptor Descriptor
      {
        get { return (OrphanRuleDescriptor)Tag; }
      }
    }
    
    /// <summary>
    /// Rebuilds the menu on every opening. With nothing selected it stays empty. With several rows
    /// selected only actions common to all are offered, and none is checked. With one row its
    /// current action is checked.
    /// </summary>
    private void _recoverTableContextMenu_Opening(object sender, CancelEventArgs e)
    {
      _recoverTableContextMenu.Items.Clear();
      ListView.SelectedListViewItemCollection selectedItems = _recoverTable.SelectedItems;
      if (selectedItems == null || selectedItems.Count == 0) return;
      bool multipleSelection = selectedItems.Count > 1;
      RepairAction[] availableActions;
      if (multipleSelection)
      {
        RepairAction[][] allActions = new RepairAction[selectedItems.Count][];
        for (int i = 0; i < allActions.Length; i++)
        {
          OrphanRuleDescriptor curItem = ((OrphanRuleItem)selectedItems[i]).Descriptor;
          allActions[i] = curItem.GetAvailableActions();
        }
        availableActions = IntersectActions(allActions);
      }
      else
      {
        availableActions = ((OrphanRuleItem)selectedItems[0]).Descriptor.GetAvailableActions();
      }
      if (availableActions != null)
      {
        foreach (RepairAction action in availableActions)
        {
          ToolStripMenuItem mi = (ToolStripMenuItem)_recoverTableContextMenu.Items.Add(GetActionDisplayText(action));
          mi.Tag = action;
          if (!multipleSelection && ((OrphanRuleItem)selectedItems[0]).Descriptor.RepairAction == action)
          {
            mi.Checked = true;
          }
          mi.Click += OnSelectRepairAction;
        }
      }
    }

    /// <summary>
    /// Applies the clicked action to every selected row and refreshes the action cell at
    /// SubItems[4].
    /// </summary>
    private void OnSelectRepairAction(object sender, EventArgs e)
    {
      RepairAction action = (RepairAction)((ToolStripMenuItem)sender).Tag;
      foreach(OrphanRuleItem item in _recoverTable.SelectedItems)
      {
        item.Descriptor.RepairAction = action;
        OrphanRuleItem.SubItem actionSubItem = (OrphanRuleItem.SubItem)item.SubItems[4];
        actionSubItem.Text = GetActionDisplayText(action);
      }
    }

    /// <summary>
    /// The resource key is built from the enum name, for example
    /// "RuleDocRepairWizard.RepairAction.AddToRuleStore".
    /// </summary>
    private static string GetActionDisplayText(RepairAction action)
    {
      return WordAddInMessages.GetString("RuleDocRepairWizard.RepairAction." + action.ToString());
    }

    #region Wizard Page implementation

    public bool ShowTopPanel
    {
      get { return true; }
    }

    /// <summary>
    /// Applies each row's action in table order. The first exception stops the loop, so earlier
    /// rows stay applied and later ones are not run. The error is reported through the add-in and
    /// the method returns false.
    /// </summary>
    public virtual bool PerformWork1(WizardBase wizard)
    {
      try
      {
        foreach (OrphanRuleItem item in _recoverTable.Items)
        {
          item.Descriptor.ApplyRepairAction();
        }
      }
      catch(Exception e)
      {
        string errorMessage = WordAddInMessages.GetString("RuleDocRepairWizard.Error.Message");
        ((RuleDocumentRepairWizard) wizard).DocumentManager.AddIn.ReportError(wizard.Title, errorMessage, e.Message);
        return false;
      }
      return true;
    }

    public virtual bool PerformWork2(WizardBase wizard)
    {
      return true;
    }

    public virtual string HeadingLabel
    {
      get { return WordAddInMessages.GetString("RuleDocumentRepairActionPage.HeadingLabel"); }
    }

    public virtual string DescriptionLabel
    {
      get { return WordAddInMessages.GetString("RuleDocumentRepairActionPage.DescriptionLabel"); }
    }

    public virtual string HelpKeyword
    {
      get { return null; }
    }

    public virtual Image Icon
    {
      get { return Office.Word.Properties.Resources.RepairWizardIcon; }
    }

    /// <summary>
    /// Must run before the page is shown. The column widths are computed from the table's width at
    /// this moment.
    /// </summary>
    public virtual void Initialize(WizardBase wizard)
    {
      _repairWizard = (RuleDocumentRepairWizard)wizard;
      SetupRecoverTable();
    }

    public virtual bool OnEnterPage()
    {
      return true;
    }

    public virtual ushort OnLeavePage()
    {
      return 1;
    }

    public virtual bool CanLeavePage
    {
      get { return true; }
    }
    #endregion

    #region Component Designer generated code

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.Windows.Forms.Label headerLabel;
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RuleDocumentRepairActionPage));
      this._recoverTable = new ILOG.Rules.Windows.Forms.ExtendedListView();
      this._recoverTableContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
      headerLabel = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // headerLabel
      // 
      resources.ApplyResources(headerLabel, "headerLabel");
      headerLabel.Name = "headerLabel";
      // 
      // _recoverTable
      // 
      this._recoverTable.AllowColumnReorder = true;
      this._recoverTable.ContextMenuStrip = this._recoverTableContextMenu;
      resources.ApplyResources(this._recoverTable, "_recoverTable");
      this._recoverTable.EnableColumIcons = false;
      this._recoverTable.FullRowSelect = true;
      this._recoverTable.GridLines = true;
      this._recoverTable.Name = "_recoverTable";
      this._recoverTable.UseCompatibleStateImageBehavior = false;
      this._recoverTable.View = System.Windows.Forms.View.Details;
      // 
      // _recoverTableContextMenu
      // 
      this._recoverTableContextMenu.Name = "_recoverTableContextMenu";
      resources.ApplyResources(this._recoverTableContextMenu, "_recoverTableContextMenu");
      this._recoverTableContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this._recoverTableContextMenu_Opening);
      // 
      // RuleDocumentRepairActionPage
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this._recoverTable);
      this.Controls.Add(headerLabel);
      this.Name = "RuleDocumentRepairActionPage";
      this.ResumeLayout(false);
    }
    #endregion
  }
}
#pragma warning restore 1591
