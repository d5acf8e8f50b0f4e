using System;
using System.Globalization;
using System.ComponentModel;

namespace ILOG.Rules.TeamServer.Synchronization.FileSystemTeamServer
{
    /// <summary>
    /// Raised when a file is locked.
    /// </summary>
    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class LockedFileException : System.ApplicationException
    {
        readonly string _file;

        /// <summary>
        /// Creates the exception for the given file.
        /// </summary>
        /// <param name="file">The locked file.</param>
        public LockedFileException(string file)
        {
            // Only the file name is kept; the text is built each time Message is read.
            this._file = file;
        }

        /// <summary>
        /// Gets the localized message naming the locked file.
        /// </summary>
        public override string Message
        {
            get
            {
                // The current UI culture is read at call time, so the message language follows the
                // reader's culture. The resource text takes the file name as its {0} argument.
                return String.Format(CultureInfo.CurrentUICulture,
                    TeamServerSynchronizationResources.GetString("LockedFileException.Message"),
                    _file);
            }
        }
    }
}
