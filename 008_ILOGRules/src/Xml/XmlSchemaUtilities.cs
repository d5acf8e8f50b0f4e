using System;
using System.ComponentModel;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;

namespace ILOG.Rules.Xml
{
	/// <summary>
	/// Values to and from their XML Schema text form.
	/// </summary>
	public static class XmlSchemaUtilities
	{
		/// <summary>
		/// Reads the XML schema in the file.
		/// </summary>
		public static XmlSchema LoadSchema(string file)
		{
			using (XmlReader reader = XmlReader.Create(file))
			{
				// With no validation handler, schema errors throw instead of being reported.
				return XmlSchema.Read(reader, null);
			}
		}

		public static string ToXmlString(object value)
		{
			if (value == null)
			{
				return null;
			}
			if (value is bool)
			{
				return XmlConvert.ToString((bool)value);
			}
			// DateTime is IFormattable, so it must be tested first to get the xs:dateTime form. A
			// bool gives lowercase true or false.
			if (value is DateTime)
			{
				return XmlConvert.ToString((DateTime)value, XmlDateTimeSerializationMode.RoundtripKind);
			}
			if (value is IFormattable)
			{
				return ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
			}
			return TypeDescriptor.GetConverter(value).ConvertToInvariantString(value);
		}

		public static object FromXmlString(string text, Type type)
		{
			if (text == null)
			{
				return null;
			}
			if (type == typeof(string))
			{
				return text;
			}
			if (type == typeof(bool))
			{
				return XmlConvert.ToBoolean(text);
			}
			if (type == typeof(DateTime))
			{
				// RoundtripKind keeps the kind, so a trailing Z reads as UTC.
				return XmlConvert.ToDateTime(text, XmlDateTimeSerializationMode.RoundtripKind);
			}
			return TypeDescriptor.GetConverter(type).ConvertFromInvariantString(text);
		}
	}
}
