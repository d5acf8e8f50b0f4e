using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ILOG.Rules.VisualStudio.RuleProject
{
	/// <summary>
	/// The "Ruleset Parameters" page: a table of the ruleset parameters (name, type, direction).
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("6A3B1D42-9E0C-4F57-8B21-3C4D5E6F7A83")]
	[ComVisible(true)]
	public class RuleSetParametersPropertyPage : ProjectPropertyPage
	{
		private DataGridView _grid;

		protected override string TitleKey
		{
			get { return "RuleSetParametersPropertyPage.Title"; }
		}

		protected override Control CreateControl()
		{
			_grid = new DataGridView();
			_grid.Columns.Add("Name", "Name");
			_grid.Columns.Add("Type", "Type");
			DataGridViewComboBoxColumn mode = new DataGridViewComboBoxColumn();
			mode.Name = "Mode";
			mode.HeaderText = "Direction";
			// A Direction value outside these three items makes the DataGridView raise its
			// DataError event when the value is shown.
			mode.Items.AddRange("In", "Out", "InOut");
			_grid.Columns.Add(mode);
			foreach (Project.RuleSetParameter p in project.RuleSetParameters)
			{
				_grid.Rows.Add(p.Name, p.Type, p.Mode);
			}
			// Edits and row deletions dirty the page; a new row dirties it through its edited
			// cells.
			_grid.CellValueChanged += delegate { IsDirty = true; };
			_grid.UserDeletedRow += delegate { IsDirty = true; };
			return _grid;
		}

		protected override void ApplyChanges()
		{
			ArrayList parameters = new ArrayList();
			foreach (DataGridViewRow row in _grid.Rows)
			{
				// Rows without a name are skipped, including the grid's placeholder new row; the
				// type may stay null.
				if (!row.IsNewRow && row.Cells[0].Value != null)
				{
					// An empty direction defaults to "In".
					parameters.Add(new Project.RuleSetParameter((string)row.Cells[0].Value, (string)row.Cells[1].Value, (string)row.Cells[2].Value ?? "In"));
				}
			}
			project.RuleSetParameters = parameters;
			project.Dirty();
		}
	}
}
