using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Text;

namespace ILOG.CoreRuleEngine.Util.Prefs
{
	/// <summary>
	/// A named set of properties (string keys to string values), filled from resources, from
	/// property files or one property at a time.
	/// </summary>
	/// <seealso cref="IlrPropertyManager" />
	/// <since>Ilog CoreRuleEngine 1.2</since>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrPropertyBundle
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private string name;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private Hashtable properties;

		/// <summary>
		/// Creates an empty bundle.
		/// </summary>
		/// <param name="name"> The bundle name. </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrPropertyBundle(string name)
		{
			this.name = name;
			properties = new Hashtable();
		}


		/// <summary>
		/// Returns the properties of this bundle, keys to values.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IDictionary GetResourceBundle()
		{
			return properties;
		}


		/// <summary>
		/// Returns <code>true</code> if this bundle holds a value for the key.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[MethodImpl(MethodImplOptions.Synchronized)]
		public bool ContainsKey(string key)
		{
			return key != null && properties.ContainsKey(key);
		}


		/// <summary>
		/// Returns the value of a property as it was stored, or <code>null</code> if it is not found.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[MethodImpl(MethodImplOptions.Synchronized)]
		public string GetRawString(string key)
		{
			if (key == null)
				return null;
			return (string) properties[key];
		}


		/// <summary>
		/// Returns the value of a property, or <code>null</code> if it is not found.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string GetString(string key)
		{
			string value_ = GetRawString(key);
			if (value_ == null)
				return null;
			return CleanName(value_);
		}


		/// <summary>
		/// Sets the value of a property; a <code>null</code> value removes it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[MethodImpl(MethodImplOptions.Synchronized)]
		public void SetProperty(string key, string value)
		{
			if (value == null)
				properties.Remove(key);
			else
				properties[key] = value;
		}


		/// <summary>
		/// Adds the properties of a dictionary (keys and values are turned into strings).
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[MethodImpl(MethodImplOptions.Synchronized)]
		public void AddProperties(IDictionary props)
		{
			foreach (DictionaryEntry entry in props)
			{
				if (entry.Value != null)
					properties[entry.Key.ToString()] = entry.Value.ToString();
			}
		}


		/// <summary>
		/// Adds the string resources of a resource manager (its neutral resources).
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void AddProperties(ResourceManager resources)
		{
			ResourceSet set = resources.GetResourceSet(CultureInfo.InvariantCulture, true, true);
			Hashtable props = new Hashtable();
			foreach (DictionaryEntry entry in set)
			{
				if (entry.Value is string)
					props[entry.Key] = entry.Value;
			}
			AddProperties(props);
		}


		/// <summary>
		/// Adds the properties of a property file: <code>key=value</code> or <code>key: value</code>
		/// lines, <code>#</code> or <code>!</code> comments, a final backslash continues a line.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void AddProperties(FileInfo file)
		{
			Hashtable props = new Hashtable();
			using (StreamReader reader = new StreamReader(file.FullName))
			{
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					line = line.TrimStart();
					if (line.Length == 0 || line[0] == '#' || line[0] == '!')
						continue;
					while (line.EndsWith("\\"))
					{
						string next = reader.ReadLine();
						line = line.Substring(0, line.Length - 1) + (next == null ? "" : next.TrimStart());
					}
					int index = line.IndexOfAny(new char[] { '=', ':' });
					if (index < 0)
						props[line.Trim()] = "";
					else
						props[line.Substring(0, index).Trim()] = line.Substring(index + 1).TrimStart();
				}
			}
			AddProperties(props);
		}


		/// <summary>
		/// Returns a value without its surrounding white space.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static string CleanName(string value)
		{
			return value.Trim();
		}


		/// <summary>
		/// Splits a value into its items, with " \t\n\r\f," as separators and no prefix.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static string[] Tokenize(string value)
		{
			return Tokenize(value, " \t\n\r\f,", null);
		}


		/// <summary>
		/// Splits a value into its items at any of the separators; each item gets the prefix
		/// (if not <code>null</code>) in front of it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static string[] Tokenize(string value, string separators, string prefix)
		{
			string[] items = value.Split(separators.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
			if (prefix != null)
			{
				for (int i = 0; i < items.Length; i++)
					items[i] = prefix + items[i];
			}
			return items;
		}
	}
}
