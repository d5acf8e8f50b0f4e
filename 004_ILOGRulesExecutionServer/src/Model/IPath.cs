namespace ILOG.Rules.ExecutionServer.Model
{
    /// <summary>
    /// A ruleset path, /ruleapp[/version]/ruleset[/version].
    /// </summary>
    public interface IPath
    {
        /// <summary>
        /// True when both versions are given, so the path names one ruleset archive.
        /// </summary>
        bool IsCanonical();
    }
}
