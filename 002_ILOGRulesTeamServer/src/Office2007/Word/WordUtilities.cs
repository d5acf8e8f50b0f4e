
namespace ILOG.Rules.TeamServer.Office2007.Word
{
    /// <summary>
    /// A grouping of facilities specific to Word Open XML.
    /// </summary>
    internal sealed class WordUtilities
    {
        /// <summary>
        /// Namespace of the flat XML package format used by Word.
        /// </summary>
        public const string OpenXmlPackageNamespaceUri = "http://schemas.microsoft.com/office/2006/xmlPackage";
        
        public const string WordMlProcessingNamespaceUri = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";

        /// <summary>
        /// An alternative main namespace kept next to the standard WordprocessingML one.
        /// </summary>
        public const string WordMlProcessing3NamespaceUri = "http://schemas.openxmlformats.org/wordprocessingml/2006/3/main";

    }
}
