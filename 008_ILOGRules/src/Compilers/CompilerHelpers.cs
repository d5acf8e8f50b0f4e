using System;
using System.Text;
using ILOG.Rules.BusinessModel;

namespace ILOG.Rules.Compilers
{
    /// <summary>
    /// Helper methods useful for compilers.
    /// </summary>
    public static class CompilerHelpers
    {

        /// <summary>
        /// Returns <see langword="true"/> if the specified character is acceptable as the
        /// first character of an identifier.
        /// </summary>
        /// <param name="c">The character to test.</param>
        /// <returns><see langword="true"/> if the specified character is acceptable, <see langword="false"/> otherwise.</returns>
        public static bool IsIdentifierStartCharacter(char c)
        {
            // Digits are excluded from the first position, so "1a" is not an identifier while
            // "_1a" is.
            return Char.IsLetter(c) || c == '_';
        }

        /// <summary>
        /// Returns <see langword="true"/> if the specified character is acceptable after the
        /// first character in an identifier.
        /// </summary>
        /// <param name="c">The character to test.</param>
        /// <returns><see langword="true"/> if the specified character is acceptable, <see langword="false"/> otherwise.</returns>
        public static bool IsIdentifierPartCharacter(char c)
        {
            return Char.IsLetterOrDigit(c) || c == '_';
        }

        /// <summary>
        /// Returns <see langword="true"/> if the specified string is an acceptable identifier.
        /// </summary>
        /// <param name="s">The string to test.</param>
        /// <returns><see langword="true"/> if the specified string is an identifier, <see langword="false"/> otherwise.</returns>
        public static bool IsIdentifier(string s)
        {
            if (String.IsNullOrEmpty(s))
            {
                return false;
            }
            if (!CompilerHelpers.IsIdentifierStartCharacter(s[0]))
            {
                return false;
            }
            for (int i = 1; i < s.Length; i++)
            {
                if (!CompilerHelpers.IsIdentifierPartCharacter(s[i]))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns <see langword="true"/> if the specified string is a qualified identifier.
        /// </summary>
        /// <param name="s">The string to test.</param>
        /// <returns><see langword="true"/> if the specified string is a qualified identifier, <see langword="false"/> otherwise.</returns>
        public static bool IsQualifiedIdentifier(string s)
        {
            if (String.IsNullOrEmpty(s))
            {
                return false;
            }
            // Empty segments fail IsIdentifier, so "a..b", ".a" and "a." are all rejected.
            string[] names = s.Split(new char[] { '.' });
            foreach (string name in names)
            {
                if (!IsIdentifier(name))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns an identifier built from the specified string.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The returned value is the same as the specified string if it is already an identifier.
        /// Otherwise, characters in the specified string that cannot be used in identifiers are
        /// replaced by an underscore.
        /// </para>
        /// </remarks>
        /// <param name="baseName">The string.</param>
        /// <returns>An identifier.</returns>
        public static string GetIdentifier(string baseName)
        {
            // A null or empty name throws ArgumentException; the parameter name is passed as the
            // message.
            if (String.IsNullOrEmpty(baseName))
            {
                throw new ArgumentException("baseName");
            }

            StringBuilder s = new StringBuilder(baseName.Length + 1);
            // A leading underscore is added when the first character cannot start an identifier,
            // so "1a" becomes "_1a" and "a-b" becomes "a_b".
            if (!CompilerHelpers.IsIdentifierStartCharacter(baseName[0]))
            {
                s.Append('_');
            }
            for (int i = 0; i < baseName.Length; i++)
            {
                char c = baseName[i];
                s.Append(CompilerHelpers.IsIdentifierPartCharacter(c) ? c : '_');
            }
            return s.ToString();
        }
    }  // End of class CompilerHelpers
}
