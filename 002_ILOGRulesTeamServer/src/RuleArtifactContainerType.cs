/*
 * Kinds of rule artifact container, Office documents or stores, with fixed values 0 to 5.
 */
namespace ILOG.Rules.TeamServer
{
    public enum RuleArtifactContainerType
    {
        WordDocument = 0,
        ExcelDocument = 1,
        BalArtifactStore = 2,
        DecisionTableArtifactStore = 3,
        RuleFlowArtifactStore = 4,
        RuleArtifactDBStore = 5
    }
}
