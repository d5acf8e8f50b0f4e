using System;
using System.Windows.Forms;
using System.Xml;
using ILOG.Rules.Blx.Forms;
using ILOG.Rules.Brl.Converter;
using ILOG.Rules.Brl.SyntaxTree;
using ILOG.Rules.Dt.Model;
using ILOG.Rules.Model;

namespace ILOG.Rules.Dtx.Forms
{
	/// <summary>
	/// Previews the rules generated from rows of a decision table: a rule document is built with
	/// <see cref="AddRuleElement"/>, then shown with <see cref="LoadDocument"/> in a
	/// <see cref="BlxEditor"/> whose text is parsed in the table's environment.
	/// </summary>
	public class RulesPreviewControl : UserControl
	{
		#region Fields

		private readonly BlxEditor _blxEditor = new BlxEditor();
		private DTEnvironment _environment;

		#endregion

		#region Constructors

		/// <summary>
		/// Creates an empty preview.
		/// </summary>
		public RulesPreviewControl()
		{
			_blxEditor.Dock = DockStyle.Fill;
			Controls.Add(_blxEditor);
		}

		#endregion

		#region Properties

		/// <summary>
		/// The editor showing the rules.
		/// </summary>
		public BlxEditor BlxEditor
		{
			get { return _blxEditor; }
		}

		/// <summary>
		/// The environment of the decision table; the rule text is parsed with its parser.
		/// </summary>
		public DTEnvironment Environment
		{
			get { return _environment; }
			set
			{
				if (_environment == value)
					return;
				_environment = value;
				_blxEditor.SelectedRuleEditor.Initialize(value != null ? value.RuleModel : null,
					value != null ? value.GetRuleParser(value.CurrentCulture) : null, null, null, null);
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Appends to <paramref name="ruleSetNode"/> the rule of one row: its text made from the
		/// row's conditions and actions, and properties naming it after the row.
		/// </summary>
		/// <returns>The uuid of the rule, or <see cref="Guid.Empty"/> when the row makes none.</returns>
		protected Guid AddRuleElement(XmlElement ruleSetNode, RulePropertiesBuilder propertiesBuilder, int row,
			DTActionSet actionSet, IlrBRLConverter brlConverter, string[] categories)
		{
			IlrSyntaxTree tree = actionSet != null ? IlrDTRuleGenerator.GetRuleAST(actionSet, false) : null;
			string text = tree != null ? brlConverter.Convert(tree) : null;
			if (string.IsNullOrEmpty(text))
				return Guid.Empty;

			Guid uuid = Guid.NewGuid();
			XmlDocument document = ruleSetNode.OwnerDocument;
			XmlElement rule = (XmlElement)ruleSetNode.AppendChild(document.CreateElement("Rule", ruleSetNode.NamespaceURI));
			RuleProperties properties = propertiesBuilder.CreateProperties(ruleSetNode.NamespaceURI);
			properties["Uuid"] = uuid.ToString();
			properties["Name"] = "Row " + row;
			properties["Categories"] = categories;
			properties.Serialize(rule);
			rule.AppendChild(document.CreateElement("Body", ruleSetNode.NamespaceURI)).InnerText = text;
			return uuid;
		}

		/// <summary>
		/// Shows the rules of <paramref name="document"/> (none when null) and selects one.
		/// </summary>
		protected void LoadDocument(XmlDocument document, Guid selectedRule)
		{
			_blxEditor.LoadRules(document != null ? document.DocumentElement : null);
			SelectRule(selectedRule);
		}

		/// <summary>
		/// Selects the rule of <paramref name="uuid"/>.
		/// </summary>
		protected void SelectRule(Guid uuid)
		{
			_blxEditor.SelectRule(uuid);
		}

		#endregion
	}
}
