using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ILOG.Rules.VisualStudio.Services;

namespace ILOG.Rules.VisualStudio.RuleProject
{
	/// <summary>
	/// The "Publisher" page: the team server the project publishes to, and its parameters.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("6A3B1D42-9E0C-4F57-8B21-3C4D5E6F7A82")]
	[ComVisible(true)]
	public class PublisherPropertyPage : ProjectPropertyPage
	{
		private VsTypeDescriptor _browseObject;

		protected override string TitleKey
		{
			get { return "PublisherPropertyPage.Title"; }
		}

		public override void SetObjects(uint cObjects, object[] ppunk)
		{
			base.SetObjects(cObjects, ppunk);
			// With no object selected, no browse object is taken.
			if (project != null)
			{
				// The browse object is given this page so that its edits can dirty it;
				// ApplyChanges commits through the same object.
				_browseObject = (VsTypeDescriptor)project.GetPublisherBrowseObject();
				((Project.ProjectPublisherBrowseObject)_browseObject.OwnerObject).SetPropertyPage(this);
			}
		}

		protected override Control CreateControl()
		{
			PropertyGrid grid = new PropertyGrid();
			grid.ToolbarVisible = false;
			// The grid edits the same browse object that ApplyChanges commits.
			grid.SelectedObject = _browseObject;
			return grid;
		}

		protected override void ApplyChanges()
		{
			((Project.ProjectPublisherBrowseObject)_browseObject.OwnerObject).CommitPropertyChanges();
		}
	}
}
