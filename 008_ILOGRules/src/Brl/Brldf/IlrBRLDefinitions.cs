using System;
using System.Collections.Generic;
using System.Globalization;

namespace ILOG.Rules.Brl.Brldf
{
	/// <summary>
	/// The known business rule language definitions, one instance per name and locale.
	/// </summary>
	public static class IlrBRLDefinitions
	{
		/// <summary>The business action language.</summary>
		public const string BAL = "ILOG/Rules/Brl/Bal60/bal";

		/// <summary>The rule selection language of ruleflow tasks.</summary>
		public const string SELECT = "ILOG/Rules/Rf/Balselect/select";

		private static readonly Dictionary<string, IlrBRLDefinition> _definitions = new Dictionary<string, IlrBRLDefinition>();

		/// <summary>
		/// The definition of that name for the locale; an unknown name throws
		/// <see cref="ArgumentException"/>.
		/// </summary>
		public static IlrBRLDefinition GetDefinition(string name, CultureInfo locale)
		{
			if (locale == null)
				locale = CultureInfo.InvariantCulture;
			string key = name + "|" + locale.Name;
			lock (_definitions)
			{
				IlrBRLDefinition definition;
				if (!_definitions.TryGetValue(key, out definition))
				{
					definition = new IlrBRLDefinition(name, locale, CreateGrammarProperties(name));
					_definitions.Add(key, definition);
				}
				return definition;
			}
		}

		private static IDictionary<string, string> CreateGrammarProperties(string name)
		{
			Dictionary<string, string> properties = new Dictionary<string, string>();
			// a text of the action language is a rule, or the actions or the condition of a
			// ruleflow body; the root node of its tree tells which
			if (name == BAL)
				properties["start"] = "text";
			else if (name == SELECT)
				properties["start"] = "condition";
			else
				throw new ArgumentException("Unknown business rule language definition: " + name, "name");
			string[] keywords = {
				"definitions", "set", "to", "where", "if", "then", "else", "and", "or", "a", "an", "the",
				"true", "false", "this", "not", "it is not true that", "print"
			};
			foreach (string keyword in keywords)
				properties["keyword." + keyword] = keyword;
			properties["Marker.UnexpectedToken.category"] = "syntax";
			properties["Marker.UnexpectedEnd.category"] = "syntax";
			properties["Marker.UnknownVariable.category"] = "semantic";
			properties["Marker.UnrepresentableValue.category"] = "semantic";
			return properties;
		}
	}
}
