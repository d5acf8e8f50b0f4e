using System.Collections.Generic;

namespace ILOG.Rules.ExecutionServer.Model
{
    /// <summary>
    /// The properties of a deployed ruleset, such as its status.
    /// </summary>
    public interface IRulesetArchiveProperties
    {
        /// <summary>
        /// The value of the property, or null when it is not set.
        /// </summary>
        string GetValue(string key);

        /// <summary>
        /// All properties, by key.
        /// </summary>
        Dictionary<string, string> GetDefaultProperties();
    }
}
