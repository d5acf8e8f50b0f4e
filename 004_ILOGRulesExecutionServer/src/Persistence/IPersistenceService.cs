using System.IO;
using System.ServiceModel;
using ILOG.Rules.ExecutionServer.Model.Memory;
using ILOG.Rules.ExecutionServer.Session;

namespace ILOG.Rules.ExecutionServer.Persistence
{
    /// <summary>
    /// The service that stores the deployed rulesets, reached through the client endpoint TCPPersistenceEndPoint.
    /// </summary>
    [ServiceContract(Namespace = "http://www.ilog.com/rules/ExecutionServer/Persistence")]
    public interface IPersistenceService
    {
        /// <summary>
        /// The path with both versions of the ruleset that the given path means (the highest versions where one is
        /// missing).
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceExceptionMessage))]
        string GetCanonicalRulesetPath(string rulesetPath);

        /// <summary>
        /// The binary-serialized IRulesetArchiveInformation of the ruleset of the canonical path.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(RuleSessionExceptionDetail))]
        Stream GetRulesetArchive(string rulesetPath);

        [OperationContract]
        [FaultContract(typeof(RuleSessionExceptionDetail))]
        RulesetArchivePropertiesImpl GetRulesetProperties(string rulesetPath);
    }
}
