using System.Globalization;
using System.Linq;

namespace ILOG.Rules.Dtx
{
	/// <summary>
	/// The texts of a column kept in the resources of its decision table, per culture: its header,
	/// the sub-headers of its arguments and the display formats of its arguments.
	/// </summary>
	public static class DTResourceUtilities
	{
		private const string HeaderKey = "HeaderText";
		private const string SubHeaderKey = "SubHeaderText#";
		private const string FormatKey = "ParameterFormat#";

		/// <summary>
		/// The header of a column; by default its expression.
		/// </summary>
		public static string GetHeaderText(DTDefinition definition, CultureInfo culture)
		{
			string defaultText = definition.ExpressionDefinition == null ? string.Empty : definition.ExpressionDefinition.ExpressionText;
			return Get(definition, culture, HeaderKey) ?? defaultText;
		}

		public static void SetHeaderText(DTDefinition definition, CultureInfo culture, string text)
		{
			Set(definition, culture, HeaderKey, text);
		}

		/// <summary>
		/// The sub-headers of the arguments of a column; by default the place holders.
		/// </summary>
		public static string[] GetSubHeaderTexts(DTDefinition definition, CultureInfo culture)
		{
			if (definition.ExpressionDefinition == null)
			{
				return new string[0];
			}
			return definition.ExpressionDefinition.PlaceHolders
				.Select((placeHolder, i) => Get(definition, culture, SubHeaderKey + i) ?? placeHolder.GetText()).ToArray();
		}

		public static void SetSubHeaderTexts(DTDefinition definition, CultureInfo culture, string[] texts)
		{
			for (int i = 0; texts != null && i < texts.Length; i++)
			{
				Set(definition, culture, SubHeaderKey + i, texts[i]);
			}
		}

		/// <summary>
		/// The display formats of the arguments of a column, null where there is none.
		/// </summary>
		public static string[] GetParameterFormats(DTDefinition definition, CultureInfo culture)
		{
			int count = definition.ExpressionDefinition == null ? 0 : definition.ExpressionDefinition.PlaceHolders.Count;
			return Enumerable.Range(0, count).Select(i => Get(definition, culture, FormatKey + i)).ToArray();
		}

		public static void SetParameterFormats(DTDefinition definition, CultureInfo culture, string[] formats)
		{
			for (int i = 0; formats != null && i < formats.Length; i++)
			{
				Set(definition, culture, FormatKey + i, formats[i]);
			}
		}

		private static string Get(DTDefinition definition, CultureInfo culture, string key)
		{
			Dt.IlrDTResourceManager resources = definition.DTDocument.ResourceManager;
			if (resources == null)
			{
				return null;
			}
			CultureInfo saved = resources.GetDisplayLocale();
			try
			{
				resources.SetDisplayLocale(culture ?? CultureInfo.InvariantCulture);
				return resources.GetLocalizedResource(definition, null, key, null) as string;
			}
			finally
			{
				resources.SetDisplayLocale(saved);
			}
		}

		private static void Set(DTDefinition definition, CultureInfo culture, string key, string value)
		{
			Dt.IlrDTResourceManager resources = definition.DTDocument.ResourceManager;
			CultureInfo saved = resources.GetDisplayLocale();
			try
			{
				resources.SetDisplayLocale(culture ?? CultureInfo.InvariantCulture);
				resources.SetLocalizedResource(definition, null, key, value);
			}
			finally
			{
				resources.SetDisplayLocale(saved);
			}
		}
	}
}
