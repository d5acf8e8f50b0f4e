/*
 * Converts a Font to and from a single "Name-Style-Size" string, so that a font can be written as
 * one text value and read back. Style is reduced to three words, and size is formatted and parsed
 * with the given culture. Any value the custom format cannot handle is passed to the standard
 * FontConverter.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Globalization;

namespace ILOG.Rules.Dtx.Design
{
    public class DTFontConverter : FontConverter
    {
        /// <summary>
        /// Joins the three fields when writing and splits them when reading.
        /// </summary>
        const string Separator = "-";

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, System.Type destinationType)
        {
            Font font = value as Font;
            // Only a Font converted to string uses the custom format; any other conversion goes to
            // the base converter.
            if (font != null && destinationType == typeof(string))
            {
                // Format: Name-Style-Size
                return string.Join(Separator, new string[]{ 
                    font.Name,
                    FontStyleToText(font),
                    TypeDescriptor.GetConverter(font.Size).ConvertToString(context, culture, font.Size)
                });
            }
            // Handles every conversion that is not a Font converted to string.
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            if (!string.IsNullOrEmpty(text))
            {
                // Format: Name-Style-Size
                string[] fontInfo = text.Split(Separator.ToCharArray());
                try
                {
                    // Fields are read by position: name from index 0, style from 1 and size from
                    // 2, so "Arial-bold-10" gives Arial, 10, Bold. A short array or a bad number
                    // throws, and the empty catch then sends the text to the base converter.
                    return new Font(fontInfo[0], float.Parse(fontInfo[2], culture), TextToFontStyle(fontInfo[1]));
                }
                catch {}
            }

            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// Only "bold" and "bolditalic" are recognised; any other text, including "nothing", gives
        /// Regular.
        /// </summary>
        static FontStyle TextToFontStyle(string text)
        {
            switch (text)
            {
                case "bold":
                    return FontStyle.Bold;
                case "bolditalic":
                    return FontStyle.Bold | FontStyle.Italic;
                default:
                    return FontStyle.Regular;
            }
        }

        /// <summary>
        /// Only bold and bold-italic are encoded; every other style, italic alone included, is
        /// written as "nothing" and reads back as Regular.
        /// </summary>
        static string FontStyleToText(Font font)
        {
            if (font.Bold)
            {
                if (font.Italic)
                    return "bolditalic";
                return "bold";
            }
            return "nothing";
        }
    }
}
