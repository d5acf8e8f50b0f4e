using System;
using System.IO;
using System.Xml;
using ILOG.Rules.Model;

namespace ILOG.Rules.VisualStudio.Services
{
	/// <summary>
	/// The editor of a rule file (.blx, .dtx, .rfx) in the IDE: the document in memory, its view,
	/// and the project's rule model it feeds.
	/// </summary>
	public class RuleDocumentEditor
	{
		private readonly string _fileName;
		private readonly RuleModel _ruleModel;
		private readonly XmlDocument _document = new XmlDocument();
		private readonly RuleDocumentEditorControl _editorControl = new RuleDocumentEditorControl();

		public RuleDocumentEditor(string fileName, RuleModel ruleModel)
		{
			_fileName = fileName;
			_ruleModel = ruleModel;
			_document.Load(fileName);
			_editorControl.Display(_document, fileName, ruleModel);
		}

		public string FileName
		{
			get { return _fileName; }
		}

		public XmlDocument Document
		{
			get { return _document; }
		}

		public RuleDocumentEditorControl EditorControl
		{
			get { return _editorControl; }
		}

		/// <summary>Puts the artifacts of the document as edited into the project's rule model.</summary>
		public void PopulateRuleModel()
		{
			new RuleModelBuilder(_ruleModel).UpdateRuleArtifacts(_document);
		}

		/// <summary>Shows the given artifact.</summary>
		public void Select(RuleArtifact rule)
		{
			foreach (RuleArtifact artifact in _editorControl.RuleArtifacts)
			{
				if (artifact.Guid == rule.Guid)
				{
					_editorControl.SelectedArtifact = artifact;
					return;
				}
			}
		}

		/// <summary>Whether the file may be changed: it is not read-only.</summary>
		public bool CanEdit()
		{
			return (File.GetAttributes(_fileName) & FileAttributes.ReadOnly) == 0;
		}
	}
}
