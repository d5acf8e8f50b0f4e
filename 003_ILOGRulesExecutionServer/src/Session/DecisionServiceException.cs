/*
 * Wraps one exception string in a data contract with a fixed name and namespace, so a fault
 * serializes as a DecisionServiceException element with a required exception member.
 */
using System;
using System.Runtime.Serialization;

namespace ILOG.Rules.ExecutionServer.Session
{
    [Serializable]
    [DataContract(
        Name = "DecisionServiceException",
        Namespace = "http://www.ilog.com/rules/DecisionService")]
    public class DecisionServiceException
    {
        private string _exception;

        [DataMember(IsRequired = true, EmitDefaultValue = false)]
        public string exception
        {
            get { return _exception; }
            set { _exception = value; }
        }
    }
}
