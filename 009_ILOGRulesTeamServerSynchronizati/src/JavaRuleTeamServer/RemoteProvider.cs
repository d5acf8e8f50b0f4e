using System;
using System.Text;
using System.Net;
using System.IO;
using Ilog.Rules.Synchronization.Remote;
using Ilog.Rules.Model.Dataaccess;

namespace ILOG.Rules.TeamServer.Synchronization.JavaRuleTeamServer
{
    ///<exclude/>
    public class RemoteProvider: Ilog.Rules.Synchronization.Remote.IRemoteAccessProvider {
   /// <summary>
        /// Text command to give access on Rule Team Server two parameters are need text login and text password
        /// </summary>
        const string SECURITY_CHECK = "j_security_check";

        /// <summary>
        /// Identifier for the username param
        /// </summary>
        const string PARAM_USERNAME = "j_username";
        /// <summary>
        /// Identifier for the userpassword param
        /// </summary>
        const string PARAM_PASSWORD = "j_password";
        /// <summary>
        /// Marker returned by the session servlet when access is granted.
        /// </summary>
        const string ACCESS_OK = "access_ok";
        /// <summary>
        /// Path of the session servlet on Rule Team Server.
        /// </summary>
        const string SESSION_SERVICE_CONTEXT = "/servlet/SessionServlet";

        /// <summary>
        /// Constant to configure the client to accept a self-signed certificate.
        /// </summary>
        const string ACCEPT_SELF_SIGNED_CERTIFICATE =
            "ilog.rules.teamserver.allowSelfSignedCertificate";

        /// <summary>
        /// Constant to configure the proxy host.
        /// </summary>
        const string PROXYHOST = "http.proxyHost";
        /// <summary>
        /// Constant to configure the proxy port.
        /// </summary>
        const string PROXYPORT = "http.proxyPort";


        const string SYNC_SERVLET_BASE = "/rts-sync";

        const string FUNCTION_PARAM_NAME = "function";
        const string AUTHENTICATION_TEST_FUNCTION = "authentication";
        const string CLOSE_TEST_FUNCTION = "closeSession";


        // What is the client name!
        public const string HTTP_HEADER_SYNC_CLIENT_NAME = "ILOG-Sync-Client-Name";
        public const string HTTP_HEADER_SYNC_CLIENT_VERSION = "ILOG-Sync-Client-Version";
        //Add connection information
        public const string HTTP_HEADER_RTS_CONNECTION_DATASOURCE = "ILOG-Sync-Client-DataSource";

        private const string RTS_SYNC = "/rts-sync";

        // cached configuration
        private Ilog.Rules.Synchronization.Remote.SyncConfiguration currentConfiguration = null;
        private bool isConnected = false;

        /// <summary>
        /// Asks the session servlet whether the cookies in the container carry a live session.
        /// Access counts as granted only on a 200 reply whose body holds the access marker. When
        /// forceGrant is set and the body reports an expired session, it logs in again and returns
        /// that login's result without checking a second time.
        /// </summary>
        private bool HasAccessGranted(CookieContainer cookieContainer, bool forceGrant)
        {
            bool hasAccessGranted = false;

            //check if we have acceess
            string accessURLString = currentConfiguration.RemoteURL + SESSION_SERVICE_CONTEXT;
            HttpWebRequest accessHttpRequest = (HttpWebRequest)WebRequest.Create(accessURLString);
            accessHttpRequest.Method = "GET";
            accessHttpRequest.Credentials = CredentialCache.DefaultCredentials;
            // Redirects are not followed, so a redirect to a login page comes back as a non-200
            // status and reads as no access.
            accessHttpRequest.AllowAutoRedirect = false;
            accessHttpRequest.CookieContainer = cookieContainer;

            HttpWebResponse accessResponse = (HttpWebResponse)accessHttpRequest.GetResponse();
            Stream responseStream = accessResponse.GetResponseStream();
            StreamReader responseReader = new StreamReader(responseStream);
            string responseString = responseReader.ReadToEnd();
            accessResponse.Close();

            if (accessResponse.StatusCode == HttpStatusCode.OK
                && responseString.Contains(RemoteProvider.ACCESS_OK))
            {
                hasAccessGranted = true;
            } //we may have an expired session
            else
                if (forceGrant &&
                    responseString.Contains("The requested session has expired")
                    )
                {
                    hasAccessGranted = this.GrantAccess(cookieContainer);
                }
            return hasAccessGranted;

        }

