using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ILOG.Rules.ExecutionServer.Model.Memory
{
    /// <summary>
    /// Ruleset properties held in a dictionary; sent by the persistence service.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "http://www.ilog.com/rules/ExecutionServer/Persistence")]
    public class RulesetArchivePropertiesImpl : IRulesetArchiveProperties
    {
        /// <summary>
        /// The data contract takes this private field under the name "properties", so renaming it
        /// changes the serialized form.
        /// </summary>
        [DataMember]
        private Dictionary<string, string> properties;

        public RulesetArchivePropertiesImpl(Dictionary<string, string> properties)
        {
            this.properties = properties;
        }

        /// <summary>
        /// A missing key returns null, and a null key throws ArgumentNullException.
        /// </summary>
        public string GetValue(string key)
        {
            string value;
            properties.TryGetValue(key, out value);
            return value;
        }

        public Dictionary<string, string> GetDefaultProperties()
        {
            // This returns a copy, so callers can't change the stored values.
            return new Dictionary<string, string>(properties);
        }
    }
}
