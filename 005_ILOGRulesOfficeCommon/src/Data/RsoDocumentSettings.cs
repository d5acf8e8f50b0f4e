#region Using directives

using System;
using System.Collections.Generic;
using System.Globalization;
using ILOG.Rules;
using ILOG.Rules.Office.Common.Forms;
using ILOG.Rules.Utilities;
using ILOG.Rules.Xml;
using Microsoft.Office.Core;

#endregion

namespace ILOG.Rules.Office.Common.Data
{
	/// <summary>
	/// This class allows to store and retrieve some process information
	/// about the rule project in a custom configuration part.
	/// </summary>
	public class RsoDocumentSettings
	{
		public const string SettingsNamespaceUri = 
			"http://schemas.ilog.com/Rules/3.0/RuleDocumentSettings";

		readonly RsoDataStore _dataStore;
		/// <summary>
		/// Holds only values that Load managed to read; the getters fall back to defaults for
		/// anything missing.
		/// </summary>
		readonly Dictionary<string, object> _settings;
		readonly object missing = Type.Missing;

		/// <summary>
		/// Construct a new document settings class on a given document.
		/// </summary>
		/// <param name="dataStore"> The data store of the document holding the settings. </param>
		public RsoDocumentSettings(RsoDataStore dataStore)
		{
			_dataStore = dataStore;
			_settings = new Dictionary<string, object>();
		}

		/// <summary>
		/// Returns the rule culture specified in the settings.
		/// </summary>
		public CultureInfo RuleCulture
		{
			get
			{
				// Defaults to en-US when Load stored no culture: there is no RuleCulture node, the
				// text could not be parsed, or the part failed validation.
				return (CultureInfo)
					GetSetting("RuleCulture", CultureInfo.GetCultureInfo("en-US"));
			}
		}

		/// <summary>
		/// Returns the default package in which opened artifacts (that is the corresponding resources)
		/// since the last time <see cref="IRsoDataStore.ClearResources"/> has been called should be placed.
		/// If none has been specified <code>null</code> is returned.
		/// </summary>
		public string DefaultPackage { get; internal set; }

		/// <summary>
		/// Returns the value of the specified setting. Raises a <see cref="KeyNotFoundException"/>
		/// if the specified setting name is not found.
		/// </summary>
		/// <param name="settingName">Setting name.</param>
		/// <returns>Setting value.</returns>
		public object this[string settingName]
		{
			// Only keys that Load stored ("RuleCulture", "DefaultPackage") are present, so other
			// names throw even when they exist in the XML.
			get { return _settings[settingName]; }
		}

		/// <summary>
		/// Returns the value of the specified setting.
		/// </summary>
		/// <param name="settingName">Setting name.</param>
		/// <param name="defaultValue">Default value for the setting.</param>
		/// <returns>Setting value.</returns>
		public object GetSetting(string settingName, object defaultValue)
		{
			object value;
			if (!_settings.TryGetValue(settingName, out value))
				value = defaultValue;
			return value;
		}

		/// <summary>
		/// Returns the custom part for the settings.
		/// </summary>
		/// <param name="create"> <code>true</code> to create the settings part if none exists. </param>
		/// <returns> The custom part for the settings or <code>null</code>. </returns>
		public CustomXMLPart GetSettingsPart(bool create)
		{
			// The part is located by the settings namespace, so a part loaded with a different
			// root namespace is not found here.
			CustomXMLPart part = _dataStore.CustomXmlParts.SelectSinglePart(SettingsNamespaceUri);

			if ((part == null) && create)
			{
				// The part is added empty and then given a root element in the settings namespace,
				// so that later SelectSinglePart calls find it.
				part = _dataStore.CustomXmlParts.Add(string.Empty, missing);
				part.LoadXML("<RuleDocumentSettings xmlns=\"" + SettingsNamespaceUri + "\"></RuleDocumentSettings>");
			}

			return part;
		}

		/// <summary>
		/// Returns a node for a setting.
		/// </summary>
		/// <param name="settingsName">Setting name.</param>
		/// <param name="create">Create the node if none if found.</param>
		/// <returns>The node or <code>null</code>.</returns>
		public CustomXMLNode GetSettingNode(string settingsName, bool create)
		{
			CustomXMLPart part = GetSettingsPart(create);
			if (part == null)
				return null;

			// The XPath must use the prefix that this part's namespace manager maps to the
			// settings namespace. For example, a prefix p gives "p:RuleCulture".
			string xpath = part.NamespaceManager.LookupPrefix(SettingsNamespaceUri) + ":" + settingsName;
			CustomXMLNode node = part.DocumentElement.SelectSingleNode(xpath);
			if ((node == null) && create)
			{
				part.DocumentElement.AppendChildNode(
					settingsName,
					SettingsNamespaceUri,
					MsoCustomXMLNodeType.msoCustomXMLNodeElement,
					null);

				// The newly appended element is read back as the last child of the root.
				node = part.DocumentElement.LastChild;
			}
			return node;
		}

		/// <summary>
		/// Returns the root node of the settings (that is RuleDocumentSettings).
		/// </summary>
		/// <param name="create">If no settings part currently exists, tell if one should be created.</param>
		/// <returns>The root node or <code>null</code> if it doesn't exist and if it shouldn't be created.</returns>
		public CustomXMLNode GetRootNode(bool create)
		{
			CustomXMLPart part = GetSettingsPart(create);
			if (part == null)
				return null;
			else
				return part.DocumentElement;
		}

		/// <summary>
		/// Reloads the settings from the current document. Problems are reported to the add-in.
		/// </summary>
		/// <returns><code>true</code>.</returns>
		public bool Load()
		{
			CustomXMLPart part = GetSettingsPart(false);
			if (part != null)
			{
				// we have a problem if the settings part doesn't match the schema
				var schemaSet = new System.Xml.Schema.XmlSchemaSet();
				schemaSet.Add(RsoDataStore.LoadSchema(SettingsNamespaceUri));
				ErrorMessage[] errors = XmlValidator.Validate(new System.IO.StringReader(part.XML), schemaSet);
				// An invalid part is reported, and Load returns without reading any setting.
				// _settings is never cleared, so values from an earlier load remain.
				if (errors != null && errors.Length > 0)
				{
					string message = RsoAddInMessages.GetString("RsoInvalidRuleDocSettings.Message"); 
					_dataStore.AddIn.ReportError(null, message, XmlValidator.GetErrorLog(errors));
					return true;
				}
			}
			
			CustomXMLNode node = GetSettingNode("RuleCulture", false);
			if (node != null)
			{
				try
				{
					int cultureID;
					CultureInfo culture;
					// Numeric text is read as a culture ID (e.g. "1033"). Other text is read as a
					// name with '_' changed to '-', so "fr_FR" becomes "fr-FR".
					if (Int32.TryParse(node.Text, out cultureID))
						culture = new CultureInfo(cultureID);
					else
						culture = new CultureInfo(node.Text.Replace('_', '-'));
					_settings["RuleCulture"] = culture;
				}
				catch (Exception ex)
				{
					string message = RsoAddInMessages.GetString("RsoInvalidRuleCultureIdentifier.Message"); 
					_dataStore.AddIn.ReportError(null, message, ex.Message); 
				}
			}

			node = GetSettingNode("DefaultPackage", false);
			if (node != null)
			{
				_settings["DefaultPackage"] = node.Text;
				DefaultPackage = node.Text;
			}
			return true;
		}
	}
}
