using System;

namespace ILOG.Rules.Xml
{
    /// <summary>
    /// Raised after a file went through the document loader, with the result.
    /// </summary>
    public class FileMigratedEvent : EventArgs
    {
        internal FileMigratedEvent(String filename, DocumentLoaderResult result)
        {
            Filename = filename;
            Result = result;
        }

        /// <summary>
        /// The migrated file.
        /// </summary>
        public String Filename { get; private set; }

        /// <summary>
        /// What loading and migrating the file gave.
        /// </summary>
        public DocumentLoaderResult Result { get; private set; }
    }
}