        /// <summary>
        /// Reuses the session already in the container when it is still granted; otherwise it posts
        /// the login form and checks again. Both checks pass false, so GrantAccess runs at most
        /// once here. Network exceptions propagate to the caller.
        /// </summary>
        protected bool Authenticate(CookieContainer cookieContainer)
        {
            bool authenticate = false;

            if (HasAccessGranted(cookieContainer, false))
            {
                authenticate = true;
            }
            else
            {
                // GrantAccess either returns true or throws, so the check that follows decides the
                // result.
                authenticate = GrantAccess(cookieContainer) &&
                    HasAccessGranted(cookieContainer, false);
            }

            return authenticate;
        }


        /// <summary>
        /// Test a connection to Rule Team Server with a login/password.
        /// </summary>
        /// <returns></returns>
        private bool GrantAccess(CookieContainer cookieContainer)
        {
            // Expect100Continue is a process-wide ServicePointManager setting. It is saved here
            // and restored in finally so other connections get their value back even when the
            // login throws.
            bool access = false;
            //This solution may not be adapted if several Java servers live on the same Dot.Net client.
            bool originalExpectContinue = System.Net.ServicePointManager.Expect100Continue;

            try
            {
                //needed to avoid the exception about
                //The request was aborted: The request was canceled. exception.
                //See jira.jboss.com/jira/browse/JBNET-37
                System.Net.ServicePointManager.Expect100Continue = false;

                // Normal behavior
                // Create the http request
                string accessURLString = currentConfiguration.RemoteURL + "/"
                    + SECURITY_CHECK;
                HttpWebRequest accessHttpRequest = (HttpWebRequest)WebRequest.Create(accessURLString);
                accessHttpRequest.Credentials = CredentialCache.DefaultCredentials;
                accessHttpRequest.AllowAutoRedirect = false;
                accessHttpRequest.CookieContainer = cookieContainer;
                accessHttpRequest.ContentType = "application/x-www-form-urlencoded; charset=UTF-8";

                // Add the login/password params.
                accessHttpRequest.Method = "POST";
                // A null login or password is sent as empty. Escaping keeps '&' or '=' in a value
                // from splitting the form, e.g. "a&b" is sent as "a%26b".
                string requestContent = RemoteProvider.PARAM_USERNAME + '='
                    + Uri.EscapeDataString(currentConfiguration.Login ?? string.Empty) + '&'
                     + RemoteProvider.PARAM_PASSWORD + '='
                    + Uri.EscapeDataString(currentConfiguration.Password ?? string.Empty);
                byte[] requestBytes = Encoding.UTF8.GetBytes(requestContent);
                // ContentLength is the UTF-8 byte count, not the string length; "é" takes 2 bytes.
                accessHttpRequest.ContentLength = requestBytes.Length;

                Stream requestStream = accessHttpRequest.GetRequestStream();
                requestStream.Write(requestBytes, 0, requestBytes.Length);
                requestStream.Close();

                // Get the response.
                HttpWebResponse accessResponse =
                    (HttpWebResponse)accessHttpRequest.GetResponse();
                accessResponse.Close();
                // Ok no exception if we reach this point.
                if (accessResponse.StatusCode == HttpStatusCode.NotFound)
                {
                    throw new Exception("Error 404, check the URL of your server", null);
                }
                // Any status that GetResponse returns without throwing counts as a login,
                // including a redirect, because redirects are not followed.
                access = true;
            }
            finally
            {
                //Reset the former value.
                System.Net.ServicePointManager.Expect100Continue = originalExpectContinue;
            }
            return access;
        }

