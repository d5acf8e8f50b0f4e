using System.Runtime.Serialization;

namespace ILOG.Rules.ExecutionServer.Persistence
{
    /// <summary>
    /// Fault detail of the persistence service.
    /// </summary>
    [DataContract(Namespace = "http://www.ilog.com/rules/ExecutionServer/Persistence")]
    public class ServiceExceptionMessage
    {
        [DataMember]
        public string Message { get; set; }
    }
}
