#pragma warning disable 1591

namespace ILOG.Rules.Office.Word.Forms.Ruleflow
{
    using global::ILOG.Rules.Office.Common.Forms;
    using global::ILOG.Rules.Windows.Forms;

    partial class RuleflowPaneControl
    {
        private System.ComponentModel.IContainer components;
        private global::ILOG.Rules.Windows.Forms.TaskPanel _toolboxPanel;
        private global::ILOG.Rules.Windows.Forms.TaskPanel _selectionPropertiesPanel;
        private System.Windows.Forms.Panel _hostPanel;
        private global::ILOG.Rules.Windows.Forms.TaskPanel _problemListPanel;
        private System.Windows.Forms.Splitter _splitter3;
        private System.Windows.Forms.Splitter _splitter1;
        private global::ILOG.Rules.Windows.Forms.RichTreeTable _problemList;
        private System.Windows.Forms.ContextMenuStrip _problemListContextMenu;
        private System.Windows.Forms.ContextMenuStrip _rulePropertyGridContextMenu;
        private System.Windows.Forms.ToolStripMenuItem _resetPropertyMenuItem;
        private RsoPropertyGrid _selectionPropertyGrid;
        private ToolboxPanel _toolbox;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.PictureBox _ruleflowPictureBox;
        private System.Windows.Forms.Label _ruleflowLabel;
        private TaskPanel _ruleflowTaskPanel;
        private System.Windows.Forms.Label _ruleflowFolderLabel;
        private System.Windows.Forms.ToolTip _toolTip;