        /// <summary>
        /// Returns true only when, for the RemoteURL, the username cookie matches Login, the
        /// password cookie matches Password, and an unexpired JSESSIONID is present. An empty
        /// container returns false without any request.
        /// </summary>
        private bool FindCookies(CookieContainer cookieContainer)
        {
            bool result;
            bool username = false, password = false, sessionId = false;
            Uri uri = new Uri(this.currentConfiguration.RemoteURL); //address where we where loggedin
            Uri testUri = uri;
            CookieCollection cookies = cookieContainer.GetCookies(testUri);
            if (cookies.Count > 0)
            {
                foreach (Cookie cookieCourant in cookies)
                {
                    if (cookieCourant.Name.Equals("teamserver_username")
                        && cookieCourant.Value.Equals(this.currentConfiguration.Login))
                    {
                        username = true;
                    }
                    else
                        if (cookieCourant.Name.Equals("teamserver_password")
                            && cookieCourant.Value.Equals(this.currentConfiguration.Password))
                        {
                            password = true;
                        }
                        else
                            if (cookieCourant.Name.Equals("JSESSIONID"))
                            {
                                if (!cookieCourant.Expired.Equals(true))
                                {
                                    sessionId = true;
                                }
                            }
                }
            }
            result = (username && password && sessionId);
            // The server-side logout is sent only when some cookies exist but they do not form a
            // complete session.
            if ( (!result) && (cookies.Count > 0) )
            {
                this.CloseSession(cookieContainer);
            }
            return result;
        }

        /// <summary>
        /// Logs out on the server, then expires only the username and password cookies locally;
        /// JSESSIONID stays in the container.
        /// </summary>
        private void CloseSession(CookieContainer cookieContainer)
        {
            String url = currentConfiguration.RemoteURL + SESSION_SERVICE_CONTEXT;
            //logout is the last action done by the SessionServlet
            url = url + '?' + "logout" + '=' + "logout";
            HttpWebRequest resquestHttp = (HttpWebRequest)WebRequest.Create(url);
            resquestHttp.Method = "GET";
            resquestHttp.Credentials = CredentialCache.DefaultCredentials;
            resquestHttp.PreAuthenticate = true;
		    resquestHttp.AllowAutoRedirect = false;
            resquestHttp.CookieContainer = cookieContainer;
            HttpWebResponse response = (HttpWebResponse)resquestHttp.GetResponse();
            response.Close();


            // Cookies are looked up under the same RemoteURL used at login.
            Uri uri = new Uri(this.currentConfiguration.RemoteURL); //adresse sur laquelle on s'est login
            CookieCollection cookies = cookieContainer.GetCookies(uri);
            if (cookies.Count > 0)
            {
                foreach (Cookie cookieCourant in cookies)
                {
                    if (cookieCourant.Name.Equals("teamserver_username")
                        || cookieCourant.Name.Equals("teamserver_password"))
                    {
                        cookieCourant.Expired = true;
                    }
                }
            }
        }



        /// <summary>
        /// Is the rule team server connected or not.
        /// </summary>
        /// <returns>True if the Rule Team Server is connected.</returns>
        public bool IsConnected()
        {
            return isConnected;
        }

