/*
 * Translates a .NET composite format with one {0:...} item into the serialized form
 * {0,kind,format} and back again. GetSerializedFormat picks the kind by testing the string against
 * the number, currency and percentage patterns, then against a fixed list of date patterns.
 * GetFormat drops the kind. For example, "Total {0:#,##0.00}" serializes to "Total
 * {0,number,#,##0.00}", and GetFormat turns that back into the first string.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace ILOG.Rules.Dtx.Design
{
    public static class DTParameterFormatConverter
    {
        /// <summary>
        /// Matches, anywhere in the text, a {0:...} item whose format is digits with optional
        /// grouping such as #,##0.00, optionally followed after a semicolon by a negative form in
        /// parentheses.
        /// </summary>
        public const string NumberRegex = "[{][0][:](([#]([,])([#]){1,}|#){0,1}0([.]([0]){1,}){0,1}([;][(]([#]([,])([#]){1,}){0,1}0([.]([0]){1,}){0,1}[)]){0,1})([#]{0,1})[}]";
        /// <summary>
        /// Like NumberRegex, but allows any run of characters other than # and 0 before the digits,
        /// in both the positive part and the negative part in parentheses.
        /// </summary>
        public const string CurrencyRegex = "[{][0][:](([^#0])*)(?=[0]|[#])(([#]([,])([#]){1,}){0,1}0([.](([0]){1,})){0,1}([;][(](([^#0])*)(?=[0]|[#])([#]([,])([#]){1,}){0,1}0([.](([0]){1,})){0,1}[)]){0,1})[}]";

        private static string _percentageRegex;
        /// <summary>
        /// Built on first read and then cached. It accepts a number pattern followed by the
        /// invariant culture's percent symbol inside the braces.
        /// </summary>
        public static string PercentageRegex
        {
            get
            {
                if (_percentageRegex == null)
                {
                    var sb = new StringBuilder("[{][0][:]");
                    sb.Append("(([#]([,])([#]){1,}){0,1}0([.]([0]){1,}){0,1})");
                    sb.Append("[").Append(CultureInfo.InvariantCulture.NumberFormat.PercentSymbol).Append("]");
                    sb.Append("[}]");
                    _percentageRegex = sb.ToString();
                }
                return _percentageRegex;
            }
        }

        public static string GetFormat(object serializedFormat, CultureInfo c)
        {
            var format = serializedFormat != null ? serializedFormat.ToString() : null;
            if (!string.IsNullOrEmpty(format))
            {
                // The kind must be word characters, and the greedy format group runs to the last
                // closing brace. The kind is discarded, so {0,date,M/d/yyyy} gives {0:M/d/yyyy}.
                // Text without this shape is returned unchanged, and null input gives null.
                var hmVararg = Regex.Match(format, @"(.*)\{0\,(\w+),(.*)\}(.*)");
                if (hmVararg.Success)
                {
                    format = string.Format("{0}{{0:{1}}}{2}", 
                        hmVararg.Groups[1].Value, 
                        hmVararg.Groups[3].Value,
                        hmVararg.Groups[4].Value);
                }
            }
            return format;
        }

        public static string GetSerializedFormat(string initialFormat, CultureInfo culture)
        {
            var result = initialFormat;
            if (string.IsNullOrEmpty(result)) return result;
            var match = Regex.Match(result, @"(.*)\{0:(.*)\}(.*)");
            if (match.Success)
            {
                var format = match.Groups[2].Value;
                var head = match.Groups[1].Value;
                var tail = match.Groups[3].Value;
                var brlFormatType = string.Empty;
                // These tests run on the whole string rather than on the captured format, and none
                // of the patterns is anchored.
                if (Regex.Match(result, NumberRegex).Success ||
                    Regex.Match(result, CurrencyRegex).Success ||
                    Regex.Match(result, PercentageRegex).Success)
                {
                    brlFormatType = "number";
                }
                else if (IsDateFormat(format))
                {
                    brlFormatType = "date";
                }

                if (!string.IsNullOrEmpty(brlFormatType))
                {
                    result = string.Format("{0}{{0,{1},{2}}}{3}", head, brlFormatType, format, tail);
                }
                else
                {
                    // A format that is neither numeric nor a known date pattern is dropped and
                    // leaves a bare {0}, so "{0:X}" becomes "{0}".
                    result = string.Format("{0}{{0}}{1}", head, tail);
                }
            }
            return result;
        }

        /// <summary>
        /// Must stay declared before DateFormatPatterns, because static initializers run in textual
        /// order and the array reads this field while it is built.
        /// </summary>
        public static string DefautDateFormatPattern = DateTimeFormatInfo.InvariantInfo.ShortDatePattern + " " + DateTimeFormatInfo.InvariantInfo.LongTimePattern;

        public static string[] DateFormatPatterns = new[]
                                                        {
                                                            DefautDateFormatPattern,
                                                            DateTimeFormatInfo.InvariantInfo.ShortDatePattern,
                                                            DateTimeFormatInfo.InvariantInfo.LongDatePattern,
                                                            "M/d",
                                                            "M/d/yy",
                                                            "M/dd/yy",
                                                            "d-MMM",
                                                            "d-MMM-yy",
                                                            "dd-MMM-yy",
                                                            "MM-yy",
                                                            "MMMM-yy",
                                                            "MMM d, yyyy",
                                                            "MMMM d, yyyy",
                                                            "M/d/yyyy",
                                                            "d-MMM-yyyy"
                                                        };

        private static bool IsDateFormat(string format)
        {
            if (string.IsNullOrEmpty(format)) return false;
            // This is a case-insensitive exact match against the list, so a pattern that is not
            // listed, such as "yyyy-MM-dd", does not count as a date.
            var result = DateFormatPatterns
                .Where(f => f.ToLower().Equals(format.ToLower()))
                .FirstOrDefault();
            return !string.IsNullOrEmpty(result);
        }
    }
}
