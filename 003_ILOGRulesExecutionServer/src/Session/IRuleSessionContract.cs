/*
 * Declares a WCF service contract with two request-reply operations, each with its own fault type.
 */
using System;

using System.ServiceModel;
using System.ServiceModel.Channels;

namespace ILOG.Rules.ExecutionServer.Session
{    
    [ServiceContract(Namespace = "http://schemas.ilog.com/Rules/7.0/", Name = "ExecutionService")]
    public interface IRuleSessionContract
    {
        /// <summary>
        /// With Action and ReplyAction set to "*", this operation takes any incoming action and may
        /// send any reply.
        /// </summary>
        [ OperationContract( IsOneWay = false, Action = "*", ReplyAction = "*")]
        [FaultContract(typeof(DecisionServiceException))]
        Message ExecuteDecisionService(Message request);

        /// <summary>
        /// Uses data contract serialization for typed request and response objects.
        /// </summary>
        [OperationContract]        
        [FaultContract(typeof(RuleSessionExceptionDetail))]
        [DataContractFormat()]
        ExecutionResponse Execute(ExecutionRequest request);
  

    }



}
