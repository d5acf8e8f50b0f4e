/*
 * Converts Color to and from "#AARRGGBB" text with two lowercase hex digits per channel, in the
 * order alpha, red, green, blue. Any other value or target type goes to the base TypeConverter.
 */
using System.ComponentModel;
using System.Globalization;
using System.Drawing;
using System;
using System.Drawing.Design;

namespace ILOG.Rules.Dtx.Design {
    public class DTColorConverter : TypeConverter {
        // Methods
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
            if ((value is Color) && (destinationType == typeof(string))) {
                Color color = (Color)value;
                // Example: A=255, R=0, G=128, B=10 gives "#ff00800a".
                return StringExtensions.FormatString("#{0}{1}{2}{3}", new object[]{ToString(color.A), ToString(color.R), ToString(color.G), ToString(color.B)});
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) {
            string s = value as string;
            // Only '#' plus exactly eight characters is parsed. The int converter reads this as
            // hexadecimal, and FromArgb takes the whole 32-bit value with alpha in the top byte.
            if ((!string.IsNullOrEmpty(s) && s.StartsWith("#")) && (s.Length == 9)) {
                TypeConverter converter = TypeDescriptor.GetConverter(typeof(int));
                int argb = (int)converter.ConvertFromInvariantString(s);
                return Color.FromArgb(argb);
            }
            return base.ConvertFrom(context, culture, value);
        }

        static string ToString(int channel) {
            // "x" gives lowercase hex with no padding, so 10 becomes "a", then "0a".
            return channel.ToString("x").PadLeft(2, '0');
        }
    }
}
