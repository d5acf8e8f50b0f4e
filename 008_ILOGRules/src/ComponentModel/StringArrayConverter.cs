using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Text;

namespace ILOG.Rules.ComponentModel
{
	/// <summary>
	/// Converts a string array to and from its items separated by commas; a comma or backslash
	/// inside an item is escaped with a backslash.
	/// </summary>
	public class StringArrayConverter : TypeConverter
	{
		private readonly bool _spaced;

		public StringArrayConverter()
			: this(false)
		{
		}

		/// <param name="spaced">True to write ", " between items, for display.</param>
		public StringArrayConverter(bool spaced)
		{
			_spaced = spaced;
		}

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
			{
				// A null value gives null. Any other non-string value goes to the base converter.
				return value == null ? null : base.ConvertFrom(context, culture, value);
			}
			// Blank text gives an empty array rather than an array holding one empty item.
			if (text.Trim().Length == 0)
			{
				return new string[0];
			}
			List<string> items = new List<string>();
			StringBuilder item = new StringBuilder();
			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				// A backslash takes the next character literally. A backslash at the very end of
				// the text is kept as is.
				if (c == '\\' && i + 1 < text.Length)
				{
					item.Append(text[++i]);
				}
				else if (c == ',')
				{
					// Items are trimmed, escaped spaces at their ends included: "a , b" gives
					// {"a", "b"}.
					items.Add(item.ToString().Trim());
					item.Length = 0;
				}
				else
				{
					item.Append(c);
				}
			}
			// The last item is always added, so "a," gives {"a", ""}.
			items.Add(item.ToString().Trim());
			return items.ToArray();
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			string[] items = value as string[];
			if (destinationType != typeof(string) || (items == null && value != null))
			{
				return base.ConvertTo(context, culture, value, destinationType);
			}
			if (items == null)
			{
				return null;
			}
			StringBuilder text = new StringBuilder();
			for (int i = 0; i < items.Length; i++)
			{
				if (i > 0)
				{
					text.Append(_spaced ? ", " : ",");
				}
				// A null item is written as nothing and reads back as "".
				if (items[i] != null)
				{
					// Backslashes are doubled before commas are escaped, so the added escapes are
					// not doubled: "a,b" gives "a\,b".
					text.Append(items[i].Replace("\\", "\\\\").Replace(",", "\\,"));
				}
			}
			return text.ToString();
		}
	}
}
