using System.Collections.Generic;

namespace Ilog.Rules.Synchronization.Remote
{
    /// <summary>
    /// Where the server is and who connects: its URL, the login and password, and the other
    /// connection values by name (DataSource).
    /// </summary>
    public class SyncConfiguration
    {
        private readonly Dictionary<string, string> _connectionInfo = new Dictionary<string, string>();

        public SyncConfiguration(string remoteUrl, string login, string password)
        {
            RemoteURL = remoteUrl.TrimEnd('/');
            Login = login;
            Password = password;
        }

        /// <summary>
        /// The URL of the server's web application, without a final '/'.
        /// </summary>
        public string RemoteURL { get; private set; }

        public string Login { get; private set; }

        public string Password { get; private set; }

        public IDictionary<string, string> ConnectionInfo
        {
            get { return _connectionInfo; }
        }
    }
}
