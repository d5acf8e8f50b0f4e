using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using ILOG.Rules.BusinessModel;

namespace ILOG.Rules.Parser.Caching
{
    /// <summary>
    /// A utility class designed to compute the cache key for ASTs.
    /// 
    /// <para>
    /// ASTs are specific of a given XOM, of a given ruleset parser definition, and are also culture specific. 
    /// The string identifier computed by this class is composed of three parts, separated by the <code>#</code> character. 
    /// </para>
    /// <para>
    /// The first part is specific of the XOM type. It is an MD5 hash code computed out of the class names, property names, method signatures ...
    /// The second part is specific of the ruleset parser definition type.
    /// The third part is the culture LCID.
    /// </para>
    /// </summary>
    public sealed class KeyGenerator
    {
        /// <summary>
        /// Computed once in the constructor so repeated GetUniqueID calls skip hashing the model.
        /// </summary>
        private readonly string _bomIdentifier;
        private readonly CultureInfo _culture;

        /// <summary>
        /// Create new key generator with the given parameters
        /// </summary>
        public KeyGenerator(BomModel bomModel, CultureInfo culture)
        {
            _bomIdentifier = CreateBomIdentifier(bomModel);
            _culture = culture;
        }

        /// <summary>
        /// Returns the identifier for the given ruleset parser definition
        /// </summary>
        /// <param name="ruleParserDefinition">A string representation of the ruleset parser definition</param>
        public string GetUniqueID(string ruleParserDefinition)
        {
            return GetUniqueID(_bomIdentifier, ruleParserDefinition, _culture);
        }

        /// <summary>
        /// Returns the BOM model identifier part of an AST unique identifier 
        /// </summary>
        public static string GetBomModelIdentifier(string identifier)
        {
            // Exactly three parts are required, so a parser definition containing '#' makes the
            // identifier unparseable here even though GetUniqueID builds it without complaint.
            string[] list = identifier.Split('#');
            if (list.Length != 3)
                throw new ArgumentException("Invalid identifier format", "identifier");

            return list[0];
        }

        /// <summary>
        /// Returns the ruleset parser definition part of an AST unique identifier
        /// </summary>
        public static string GetRuleParserDefinition(string identifier)
        {
            string[] list = identifier.Split('#');
            if (list.Length != 3)
                throw new ArgumentException("Invalid identifier format", "identifier");

            return list[1];
        }

        /// <summary>
        /// Returns the culture part of an AST unique identifier
        /// </summary>
        public static CultureInfo GetCulture(string identifier)
        {
            string[] list = identifier.Split('#');
            if (list.Length != 3)
                throw new ArgumentException("Invalid identifier format", "identifier");
            
            // The third part is the LCID as written by GetUniqueID, for example 1033 for en-US; it
            // is parsed with the current culture.
            return new CultureInfo(int.Parse(list[2]));
        }

        /// <summary>
        /// Computes and returns the unique identifier for the given parameters
        /// </summary>
        /// <param name="bomModel">The business object model to use to produce the identifier</param>
        /// <param name="ruleParserDefinition">A string representation of the ruleset parser definition</param>
        /// <param name="culture">A culture object</param>
        public static string GetUniqueID(BomModel bomModel, string ruleParserDefinition, CultureInfo culture)
        {
            string bomIdentifier = CreateBomIdentifier(bomModel);
            return GetUniqueID(bomIdentifier, ruleParserDefinition, culture);
        }

        /// <summary>
        /// Computes and returns the unique identifier for the given parameters
        /// </summary>
        /// <param name="bomIdentifier">The previously computed BOM identifier</param>
        /// <param name="ruleParserDefinition">A string representation of the ruleset parser definition</param>
        /// <param name="culture">A culture object</param>
        public static string GetUniqueID(string bomIdentifier, string ruleParserDefinition, CultureInfo culture)
        {
            // Format is hash#definition#LCID, for example "9E10...#defs#1033"; the parts are not
            // escaped.
            return bomIdentifier + '#' + ruleParserDefinition + '#' + culture.LCID;
        }

        /// <summary>
        /// Computes the BOM identifier of the given BOM model.
        /// 
        /// <para>
        /// The current implementation returns an MD5 hash code computed out of the string representation of the BOM models.
        /// </para>
        /// </summary>
        /// <param name="bomModel">The BOM model for which to create an identifier</param>
        public static string CreateBomIdentifier(BomModel bomModel)
        {
            if (bomModel == null)
                throw new ArgumentNullException("bomModel");

            // Any change in the model's string form changes the hash and so invalidates every
            // cached key built from it.
            string bomSignature = BomUtilities.ModelToString(bomModel);

            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            // The signature is hashed as UTF-16 bytes, so the same text always yields the same
            // 16-byte digest.
            byte[] bytes = md5.ComputeHash(Encoding.Unicode.GetBytes(bomSignature));

            // Each byte becomes two uppercase hex digits, giving a 32-character identifier that
            // never contains '#'.
            StringBuilder builder = new StringBuilder(bytes.Length * 2);
            foreach (byte bite in bytes)
                builder.Append(bite.ToString("X2", CultureInfo.InvariantCulture));
            return builder.ToString();
        }
    }
}
