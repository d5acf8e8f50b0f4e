using System.Globalization;
using System.Text.RegularExpressions;

namespace ILOG.Rules.Vocabulary.Classic
{
	/// <summary>
	/// Reads the "alternate" texts of the object model, the display texts of the business model
	/// such as "the age of {this}" or "{this} is between {0} and {1}": "{this}" stands for the
	/// member's object and "{n}" for its n-th parameter.
	/// </summary>
	public static class IlrLegacyAlternateProcessor
	{
		private static readonly Regex Placeholder = new Regex(@"\{(this|\d+)\}", RegexOptions.Compiled);

		/// <summary>
		/// Whether the text refers to the member's object, written "{this}", or "{name}" for
		/// another name; the name is matched without case in the locale (invariant when null).
		/// </summary>
		public static bool AlternateContainsThis(string alternate, string thisName, CultureInfo locale)
		{
			if (alternate == null)
				return false;
			CultureInfo culture = locale ?? CultureInfo.InvariantCulture;
			string placeholder = "{" + (thisName ?? "this") + "}";
			return culture.CompareInfo.IndexOf(alternate, placeholder, CompareOptions.IgnoreCase) >= 0;
		}

		/// <summary>
		/// The sentence template of a text, whose placeholders name the roles of the fact type:
		/// "{this}" becomes "{0}" (the holder role) and "{n}" becomes "{n+1}".
		/// "{this} is between {0} and {1}" gives "{0} is between {1} and {2}".
		/// </summary>
		public static string ToTemplate(string alternate)
		{
			return Placeholder.Replace(alternate, m => m.Groups[1].Value == "this" ? "{0}" : "{" + (int.Parse(m.Groups[1].Value) + 1) + "}");
		}
	}
}
