using System;

namespace ILOG.Rules.ExecutionServer.Model.Memory
{
    /// <summary>
    /// A ruleset path, /ruleapp[/version]/ruleset[/version]; a missing version is null.
    /// </summary>
    [Serializable]
    public class PathImpl : IPath
    {
        public PathImpl(string ruleAppName, string ruleAppVersion, string rulesetName, string rulesetVersion)
        {
            RuleAppName = ruleAppName;
            RuleAppVersion = ruleAppVersion;
            RulesetName = rulesetName;
            RulesetVersion = rulesetVersion;
        }

        public string RuleAppName { get; private set; }

        public string RuleAppVersion { get; private set; }

        public string RulesetName { get; private set; }

        public string RulesetVersion { get; private set; }

        public bool IsCanonical()
        {
            return RuleAppVersion != null && RulesetVersion != null;
        }

        /// <summary>
        /// True when upper names the same ruleapp and ruleset as path, and each version that upper gives is the
        /// version of path: /app/rs covers every version of it, /app/1.0/rs/1.0 only itself.
        /// </summary>
        public static bool IsUpperOrEqualsVersionOf(IPath upper, IPath path)
        {
            PathImpl u = (PathImpl)upper;
            PathImpl p = (PathImpl)path;
            return u.RuleAppName == p.RuleAppName && u.RulesetName == p.RulesetName
                && (u.RuleAppVersion == null || u.RuleAppVersion == p.RuleAppVersion)
                && (u.RulesetVersion == null || u.RulesetVersion == p.RulesetVersion);
        }

        public override string ToString()
        {
            return "/" + RuleAppName + (RuleAppVersion == null ? "" : "/" + RuleAppVersion)
                + "/" + RulesetName + (RulesetVersion == null ? "" : "/" + RulesetVersion);
        }
    }
}
