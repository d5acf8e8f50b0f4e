using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using ILOG.Rules.Model;

namespace ILOG.Rules.VisualStudio.Services
{
	/// <summary>
	/// The view of a rule document: the rule artifacts it holds, one of them selected.
	/// </summary>
	public class RuleDocumentEditorControl : UserControl
	{
		private readonly ListBox _list = new ListBox();
		private RuleArtifactCollection _ruleArtifacts = new RuleArtifactCollection();

		public RuleDocumentEditorControl()
		{
			_list.Dock = DockStyle.Fill;
			_list.DisplayMember = "Name";
			Controls.Add(_list);
		}

		/// <summary>The artifacts of the document as edited.</summary>
		public IEnumerable<RuleArtifact> RuleArtifacts
		{
			get { return _ruleArtifacts; }
		}

		/// <summary>Shows the artifacts read from the document.</summary>
		public void Display(XmlDocument document, string sourcePath, RuleModel model)
		{
			_ruleArtifacts = new RuleModelBuilder(model).ReadArtifacts(document, sourcePath);
			_list.Items.Clear();
			foreach (RuleArtifact artifact in _ruleArtifacts)
			{
				_list.Items.Add(artifact);
			}
		}

		public RuleArtifact SelectedArtifact
		{
			get { return _list.SelectedItem as RuleArtifact; }
			set { _list.SelectedItem = value; }
		}
	}
}
