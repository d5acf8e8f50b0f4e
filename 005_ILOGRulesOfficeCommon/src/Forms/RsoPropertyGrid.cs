/*
 * Wraps a PropertyGrid in a user control that hides the grid's own toolbar and supplies a themed
 * ToolStrip with sort and reset buttons, plus a reset item on the grid's context menu. Both reset
 * commands are enabled only when CanResetSelectedProperty holds. The toolbar button is refreshed
 * on load and whenever the selected object or grid item changes, while the menu item is refreshed
 * each time the menu opens.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ILOG.Rules.Office.Common.Properties;

namespace ILOG.Rules.Office.Common.Forms
{
	public class RsoPropertyGrid : UserControl
	{
		private IContainer components;
		private System.Windows.Forms.ToolStrip _toolStrip;
		private System.Windows.Forms.ToolStripButton _sortCategoryButton;
		private System.Windows.Forms.ToolStripButton _sortAlphaButton;
		private System.Windows.Forms.PropertyGrid _propertyGrid;
		private System.Windows.Forms.ContextMenuStrip _contextMenu;
		private System.Windows.Forms.ToolStripMenuItem _resetPropertyMenuItem;
		private System.Windows.Forms.ToolStripButton _resetPropertyButton;

		public RsoPropertyGrid()
		{
			InitializeComponent();
			// Theming is applied after InitializeComponent because the controls only exist once it
			// has run.
			_toolStrip.Renderer = RsoUITheme.CreateFlatRenderer();
			_propertyGrid.LineColor = RsoUITheme.TaskPanelGradientMiddle;
			_contextMenu.Renderer = new RsoContextMenuRenderer();
		}

		[Browsable(false)]
		public ToolStrip ToolStrip 
		{
            get { return _toolStrip; }
		}

		[Browsable(false)]
		public PropertyGrid PropertyGrid
		{
            get { return _propertyGrid; }
		}

		private void OnResetPropertyValue(object sender, EventArgs e)
		{
			if (this.CanResetSelectedProperty)
				_propertyGrid.ResetSelectedProperty();
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			UpdateToolStrip();
		}

		private void UpdateToolStrip()
		{
			_resetPropertyButton.Enabled = this.CanResetSelectedProperty;
		}

		/// <summary>
		/// Checks in order that an object and a grid item with a property descriptor are selected
		/// and that the property is writable, then asks the descriptor; any exception from
		/// CanResetValue counts as not resettable.
		/// </summary>
		private bool CanResetSelectedProperty
		{
			get
			{
				if (_propertyGrid.SelectedObject == null)
					return false;
				GridItem gi = _propertyGrid.SelectedGridItem;
				if (gi == null || gi.PropertyDescriptor == null)
					return false;
				if (gi.PropertyDescriptor.IsReadOnly)
					return false;
				try
				{
					return gi.PropertyDescriptor.CanResetValue(_propertyGrid.SelectedObject);
				}
				catch
				{
					return false;
				}
			}
		}

		/// <summary>
		/// CheckOnClick has already toggled the clicked button, so this only clears the other one.
		/// The sort follows the category button alone, giving Alphabetical whenever it is
		/// unchecked, including after a checked category button is clicked again.
		/// </summary>
		private void OnPropertySortChanged(object sender, EventArgs e)
		{
			if (sender == _sortCategoryButton)
				_sortAlphaButton.Checked = false;
			else if (sender == _sortAlphaButton)
				_sortCategoryButton.Checked = false;

			_propertyGrid.PropertySort = _sortCategoryButton.Checked ? System.Windows.Forms.PropertySort.CategorizedAlphabetical : PropertySort.Alphabetical;
		}

		private void OnSelectedGridItemChanged(object sender, System.Windows.Forms.SelectedGridItemChangedEventArgs e)
		{
			UpdateToolStrip();
		}

		private void OnSelectedObjectsChanged(object sender, EventArgs e)
		{
			UpdateToolStrip();
		}

		private void OnContextMenuOpening(object sender, CancelEventArgs e)
		{
			_resetPropertyMenuItem.Enabled = this.CanResetSelectedProperty;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RsoPropertyGrid));
			this._toolStrip = new System.Windows.Forms.ToolStrip();
			this._sortCategoryButton = new System.Windows.Forms.ToolStripButton();
			this._sortAlphaButton = new System.Windows.Forms.ToolStripButton();
			this._resetPropertyButton = new System.Windows.Forms.ToolStripButton();
			this._propertyGrid = new System.Windows.Forms.PropertyGrid();
			this._contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this._resetPropertyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this._toolStrip.SuspendLayout();
			this._contextMenu.SuspendLayout();
			this.SuspendLayout();
			// 
			// _toolStrip
			// 
			this._toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this._toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._sortCategoryButton,
            this._sortAlphaButton,
            this._resetPropertyButton});
			resources.ApplyResources(this._toolStrip, "_toolStrip");
			this._toolStrip.Name = "_toolStrip";
			// 
			// _sortCategoryButton
			// 
			this._sortCategoryButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this._sortCategoryButton.Checked = true;
			this._sortCategoryButton.CheckOnClick = true;
			this._sortCategoryButton.CheckState = System.Windows.Forms.CheckState.Checked;
			this._sortCategoryButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this._sortCategoryButton.Image = global::ILOG.Rules.Office.Common.Properties.Resources.PropertySortCategoryIcon;
			resources.ApplyResources(this._sortCategoryButton, "_sortCategoryButton");
			this._sortCategoryButton.Name = "_sortCategoryButton";
			this._sortCategoryButton.Click += new System.EventHandler(this.OnPropertySortChanged);
			// 
			// _sortAlphaButton
			// 
			this._sortAlphaButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this._sortAlphaButton.CheckOnClick = true;
			this._sortAlphaButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this._sortAlphaButton.Image = global::ILOG.Rules.Office.Common.Properties.Resources.PropertySortAZIcon;
			resources.ApplyResources(this._sortAlphaButton, "_sortAlphaButton");
			this._sortAlphaButton.Name = "_sortAlphaButton";
			this._sortAlphaButton.Click += new System.EventHandler(this.OnPropertySortChanged);
			// 
			// _resetPropertyButton
			// 
			this._resetPropertyButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this._resetPropertyButton.Image = global::ILOG.Rules.Office.Common.Properties.Resources.ResetRulePropertyIcon;
			this._resetPropertyButton.Name = "_resetPropertyButton";
			resources.ApplyResources(this._resetPropertyButton, "_resetPropertyButton");
			this._resetPropertyButton.Click += new System.EventHandler(this.OnResetPropertyValue);
			// 
			// _propertyGrid
			// 
			this._propertyGrid.ContextMenuStrip = this._contextMenu;
			resources.ApplyResources(this._propertyGrid, "_propertyGrid");
			this._propertyGrid.Name = "_propertyGrid";
			this._propertyGrid.ToolbarVisible = false;
			this._propertyGrid.SelectedGridItemChanged += new System.Windows.Forms.SelectedGridItemChangedEventHandler(this.OnSelectedGridItemChanged);
			this._propertyGrid.SelectedObjectsChanged += new System.EventHandler(this.OnSelectedObjectsChanged);
			// 
			// _contextMenu
			// 
			this._contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._resetPropertyMenuItem});
			this._contextMenu.Name = "_propertyGridContextMenu";
			resources.ApplyResources(this._contextMenu, "_contextMenu");
			this._contextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.OnContextMenuOpening);
			// 
			// _resetPropertyMenuItem
			// 
			this._resetPropertyMenuItem.Image = global::ILOG.Rules.Office.Common.Properties.Resources.ResetRulePropertyIcon;
			this._resetPropertyMenuItem.Name = "_resetPropertyMenuItem";
			resources.ApplyResources(this._resetPropertyMenuItem, "_resetPropertyMenuItem");
			this._resetPropertyMenuItem.Click += new System.EventHandler(this.OnResetPropertyValue);
			// 
			// RsoPropertyGrid
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._propertyGrid);
			this.Controls.Add(this._toolStrip);
			this.Name = "RsoPropertyGrid";
			this._toolStrip.ResumeLayout(false);
			this._toolStrip.PerformLayout();
			this._contextMenu.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
