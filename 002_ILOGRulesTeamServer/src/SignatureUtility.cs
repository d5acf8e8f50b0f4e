using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace ILOG.Rules.TeamServer
{
    /// <summary>
    /// Methods to provide signatures to compare rule artifacts.
    /// </summary>
    /// <remarks>
    /// This class holds methods to manage the signing of artifacts in Rules 7.1.
    /// 
    /// Every rule artwk can be signed by an MD5 crypting function before being compared and
    /// further used.
    /// </remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class SignatureUtility
    {
        /// <summary>
        /// Structure to hold an effective representation of an artwk.
        /// </summary>
        public struct ArtifactHashInfo
        {
            /// <summary>
            /// Both fields are readonly, but the hash array is returned as is by Hash, so callers
            /// can still change its bytes.
            /// </summary>
            private readonly System.Guid _guid;
            private readonly byte[] _hash;

            /// <summary>
            /// Creates a first instance of an artwk representation.
            /// </summary>
            /// <param name="guid">The rule guid.</param>
            /// <param name="hash">The MD5 hash signature.</param>
            public ArtifactHashInfo(System.Guid guid, byte[] hash)
            {
                _guid = guid;
                _hash = hash;
            }

            /// <summary>
            /// Creates an instance of an artwk representation.
            /// </summary>
            /// <param name="reader">The reader from which the description is coming from.</param>
            /// <param name="xmlRuleFragment">The current xml fragment of the artwk.</param>
            public ArtifactHashInfo(System.Xml.XmlTextReader reader, string xmlRuleFragment)
            {
                // The guid and the hash each parse the fragment again with their own reader, using
                // the name table and context of the reader passed in.
                _guid = GetArtifactGuid(reader, xmlRuleFragment);
                _hash = GetArtifactHash(reader, xmlRuleFragment);
            }

            /// <summary>
            /// Gets the artwk guid.
            /// </summary>
            public Guid Guid
            {
                get { return _guid; }
            }

            /// <summary>
            /// Gets the MD5 signature.
            /// </summary>
            public byte[] Hash
            {
                get { return _hash; }
            }

            /// <summary>
            /// Computes a string from a bytes array.
            /// </summary>
            /// <param name="bytes">The array.</param>
            /// <returns>A string which is the transcrypted value of hash.</returns>
            public static string HashToString(IEnumerable<byte> bytes)
            {
                StringBuilder sb = new StringBuilder();
                foreach (byte b in bytes)
                {
                    // Each byte gives two upper-case hex digits, so a 16-byte MD5 hash gives 32
                    // characters.
                    sb.Append(b.ToString("X2", CultureInfo.InvariantCulture));
                }
                return sb.ToString();
            }

            /// <summary>
            /// Tests if two hash can be declared as equivalent.
            /// </summary>
            /// <param name="hash">The compared hash</param>
            /// <returns>True if it the case.</returns>
            /// <remarks>
            /// The method used is SignatureUtility.IsHashCompatible(byte[], byte[]).
            /// </remarks>
            public bool IsHashCompatible(byte[] hash)
            {
                // The argument and the stored hash are compared with the static rule below, so a
                // null stored hash only matches a null argument.
                return IsHashCompatible(hash, _hash);
            }

            /// <summary>
            /// Returns a human readable string.
            /// </summary>
            /// <returns>A string describing the hash.</returns>
            public override string ToString()
            {
                return string.Format(CultureInfo.InvariantCulture,
                    "Rule Guid=\"{0}\" Hash=\"{1}\"", _guid, HashToString(_hash));
            }

            /// <summary>
            /// Tests if two hash can be declared as equivalent.
            /// </summary>
            /// <param name="hash1">One hash</param>
            /// <param name="hash2">Another hash</param>
            /// <returns>True if it is the case.</returns>
            /// <remarks>
            /// The rule is defined between best as the best shot at comparing
            /// two sets of rules.
            /// 
            /// If both hashes are not defined then true is returned
            /// If only hash1 is not defined then false is returned
            /// If only hash2 is not defined then false is returned
            /// if the hash are registered with different sizes then false is returned.
            /// else returns true iff all the bytes are equal.
            /// </remarks>
            public static bool IsHashCompatible(byte[] hash1, byte[] hash2)
            {
                // Two missing hashes count as compatible, while one missing hash never does.
                if (hash1 == null && hash2 == null) return true;
                if (hash1 == null || hash2 == null) return false;
                if (hash1.Length != hash2.Length) return false;
                for (int i = 0; i < hash1.Length; i++)
                {
                    if (hash1[i] != hash2[i])
                        return false;
                }

                return true;
            }

            private static byte[] GetArtifactHash(XmlTextReader refReader, string xmlRuleFragment)
            {
                XmlNamespaceManager namespaceMgr = new XmlNamespaceManager(refReader.NameTable);
                // The fragment is parsed in the outer reader's name table, language, space and
                // encoding, so its prefixes resolve the same way.
                XmlParserContext parserContext = new XmlParserContext(refReader.NameTable, namespaceMgr,
                                                                      refReader.XmlLang, refReader.XmlSpace,
                                                                      refReader.Encoding);

                // Then, create a XmlTextReader to parse the fragment.
                XmlTextReader fragmentReader = new XmlTextReader(xmlRuleFragment, XmlNodeType.Element, parserContext);
                // Whitespace nodes are dropped so that layout changes in the fragment do not
                // change the hash.
                fragmentReader.WhitespaceHandling = WhitespaceHandling.None;
                fragmentReader.MoveToContent();
                // The hash covers the outer XML of the first element, as re-serialised by the
                // reader.
                return SignatureUtility.GetHash(fragmentReader.ReadOuterXml());
            }

            private static Guid GetArtifactGuid(XmlTextReader refReader, string xmlRuleFragment)
            {
                XmlNamespaceManager namespaceMgr = new XmlNamespaceManager(refReader.NameTable);
                XmlParserContext parserContext = new XmlParserContext(refReader.NameTable, namespaceMgr,
                                                                      refReader.XmlLang, refReader.XmlSpace,
                                                                      refReader.Encoding);

                // Then, create a XmlTextReader to parse the fragment.
                XmlTextReader fragmentReader = new XmlTextReader(xmlRuleFragment, XmlNodeType.Element, parserContext);
                fragmentReader.MoveToContent();
                // Guid.Empty is returned when no Uuid element is found.
                Guid res = Guid.Empty;
                bool fin = false;
                // The loop starts after the root node, so a root element that is itself a Uuid is
                // not matched.
                while (fragmentReader.Read() && !fin)
                {
                    XmlNodeType xN = fragmentReader.NodeType;
                    if ((xN == XmlNodeType.Element)
                        && (fragmentReader.LocalName == "Uuid")
                        && (fragmentReader.NamespaceURI == "http://schemas.ilog.com/Rules/1.1/Properties"))
                    {
                        // The Uuid content must be a valid GUID string, or the constructor throws.
                        res = new Guid(fragmentReader.ReadInnerXml());
                        fin = true;
                    }
                }
                fragmentReader.Close();
                return res;
            }                        
        }        

        /// <summary>
        /// Computes the MD5 hash for a given string.
        /// </summary>
        /// <param name="str">The string (usually an artwk xml description).</param>
        /// <returns>The bytes computed with the MD5 hash.</returns>
        public static byte[] GetHash(string str)
        {
            HashAlgorithm algorithm = new MD5CryptoServiceProvider();
            // The string is hashed as UTF-16 little-endian bytes, so the same text in another
            // encoding gives another hash.
            byte[] arr = System.Text.Encoding.Unicode.GetBytes(str);
            return algorithm.ComputeHash(arr);
        }

        /// <summary> 
        /// Compute the signature for a given string.
        /// </summary>
        /// <param name="str">The string to analyze.</param>
        /// <returns>A string ready to be viewed.</returns>
        public static string ComputeSignature(string str)
        {
            // Gives the same upper-case hex form as HashToString, for example 32 characters for an
            // MD5 hash.
            byte[] h = GetHash(str);
            StringBuilder builder = new StringBuilder();
            foreach (byte b in h)
            {
                builder.Append(b.ToString("X2", CultureInfo.InvariantCulture));
            }
            return builder.ToString();
        } 
    }
}
