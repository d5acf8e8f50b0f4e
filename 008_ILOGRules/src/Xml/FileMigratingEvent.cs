using System;

namespace ILOG.Rules.Xml
{
    /// <summary>
    /// Contains migration data.
    /// </summary>
    public class FileMigratingEvent : EventArgs
    {
        internal FileMigratingEvent(String filename)
        {
            Filename = filename;
            // Migration goes ahead unless a handler sets Cancel.
            Cancel = false;
        }

        /// <summary>
        /// true if the operation must be cancelled.
        /// </summary>
        public bool Cancel { get; set; }

        /// <summary>
        /// The primary file to migrate.
        /// </summary>
        /// <value>
        /// The filename.
        /// </value>
        public String Filename { get; private set; }
    }
}
