using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using ILOG.Rules.Dt;
using ILOG.Rules.Dt.Model;
using ILOG.Rules.Dt.Model.Common;
using ILOG.Rules.Shared.Model;
using ILOG.Rules.Xml;

namespace ILOG.Rules.Dtx
{
	/// <summary>
	/// The resources of a decision table, kept in its Resources element: one ResourceSet per
	/// locale (the set without a locale holds the resources that are not localized), each Data
	/// named "element#key", where element is the Id of the element or its path in the table.
	/// </summary>
	public class DTResourceManager : IlrDTResourceManager
	{
		private const string ResourcesTag = "Resources";
		private const string ResourceSetTag = "ResourceSet";
		private const string DataTag = "Data";
		private const string LocaleAttribute = "Locale";
		private const string NameAttribute = "Name";
		private const string PreferencePrefix = "Preference#";

		private readonly DTDocument _document;
		private CultureInfo _displayLocale;

		// By locale name ("" for the resources that are not localized), then by resource name.
		private readonly Dictionary<string, Dictionary<string, string>> _resources = new Dictionary<string, Dictionary<string, string>>();

		public DTResourceManager(DTDocument document)
		{
			_document = document;
		}

		/// <summary>
		/// Reads the resources stored in a decision table.
		/// </summary>
		/// <param name="document">The decision table.</param>
		/// <param name="keepLoaded">True to keep the resources already read, those of the table
		/// replacing them name by name; false to hold only those of the table.</param>
		public void LoadResources(DTDocument document, bool keepLoaded)
		{
			if (!keepLoaded)
			{
				_resources.Clear();
			}
			XmlElement resources = XmlUtilities.GetChildElement(document.DocumentElement, ResourcesTag);
			if (resources == null)
			{
				return;
			}
			foreach (XmlElement set in resources.Elements())
			{
				if (set.LocalName != ResourceSetTag)
				{
					continue;
				}
				Dictionary<string, string> values = GetSet(set.GetAttribute(LocaleAttribute));
				foreach (XmlElement data in set.Elements())
				{
					if (data.LocalName == DataTag)
					{
						values[data.GetAttribute(NameAttribute)] = data.InnerText;
					}
				}
			}
		}

		/// <summary>
		/// Writes the resources into the Resources element of a decision table: those of one
		/// locale, or all of them when the culture is null.
		/// </summary>
		public void Save(DTDocument document, CultureInfo culture)
		{
			XmlElement root = document.DocumentElement;
			XmlElement resources = XmlUtilities.GetChildElement(root, ResourcesTag);
			if (resources == null)
			{
				resources = (XmlElement)root.AppendChild(document.CreateElement(root.Prefix, ResourcesTag, root.NamespaceURI));
			}
			foreach (KeyValuePair<string, Dictionary<string, string>> set in _resources)
			{
				if (culture != null && set.Key != culture.BrlName())
				{
					continue;
				}
				XmlElement setElement = null;
				foreach (XmlElement element in resources.Elements())
				{
					if (element.LocalName == ResourceSetTag && element.GetAttribute(LocaleAttribute) == set.Key)
					{
						setElement = element;
					}
				}
				if (setElement == null)
				{
					setElement = (XmlElement)resources.AppendChild(document.CreateElement(root.Prefix, ResourceSetTag, root.NamespaceURI));
				}
				setElement.RemoveAll();
				if (set.Key.Length != 0)
				{
					setElement.SetAttribute(LocaleAttribute, set.Key);
				}
				foreach (KeyValuePair<string, string> value in set.Value)
				{
					XmlElement data = (XmlElement)setElement.AppendChild(document.CreateElement(root.Prefix, DataTag, root.NamespaceURI));
					data.SetAttribute(NameAttribute, value.Key);
					data.InnerText = value.Value;
				}
			}
		}

		private Dictionary<string, string> GetSet(string locale)
		{
			Dictionary<string, string> values;
			if (!_resources.TryGetValue(locale, out values))
			{
				values = new Dictionary<string, string>();
				_resources[locale] = values;
			}
			return values;
		}

		private object Get(string locale, string name, object defaultValue)
		{
			Dictionary<string, string> values;
			string value;
			if (_resources.TryGetValue(locale, out values) && values.TryGetValue(name, out value))
			{
				return value;
			}
			return defaultValue;
		}

		private void Set(string locale, string name, object value)
		{
			if (value == null)
			{
				GetSet(locale).Remove(name);
			}
			else
			{
				GetSet(locale)[name] = Convert.ToString(value, CultureInfo.InvariantCulture);
			}
		}

		/// <summary>
		/// "element#key": the element is the decorated element when it is part of the table,
		/// otherwise the model element.
		/// </summary>
		private static string GetName(DTModelElement modelElt, IlrDecorableElement elt, string key)
		{
			XmlElement element = (elt as XmlElement) ?? (modelElt as XmlElement);
			return GetPath(element) + "#" + key;
		}

		private static string GetPath(XmlElement element)
		{
			if (element == null || element.ParentNode == null || element.ParentNode.NodeType != XmlNodeType.Element)
			{
				return string.Empty;
			}
			if (element.HasAttribute(DTXmlConstants.IdAttrTag))
			{
				return element.GetAttribute(DTXmlConstants.IdAttrTag);
			}
			int index = 0;
			for (XmlNode sibling = element.PreviousSibling; sibling != null; sibling = sibling.PreviousSibling)
			{
				if (sibling.LocalName == element.LocalName)
				{
					index++;
				}
			}
			string parent = GetPath((XmlElement)element.ParentNode);
			return (parent.Length == 0 ? string.Empty : parent + "/") + element.LocalName + "[" + index.ToString(CultureInfo.InvariantCulture) + "]";
		}

		#region IlrDTResourceManager Members

		public DTContext GetDTContext()
		{
			return _document;
		}

		public CultureInfo GetDisplayLocale()
		{
			return _displayLocale ?? CultureInfo.CurrentUICulture;
		}

		public void SetDisplayLocale(CultureInfo locale)
		{
			_displayLocale = locale;
		}

		public string GetPreference(string key, string defaultValue)
		{
			return (string)Get(string.Empty, PreferencePrefix + key, defaultValue);
		}

		public bool GetBooleanPreference(string key, bool defaultValue)
		{
			bool value;
			return bool.TryParse(GetPreference(key, null), out value) ? value : defaultValue;
		}

		public string GetMessage(string key, object[] args, string defaultValue)
		{
			return DTUtilities.GetLocalizedMessage(GetDisplayLocale(), key, args) ?? defaultValue;
		}

		public object GetResource(DTModelElement modelElt, IlrDecorableElement elt, string key, object defaultValue)
		{
			return Get(string.Empty, GetName(modelElt, elt, key), defaultValue);
		}

		public void SetResource(DTModelElement modelElt, IlrDecorableElement elt, string key, object value)
		{
			Set(string.Empty, GetName(modelElt, elt, key), value);
		}

		public object GetLocalizedResource(DTModelElement modelElt, IlrDecorableElement elt, string key, object defaultValue)
		{
			return Get(GetDisplayLocale().BrlName(), GetName(modelElt, elt, key), defaultValue);
		}

		public void SetLocalizedResource(DTModelElement modelElt, IlrDecorableElement elt, string key, object value)
		{
			Set(GetDisplayLocale().BrlName(), GetName(modelElt, elt, key), value);
		}

		#endregion
	}
}
