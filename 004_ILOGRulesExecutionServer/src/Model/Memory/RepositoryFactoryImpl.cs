namespace ILOG.Rules.ExecutionServer.Model.Memory
{
    /// <summary>
    /// Creates the repository and the ruleset path parser.
    /// </summary>
    public class RepositoryFactoryImpl
    {
        public IRepository CreateRepository()
        {
            return new RepositoryImpl();
        }

        public IPathParser GetPathParser()
        {
            return new PathParserImpl();
        }
    }
}