        /// <summary>
        /// Try to compute connect to the remote team server.
        /// </summary>
        /// <param name="configuration">The sync configuration.</param>
        /// <returns>True if the remote team server as been success fully setup</returns>
        public bool Connect( SyncConfiguration configuration)
        {
            // Stored first because Authenticate and Invoke read the configuration. Any failure
            // clears it again, and no exception leaves this method.
            Configuration = configuration;

            try
            {
                //if success we have all the cookie in the cookie container.
                CookieContainer cookieContainer = new CookieContainer();
                // A fresh container means each Connect starts with no cookies.
                isConnected = Authenticate(cookieContainer);
            }
            catch
            {
                Configuration = null;
                isConnected = false;
            }

            if (isConnected)
            {
                try
                {
                    // Sends a test command that lists project names. A reply marked Status="ERROR"
                    // fails the connection even though the HTTP exchange worked. A null reply from
                    // Invoke throws on Contains and is handled by the catch below.
                    String response = Invoke("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\"?>" +
                        "<comm:ListProjectNamesRequest xmlns:comm=\"http://schemas.ilog.com/brms/1.0/Commands\" "
                        + "ClientId=\"TestConnection\"></comm:ListProjectNamesRequest>", new NullTaskNotification());
                    if (response.Contains("Status=\"ERROR\""))
                    {
                        Configuration = null;
                        isConnected = false;
                    }
                }
                catch
                {
                    Configuration = null;
                    isConnected = false;
                }
            }
            return isConnected;
        }

        /// <summary>
        /// Try to disconnect from the remote team server.
        /// </summary>
        /// <returns>True if the connexion has been succesfully closed.</returns>
        public bool Disconnect()
        {
            // Only local state is cleared; nothing is sent to the server, so this always returns
            // true.
            Configuration = null;
            isConnected = false;
            return !IsConnected();
        }

        /// <summary>
        /// Get or set the current configuration.
        /// </summary>
        public SyncConfiguration Configuration
        {
            get
            {
                return this.currentConfiguration;
            }
            set
            {
                this.currentConfiguration = value;
            }
        }

        /// <summary>
        /// Send a command for remote evaluation.
        /// </summary>
        /// <param name="message">The command to send.</param>
        /// <returns>The remote evaluation result.</returns>
        public string Invoke( string message, ITaskNotification monitor)
        {
            // Each call logs in with a new cookie container, so no session is carried between
            // commands. A refused login returns null without sending the command and keeps the
            // configuration, as Connect does. On any other failure it returns null and clears the
            // configuration, after which every call returns null until Connect is called again.
            try
            {
                CookieContainer cookieContainer = new CookieContainer();
                isConnected = Authenticate(cookieContainer);
                if (!isConnected)
                {
                    return null;
                }

                string urlString = Configuration.RemoteURL + "/rts-sync";
                HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(urlString);
                httpRequest.Credentials = CredentialCache.DefaultCredentials;
                httpRequest.CookieContainer = cookieContainer;
                httpRequest.Method = "POST";

                httpRequest.Headers.Set(RemoteProvider.HTTP_HEADER_SYNC_CLIENT_NAME, "Rule Studio .NET");
                httpRequest.Headers.Set(RemoteProvider.HTTP_HEADER_SYNC_CLIENT_VERSION, "3.0");
                httpRequest.Headers.Set(RemoteProvider.HTTP_HEADER_RTS_CONNECTION_DATASOURCE, currentConfiguration.ConnectionInfo["DataSource"]);
                // 1800000 ms is 30 minutes and covers GetRequestStream and GetResponse. Reading
                // the reply stream is bounded separately by ReadWriteTimeout, which defaults to
                // 300000 ms.
                httpRequest.Timeout = 1800000; //30 minutes
                byte[] bytes = Encoding.UTF8.GetBytes(message);
                httpRequest.ContentType = "text/xml";
                httpRequest.ContentLength = bytes.Length;
                using (Stream requestStream = httpRequest.GetRequestStream())
                {
                    requestStream.Write(bytes, 0, bytes.Length);
                }

                HttpWebResponse response = (HttpWebResponse)httpRequest.GetResponse();
                using (Stream responseStream = response.GetResponseStream())
                {
                    using (StreamReader responseReader = new StreamReader(responseStream))
                    {
                        string cs = responseReader.ReadToEnd();
                        responseReader.Close();
                        responseStream.Close();
                        response.Close();                       
                        return cs;
                    }
                }
            }
            catch 
            {
                Configuration = null;
                isConnected = false;
            }

            return null;
        }
    }
}
