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
        /// version of path or a newer one, the ruleapp version first: /app/rs covers every version of it,
        /// /app/1.0/rs/1.1 covers /app/1/rs/1.0 and itself.
        /// </summary>
        public static bool IsUpperOrEqualsVersionOf(IPath upper, IPath path)
        {
            PathImpl u = (PathImpl)upper;
            PathImpl p = (PathImpl)path;
            if (u.RuleAppName != p.RuleAppName || u.RulesetName != p.RulesetName)
                return false;
            int app = u.RuleAppVersion == null ? 0 : CompareVersions(u.RuleAppVersion, p.RuleAppVersion);
            return app > 0 || (app == 0 && (u.RulesetVersion == null || CompareVersions(u.RulesetVersion, p.RulesetVersion) >= 0));
        }

        /// <summary>
        /// Compares two versions number by number, a missing number counting as 0 ("1" is "1.0").
        /// </summary>
        private static int CompareVersions(string version, string other)
        {
            string[] v = version.Split('.'), o = other.Split('.');
            for (int i = 0; i < Math.Max(v.Length, o.Length); i++)
            {
                int compared = (i < v.Length ? long.Parse(v[i]) : 0).CompareTo(i < o.Length ? long.Parse(o[i]) : 0);
                if (compared != 0)
                    return compared;
            }
            return 0;
        }

        public override string ToString()
        {
            return "/" + RuleAppName + (RuleAppVersion == null ? "" : "/" + RuleAppVersion)
                + "/" + RulesetName + (RulesetVersion == null ? "" : "/" + RulesetVersion);
        }
    }
}
