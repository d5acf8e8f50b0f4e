using System;
using System.ComponentModel;
using System.Globalization;
using ILOG.Rules.ComponentModel;
using System.Text.RegularExpressions;

namespace ILOG.Rules.BusinessModel.Value
{
    /// <summary>
    /// The default implementation of #IValueDescription.
    /// </summary>
    /// <remarks>A <see cref="DefaultValueDescription"/> allows you to integrate your Business Object Model into
    /// IRL's filtering capacities.<br />
    /// When you declare an attribute to be shown for filters only, its value description is used
    /// to build a regex that decides which literals are valid values for the attribute:<list>
    /// <item>The prefix and suffix for the attribute is prepended and appended to the regex,
    /// which are passed to a <see cref="Regex"/></item>
    /// <item>If the <see cref="ValueCategory"/> is some defined category, a corresponding regex is
    /// created for recoginizing literals of this category.</item>
    /// <item>A custom value category can define a customized regex target at recoginizing
    /// the literals.</item>
    /// </list></remarks>
    public class DefaultValueDescription : IValueDescription
    {
        /// <summary>
        /// Custom is set by the regex constructor; with the other constructor, prefix and suffix
        /// are used and the regex stays null.
        /// </summary>
        private readonly LiteralValueCategory _valueCategory;
        private readonly string _prefix;
        private readonly string _suffix;
        private readonly string _regex;
        private readonly string _defaultValue;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="valueCategory">Category of values supported.
        /// If null, the custom value category is assumed. If the custom value category is defined, pass it.</param>
        /// <param name="prefix">Accepted prefix</param>
        /// <param name="suffix">Accepted suffix</param>
        /// <param name="defaultValue">Default value</param>
        public DefaultValueDescription(LiteralValueCategory valueCategory, string prefix, string suffix, string defaultValue)
        {
            _valueCategory = valueCategory;
            _prefix = prefix;
            _suffix = suffix;
            _defaultValue = defaultValue;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="regex">Accepted regex</param>
        /// <param name="defaultValue">Default value</param>
        public DefaultValueDescription(string regex, string defaultValue)
        {
            _valueCategory = LiteralValueCategory.Custom;
            _regex = regex;
            _defaultValue = defaultValue;
        }

        #region IValueDescription Members
        /// <summary>
        /// The category of values supported.
        /// </summary>
        public LiteralValueCategory ValueCategory
        {
            get { return _valueCategory; }
        }
        /// <summary>
        /// The value prefix for specified culture.
        /// </summary>
        /// <param name="culture">Culture info.</param>
        /// <returns>Null if there is no prefix.</returns>
        public string GetValuePrefix(CultureInfo culture)
        {
            return _prefix;
        }
        /// <summary>
        /// The value suffix for specified culture.
        /// </summary>
        /// <param name="culture">Culture info.</param>
        /// <returns>Null if there is no suffix.</returns>
        public string GetValueSuffix(CultureInfo culture)
        {
            return _suffix;
        }
        /// <summary>
        /// The parsable representation of the value for specified culture.
        /// </summary>
        /// <param name="culture">Culture info.</param>
        /// <returns>Null if there is no parsable representation.</returns>
        /// <remarks>If #ValueCategory is #Custom, the regex indicates how to parse the value.</remarks>
        public string GetCustomParsableRepresentation(CultureInfo culture)
        {
            return _regex;
        }
        /// <summary>
        /// The default value for specified culture.
        /// </summary>
        /// <param name="culture">Culture info.</param>
        /// <returns>Null if there is no default.</returns>
        public string GetDefaultValue(CultureInfo culture)
        {
            return _defaultValue;
        }
        #endregion

        /// <summary>
        /// Create a <see cref="DefaultValueDescription"/> from for it's string representation.
        /// </summary>
        /// <param name="description">String representation of value description.</param>
        /// <returns>An instance of <see cref="DefaultValueDescription"/></returns>
        public static DefaultValueDescription FromString(string description)
        {
            // Parsing happens outside the try block, so a format error here is not wrapped in an
            // ArgumentException.
            string[] tokens = (string[])new StringArrayConverter().ConvertFromInvariantString(description);
            //if some exception occurs, wrap inside an ArgumentException
            try
            {
                // The expected order is category, prefix, suffix, regex, default value, the same
                // order that ToString writes.
                if (tokens.Length != 5)
                {
                    throw new ArgumentException(ShellResources.GetString("BomError.BadValueDescriptionFormat"));
                }
                //ensure there is no empty string
                for (int i = 0; i < tokens.Length; i++)
                {
                    if (String.IsNullOrEmpty(tokens[i]))
                    {
                        // Empty tokens become null so that a missing part round-trips as null, the
                        // same as a value that was never set.
                        tokens[i] = null;
                    }
                }
                // Enum.Parse is case-sensitive here, and an unknown name throws; that error is
                // wrapped below.
                LiteralValueCategory valueCategory = (LiteralValueCategory)Enum.Parse(typeof(LiteralValueCategory), tokens[0]);
                string prefix = tokens[1];
                string suffix = tokens[2];
                string regex = tokens[3];
                string defaultValue = tokens[4];
                // A Custom category needs a regex; the prefix and suffix tokens are then ignored.
                if (valueCategory == LiteralValueCategory.Custom)
                {
                    if (regex == null)
                    {
                        throw new ArgumentNullException(ShellResources.GetString("BomError.RegularExpressionRequired"));
                    }
                    return new DefaultValueDescription(regex, defaultValue);
                }
                else
                {
                    return new DefaultValueDescription(valueCategory, prefix, suffix, defaultValue);
                }
            }
            catch (Exception e)
            {
                // Every failure, including the format checks above, is turned into a single
                // ArgumentException with the cause kept as the inner exception.
                throw new ArgumentException(ShellResources.GetString("BomError.InvalidValueDescription", e.Message), e);
            }
        }

        /// <summary>
        /// Return a string representation of the specified value description.
        /// </summary>
        /// <param name="valueDescription">Value description.</param>
        /// <returns>String representation.</returns>
        public static string ToString(DefaultValueDescription valueDescription)
        {
            string[] tokens = new string[5];
            // Null parts are written out and come back as empty tokens, which FromString turns
            // back into null.
            tokens[0] = valueDescription._valueCategory.ToString();
            tokens[1] = valueDescription._prefix;
            tokens[2] = valueDescription._suffix;
            tokens[3] = valueDescription._regex;
            tokens[4] = valueDescription._defaultValue;
            return new StringArrayConverter(false).ConvertToInvariantString(tokens);
        }

        /// <summary>
        /// The name of option used to indicate that a category of value supports filtering.
        /// </summary>
        public const string AutoPrefixSuffix = "ILOG.AutoPrefixSuffix";
    }
}
