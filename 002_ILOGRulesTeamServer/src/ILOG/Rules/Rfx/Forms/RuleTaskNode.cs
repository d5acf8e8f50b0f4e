using System;
using System.Linq;
using System.Xml;
using ILOG.Rules.Xml;

namespace ILOG.Rules.Rfx.Forms
{
	/// <summary>
	/// The node of a RuleTask: it runs the rules of its rule list, selected by its Select body.
	/// </summary>
	public class RuleTaskNode : TaskNode
	{
		public RuleTaskNode()
			: base("RuleTask")
		{
		}

		/// <summary>
		/// The entries of the task's RuleList in order, separated by commas: a package by its name,
		/// a rule by its Uuid; null when the task has no rule list.
		/// </summary>
		public string Rules
		{
			get
			{
				XmlElement list = Element.Element("RuleList");
				return list == null ? null : string.Join(", ", list.Elements().Select(e => e.GetAttribute(e.LocalName == "Package" ? "Name" : "Uuid")));
			}
			set
			{
				string previous = Rules;
				SetRules(value);
				RecordChange(() => SetRules(previous), () => SetRules(value));
			}
		}

		/// <summary>
		/// Writes the RuleList of the entries, an entry that reads as a Guid as a Rule, else as a
		/// Package; no RuleList for an empty text.
		/// </summary>
		private void SetRules(string text)
		{
			XmlElement list = Element.Element("RuleList");
			if (list != null)
				Element.RemoveChild(list);
			if (string.IsNullOrWhiteSpace(text))
				return;
			list = (XmlElement)Element.AppendChild(Element.OwnerDocument.CreateElement("RuleList", Element.NamespaceURI));
			foreach (string entry in text.Split(',').Select(e => e.Trim()).Where(e => e.Length > 0))
			{
				Guid uuid;
				bool rule = Guid.TryParse(entry, out uuid);
				XmlElement child = (XmlElement)list.AppendChild(Element.OwnerDocument.CreateElement(rule ? "Rule" : "Package", Element.NamespaceURI));
				child.SetAttribute(rule ? "Uuid" : "Name", entry);
			}
		}
	}
}