        #region Composants Windows.Forms

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RuleflowPaneControl));
            System.Windows.Forms.ProfessionalColorTable professionalColorTable1 = new System.Windows.Forms.ProfessionalColorTable();
            this._problemListPanel = new ILOG.Rules.Windows.Forms.TaskPanel();
            this._problemList = new ILOG.Rules.Windows.Forms.RichTreeTable();
            this._selectionPropertiesPanel = new ILOG.Rules.Windows.Forms.TaskPanel();
            this._selectionPropertyGrid = new ILOG.Rules.Office.Common.Forms.RsoPropertyGrid();
            this._toolboxPanel = new ILOG.Rules.Windows.Forms.TaskPanel();
            this._toolbox = new ILOG.Rules.Office.Word.Forms.ToolboxPanel();
            this._ruleflowTaskPanel = new ILOG.Rules.Windows.Forms.TaskPanel();
            this._ruleflowPictureBox = new System.Windows.Forms.PictureBox();
            this._ruleflowLabel = new System.Windows.Forms.Label();
            this._ruleflowFolderLabel = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this._rulePropertyGridContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._resetPropertyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._problemListContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._hostPanel = new System.Windows.Forms.Panel();
            this._splitter3 = new System.Windows.Forms.Splitter();
            this._splitter1 = new System.Windows.Forms.Splitter();
            this._toolTip = new System.Windows.Forms.ToolTip(this.components);
            System.Windows.Forms.TableLayoutPanel _ruleflowTablePanel = new System.Windows.Forms.TableLayoutPanel();
            System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
            this._problemListPanel.ContentsPanel.SuspendLayout();
            this._problemListPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._problemList)).BeginInit();
            this._selectionPropertiesPanel.ContentsPanel.SuspendLayout();
            this._selectionPropertiesPanel.SuspendLayout();
            this._toolboxPanel.ContentsPanel.SuspendLayout();
            this._toolboxPanel.SuspendLayout();
            this._ruleflowTaskPanel.ContentsPanel.SuspendLayout();
            this._ruleflowTaskPanel.SuspendLayout();
            _ruleflowTablePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._ruleflowPictureBox)).BeginInit();
            this._rulePropertyGridContextMenu.SuspendLayout();
            this._hostPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _problemListPanel
            // 
            this._problemListPanel.AccessibleDescription = null;
            this._problemListPanel.AccessibleName = null;
            resources.ApplyResources(this._problemListPanel, "_problemListPanel");
            this._problemListPanel.BackgroundImage = null;
            // 
            // _problemListPanel.ContentsPanel
            // 
            this._problemListPanel.ContentsPanel.AccessibleDescription = null;
            this._problemListPanel.ContentsPanel.AccessibleName = null;
            resources.ApplyResources(this._problemListPanel.ContentsPanel, "_problemListPanel.ContentsPanel");
            this._problemListPanel.ContentsPanel.BackgroundImage = null;
            this._problemListPanel.ContentsPanel.Controls.Add(this._problemList);
            this._problemListPanel.ContentsPanel.Font = null;
            this._problemListPanel.ContentsPanel.Name = "ContentsPanel";
            this._toolTip.SetToolTip(this._problemListPanel.ContentsPanel, resources.GetString("_problemListPanel.ContentsPanel.ToolTip"));
            this._problemListPanel.Font = null;
            this._problemListPanel.Name = "_problemListPanel";
            this._problemListPanel.TabStop = false;
            this._toolTip.SetToolTip(this._problemListPanel, resources.GetString("_problemListPanel.ToolTip"));
            // 
            // _problemList
            // 
            this._problemList.AccessibleDescription = null;
            this._problemList.AccessibleName = null;
            resources.ApplyResources(this._problemList, "_problemList");
            this._problemList.AutoResizeColumns = false;
            this._problemList.BackgroundImage = null;
            this._problemList.BorderColor = System.Drawing.Color.Empty;
            this._problemList.Columns.Clear();
            this._problemList.Font = null;
            this._problemList.HeaderFont = null;
            this._problemList.HeaderGridLineColor = System.Drawing.SystemColors.Control;
            this._problemList.HideExpandedParent = false;
            this._problemList.Name = "_problemList";
            this._toolTip.SetToolTip(this._problemList, resources.GetString("_problemList.ToolTip"));
            this._problemList.MouseClick += new System.Windows.Forms.MouseEventHandler(this.OnProblemListMouseClick);
            this._problemList.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.OnProblemListMouseDoubleClick);
            // 
            // _selectionPropertiesPanel
            // 
            this._selectionPropertiesPanel.AccessibleDescription = null;
            this._selectionPropertiesPanel.AccessibleName = null;
            resources.ApplyResources(this._selectionPropertiesPanel, "_selectionPropertiesPanel");
            this._selectionPropertiesPanel.BackgroundImage = null;
            // 
            // _selectionPropertiesPanel.ContentsPanel
            // 
            this._selectionPropertiesPanel.ContentsPanel.AccessibleDescription = null;
            this._selectionPropertiesPanel.ContentsPanel.AccessibleName = null;
            resources.ApplyResources(this._selectionPropertiesPanel.ContentsPanel, "_selectionPropertiesPanel.ContentsPanel");
            this._selectionPropertiesPanel.ContentsPanel.BackgroundImage = null;
            this._selectionPropertiesPanel.ContentsPanel.Controls.Add(this._selectionPropertyGrid);
            this._selectionPropertiesPanel.ContentsPanel.Font = null;
            this._selectionPropertiesPanel.ContentsPanel.Name = "ContentsPanel";
            this._toolTip.SetToolTip(this._selectionPropertiesPanel.ContentsPanel, resources.GetString("_selectionPropertiesPanel.ContentsPanel.ToolTip"));
            this._selectionPropertiesPanel.Font = null;
            this._selectionPropertiesPanel.Name = "_selectionPropertiesPanel";
            this._selectionPropertiesPanel.TabStop = false;
            this._toolTip.SetToolTip(this._selectionPropertiesPanel, resources.GetString("_selectionPropertiesPanel.ToolTip"));
            // 
            // _selectionPropertyGrid
            // 
            this._selectionPropertyGrid.AccessibleDescription = null;
            this._selectionPropertyGrid.AccessibleName = null;
            resources.ApplyResources(this._selectionPropertyGrid, "_selectionPropertyGrid");
            this._selectionPropertyGrid.BackgroundImage = null;
            this._selectionPropertyGrid.Font = null;
            this._selectionPropertyGrid.Name = "_selectionPropertyGrid";
            this._toolTip.SetToolTip(this._selectionPropertyGrid, resources.GetString("_selectionPropertyGrid.ToolTip"));
            // 
            // _toolboxPanel
            // 
            this._toolboxPanel.AccessibleDescription = null;
            this._toolboxPanel.AccessibleName = null;
            resources.ApplyResources(this._toolboxPanel, "_toolboxPanel");
            this._toolboxPanel.BackgroundImage = null;
            // 
            // _toolboxPanel.ContentsPanel
            // 
            this._toolboxPanel.ContentsPanel.AccessibleDescription = null;
            this._toolboxPanel.ContentsPanel.AccessibleName = null;
            resources.ApplyResources(this._toolboxPanel.ContentsPanel, "_toolboxPanel.ContentsPanel");
            this._toolboxPanel.ContentsPanel.BackgroundImage = null;
            this._toolboxPanel.ContentsPanel.Controls.Add(this._toolbox);
            this._toolboxPanel.ContentsPanel.Font = null;
            this._toolboxPanel.ContentsPanel.Name = "ContentsPanel";
            this._toolTip.SetToolTip(this._toolboxPanel.ContentsPanel, resources.GetString("_toolboxPanel.ContentsPanel.ToolTip"));
            this._toolboxPanel.Font = null;
            this._toolboxPanel.Name = "_toolboxPanel";
            this._toolboxPanel.TabStop = false;
            this._toolTip.SetToolTip(this._toolboxPanel, resources.GetString("_toolboxPanel.ToolTip"));
            // 
            // _toolbox
            // 
            this._toolbox.AccessibleDescription = null;
            this._toolbox.AccessibleName = null;
            this._toolbox.AllowDrop = true;
            resources.ApplyResources(this._toolbox, "_toolbox");
            this._toolbox.BackgroundImage = null;
            this._toolbox.CanOverflow = false;
            professionalColorTable1.UseSystemColors = false;
            this._toolbox.ColorTable = professionalColorTable1;
            this._toolbox.Font = null;
            this._toolbox.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this._toolbox.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.VerticalStackWithOverflow;
            this._toolbox.Name = "_toolbox";
            this._toolbox.SelectedItem = null;
            this._toolbox.ShowAsList = true;
            this._toolTip.SetToolTip(this._toolbox, resources.GetString("_toolbox.ToolTip"));
            this._toolbox.ToolTipExtension = null;
            this._toolbox.ItemDoubleClick += new System.EventHandler(this.OnToolboxItemDoubleClick);
            // 
            // _ruleflowTaskPanel
            // 
            this._ruleflowTaskPanel.AccessibleDescription = null;
            this._ruleflowTaskPanel.AccessibleName = null;
            resources.ApplyResources(this._ruleflowTaskPanel, "_ruleflowTaskPanel");
            this._ruleflowTaskPanel.BackgroundImage = null;
            // 
            // _ruleflowTaskPanel.ContentsPanel
            // 
            this._ruleflowTaskPanel.ContentsPanel.AccessibleDescription = null;
            this._ruleflowTaskPanel.ContentsPanel.AccessibleName = null;
            resources.ApplyResources(this._ruleflowTaskPanel.ContentsPanel, "_ruleflowTaskPanel.ContentsPanel");
            this._ruleflowTaskPanel.ContentsPanel.BackgroundImage = null;
            this._ruleflowTaskPanel.ContentsPanel.Controls.Add(_ruleflowTablePanel);
            this._ruleflowTaskPanel.ContentsPanel.Font = null;
            this._ruleflowTaskPanel.ContentsPanel.Name = "ContentsPanel";
            this._toolTip.SetToolTip(this._ruleflowTaskPanel.ContentsPanel, resources.GetString("_ruleflowTaskPanel.ContentsPanel.ToolTip"));
            this._ruleflowTaskPanel.Controls.Add(this.panel3);
            this._ruleflowTaskPanel.Font = null;
            this._ruleflowTaskPanel.Name = "_ruleflowTaskPanel";
            this._ruleflowTaskPanel.TabStop = false;
            this._toolTip.SetToolTip(this._ruleflowTaskPanel, resources.GetString("_ruleflowTaskPanel.ToolTip"));
            // 
            // _ruleflowTablePanel
            // 
            _ruleflowTablePanel.AccessibleDescription = null;
            _ruleflowTablePanel.AccessibleName = null;
            resources.ApplyResources(_ruleflowTablePanel, "_ruleflowTablePanel");
            _ruleflowTablePanel.BackgroundImage = null;
            _ruleflowTablePanel.Controls.Add(this._ruleflowPictureBox, 0, 0);
            _ruleflowTablePanel.Controls.Add(label1, 1, 0);
            _ruleflowTablePanel.Controls.Add(this._ruleflowLabel, 2, 0);
            _ruleflowTablePanel.Controls.Add(label2, 1, 1);
            _ruleflowTablePanel.Controls.Add(this._ruleflowFolderLabel, 2, 1);
            _ruleflowTablePanel.Font = null;
            _ruleflowTablePanel.Name = "_ruleflowTablePanel";
            this._toolTip.SetToolTip(_ruleflowTablePanel, resources.GetString("_ruleflowTablePanel.ToolTip"));
            // 
            // _ruleflowPictureBox
            // 
            this._ruleflowPictureBox.AccessibleDescription = null;
            this._ruleflowPictureBox.AccessibleName = null;
            resources.ApplyResources(this._ruleflowPictureBox, "_ruleflowPictureBox");
            this._ruleflowPictureBox.BackgroundImage = null;
            this._ruleflowPictureBox.Font = null;
            this._ruleflowPictureBox.Image = global::ILOG.Rules.Office.Word.Properties.Resources.RuleflowIcon32;
            this._ruleflowPictureBox.ImageLocation = null;
            this._ruleflowPictureBox.Name = "_ruleflowPictureBox";
            _ruleflowTablePanel.SetRowSpan(this._ruleflowPictureBox, 2);
            this._ruleflowPictureBox.TabStop = false;
            this._toolTip.SetToolTip(this._ruleflowPictureBox, resources.GetString("_ruleflowPictureBox.ToolTip"));
            // 
            // label1
            // 
            label1.AccessibleDescription = null;
            label1.AccessibleName = null;
            resources.ApplyResources(label1, "label1");
            label1.Font = null;
            label1.Name = "label1";
            this._toolTip.SetToolTip(label1, resources.GetString("label1.ToolTip"));
            // 
            // _ruleflowLabel
            // 
            this._ruleflowLabel.AccessibleDescription = null;
            this._ruleflowLabel.AccessibleName = null;
            resources.ApplyResources(this._ruleflowLabel, "_ruleflowLabel");
            this._ruleflowLabel.AutoEllipsis = true;
            this._ruleflowLabel.Font = null;
            this._ruleflowLabel.Name = "_ruleflowLabel";
            this._toolTip.SetToolTip(this._ruleflowLabel, resources.GetString("_ruleflowLabel.ToolTip"));
            // 
            // label2
            // 
            label2.AccessibleDescription = null;
            label2.AccessibleName = null;
            resources.ApplyResources(label2, "label2");
            label2.Font = null;
            label2.Name = "label2";
            this._toolTip.SetToolTip(label2, resources.GetString("label2.ToolTip"));
            // 
            // _ruleflowFolderLabel
            // 
            this._ruleflowFolderLabel.AccessibleDescription = null;
            this._ruleflowFolderLabel.AccessibleName = null;
            resources.ApplyResources(this._ruleflowFolderLabel, "_ruleflowFolderLabel");
            this._ruleflowFolderLabel.AutoEllipsis = true;
            this._ruleflowFolderLabel.Font = null;
            this._ruleflowFolderLabel.Name = "_ruleflowFolderLabel";
            this._toolTip.SetToolTip(this._ruleflowFolderLabel, resources.GetString("_ruleflowFolderLabel.ToolTip"));
            // 
            // panel3
            // 
            this.panel3.AccessibleDescription = null;
            this.panel3.AccessibleName = null;
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.BackgroundImage = null;
            this.panel3.Font = null;
            this.panel3.Name = "panel3";
            this._toolTip.SetToolTip(this.panel3, resources.GetString("panel3.ToolTip"));
            // 
            // _rulePropertyGridContextMenu
            // 
            this._rulePropertyGridContextMenu.AccessibleDescription = null;
            this._rulePropertyGridContextMenu.AccessibleName = null;
            resources.ApplyResources(this._rulePropertyGridContextMenu, "_rulePropertyGridContextMenu");
            this._rulePropertyGridContextMenu.BackgroundImage = null;
            this._rulePropertyGridContextMenu.Font = null;
            this._rulePropertyGridContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._resetPropertyMenuItem});
            this._rulePropertyGridContextMenu.Name = "_propertyGridContextMenu";
            this._toolTip.SetToolTip(this._rulePropertyGridContextMenu, resources.GetString("_rulePropertyGridContextMenu.ToolTip"));
            this._rulePropertyGridContextMenu.Opened += new System.EventHandler(this.OnContextMenuOpened);
            this._rulePropertyGridContextMenu.Closing += new System.Windows.Forms.ToolStripDropDownClosingEventHandler(this.OnContextMenuClosing);
            // 
            // _resetPropertyMenuItem
            // 
            this._resetPropertyMenuItem.AccessibleDescription = null;
            this._resetPropertyMenuItem.AccessibleName = null;
            resources.ApplyResources(this._resetPropertyMenuItem, "_resetPropertyMenuItem");
            this._resetPropertyMenuItem.BackgroundImage = null;
            this._resetPropertyMenuItem.Image = global::ILOG.Rules.Office.Word.Properties.Resources.ResetRulePropertyIcon;
            this._resetPropertyMenuItem.Name = "_resetPropertyMenuItem";
            this._resetPropertyMenuItem.ShortcutKeyDisplayString = null;
            // 
            // _problemListContextMenu
            // 
            this._problemListContextMenu.AccessibleDescription = null;
            this._problemListContextMenu.AccessibleName = null;
            resources.ApplyResources(this._problemListContextMenu, "_problemListContextMenu");
            this._problemListContextMenu.BackgroundImage = null;
            this._problemListContextMenu.Font = null;
            this._problemListContextMenu.Name = "_problemListContextMenu";
            this._toolTip.SetToolTip(this._problemListContextMenu, resources.GetString("_problemListContextMenu.ToolTip"));
            this._problemListContextMenu.Opened += new System.EventHandler(this.OnContextMenuOpened);
            this._problemListContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.OnProblemListContextMenuOpening);
            this._problemListContextMenu.Closing += new System.Windows.Forms.ToolStripDropDownClosingEventHandler(this.OnContextMenuClosing);
            // 
            // _hostPanel
            // 
            this._hostPanel.AccessibleDescription = null;
            this._hostPanel.AccessibleName = null;
            resources.ApplyResources(this._hostPanel, "_hostPanel");
            this._hostPanel.BackgroundImage = null;
            this._hostPanel.Controls.Add(this._splitter3);
            this._hostPanel.Controls.Add(this._problemListPanel);
            this._hostPanel.Controls.Add(this._splitter1);
            this._hostPanel.Controls.Add(this._selectionPropertiesPanel);
            this._hostPanel.Controls.Add(this._toolboxPanel);
            this._hostPanel.Controls.Add(this._ruleflowTaskPanel);
            this._hostPanel.Font = null;
            this._hostPanel.Name = "_hostPanel";
            this._toolTip.SetToolTip(this._hostPanel, resources.GetString("_hostPanel.ToolTip"));
            // 
            // _splitter3
            // 
            this._splitter3.AccessibleDescription = null;
            this._splitter3.AccessibleName = null;
            resources.ApplyResources(this._splitter3, "_splitter3");
            this._splitter3.BackgroundImage = null;
            this._splitter3.Font = null;
            this._splitter3.Name = "_splitter3";
            this._splitter3.TabStop = false;
            this._toolTip.SetToolTip(this._splitter3, resources.GetString("_splitter3.ToolTip"));
            this._splitter3.Paint += new System.Windows.Forms.PaintEventHandler(this.OnSplitterPaint);
            // 
            // _splitter1
            // 
            this._splitter1.AccessibleDescription = null;
            this._splitter1.AccessibleName = null;
            resources.ApplyResources(this._splitter1, "_splitter1");
            this._splitter1.BackgroundImage = null;
            this._splitter1.Font = null;
            this._splitter1.Name = "_splitter1";
            this._splitter1.TabStop = false;
            this._toolTip.SetToolTip(this._splitter1, resources.GetString("_splitter1.ToolTip"));
            this._splitter1.Paint += new System.Windows.Forms.PaintEventHandler(this.OnSplitterPaint);
            // 
            // RuleflowPaneControl
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Controls.Add(this._hostPanel);
            this.Name = "RuleflowPaneControl";
            this._toolTip.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this._problemListPanel.ContentsPanel.ResumeLayout(false);
            this._problemListPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._problemList)).EndInit();
            this._selectionPropertiesPanel.ContentsPanel.ResumeLayout(false);
            this._selectionPropertiesPanel.ResumeLayout(false);
            this._toolboxPanel.ContentsPanel.ResumeLayout(false);
            this._toolboxPanel.ContentsPanel.PerformLayout();
            this._toolboxPanel.ResumeLayout(false);
            this._ruleflowTaskPanel.ContentsPanel.ResumeLayout(false);
            this._ruleflowTaskPanel.ResumeLayout(false);
            _ruleflowTablePanel.ResumeLayout(false);
            _ruleflowTablePanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._ruleflowPictureBox)).EndInit();
            this._rulePropertyGridContextMenu.ResumeLayout(false);
            this._hostPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
