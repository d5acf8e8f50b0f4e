using System;
using System.Text.RegularExpressions;

namespace ILOG.Rules.ExecutionServer.Model.Memory
{
    /// <summary>
    /// Reads /ruleapp[/version]/ruleset[/version], where a version is numbers separated by dots (1.0).
    /// </summary>
    public class PathParserImpl : IPathParser
    {
        private static readonly Regex VERSION = new Regex(@"^\d+(\.\d+)*$");

        public IPath Parse(string path)
        {
            // A null path or one without a leading slash yields no segments, so it always fails
            // the check below.
            string[] segments = path == null || !path.StartsWith("/") ? new string[0] : path.Substring(1).Split('/');
            // Three segments read as /app/version/ruleset when the middle one looks like a
            // version, otherwise as /app/ruleset/version. Four segments always carry both
            // versions.
            bool appVersion = segments.Length == 4 || (segments.Length == 3 && VERSION.IsMatch(segments[1]));
            int rulesetIndex = appVersion ? 2 : 1;
            // This rejects empty segments (doubled or trailing slashes), names that look like
            // versions, and a ruleset version that isn't numeric.
            if (segments.Length < 2 || segments.Length > 4 || Array.IndexOf(segments, "") >= 0
                || VERSION.IsMatch(segments[0]) || VERSION.IsMatch(segments[rulesetIndex])
                || (segments.Length == rulesetIndex + 2 && !VERSION.IsMatch(segments[rulesetIndex + 1])))
            {
                throw new ArgumentException("Not a ruleset path (/ruleapp[/version]/ruleset[/version]): " + path);
            }
            return new PathImpl(segments[0], appVersion ? segments[1] : null, segments[rulesetIndex],
                segments.Length == rulesetIndex + 2 ? segments[rulesetIndex + 1] : null);
        }
    }
}
