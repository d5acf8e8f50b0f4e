/*
 * Turns a resource dictionary into compact text and back. On writing, the resources go through
 * ResXResourceWriter, the first comment directly under the XML root is dropped, and the XML is
 * saved through DeflateStream and then Base64-encoded in 80-character lines. On reading, the text
 * is unwrapped, decoded and inflated, then parsed with ResXResourceReader. While the reader runs,
 * static AssemblyResolve and TypeResolve handlers are attached and then removed. The
 * AssemblyResolve handler shares the static _resolving flag to stop re-entry.
 */
namespace ILOG.Rules.Xml
{
    using System;
    using System.Collections;
    using System.Collections.Specialized;
    using System.IO;
    using System.Reflection;
    using System.Resources;
    using System.Text;
    using System.Xml;

    using ILOG.Rules.Utilities;
    using ILOG.Rules.Zip;

    public sealed class MigrationUtilities
    {
        #region Static Fields

        /// <summary>
        /// The only characters ToBase64WrappedString inserts; FromBase64WrappedString removes
        /// exactly these, so tabs or other whitespace would still reach the Base64 decoder.
        /// </summary>
        private static readonly char[] SpecialChars = new[] { ' ', '\r', '\n' };

        /// <summary>
        /// True only while OnAssemblyResolve is running its own Assembly.Load, so a nested resolve
        /// for the same name returns null instead of recursing.
        /// </summary>
        static bool _resolving = false;

        #endregion

        #region Constructors and Destructors

        private MigrationUtilities()
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns null if saving the compressed XML throws, but exceptions from adding the
        /// resources still propagate.
        /// </summary>
        public static string WriteResourcesAsString(IDictionary resources)
        {
            StringWriter charWriter = new StringWriter();
            ResXResourceWriter writer = new ResXResourceWriter(charWriter);
            try
            {
                foreach (DictionaryEntry entry in resources)
                {
                    writer.AddResource((string)entry.Key, entry.Value);
                }
            }
            finally
            {
                writer.Close();
            }

            // The ResX output is re-parsed so that its nodes can be edited before compression.
            var xdoc = new XmlDocument();
            xdoc.LoadXml(charWriter.ToString());

            XmlNode firstChild = null;
            // Only direct children of the root are checked, and the search stops at the first
            // comment, so any later comments are kept.
            foreach (XmlNode node in xdoc.DocumentElement.ChildNodes)
            {
                if (node.NodeType == XmlNodeType.Comment)
                {
                    firstChild = node;
                    break;
                }
            }

            if (firstChild != null)
            {
                xdoc.DocumentElement.RemoveChild(firstChild);
            }

            var preBuffer = new MemoryStream(1024);
            var stream = new DeflateStream(preBuffer);
            byte[] compressedInput = null;

            try
            {
                var xwriter = new XmlTextWriter(stream, Encoding.UTF8);
                xdoc.Save(xwriter);
                xwriter.Close();
                // The bytes are copied only after the writer is closed, so all of the XML it was
                // given has been written through the deflate stream.
                compressedInput = preBuffer.ToArray();
            }
            catch
            {
                return null;
            }

            return ToBase64WrappedString(compressedInput);
        }

        public static IDictionary ReadResourcesFromString(string value)
        {
            ListDictionary dictionary = new ListDictionary();

            // Malformed Base64 throws here, before any resolve handler is attached.
            byte[] buffer = FromBase64WrappedString(value);
            Stream stream = new InflateStream(new MemoryStream(buffer));
            try
            {
                // The handlers are added before the reader is created and removed in the finally
                // block, so they stay in effect only while the values are read, even if reading
                // throws.
                AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
                AppDomain.CurrentDomain.TypeResolve += OnTypeResolve;
                using (var reader = new ResXResourceReader(stream))
                {
                    IDictionaryEnumerator enumerator = reader.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        dictionary.Add(enumerator.Key, enumerator.Value);
                    }
                }
            }
            finally
            {
                AppDomain.CurrentDomain.TypeResolve -= OnTypeResolve;
                AppDomain.CurrentDomain.AssemblyResolve -= OnAssemblyResolve;
            }

            return dictionary;
        }

        #endregion

        #region Methods

        private static Assembly OnTypeResolve(object sender, ResolveEventArgs args)
        {
            Type type = ReflectionUtilities.LoadType(args.Name);
            // Returns null when ReflectionUtilities cannot load the type, so the runtime's own
            // failure handling applies.
            return type == null ? null : type.Assembly;
        }

        private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            if (_resolving)
            {
                return null;
            }

            string text = args.Name;
            int ind = text.IndexOf(",");
            if (ind != -1)
            {
                text = text.Substring(0, ind);
            }
            Assembly result = null;
            if ("ILOG.Rules.Design".Equals(text))
            {
                _resolving = true;
                try
                {
                    // Replaces every "Shell" in this assembly's full name, keeping its version,
                    // culture and key token.
                    result = Assembly.Load(typeof(MigrationUtilities).Assembly.FullName.Replace("Shell", "Design"));
                }
                finally
                {
                    _resolving = false;
                }
            }

            return result;
        }

        /// <summary>
        /// For a 200-character value the loop emits chunks at 0 and 80, then the tail emits the
        /// last 40; each chunk gets a CRLF and eight spaces before it, and a CRLF is added at the
        /// end. A value of exactly 80 is returned unwrapped.
        /// </summary>
        private static string ToBase64WrappedString(byte[] data)
        {
            string value = Convert.ToBase64String(data);
            if (value.Length <= 80)
            {
                return value;
            }
            var builder = new StringBuilder(2 * value.Length);
            int i;
            for (i = 0; i < value.Length - 80; i += 80)
            {
                builder.Append("\r\n");
                builder.Append("        ");
                builder.Append(value, i, 80);
            }

            builder.Append("\r\n");
            builder.Append("        ");
            builder.Append(value, i, value.Length - i);
            builder.Append("\r\n");
            return builder.ToString();
        }

        private static byte[] FromBase64WrappedString(string text)
        {
            // Fast path: text without wrapping is decoded directly.
            if (text.IndexOfAny(SpecialChars) == -1)
            {
                return Convert.FromBase64String(text);
            }
            var builder = new StringBuilder(text.Length);
            for (int i = 0; i < text.Length; i++)
            {
                switch (text[i])
                {
                    case '\n':
                    case '\r':
                    case ' ':
                        break;

                    default:
                        builder.Append(text[i]);
                        break;
                }
            }

            return Convert.FromBase64String(builder.ToString());
        }

        #endregion
    }
}
