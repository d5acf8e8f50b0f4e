namespace ILOG.Rules.ExecutionServer.Model
{
    /// <summary>
    /// Reads ruleset paths.
    /// </summary>
    public interface IPathParser
    {
        /// <summary>
        /// Reads a path; throws ArgumentException when the text is no ruleset path.
        /// </summary>
        IPath Parse(string path);
    }
}
