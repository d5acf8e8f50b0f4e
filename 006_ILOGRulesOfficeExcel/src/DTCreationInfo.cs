/*
 * Carries the kind of rule artifact to create; Default yields one set to DecisionTable.
 */
using ILOG.Rules.Model;

namespace ILOG.Rules.Office.Excel {
    internal struct DTCreationInfo {
        public RuleArtifactType ArtifactType {
            get;
            set;
        }

        public static DTCreationInfo Default {
            get {
                return new DTCreationInfo { ArtifactType = RuleArtifactType.DecisionTable };
            }
        }
    }
}
