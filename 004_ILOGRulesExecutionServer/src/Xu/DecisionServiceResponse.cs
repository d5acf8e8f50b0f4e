/*
 * Carries a decision service execution response that is already a serialized string, marked for
 * both binary and data-contract serialization. The string is exposed through the Response member
 * and returned unchanged by ToString.
 */
using System;
using System.Runtime.Serialization;
using ILOG.Rules.ExecutionServer.Session;

namespace ILOG.Rules.ExecutionServer.Xu
{
    /// <summary>
    /// Data contract type for holding the decision service execution response.
    /// </summary>
    [Serializable]
    [DataContract]
    class DecisionServiceResponse : IOutputData
    {
        private string _response;

        internal DecisionServiceResponse(string response)
        {
            _response = response;
        }

        [DataMember]
        internal string Response
        {
            get { return _response; }
            private set { _response = value; }
        }

        public override String ToString()
        {
            return Response;
        }
    }
}
