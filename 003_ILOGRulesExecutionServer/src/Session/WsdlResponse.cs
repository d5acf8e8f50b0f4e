/*
 * Holds a response string as a serializable data contract output; only this assembly can replace
 * it, through the internal setter.
 */
using System;
using System.Runtime.Serialization;

namespace ILOG.Rules.ExecutionServer.Session
{
    [Serializable]
    [DataContract]
    public class WsdlResponse : IOutputData
    {
        String _response;

        public WsdlResponse( String response)
        {
            _response = response;

        }

        [DataMember]
        public String Response
        {
            get { return _response; }
            internal set { _response = value; }
        }

        public override String ToString()
        {
            // Throws if the response is null, since ToString is called on it.
            return Response.ToString();
        }
    }
}
