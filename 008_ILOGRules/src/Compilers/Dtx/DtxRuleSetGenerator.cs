using System;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using ILOG.Rules.Compilers.Blx;
using ILOG.Rules.Dtx;
using ILOG.Rules.Model;
using ILOG.Rules.Xml;

namespace ILOG.Rules.Compilers.Dtx
{
	/// <summary>
	/// Compiles a decision table into one rule per row (action set): the rule text of the row,
	/// made from the conditions of its partitions and its actions, is compiled as a business
	/// rule named after the table and the row, with the properties of the table.
	/// </summary>
	public class DtxRuleSetGenerator : IRuleSetGenerator
	{
		public void Prepare(CompilerEnvironment env, XmlElement input)
		{
			// Rows are rules, which need no declaration before they are generated.
		}

		public void Generate(CompilerEnvironment env, XmlElement input)
		{
			Guid tableUuid = input.GetRuleArtifactGuid();
			DecisionTable table = new DecisionTable(null, env.RuleModel.PropertiesBuilder.CreateProperties(input));
			BlxRuleSetGenerator generator = new BlxRuleSetGenerator();
			DTDocument document = LoadDocument(env, input);
			try
			{
				int row = 0;
				foreach (DTActionSet actionSet in document.ActionSets)
				{
					Guid rowUuid = GetRowUuid(tableUuid, row++);
					string text = DTUtilities.GetRuleText(actionSet);
					if (string.IsNullOrEmpty(text))
					{
						continue;
					}
					XmlElement ruleElement = CreateRule(input, tableUuid, rowUuid, text);
					generator.GenerateRule(env, ruleElement);
					// The row keeps the package of its table, so that ruleflows select it by package.
					Rule rule = new Rule(null, env.RuleModel.PropertiesBuilder.CreateProperties(ruleElement));
					rule.SetDecisionTable(table);
					env.CompiledRules.Add(rule);
				}
			}
			finally
			{
				document.Dispose();
			}
		}

		internal static DTDocument LoadDocument(CompilerEnvironment env, XmlElement input)
		{
			DTDocument document = new DTDocument(new DTEnvironment(env));
			document.Load(new XmlNodeReader(input));
			return document;
		}

		/// <summary>
		/// The uuid of a row: the same for the same row of the same table at each compilation.
		/// </summary>
		private static Guid GetRowUuid(Guid tableUuid, int row)
		{
			using (MD5 md5 = MD5.Create())
			{
				return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(tableUuid.ToString("N") + "/" + row)));
			}
		}

		/// <summary>
		/// A business rule with the text of the row as body, and the properties of the table,
		/// except its uuid (the row's), its name (that of the row) and the uuid of the table.
		/// </summary>
		private static XmlElement CreateRule(XmlElement table, Guid tableUuid, Guid rowUuid, string text)
		{
			XmlDocument document = new XmlDocument();
			XmlElement rule = document.CreateElement("Rule", "http://schemas.ilog.com/Rules/7.0/RuleLanguage");
			document.AppendChild(rule);
			XmlElement properties = (XmlElement)rule.AppendChild(document.CreateElement("Properties", rule.NamespaceURI));
			XmlElement tableProperties = table.Element("Properties");
			if (tableProperties != null)
			{
				foreach (XmlElement property in tableProperties.Elements())
				{
					if (property.LocalName != "Uuid" && property.LocalName != "RawName")
					{
						properties.AppendChild(document.ImportNode(property, true));
					}
				}
			}
			AddProperty(properties, "Uuid", rowUuid.ToString());
			AddProperty(properties, "RawName", IrlUtilities.GetDecisionTableRowNameFromGuid(tableUuid, rowUuid));
			AddProperty(properties, "DtUuid", tableUuid.ToString());
			rule.AppendChild(document.CreateElement("Body", rule.NamespaceURI)).InnerText = text;
			return rule;
		}

		private static void AddProperty(XmlElement properties, string name, string value)
		{
			properties.AppendChild(properties.OwnerDocument.CreateElement(name, RuleModelDefinition.PropertiesNamespace)).InnerText = value;
		}
	}
}
