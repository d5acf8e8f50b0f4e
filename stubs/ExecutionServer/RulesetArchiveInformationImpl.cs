// Part of the stand-in persistence service: the archive information it sends, binary-serialized.
using System;
using ILOG.Rules.Engine.Archive;
using ILOG.Rules.ExecutionServer.Model;
using ILOG.Rules.ExecutionServer.Model.Memory;

namespace ILOG.Rules.ExecutionServer.Persistence
{
    [Serializable]
    public class RulesetArchiveInformationImpl : IRulesetArchiveInformation
    {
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

        public object GetRulesetArchive()
        {
            return archive;
        }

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
