using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

namespace ILOG.Rules.Blx.Forms
{
	/// <summary>
	/// Shows the rules of a rule document: their names in a list, and the text of the selected
	/// one in a read-only <see cref="RuleEditor"/>.
	/// </summary>
	public class BlxEditor : UserControl
	{
		#region Fields

		private readonly ListBox _ruleList = new ListBox();
		private readonly RuleEditor _ruleEditor = new RuleEditor();
		private readonly List<RuleEntry> _rules = new List<RuleEntry>();

		#endregion

		#region Constructors

		/// <summary>
		/// Creates an editor with no rules.
		/// </summary>
		public BlxEditor()
		{
			_ruleList.Dock = DockStyle.Top;
			_ruleList.IntegralHeight = false;
			_ruleList.Height = 80;
			_ruleList.SelectedIndexChanged += delegate
			{
				RuleEntry entry = _ruleList.SelectedItem as RuleEntry;
				_ruleEditor.Text = entry != null ? entry.Body : string.Empty;
			};
			_ruleEditor.ReadOnly = true;
			_ruleEditor.Dock = DockStyle.Fill;
			Controls.Add(_ruleEditor);
			Controls.Add(_ruleList);
		}

		#endregion

		#region Properties

		/// <summary>
		/// The editor showing the selected rule.
		/// </summary>
		public RuleEditor SelectedRuleEditor
		{
			get { return _ruleEditor; }
		}

		#endregion

		#region Methods

		/// <summary>
		/// Lists the Rule elements under <paramref name="rulesElement"/>: the Name and Uuid of
		/// their properties, and their Body; null lists none.
		/// </summary>
		public void LoadRules(XmlElement rulesElement)
		{
			_rules.Clear();
			if (rulesElement != null)
			{
				foreach (XmlNode node in rulesElement.ChildNodes)
				{
					XmlElement rule = node as XmlElement;
					if (rule == null || rule.LocalName != "Rule")
						continue;
					Guid uuid;
					Guid.TryParse(GetText(rule, "Uuid"), out uuid);
					_rules.Add(new RuleEntry(uuid, GetText(rule, "Name"), GetText(rule, "Body")));
				}
			}
			_ruleList.BeginUpdate();
			_ruleList.Items.Clear();
			_ruleList.Items.AddRange(_rules.ToArray());
			_ruleList.EndUpdate();
			_ruleEditor.Text = string.Empty;
		}

		/// <summary>
		/// Selects the rule of <paramref name="uuid"/>; an unknown one clears the selection.
		/// </summary>
		public void SelectRule(Guid uuid)
		{
			_ruleList.SelectedItem = _rules.Find(r => r.Uuid == uuid && uuid != Guid.Empty);
		}

		private static string GetText(XmlElement rule, string localName)
		{
			foreach (XmlNode node in rule.GetElementsByTagName("*"))
			{
				if (node.LocalName == localName)
					return node.InnerText;
			}
			return string.Empty;
		}

		#endregion

		#region Nested class RuleEntry

		private class RuleEntry
		{
			public RuleEntry(Guid uuid, string name, string body)
			{
				Uuid = uuid;
				Name = name;
				Body = body;
			}

			public Guid Uuid { get; private set; }

			public string Name { get; private set; }

			public string Body { get; private set; }

			public override string ToString()
			{
				return Name;
			}
		}

		#endregion
	}
}
