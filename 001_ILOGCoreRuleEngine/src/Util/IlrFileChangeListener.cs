/*
 * Callback pair for file watching, told by file name when a file changes and when one is removed.
 */
namespace ILOG.CoreRuleEngine.Util {
    using System.ComponentModel;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrFileChangeListener {
        [EditorBrowsable(EditorBrowsableState.Never)]
        void FileChanged(string fileName);

        [EditorBrowsable(EditorBrowsableState.Never)]
        void FileRemoved(string fileName);
    }
}
