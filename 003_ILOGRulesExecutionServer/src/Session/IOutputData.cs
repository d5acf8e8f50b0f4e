namespace ILOG.Rules.ExecutionServer.Session
{
    /// <summary>
    /// Output of one execution unit call: an execution, decision service or WSDL response.
    /// </summary>
    public interface IOutputData
    {
    }
}
