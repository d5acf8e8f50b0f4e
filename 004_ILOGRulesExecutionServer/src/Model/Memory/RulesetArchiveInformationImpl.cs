using System;
using ILOG.Rules.Engine.Archive;

namespace ILOG.Rules.ExecutionServer.Model.Memory
{
    /// <summary>
    /// A ruleset archive with its properties, display name and description; sent binary-serialized by the
    /// persistence service.
    /// </summary>
    [Serializable]
    public class RulesetArchiveInformationImpl : IRulesetArchiveInformation
    {
        /// <summary>
        /// Binary serialization writes every field, so the archive and the properties travel with
        /// this object.
        /// </summary>
        private readonly RulesetArchive archive;
        private readonly RulesetArchivePropertiesImpl properties;
        private readonly string displayName;
        private readonly string description;

        public RulesetArchiveInformationImpl(RulesetArchive archive, RulesetArchivePropertiesImpl properties, string displayName, string description)
        {
            this.archive = archive;
            this.properties = properties;
            this.displayName = displayName;
            this.description = description;
        }

        /// <summary>
        /// The archive comes back as the same instance, typed as object.
        /// </summary>
        public object GetRulesetArchive()
        {
            return archive;
        }

        /// <summary>
        /// This is the same properties instance, whose values can only be read or copied.
        /// </summary>
        public IRulesetArchiveProperties GetProperties()
        {
            return properties;
        }

        public string GetDisplayName()
        {
            return displayName;
        }

        public string GetDescription()
        {
            return description;
        }
    }
}
