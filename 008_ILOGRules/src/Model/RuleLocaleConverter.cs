using System;
using System.ComponentModel;
using System.Globalization;
using ILOG.Rules.Xml;

namespace ILOG.Rules.Model
{
	/// <summary>
	/// Converts the Locale of a rule artifact ("en_US") to and from its culture.
	/// </summary>
	public class RuleLocaleConverter : TypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string text = value as string;
			if (text == null)
				return base.ConvertFrom(context, culture, value);
			// A null result means the text names no culture. The FormatException lets editors
			// reject the text.
			CultureInfo locale = CultureInfoExtensions.FromBrlName(text);
			if (locale == null)
				throw new FormatException(string.Format(CultureInfo.InvariantCulture, "'{0}' is not a valid locale.", text));
			return locale;
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			CultureInfo locale = value as CultureInfo;
			// Only a culture converted to a string is handled here. Everything else goes to the
			// base converter.
			if (destinationType == typeof(string) && locale != null)
				return locale.BrlName();
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
