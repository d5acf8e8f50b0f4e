using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ILOG.Rules.VisualStudio.RuleProject
{
	/// <summary>
	/// The "Schema Library" page: the XML schemas of the project (file and alias).
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("6A3B1D42-9E0C-4F57-8B21-3C4D5E6F7A84")]
	[ComVisible(true)]
	public class SchemaLibraryPropertyPage : ProjectPropertyPage
	{
		private DataGridView _grid;

		protected override string TitleKey
		{
			get { return "SchemaLibraryPropertyPage.Title"; }
		}

		protected override Control CreateControl()
		{
			_grid = new DataGridView();
			_grid.Columns.Add("Filename", "File");
			_grid.Columns.Add("Alias", "Alias");
			foreach (Project.SchemaDescription schema in project.SchemaLibrary)
			{
				_grid.Rows.Add(schema.Filename, schema.Alias);
			}
			// Edits and row deletions dirty the page.
			_grid.CellValueChanged += delegate { IsDirty = true; };
			_grid.UserDeletedRow += delegate { IsDirty = true; };
			return _grid;
		}

		protected override void ApplyChanges()
		{
			ArrayList schemas = new ArrayList();
			foreach (DataGridViewRow row in _grid.Rows)
			{
				// Rows without a file name are skipped, including the grid's placeholder new row.
				if (!row.IsNewRow && row.Cells[0].Value != null)
				{
					// A missing alias is stored as an empty string, never null.
					schemas.Add(new Project.SchemaDescription((string)row.Cells[0].Value, (string)row.Cells[1].Value ?? string.Empty));
				}
			}
			project.SchemaLibrary = schemas;
			project.Dirty();
		}
	}
}
