/*
 * Turns the text of a `file` element into a FileInfo through the Convert hook of
 * IlrPrimitiveConverter. The path is kept as written, and nothing checks that the file exists.
 */
using System;
using ILOG.CoreRuleEngine.Base.Xml.Converter;
using ILOG.CoreRuleEngine.Base.Xml;
using System.IO;

namespace ILOG.CoreRuleEngine.Base.Xml.Converter
{
    /// <summary>
    /// Converter for instances of <c>System.IO.FileInfo</c>.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrFileConverter : IlrPrimitiveConverter
    {
        /// <summary>
        /// Shared element name that GetXmlElement returns.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private static readonly IlrQName XML_ELEMENT = new IlrQName("file");

        /// <summary>
        /// <seealso cref="IlrPrimitiveConverter.Convert(String, IlrErrorManager)"/>
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected internal override object Convert(String text, IlrErrorManager errorManager)
        {
            // Creating a FileInfo does not touch the disk, so a path to a missing file still
            // converts. An empty path makes the FileInfo constructor throw ArgumentException, and
            // errorManager is not consulted here.
            return new FileInfo(text);
        }

        /// <summary>
        /// <seealso cref="IlrXmlConverter.GetSupportedClasses()"/>
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override Type[] GetSupportedClasses()
        {
            // Only FileInfo is listed; DirectoryInfo and other FileSystemInfo types are not.
            return new Type[] { typeof(FileInfo) };
        }

        /// <summary>
        /// <seealso cref="IlrXmlConverter.GetXmlElement()"/>
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override IlrQName GetXmlElement()
        {
            return XML_ELEMENT;
        }
    }
}
