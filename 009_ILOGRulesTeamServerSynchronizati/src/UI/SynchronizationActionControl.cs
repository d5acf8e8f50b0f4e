/*
 * A user control for one page of a synchronization assistant: it lists rule artifact statuses with
 * state icons, lets the user change each artifact's synchronize action through a context menu, and
 * can collect a new rules file path. The host builds the columns with SetupRuleListView, passes
 * the path and rule project files to Initialize, then assigns RuleArtifactStatusList, which fills
 * the list. OnEnterPage picks which panels are shown for the operation. Each list row keeps its
 * RuleArtifactStatus in Tag, so menu choices write straight back to those objects. Path edits
 * raise the validation event first, then the modification event, and the text validator goes
 * through the same validation event.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using ILOG.Rules.Windows.Forms;


namespace ILOG.Rules.TeamServer.Synchronization.UI
{
  /// <summary>
  /// This control represents the content of the action page in the synchronization
  /// assistant. 
  /// 
  /// <para>
  /// It allows to display a list of <see cref="RuleArtifactStatus"/> with icons representing
  /// the state and action for each rule artieact. <seealso cref="RuleArtifactStatusList"/>.
  /// </para>
  /// 
  /// <para>
  /// It also displays an optional panel to specify the new rules file path. This is only
  /// activated during an update synchronization, and if the TeamServer connection is directly
  /// related to the Rule Studio project. <seealso cref="NewRulesFile"/>
  /// </para>
  /// 
  /// <para>
  /// Finally, an optional description label is shown at the bottom.
  /// </para>
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class SynchronizationActionControl : UserControl
  {
    #region HelpContextSection

    /// <summary>
    /// Returned by HelpKeyword for the host to look up help for this page.
    /// </summary>
    private const string _helpKey = "ilog.rules.vs.synchronization.action";

    #endregion

    #region CollectingStatusListColumns

    /// <summary>
    /// Column indexes used by the sort manager: column 0 holds the hint icon, 2 the repository
    /// state and 3 the TeamServer state; column 4 (_tsColumn + 1) holds the action.
    /// </summary>
    private const int _hintColumn = 0;
    private const int _rsColumn = _hintColumn + 2;
    private const int _tsColumn = _hintColumn + 3;

    #endregion

    #region RuleStatusItem

    /// <summary>
    /// A list row whose own text is empty and whose image marks a conflict; the status object it
    /// shows is kept in Tag.
    /// </summary>
    private class RuleStatusItem : ExtendedListViewItem
    {
      /// <summary>
      /// Image index 0 is the conflict icon; -1 shows no image.
      /// </summary>
      public RuleStatusItem(RuleArtifactStatus ruleArtifactStatus)
        : base(String.Empty,
                ruleArtifactStatus.HasConflict ? 0 : -1)
      {
        this.Tag = ruleArtifactStatus;
      }

      /// <summary>
      /// Casts Tag back, so Tag must not be replaced with another type.
      /// </summary>
      public RuleArtifactStatus RuleArtifactStatus
      {
        get
        {
          return (RuleArtifactStatus)this.Tag;
        }
      }
    }
    #endregion

    #region EventHandlers

    /// <summary>
    /// Create a new <see cref="SynchronizationActionControl.ModifyNewRulesFileEventArgs"/> when a
    /// new rules file is selected.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">A <see cref="SynchronizationActionControl.ModifyNewRulesFileEventArgs"/> that contains the event data.</param>
    public delegate void ModifyNewRulesFileEventHandler(object sender, ModifyNewRulesFileEventArgs e);

    /// <summary>
    /// Validate the new rules file when it is updated.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">A <see cref="SynchronizationActionControl.ValidateNewRulesFileEventArgs"/> that contains the event data.</param>
    public delegate void ValidateNewRulesFileEventHandler(object sender, ValidateNewRulesFileEventArgs e);

    /// <summary>
    /// Event to enable to catch new rules file changes.
    /// </summary>
    public event ModifyNewRulesFileEventHandler OnNewRulesFileModified;

    /// <summary>
    /// Event to enable to catch new rules file validation.
    /// </summary>
    public event ValidateNewRulesFileEventHandler OnValidatingNewRulesFile;

    #endregion

    #region Constructor

    /// <summary>
    /// Builds a new action list control.
    /// </summary>
    public SynchronizationActionControl()
    {
      this.InitializeComponent();

      // Splits the embedded bitmap into 16x16 icons; the code uses index 0 to 2 for row hints and
      // index 3 onward for artifact states.
      Windows.Forms.FormsUtilities.LoadImageList(
        _ruleStateImageList, typeof(SynchronizationActionControl),
        "UI.RuleStatusIcons.bmp", new Size(16, 16));

      // Attaching the list view lets the sort manager use the comparers defined below when the
      // list is sorted.
      _sortManager = new RuleListSortManager();
      _sortManager.ListView = _ruleListView;

      // The validator calls OnValidateTextControls for the path text box, which forwards to
      // OnValidatingNewRulesFile.
      _validator.Validate = new TextControlValidateHandler(this.OnValidateTextControls);
    }

    #endregion

    #region Initialize

    /// <summary>
    /// Set by Initialize; the chooser button refuses to open the dialog while this is null or
    /// empty.
    /// </summary>
    string[] _blxFiles;
    /// <summary>
    /// Maps each action's display text to its enum value; built on the first menu popup and read by
    /// OnSelectAction to recover the chosen action from the clicked item's text.
    /// </summary>
    HybridDictionary _actionMenuItems;

    /// <summary>
    /// Initializes the control to process a new synchronization. 
    /// </summary>
    /// <param name="newRuleFile">initial value</param>
    /// <param name="blxFiles">the list of rule project files.</param>
    public void Initialize(string newRuleFile, string[] blxFiles)
    {
      // The text assignment below raises TextChanged, so validation and modification events can
      // fire during initialization if handlers are already attached.
      _blxFiles = blxFiles;
      _newRulesFileTextBox.Text = newRuleFile;
    }

    #endregion

    #region RuleArtifactStatusList

    /// <summary>
    /// Gets or set the array of states to display the list of collecting rules.
    /// </summary>
    public RuleArtifactStatus[] RuleArtifactStatusList
    {
      get
      {
        // Returns the array that was last assigned.
        return _ruleArtifactStatusList;
      }
      set
      {
        // Assigning null throws in PopulateRuleListView when it reads Length.
        _ruleArtifactStatusList = value;
        // Rows are appended, not replaced; SetupRuleListView is what clears the items.
        this.PopulateRuleListView();
      }
    }

    /// <summary>
    /// Initialization function.
    /// </summary>
    /// <param name="teamServerTitle">The TeamServer title.</param>
    /// <param name="repositoryTitle">The repository title.</param>
    public void SetupRuleListView(string teamServerTitle, string repositoryTitle)
    {
      // Clears rows as well as columns, so call this before assigning RuleArtifactStatusList, not
      // after.
      _ruleListView.Items.Clear();
      _ruleListView.Columns.Clear();

      // Compute optimal column sizes
      int fiveColumn = (_ruleListView.Width - 22) / 12;

      // Setup columns
      _ruleListView.Columns.Add("!", 18, HorizontalAlignment.Center);
      // The four text columns split the remaining width in 4:3:3:2 parts, which is the 12 in the
      // divisor; with a width of 622, (622 - 22) / 12 = 50 gives 200, 150, 150 and 100 pixels
      // after the 18-pixel hint column.
      _ruleListView.Columns.Add(TeamServerSynchronizationResources.GetString("CollectingStatus.RuleName"), 4 * fiveColumn, HorizontalAlignment.Left);
      _ruleListView.Columns.Add(repositoryTitle, 3 * fiveColumn, HorizontalAlignment.Left);
      _ruleListView.Columns.Add(teamServerTitle, 3 * fiveColumn, HorizontalAlignment.Left);
      _ruleListView.Columns.Add(TeamServerSynchronizationResources.GetString("CollectingStatus.Action"), 2 * fiveColumn, HorizontalAlignment.Left);
    }

    ///<summary>
    /// Populates the rule list view.
    ///</summary>
    void PopulateRuleListView()
    {
      // One row per status; the row's own slot is the hint column, and the four sub-items fill
      // columns 1 to 4.
      ListViewItem[] states = new ListViewItem[_ruleArtifactStatusList.Length];
      // The array is reused for each row, but every slot gets a new sub-item on each pass, so no
      // sub-item is shared between rows.
      ListViewItem.ListViewSubItem[] subItems = new ListViewItem.ListViewSubItem[4];
      for (int i = 0; i < states.Length; i++)
      {
        RuleArtifactStatus rule = _ruleArtifactStatusList[i];
        ListViewItem ruleStateItem = new RuleStatusItem(rule);
        // Needed so the action sub-item can later get a bold font of its own in OnSelectAction.
        ruleStateItem.UseItemStyleForSubItems = false; // Allow styling of sub-items

        subItems[0] = new ExtendedListViewItem.SubItem(ruleStateItem, rule.RuleArtifactName, rule.RuleArtifactName);
        // Each sub-item stores the raw enum as its value for sorting; the state icon index is the
        // enum's integer value plus 3, e.g. value 1 uses image 4.
        subItems[1] = new ExtendedListViewItem.SubItem(ruleStateItem, GetStateDisplayText(rule.RuleStudioState), rule.RuleStudioState, ((int)rule.RuleStudioState) + 3, 2);
        subItems[2] = new ExtendedListViewItem.SubItem(ruleStateItem, GetStateDisplayText(rule.TeamServerState), rule.TeamServerState, ((int)rule.TeamServerState) + 3, 3);
        subItems[3] = new ExtendedListViewItem.SubItem(ruleStateItem, GetActionDisplayText(rule.Action), rule.Action);
        ruleStateItem.SubItems.AddRange(subItems);

        states[i] = ruleStateItem;
      }
      _ruleListView.Items.AddRange(states);
      _ruleListView.UpdateColumnIcons();
    }

    static string GetStateDisplayText(RuleArtifactState state)
    {
      // The resource key is built from the enum name: a state named X looks up
      // "CollectingStatus.XState".
      return TeamServerSynchronizationResources.GetString("CollectingStatus." + state + "State");
    }

    static string GetActionDisplayText(RuleArtifactSynchronizeAction action)
    {
      // Same pattern for actions, e.g. an action named Y looks up "CollectingStatus.YAction".
      return TeamServerSynchronizationResources.GetString("CollectingStatus." + action + "Action");
    }

    void RuleListContextMenu_Popup(object sender, EventArgs e)
    {
      // The map needs distinct display texts for all actions, since Add rejects a duplicate key
      // and the lookup in OnSelectAction goes by text.
      if (null == _actionMenuItems)
      {
        _actionMenuItems = new HybridDictionary();
        foreach (RuleArtifactSynchronizeAction a in Enum.GetValues(typeof(RuleArtifactSynchronizeAction)))
        {
          _actionMenuItems.Add(GetActionDisplayText(a), a);
        }
      }

      // The menu is rebuilt on every popup; with no selection it stays empty.
      _ruleListContextMenu.MenuItems.Clear();
      MenuItem standard;

      ListView.SelectedListViewItemCollection selectedItems = _ruleListView.SelectedItems;
      if (null == selectedItems || selectedItems.Count == 0)
        return;

      bool canResetAction = false;

      RuleArtifactStatus state = null;
      bool isMulti = selectedItems.Count > 1;
      if (isMulti)
      {
        // Collects each selected artifact's available actions so that only actions every selected
        // item allows are offered.
        RuleArtifactSynchronizeAction[][] actionList = new RuleArtifactSynchronizeAction[selectedItems.Count][];

        for (int i = 0; i < actionList.Length; i++)
        {
          state = ((RuleStatusItem)selectedItems[i]).RuleArtifactStatus;
          actionList[i] = state.QueryAvailableActions();
          // The restore item is enabled if at least one selected item can reset.
          if (!canResetAction && state.CanResetAction)
            canResetAction = true;
        }

        RuleArtifactSynchronizeAction[] availableActions = SynchronizationSettings.IntersectActions(actionList);

        // If there is no available set, no items are added, not even the restore item.
        if (null != availableActions)
        {
          foreach (RuleArtifactSynchronizeAction action in availableActions)
          {
            standard = new MenuItem(GetActionDisplayText(action));

            _ruleListContextMenu.MenuItems.Add(standard);
            standard.Click += new EventHandler(OnSelectAction);
          }

          // A "-" caption renders as a separator line.
          _ruleListContextMenu.MenuItems.Add(new MenuItem("-"));

          MenuItem restore = new MenuItem(TeamServerSynchronizationResources.GetString("CollectingStatus.RestoreDefaultMenuItem"));
          restore.Click += new EventHandler(OnRestoreDefaultAction);
          if (!canResetAction)
            restore.Enabled = false;

          _ruleListContextMenu.MenuItems.Add(restore);
        }
      }
      else
      { // single selection
        // Single selection also puts a check mark on the artifact's current action, which
        // multi-selection does not.
        state = ((RuleStatusItem)selectedItems[0]).RuleArtifactStatus;
        RuleArtifactSynchronizeAction[] availableActions = state.QueryAvailableActions();
        canResetAction = state.CanResetAction;

        if (null != availableActions)
        {
          foreach (RuleArtifactSynchronizeAction action in availableActions)
          {
            standard = new MenuItem(GetActionDisplayText(action));

            if (state.Action == action)
              standard.Checked = true;

            _ruleListContextMenu.MenuItems.Add(standard);
            standard.Click += new EventHandler(OnSelectAction);
          }

          _ruleListContextMenu.MenuItems.Add(new MenuItem("-"));

          MenuItem restore = new MenuItem(TeamServerSynchronizationResources.GetString("CollectingStatus.RestoreDefaultMenuItem"));
          restore.Click += new EventHandler(OnRestoreDefaultAction);
          if (!canResetAction)
            restore.Enabled = false;

          _ruleListContextMenu.MenuItems.Add(restore);
        }
      }
    }

    void OnSelectAction(object sender, EventArgs e)
    {
      // Recovers the action from the clicked item's caption via the map built in the popup
      // handler.
      RuleArtifactSynchronizeAction key = (RuleArtifactSynchronizeAction)_actionMenuItems[((MenuItem)sender).Text];
      foreach (RuleStatusItem item in _ruleListView.SelectedItems)
      {
        RuleArtifactStatus artifactStatus = item.RuleArtifactStatus;

        artifactStatus.Action = key;

        // Index 4 is the action column, since the row itself occupies index 0.
        ExtendedListViewItem.SubItem itemSub = (ExtendedListViewItem.SubItem)item.SubItems[_tsColumn + 1];
        if (item.RuleArtifactStatus.CanResetAction)
        {
          // An action that can now be reset is shown in bold, and the row icon changes to 1 with a
          // conflict or 2 without.
          itemSub.Font = new Font(_ruleListView.Font, _ruleListView.Font.Style | FontStyle.Bold);
          if (artifactStatus.CanResetAction)
          {
            itemSub.Owner.ImageIndex = artifactStatus.HasConflict ? 1 : 2;
          }
        }
        else
        {
          // Otherwise the normal font returns, and the row icon falls back to the same conflict or
          // blank hint set by RuleStatusItem.
          itemSub.Font = _ruleListView.Font;

          if (artifactStatus.HasConflict)
            itemSub.Owner.ImageIndex = 0;
          else
            itemSub.Owner.ImageIndex = -1;
        }
        itemSub.Text = GetActionDisplayText(key);
        // The value is updated as well as the text, so sorting by the action column reflects the
        // new choice.
        itemSub.Value = key;
      }
    }


    void OnRestoreDefaultAction(object sender, EventArgs e)
    {
      foreach (RuleStatusItem item in _ruleListView.SelectedItems)
      {
        // The status restores its own default action; the row is then redrawn from whatever Action
        // it reports afterwards.
        item.RuleArtifactStatus.ResetAction();

        ExtendedListViewItem.SubItem itemSub = (ExtendedListViewItem.SubItem)item.SubItems[_tsColumn + 1];

        itemSub.Font = _ruleListView.Font;

        if (item.RuleArtifactStatus.HasConflict)
          itemSub.Owner.ImageIndex = 0;
        else
          itemSub.Owner.ImageIndex = -1;

        itemSub.Text = GetActionDisplayText(item.RuleArtifactStatus.Action);
        itemSub.Value = item.RuleArtifactStatus.Action;
      }
    }
    #endregion

    #region new rules file path

    private void NewRulesFileChooserButton_Click(object sender, EventArgs e)
    {
      NewRulesFileChooser chooser = new NewRulesFileChooser();

      // Without rule project files the chooser has nothing to offer, so an error box is shown and
      // no dialog opens.
      if (null == _blxFiles || _blxFiles.Length == 0)
      {
        MessageBox.Show(TeamServerSynchronizationResources.GetString("SynchronizationActionControl.NoBlxFilesErrorText"),
          TeamServerSynchronizationResources.GetString("SynchronizationActionControl.NoBlxFilesErrorTitle"),
          MessageBoxButtons.OK, MessageBoxIcon.Error);
        return;
      }

      chooser.Initialize(_blxFiles, _newRulesFileTextBox.Text);
      if (chooser.ShowDialog() == DialogResult.OK)
      {
        string path = chooser.NewRuleFile;
        // Setting Text raises TextChanged when the text differs, so a chosen path can trigger the
        // modification event both there and below.
        _newRulesFileTextBox.Text = path;
        // The modification event here is raised only for a file that exists, and without a
        // validation step.
        if (File.Exists(path))
        {
          if (OnNewRulesFileModified != null)
          {
            ModifyNewRulesFileEventArgs ev = new ModifyNewRulesFileEventArgs(_newRulesFileTextBox.Text);
            OnNewRulesFileModified(this, ev);
          }
        }
      }
    }

    private void NewRulesFileTextBox_TextChanged(object sender, EventArgs e)
    {
      // Both events need subscribers; with only one, path edits raise nothing.
      if (OnValidatingNewRulesFile != null && OnNewRulesFileModified != null)
      {
        string path = _newRulesFileTextBox.Text;
        ValidateNewRulesFileEventArgs ev = new ValidateNewRulesFileEventArgs(path);
        OnValidatingNewRulesFile(this, ev);

        // A listener reports a problem by setting ErrorText; null or empty means the path is
        // accepted and the change is passed on.
        if (String.IsNullOrEmpty(ev.ErrorText))
        {
          ModifyNewRulesFileEventArgs me = new ModifyNewRulesFileEventArgs(path);
          OnNewRulesFileModified(this, me);
        }
      }

    }

    /// <summary>
    /// Create event arguments for <see cref="ModifyNewRulesFileEventHandler"/> events.
    /// </summary>
    public class ModifyNewRulesFileEventArgs : EventArgs
    {
      /// <summary>
      /// The path that represents the new rules file.
      /// </summary>
      public string NewRulesFile;

      /// <summary>
      /// Constructs a new event arg with an initial <see cref="NewRulesFile"/> value.
      /// </summary>
      /// <param name="newRulesFile">the new rules file value.</param>
      public ModifyNewRulesFileEventArgs(string newRulesFile)
      {
        // A public field, so listeners may read and overwrite it.
        this.NewRulesFile = newRulesFile;
      }

    }

    /// <summary>
    /// Create event arguments for <see cref="ValidateNewRulesFileEventHandler"/> events.
    /// </summary>
    public class ValidateNewRulesFileEventArgs : ModifyNewRulesFileEventArgs
    {
      /// <summary>
      /// The error string if an error occured while validating the new rules file.
      /// </summary>
      public string ErrorText;

      /// <summary>
      /// Constructs a new event arg with an initial <see cref="ModifyNewRulesFileEventArgs.NewRulesFile"/> value.
      /// </summary>
      /// <param name="newRulesFile">the new rules file value.</param>
      public ValidateNewRulesFileEventArgs(string newRulesFile)
        : base(newRulesFile)
      {
        // Each listener may write an error message here; the last value written is what callers
        // read.
        this.ErrorText = null; // Nothing, will be filled by the listeners.
      }
    }

    #endregion

    #region Text / description label

    /// <summary>
    /// Returns the help key.
    /// </summary>
    public virtual string HelpKeyword
    {
      get
      {
        // A constant, but the property is virtual so derived pages can supply their own key.
        return _helpKey;
      }
    }

    /// <summary>
    /// Returns the main description key (description label).
    /// </summary>
    public virtual string DescriptionLabel
    {
      get
      {
        // Read from resources on every call.
        return TeamServerSynchronizationResources.GetString("SynchronizationActionControl.Description");
      }
    }

    #endregion

    #region Validation

    string OnValidateTextControls(TextControlValidator validator, Control control, string text)
    {
      // Only the path text box is checked, and only when someone handles validation; the
      // listener's ErrorText is the result.
      if (control == _newRulesFileTextBox && OnValidatingNewRulesFile != null)
      {
        ValidateNewRulesFileEventArgs ev = new ValidateNewRulesFileEventArgs(_newRulesFileTextBox.Text);
        this.OnValidatingNewRulesFile(this, ev);
        return ev.ErrorText;
      }

      // Returned for any other control, or when no validation handler is attached.
      return null;
    }

    #endregion

    public void OnEnterPage(SynchronizeOperation operation)
    {
      // Everything is hidden first so each operation starts from the same layout.
      _ruleStatusPanel.Visible = false;
      _firstPublishLabel.Visible = false;
      _bottomPanel.Visible = false;

      if (operation != SynchronizeOperation.Update)
      {
        // Outside an update the path field is not used, so its validation constraints are removed.
        _validator.RemoveConstraints(_newRulesFileTextBox);
      }

      switch (operation)
      {
        // A first publish shows only the explanatory label; the return skips showing the rule
        // list.
        case SynchronizeOperation.FirstPublish:
          _firstPublishLabel.Visible = true;
          return;

        case SynchronizeOperation.Update:
          // An update shows the path panel inside the status panel, then the status panel itself.
          _bottomPanel.Visible = true;
          break;
      }

      // Any other operation shows the rule list without the path panel.
      _ruleStatusPanel.Visible = true;
    }

    /// <summary>
    /// Exposed so the host can set the label's text or look.
    /// </summary>
    public Label FirstPublishLabel
    {
      get
      {
        return _firstPublishLabel;
      }
    }

    /// <summary>
    /// Exposed so the host can run validation on the page.
    /// </summary>
    public TextControlValidator Validator
    {
      get
      {
        return _validator;
      }
    }

    #region Disposing stuff

    /// <summary>
    /// Cleans up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // components owns the validator, error provider and image list created in
      // InitializeComponent.
      if (disposing)
      {
        if (this.components != null)
          this.components.Dispose();
      }

      // Always called, so the base control releases its own resources whether or not disposing is
      // true.
      base.Dispose(disposing);
    }

    #endregion

    #region Windows Forms Designer generated code

    #region Variables

    /// <summary>
    /// Created in the constructor and bound to the list view there; it is never replaced.
    /// </summary>
    private readonly RuleListSortManager _sortManager;
    /// <summary/>
    protected RuleArtifactStatus[] _ruleArtifactStatusList;

    private IContainer components;
    Panel _bottomPanel;
    Button _newRulesFileChooserButton;
    TextBox _newRulesFileTextBox;
    TextControlValidator _validator;
    ErrorProvider _errorProvider;
    Label _firstPublishLabel;
    Panel _ruleStatusPanel;
    ExtendedListView _ruleListView;
    ContextMenu _ruleListContextMenu;
    ImageList _ruleStateImageList;
    Label _actionDescriptionLabel;
    Label _newRulesFileLabel;

    #endregion

    /// <summary>
    /// Supplies comparers per column: sorting by the repository state breaks ties with the
    /// TeamServer state and the other way round, while every other column uses one key.
    /// </summary>
    private class RuleListSortManager : ListViewSortManager
    {
      protected override ILOG.Rules.Windows.Forms.ViewSortManager.ItemComparer GetItemComparer(int column, SortOrder sortOrder)
      {
        switch (column)
        {
          case _rsColumn:
            return new ItemValueComparer(column, _tsColumn, sortOrder);
          case _tsColumn:
            return new ItemValueComparer(column, _rsColumn, sortOrder);
          default:
            return new ItemValueComparer(column, sortOrder);
        }
      }

      /// <summary>
      /// Compares rows by the typed values stored in sub-items rather than their display text, with
      /// an optional second column for ties.
      /// </summary>
      private class ItemValueComparer : ItemTextComparer
      {
        /// <summary>
        /// Null when no second column was given.
        /// </summary>
        private readonly ItemValueComparer _secondaryKeyComparer;

        #region Constructors

        public ItemValueComparer(int column, SortOrder sortOrder)
          : this(column, -1, sortOrder)
        {

        }

        public ItemValueComparer(int column, int secondaryColumn, SortOrder sortOrder)
          : base(column, sortOrder)
        {
          if (secondaryColumn != -1)
          {
            // The inner comparer is built with -1, so tie-breaking goes only one level deep.
            _secondaryKeyComparer = new ItemValueComparer(secondaryColumn, -1, sortOrder);
          }
        }

        #endregion

        public override int Compare(object lhs, object rhs)
        {
          // The hint column has no value to compare, so rows are ordered by their status flags
          // instead.
          if (this.Column == _hintColumn)
          {
            RuleStatusItem lhsItem = lhs as RuleStatusItem;
            RuleStatusItem rhsItem = rhs as RuleStatusItem;

            if (null != rhsItem && null != lhsItem)
            {
              int result;
              bool lhsConflict = lhsItem.RuleArtifactStatus.HasConflict;
              // false sorts before true, so in ascending order rows without a conflict come first,
              // then those that cannot reset before those that can.
              result = lhsConflict.CompareTo(rhsItem.RuleArtifactStatus.HasConflict);
              if (0 == result)
              {
                result = lhsItem.RuleArtifactStatus.CanResetAction.CompareTo(rhsItem.RuleArtifactStatus.CanResetAction);
              }

              // Descending order is obtained by negating the result; the secondary comparer is
              // skipped on this path.
              if (this.SortOrder == SortOrder.Ascending)
                return result;
              else
                return -result;
            }
          }

          // Reached for all other columns, or for the hint column when a row is not a
          // RuleStatusItem.
          int compareResult = base.Compare(lhs, rhs);
          if (0 == compareResult && null != _secondaryKeyComparer)
          {
            compareResult = _secondaryKeyComparer.Compare(lhs, rhs);
          }
          return compareResult;
        }

        public override int OnCompareItems(ListViewItem.ListViewSubItem lhsItem, ListViewItem.ListViewSubItem rhsItem)
        {
          ExtendedListViewItem.SubItem lhsSubItem = lhsItem as ExtendedListViewItem.SubItem;
          ExtendedListViewItem.SubItem rhsSubItem = rhsItem as ExtendedListViewItem.SubItem;
          // Plain sub-items fall back to the base comparison.
          if (lhsSubItem == null || rhsSubItem == null)
            return base.OnCompareItems(lhsItem, rhsItem);
          IComparable lhsValue = lhsSubItem.Value as IComparable;
          // A value that is not IComparable makes the two rows compare equal.
          if (lhsValue == null)
          {
            return 0;
          }
          // Enum values compare by their integer values, so states and actions sort in enum order,
          // not by localized text.
          return lhsValue.CompareTo(rhsSubItem.Value);
        }
      }
    }


    #region InitializeComponent

    /// <summary>
    /// Initialize.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ILOG.Rules.TeamServer.Synchronization.UI.SynchronizationActionControl));
      this._bottomPanel = new System.Windows.Forms.Panel();
      this._newRulesFileChooserButton = new System.Windows.Forms.Button();
      this._newRulesFileTextBox = new System.Windows.Forms.TextBox();
      this._newRulesFileLabel = new System.Windows.Forms.Label();
      this._firstPublishLabel = new System.Windows.Forms.Label();
      this._validator = new ILOG.Rules.Windows.Forms.TextControlValidator(this.components);
      this._errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
      this._ruleListView = new ILOG.Rules.Windows.Forms.ExtendedListView();
      this._ruleListContextMenu = new System.Windows.Forms.ContextMenu();
      this._ruleStateImageList = new System.Windows.Forms.ImageList(this.components);
      this._actionDescriptionLabel = new System.Windows.Forms.Label();
      this._ruleStatusPanel = new System.Windows.Forms.Panel();
      this._bottomPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
      this._ruleStatusPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // _bottomPanel
      // 
      this._bottomPanel.AccessibleDescription = null;
      this._bottomPanel.AccessibleName = null;
      resources.ApplyResources(this._bottomPanel, "_bottomPanel");
      this._bottomPanel.BackgroundImage = null;
      this._bottomPanel.Controls.Add(this._newRulesFileChooserButton);
      this._bottomPanel.Controls.Add(this._newRulesFileTextBox);
      this._bottomPanel.Controls.Add(this._newRulesFileLabel);
      this._errorProvider.SetError(this._bottomPanel, resources.GetString("_bottomPanel.Error"));
      this._bottomPanel.Font = null;
      this._errorProvider.SetIconAlignment(this._bottomPanel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("_bottomPanel.IconAlignment"))));
      this._errorProvider.SetIconPadding(this._bottomPanel, ((int)(resources.GetObject("_bottomPanel.IconPadding"))));
      this._bottomPanel.Name = "_bottomPanel";
      // 
      // _newRulesFileChooserButton
      // 
      this._newRulesFileChooserButton.AccessibleDescription = null;
      this._newRulesFileChooserButton.AccessibleName = null;
      resources.ApplyResources(this._newRulesFileChooserButton, "_newRulesFileChooserButton");
      this._newRulesFileChooserButton.BackgroundImage = null;
      this._errorProvider.SetError(this._newRulesFileChooserButton, resources.GetString("_newRulesFileChooserButton.Error"));
      this._newRulesFileChooserButton.Font = null;
      this._errorProvider.SetIconAlignment(this._newRulesFileChooserButton, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("_newRulesFileChooserButton.IconAlignment"))));
      this._errorProvider.SetIconPadding(this._newRulesFileChooserButton, ((int)(resources.GetObject("_newRulesFileChooserButton.IconPadding"))));
      this._newRulesFileChooserButton.Name = "_newRulesFileChooserButton";
      this._newRulesFileChooserButton.Click += new System.EventHandler(this.NewRulesFileChooserButton_Click);
      // 
      // _newRulesFileTextBox
      // 
      this._newRulesFileTextBox.AccessibleDescription = null;
      this._newRulesFileTextBox.AccessibleName = null;
      resources.ApplyResources(this._newRulesFileTextBox, "_newRulesFileTextBox");
      this._newRulesFileTextBox.BackgroundImage = null;
      this._validator.SetDataType(this._newRulesFileTextBox, ILOG.Rules.Windows.Forms.DataTypeConstants.String);
      this._validator.SetDisplayName(this._newRulesFileTextBox, "");
      this._errorProvider.SetError(this._newRulesFileTextBox, resources.GetString("_newRulesFileTextBox.Error"));
      this._newRulesFileTextBox.Font = null;
      this._errorProvider.SetIconAlignment(this._newRulesFileTextBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("_newRulesFileTextBox.IconAlignment"))));
      this._errorProvider.SetIconPadding(this._newRulesFileTextBox, ((int)(resources.GetObject("_newRulesFileTextBox.IconPadding"))));
      this._validator.SetMaxValue(this._newRulesFileTextBox, "");
      this._validator.SetMinValue(this._newRulesFileTextBox, "");
      this._newRulesFileTextBox.Name = "_newRulesFileTextBox";
      this._validator.SetRegularExpression(this._newRulesFileTextBox, "");
      this._validator.SetRequired(this._newRulesFileTextBox, false);
      this._newRulesFileTextBox.TextChanged += new System.EventHandler(this.NewRulesFileTextBox_TextChanged);
      // 
      // _newRulesFileLabel
      // 
      this._newRulesFileLabel.AccessibleDescription = null;
      this._newRulesFileLabel.AccessibleName = null;
      resources.ApplyResources(this._newRulesFileLabel, "_newRulesFileLabel");
      this._errorProvider.SetError(this._newRulesFileLabel, resources.GetString("_newRulesFileLabel.Error"));
      this._newRulesFileLabel.Font = null;
      this._errorProvider.SetIconAlignment(this._newRulesFileLabel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("_newRulesFileLabel.IconAlignment"))));
      this._errorProvider.SetIconPadding(this._newRulesFileLabel, ((int)(resources.GetObject("_newRulesFileLabel.IconPadding"))));
      this._newRulesFileLabel.Name = "_newRulesFileLabel";
      // 
      // _firstPublishLabel
      // 
      this._firstPublishLabel.AccessibleDescription = null;
      this._firstPublishLabel.AccessibleName = null;
      resources.ApplyResources(this._firstPublishLabel, "_firstPublishLabel");
      this._firstPublishLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this._errorProvider.SetError(this._firstPublishLabel, resources.GetString("_firstPublishLabel.Error"));
      this._firstPublishLabel.Font = null;
      this._errorProvider.SetIconAlignment(this._firstPublishLabel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("_firstPublishLabel.IconAlignment"))));
      this._errorProvider.SetIconPadding(this._firstPublishLabel, ((int)(resources.GetObject("_firstPublishLabel.IconPadding"))));
      this._firstPublishLabel.Name = "_firstPublishLabel";
      // 
      // _validator
      // 
      this._validator.ErrorProvider = this._errorProvider;
      // 
      // _errorProvider
      // 
      this._errorProvider.ContainerControl = this;
      resources.ApplyResources(this._errorProvider, "_errorProvider");
      // 
      // _ruleListView
      // 
      this._ruleListView.AccessibleDescription = null;
      this._ruleListView.AccessibleName = null;
      resources.ApplyResources(this._ruleListView, "_ruleListView");
      this._ruleListView.AllowColumnReorder = true;
      this._ruleListView.BackgroundImage = null;
      this._ruleListView.ContextMenu = this._ruleListContextMenu;
      this._ruleListView.EnableColumIcons = false;
      this._errorProvider.SetError(this._ruleListView, resources.GetString("_ruleListView.Error"));
      this._ruleListView.Font = null;
      this._ruleListView.FullRowSelect = true;
      this._ruleListView.GridLines = true;
      this._errorProvider.SetIconAlignment(this._ruleListView, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("_ruleListView.IconAlignment"))));
      this._errorProvider.SetIconPadding(this._ruleListView, ((int)(resources.GetObject("_ruleListView.IconPadding"))));
      this._ruleListView.Name = "_ruleListView";
      this._ruleListView.SmallImageList = this._ruleStateImageList;
      this._ruleListView.UseCompatibleStateImageBehavior = false;
      this._ruleListView.View = System.Windows.Forms.View.Details;
      // 
      // _ruleListContextMenu
      // 
      resources.ApplyResources(this._ruleListContextMenu, "_ruleListContextMenu");
      this._ruleListContextMenu.Popup += new System.EventHandler(this.RuleListContextMenu_Popup);
      // 
      // _ruleStateImageList
      // 
      this._ruleStateImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
      resources.ApplyResources(this._ruleStateImageList, "_ruleStateImageList");
      this._ruleStateImageList.TransparentColor = System.Drawing.Color.Transparent;
      // 
      // _actionDescriptionLabel
      // 
      this._actionDescriptionLabel.AccessibleDescription = null;
      this._actionDescriptionLabel.AccessibleName = null;
      resources.ApplyResources(this._actionDescriptionLabel, "_actionDescriptionLabel");
      this._errorProvider.SetError(this._actionDescriptionLabel, resources.GetString("_actionDescriptionLabel.Error"));
      this._actionDescriptionLabel.Font = null;
      this._errorProvider.SetIconAlignment(this._actionDescriptionLabel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("_actionDescriptionLabel.IconAlignment"))));
      this._errorProvider.SetIconPadding(this._actionDescriptionLabel, ((int)(resources.GetObject("_actionDescriptionLabel.IconPadding"))));
      this._actionDescriptionLabel.Name = "_actionDescriptionLabel";
      // 
      // _ruleStatusPanel
      // 
      this._ruleStatusPanel.AccessibleDescription = null;
      this._ruleStatusPanel.AccessibleName = null;
      resources.ApplyResources(this._ruleStatusPanel, "_ruleStatusPanel");
      this._ruleStatusPanel.BackgroundImage = null;
      this._ruleStatusPanel.Controls.Add(this._ruleListView);
      this._ruleStatusPanel.Controls.Add(this._bottomPanel);
      this._ruleStatusPanel.Controls.Add(this._actionDescriptionLabel);
      this._errorProvider.SetError(this._ruleStatusPanel, resources.GetString("_ruleStatusPanel.Error"));
      this._ruleStatusPanel.Font = null;
      this._errorProvider.SetIconAlignment(this._ruleStatusPanel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("_ruleStatusPanel.IconAlignment"))));
      this._errorProvider.SetIconPadding(this._ruleStatusPanel, ((int)(resources.GetObject("_ruleStatusPanel.IconPadding"))));
      this._ruleStatusPanel.Name = "_ruleStatusPanel";
      // 
      // SynchronizationActionControl
      // 
      this.AccessibleDescription = null;
      this.AccessibleName = null;
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
      resources.ApplyResources(this, "$this");
      this.BackgroundImage = null;
      this.Controls.Add(this._firstPublishLabel);
      this.Controls.Add(this._ruleStatusPanel);
      this._errorProvider.SetError(this, resources.GetString("$this.Error"));
      this.Font = null;
      this._errorProvider.SetIconAlignment(this, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("$this.IconAlignment"))));
      this._errorProvider.SetIconPadding(this, ((int)(resources.GetObject("$this.IconPadding"))));
      this.Name = "SynchronizationActionControl";
      this._bottomPanel.ResumeLayout(false);
      this._bottomPanel.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
      this._ruleStatusPanel.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion
    #endregion

  }
}
