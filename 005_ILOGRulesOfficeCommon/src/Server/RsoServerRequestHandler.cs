/*
 * Runs server requests on a dedicated worker thread, logging in first and reporting the outcome
 * through RequestExecuted. ExecuteRequest packages the callback with a copy of its argument array.
 * The worker then checks the session with a GET, logs in by form POST if needed, runs the
 * callback, and wraps any exception as a failed result. All requests share one cookie container,
 * so the session cookie from login is sent on later calls, including calls the callback makes
 * through CookieContainer.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace ILOG.Rules.Office.Common.Server
{
    internal class RsoServerRequestHandler
    {
        #region Constants

        private const string AccessOk = "access_ok";
        private const string AuthenticationTestFunction = "authentication";
        private const string FunctionParamName = "function";
        private const string ParamPassword = "j_password";
        private const string ParamUsername = "j_username";
        private const string SecurityCheck = "j_security_check";

        #endregion

        #region Fields

        private readonly RsoServerConfiguration _configuration;
        /// <summary>
        /// Shared by every request from this handler; holding the session cookie is what lets the
        /// probe succeed later without posting credentials again.
        /// </summary>
        private readonly CookieContainer _cookieContainer = new CookieContainer();

        private bool _isConnected;
        private Thread _requestThread;

        #endregion

        #region Constructors

        public RsoServerRequestHandler(RsoServerConfiguration configuration)
        {
            _configuration = configuration;
        }

        #endregion

        #region Public properties

        public RsoServerConfiguration Configuration
        {
            get { return _configuration; }
        }

        public CookieContainer CookieContainer
        {
            get
            {
                return _cookieContainer;
            }
        }

        /// <summary>
        /// True only while a worker started by ExecuteRequest is alive; the worker also clears the
        /// field itself after raising the event.
        /// </summary>
        public bool ProcessingRequest
        {
            get { return _requestThread != null && _requestThread.IsAlive; }
        }
        #endregion
        #region Public static methods
        /// <summary>
        /// Blocks for the response, reads the whole body as text and parses it as an XML result. If
        /// parsing throws, a failed result is returned with a localized message and the raw body as
        /// details, so a malformed reply still reaches the caller.
        /// </summary>
        public static RsoServerRequestResult ReadRequestResult(WebRequest request)
        {
            WebResponse response = request.GetResponse();
            Stream stream = response.GetResponseStream();

            string s;
            using (var reader = new StreamReader(stream))
            {
                s = reader.ReadToEnd();
            }

            try
            {
                return RsoServerRequestResult.Parse(s);
            }
            catch
            {
                string error = RsoAddInMessages.GetString("UnexpectedServerResponse.Error");
                return new RsoServerRequestResult(false, error, s);
            }
        }
        #endregion
        #region Public methods

        /// <summary>
        /// Returns at once; the outcome arrives later through RequestExecuted, raised on the worker
        /// thread rather than the caller's thread.
        /// </summary>
        public void ExecuteRequest(Func<RsoServerRequestHandler, object[], RsoServerRequestResult> requestHandler, params object[] args)
        {
            _requestThread = new Thread(ExecuteRequest)
                             {
                                 Name = "RSO Server Request Thread"
                             };
            _requestThread.Start(new Request(requestHandler, args));
        }

        #endregion

        private class Request
        {
            private readonly object[] _args;
            private readonly Func<RsoServerRequestHandler, object[], RsoServerRequestResult> _handler;

            /// <summary>
            /// Copies the array so the caller can reuse its own array after starting; the elements
            /// are the same objects. A null args stays null.
            /// </summary>
            public Request(Func<RsoServerRequestHandler, object[], RsoServerRequestResult> handler, object[] args)
            {
                _handler = handler;

                if (args != null)
                {
                    _args = new object[args.Length];
                    Array.Copy(args, _args, args.Length);
                }
            }

            public Func<RsoServerRequestHandler, object[], RsoServerRequestResult> Handler
            {
                get { return _handler; }
            }

            public object[] Args
            {
                get { return _args; }
            }
        }

        #region Events

        public event EventHandler<RsoServerRequestEventArgs> RequestExecuted;

        private void OnRequestExecuted(RsoServerRequestEventArgs e)
        {
            EventHandler<RsoServerRequestEventArgs> handler = RequestExecuted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion
        #region Private methods

        private void ExecuteRequest(object o)
        {
            var request = (Request) o;

            RsoServerRequestResult result;
            try
            {
                if (Authenticate())
                {
                    // With no callback, a successful login alone counts as success, with no
                    // message or details.
                    result = request.Handler != null ? request.Handler(this, request.Args) : new RsoServerRequestResult(true, null, null);
                }
                else
                {
                    string msg = RsoAddInMessages.GetString("AuthenticationFailed.Error");
                    // A failed login carries AuthenticationFailedErrorCode (100), so listeners can
                    // tell it apart from the other failures here, which carry 0.
                    result = new RsoServerRequestResult(false, msg, null, RsoServerRequestResult.AuthenticationFailedErrorCode);
                }
            }
            catch (Exception e)
            {
                // Any exception, whether from login or from the callback, becomes a failed result
                // with the stack trace as details, so the event is still raised.
                result = new RsoServerRequestResult(false, e.Message, e.StackTrace);
            }

            OnRequestExecuted(new RsoServerRequestEventArgs(result));
            // Cleared only after the event, so handlers still see ProcessingRequest as true while
            // they run.
            _requestThread = null;
        }

        private bool IsAuthenticated()
        {
            bool authenticated = false;
            string lUri = _configuration.ServerUrl + "/rts-sync";
            string url = lUri + '?' + FunctionParamName + '=' + AuthenticationTestFunction;
            var request = (HttpWebRequest)WebRequest.Create(url);

            request.Method = "GET";
            request.Credentials = CredentialCache.DefaultCredentials;
            request.PreAuthenticate = true;
            // Redirects are not followed, so being sent elsewhere shows up as a non-200 status and
            // counts as not authenticated.
            request.AllowAutoRedirect = false;
            request.CookieContainer = _cookieContainer;

            var response = (HttpWebResponse)request.GetResponse();
            Stream stream = response.GetResponseStream();
            var reader = new StreamReader(stream);
            string page = reader.ReadToEnd();
            response.Close();
            if (response.StatusCode == HttpStatusCode.OK && page.Contains(AccessOk))
            {
                authenticated = true;
            }

            return authenticated;
        }

        /// <summary>
        /// Returns true at once if the session probe passes. Otherwise it posts the configured user
        /// name and password to ServerUrl/j_security_check and then probes again, so the answer
        /// reflects the server's view after login rather than the login reply.
        /// </summary>
        protected bool Authenticate()
        {
            bool authenticated;
            if (IsAuthenticated())
                authenticated = true;
            else
            {
                string url = _configuration.ServerUrl + '/' + SecurityCheck;

                // Expect100Continue is process-wide, so its previous value is saved here and
                // restored in finally even when the login throws. With it off, the form body is
                // sent without waiting for a 100 Continue reply.
                bool expect100Continue = ServicePointManager.Expect100Continue;
                try
                {
                    ServicePointManager.Expect100Continue = false;
                    var request = (HttpWebRequest) WebRequest.Create(url);
                    request.Credentials = CredentialCache.DefaultCredentials;
                    request.PreAuthenticate = true;
                    request.AllowAutoRedirect = false;
                    request.KeepAlive = false;
                    request.CookieContainer = _cookieContainer;

                    //Set type to POST
                    request.ContentType = "application/x-www-form-urlencoded; charset=UTF-8";
                    request.Method = "POST";

                    // Create POST data and convert it to a byte array
                    string postData = ParamUsername + '=' + Uri.EscapeDataString(_configuration.UserName ?? string.Empty) + '&' + ParamPassword + '=' + Uri.EscapeDataString(_configuration.Password ?? string.Empty);
                    // Null credentials become empty and both values are escaped, so user "a b"
                    // with password "p&q" sends j_username=a%20b&j_password=p%26q; ContentLength
                    // must equal the UTF-8 byte count.
                    byte[] bytes = Encoding.UTF8.GetBytes(postData);
                    request.ContentLength = bytes.Length;

                    Stream requestStream = request.GetRequestStream();

                    // Add the post data to the web request
                    requestStream.Write(bytes, 0, bytes.Length);
                    requestStream.Close();

                    var response = (HttpWebResponse) request.GetResponse();
                    response.Close();
                    // Apart from this status check the login reply is ignored; a 404 becomes an
                    // exception, which ExecuteRequest reports as a failed result.
                    if (response.StatusCode == HttpStatusCode.NotFound)
                    {
                        throw new Exception("Error 404, check the URL of your server");
                    }

                    authenticated = IsAuthenticated();
                }
                finally
                {
                    ServicePointManager.Expect100Continue = expect100Continue;
                }
            }

            return authenticated;
        }

        #endregion
    }
}
