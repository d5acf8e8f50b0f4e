namespace ILOG.Rules.TeamServer
{
    /// <summary>
    /// The final summary of a deployment operation (rule project compilation, 
    /// archive production and archive deployment on a server).
    /// </summary>
    /// <seealso cref="DeploymentService"/>
    public class DeploymentResults
    {
        /// <summary>
        /// An empty collection means success; errors are only ever added.
        /// </summary>
        private readonly DeploymentErrorCollection _errors = new DeploymentErrorCollection();
        internal DeploymentResults()
        {
        }
        /// <summary>
        /// Gets a collection containing the errors that occurred during the
        /// deployment. If the collection is empty, the deployment succeeded.
        /// </summary>
        public DeploymentErrorCollection Errors
        {
            get
            {
                return _errors;
            }
        }
    }
}
