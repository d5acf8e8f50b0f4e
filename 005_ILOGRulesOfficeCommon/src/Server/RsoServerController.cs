/*
 * Runs the server operations for a document linked to a rule server: checking the file in,
 * discarding its checkout, naming draft copies and opening the server site in a browser. Create
 * builds a controller only when the document settings contain a RuleTeamServer node, and the
 * constructor parses that node into a configuration. Each operation prompts for a password, then
 * hands a request delegate to an RsoServerRequestHandler inside the shared progress dialog.
 * OnRequestExecuted puts the handler's result on that dialog, which ends its wait loop. Error code
 * 100 makes the public method retry with the login dialog flagged as failed; other failures show
 * an error message.
 */
using System;
using System.Windows.Forms;

using System.Net;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;

using Path = System.IO.Path;
using XmlConvert = System.Xml.XmlConvert;
using Microsoft.Office.Core;
using ILOG.Rules.Windows.Forms;
using ILOG.Rules.Office.Common.Forms;
using ILOG.Rules.Office.Common.Properties;
using System.Drawing;
using ILOG.Rules.Office.Common.Data;

namespace ILOG.Rules.Office.Common.Server
{
    /// <summary>
    /// Controls the server operations (open, save, check-in and discard checkout).
    /// </summary>
    public class RsoServerController
    {
        /// <summary>
        /// The command names go into the query string, and the constants prefixed HttpHeader name
        /// the custom headers sent with each request.
        /// </summary>
        private const string CheckInCommand = "CheckIn";
        private const string DiscardCheckOutCommand = "DiscardCheckOut";
        private const string HttpHeaderCheckInComment = "ILOG-Sync-Client-CheckInComment";
        private const string HttpHeaderCheckInMajorVersion = "ILOG-Sync-Client-CheckInMajorVersion";
        private const string HttpHeaderRtsConnectionDatasource = "ILOG-Sync-Client-DataSource";
        private const string HttpHeaderSyncClientName = "ILOG-Sync-Client-Name";
        private const string HttpHeaderSyncClientVersion = "ILOG-Sync-Client-Version";
        
        private readonly RsoAddIn _addIn;
        private readonly RsoServerConfiguration _configuration;
        private readonly CustomXMLNode _configurationNode;
        /// <summary>
        /// Created lazily by the ProgressDialog property and then reused for every request this
        /// controller makes.
        /// </summary>
        private ProgressDialog _progressDialog;

        private RsoServerController(RsoAddIn addIn, CustomXMLNode configurationNode)
        {
            _addIn = addIn;
            _configurationNode = configurationNode;
            _configuration = RsoServerConfiguration.Parse(configurationNode.XML);
            // A document whose node has no CheckedOut attribute counts as checked out, because
            // that attribute's getter defaults to true.
            PerformedRequest = CheckedOut ? RsoServerRequest.CheckOut : RsoServerRequest.None;

            // This assignment replaces the callback for the whole process, so it governs
            // certificate checks for every HttpWebRequest, not only this controller's.
            ServicePointManager.ServerCertificateValidationCallback =
                ValidateServerCertificate;
        }

        /// <summary>
        /// Validates the server certificate (SSL).
        /// </summary>
        private static bool ValidateServerCertificate(object sender,
            X509Certificate certificate, X509Chain chain,
            SslPolicyErrors sslPolicyErrors)
        {
            // A certificate with no policy errors is accepted as is.
            if (sslPolicyErrors == SslPolicyErrors.None)
                return true;

            //	Accepts self-signed certificates listed in the user's trusted people store.
            if (sslPolicyErrors ==
                System.Net.Security.SslPolicyErrors.RemoteCertificateChainErrors)
            {
                if (chain != null && chain.ChainStatus != null)
                {
                    // Each chain status must be either NoError or an UntrustedRoot on a
                    // certificate whose subject equals its issuer and whose thumbprint is in the
                    // current user's TrustedPeople store; the first status that matches neither
                    // rejects the certificate.
                    foreach (X509ChainStatus s in chain.ChainStatus)
                    {
                        if (((certificate.Subject == certificate.Issuer) &&
                            (s.Status == X509ChainStatusFlags.UntrustedRoot) &&
                            IsTrustedPeer(certificate))
                                || (s.Status == X509ChainStatusFlags.NoError))
                            continue;
                        else
                            return false;
                    }
                }
                return true;
            }

            // Any other error value is rejected, including chain errors combined with a name
            // mismatch or a missing certificate, because the test above compares for equality
            // rather than checking a flag.
            return false;
        }

        private static bool IsTrustedPeer(X509Certificate certificate)
        {
            X509Store store = new X509Store(StoreName.TrustedPeople, StoreLocation.CurrentUser);
            try
            {
                store.Open(OpenFlags.ReadOnly);
                // The thumbprint is computed through X509Certificate2 and matched exactly;
                // validOnly false means the stored entry need not itself validate.
                string thumbprint = new X509Certificate2(certificate).Thumbprint;
                return store.Certificates.Find(X509FindType.FindByThumbprint, thumbprint, false).Count > 0;
            }
            finally
            {
                // The finally block closes the store even when opening it or the lookup throws.
                store.Close();
            }
        }

        /// <summary>
        /// Initializes a new instance of <see cref="RsoServerController"/>.
        /// </summary>
        /// <param name="addIn">The add-in.</param>
        public static RsoServerController Create(RsoAddIn addIn, RsoDocumentSettings settings)
        {
            CustomXMLNode node = settings.GetSettingNode("RuleTeamServer", false);

            // Documents without a RuleTeamServer node get null, so callers must test the result
            // before using it.
            if (node != null)
                return new RsoServerController(addIn, node);

            return null;
        }

        private RsoServerConfiguration Configuration
        {
            get { return _configuration; }
        }

        /// <summary>
        /// Gets the user name for the active connection to the rule team server.
        /// </summary>
        public string UserName
        {
            get { return Configuration.UserName; }
        }

        /// <summary>
        /// Gets the server URL for the active connection to the rule team server.
        /// </summary>
        public string ServerUrl
        {
            get { return Configuration.ServerUrl; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the document has been saved
        /// as a draft.
        /// </summary>
        public bool SavedAsDraft
        {
            // Stored as an attribute of the settings node, so it travels with the document; a
            // missing attribute reads as false.
            get { return _configurationNode.GetAttribute("SavedAsDraft", false);  }
            set { _configurationNode.SetAttribute("SavedAsDraft", XmlConvert.ToString(value)); }
        }

        /// <summary>
        /// Records the last completed operation: CheckOut or None from the constructor, then
        /// CheckIn or DiscardCheckout after a successful request.
        /// </summary>
        public RsoServerRequest PerformedRequest
        {
            get;
            private set;
        }

        /// <summary>
        /// Indicates whether a file is CheckedOut or not.
        /// </summary>
        public bool CheckedOut
        {
            get { return _configurationNode.GetAttribute("CheckedOut", true); }
            set { _configurationNode.SetAttribute("CheckedOut", XmlConvert.ToString(value)); }
        }

        /// <summary>
        /// Gets the draft folder, that is, the directory in which
        /// draft copies of files are saved.
        /// </summary>
        /// <value>A string.</value>
        public static string DraftFolder
        {
            get
            {
                // Combines the user's Personal (Documents) folder with the fixed name below; the
                // folder is not created here.
                return Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                    DraftFolderName);
            }
        }

        /// <summary>
        /// Gets the name of draft folder.
        /// </summary>
        /// <value>A string.</value>
        public static string DraftFolderName
        {
            get { return "Rule Team Server Drafts"; }
        }

        /// <summary>
        /// Gets the name of the draft document if the specified document is
        /// saved as draft.
        /// </summary>
        /// <param name="baseName">The name of the document.</param>
        /// <param name="extension">
        /// The extension of the document (starts with a '.').
        /// </param>
        /// <param name="forceGenerate">
        /// <c>true</c> to generate a draft name, even if name given as parameter
        /// is available for use.
        /// </param>
        /// <returns>A string.</returns>
        public static string GenerateDraftDocumentName(string baseName, string extension,
            bool forceGenerate)
        {
            string draftFolder = DraftFolder;

            // Any directory and extension are dropped, so only the bare name is combined with the
            // draft folder and the given extension.
            baseName = Path.GetFileNameWithoutExtension(baseName);

            if (forceGenerate)
                baseName += " (1)";

            string draftDocPath = Path.Combine(draftFolder, "{0}{1}".FormatString(baseName,
                extension));

            // Example: baseName "Rules", extension ".xlsx", forceGenerate false tries
            // "Rules.xlsx", then "Rules (1).xlsx", "Rules (2).xlsx" and so on until a name is
            // free; with forceGenerate true the base becomes "Rules (1)" and the fallbacks are
            // "Rules (1) (1).xlsx" onward.
            int count = 1;
            while (File.Exists(draftDocPath))
            {
                draftDocPath = Path.Combine(draftFolder, "{0} ({2}){1}".FormatString(baseName,
                    extension, count++));
            }

            return draftDocPath;
        }

        private ProgressDialog ProgressDialog
        {
            get
            {
                // Built on first use with an indeterminate bar and the theme colors; later
                // requests only change its message and argument.
                if (_progressDialog == null)
                {
                    _progressDialog = new ProgressDialog();
                    _progressDialog.Opacity = 0.9;
                    _progressDialog.Font = RsoUITheme.DialogFont;
                    _progressDialog.BackColor = RsoUITheme.DialogBackground;
                    _progressDialog.MessageIcon = Resources.RTSIcon64;
                    _progressDialog.InfiniteProgress = true;
                }

                return _progressDialog;
            }
        }

        /// <summary>
        /// Performs a checkin based at the specified path location.
        /// </summary>
        /// <param name="docPath">The path to the document to checkin.</param>
        /// <param name="useTempCopy">
        /// <c>true</c> to make a copy of the document represented by
        /// <paramref name="docPath"/> and set the value of
        /// <paramref name="docPath"/> to the path to the copy.
        /// </param>
        public RsoServerRequestResult CheckIn(string docPath, bool useTempCopy)
        {
            // The public entry starts with the login prompt in its normal state; the private
            // overload is re-entered with authenticationFailed true after error code 100.
            return CheckIn(docPath, useTempCopy, false);
        }

        private RsoServerRequestResult CheckIn(string docPath, bool useTempCopy,
            bool authenticationFailed)
        {
            // Copy the document to a temp file.
            if (useTempCopy)
            {
                // The copy keeps the original extension but takes its name from a fresh temp file,
                // and it overwrites any file already at that path.
                string extension = Path.GetExtension(docPath);
                string tmp = Path.GetTempFileName();
                string copyOfDoc = Path.ChangeExtension(tmp, extension);
                File.Copy(docPath, copyOfDoc, true);

                // From here on docPath names the copy, so the retry below uploads that same copy
                // without copying again.
                docPath = copyOfDoc;
            }

            RsoServerRequestResult requestResult = CheckInCore(docPath, authenticationFailed);

            // A cancel in either prompt returns without any message and leaves PerformedRequest
            // unchanged.
            if (requestResult.Canceled)
            {
                return requestResult;
            }

            if (requestResult.Success)
            {
                string message = RsoAddInMessages.GetString("CheckInSuccess.Message");
                _addIn.ShowMessageIf(null, message, null, MessageBoxButtons.OK,
                    MessageBoxIcon.Information, "CheckInSuccess", DialogResult.OK);

                // Only the copy is deleted, and a failure to delete is ignored so it cannot turn a
                // completed check-in into an error.
                if (useTempCopy)
                {
                    // Delete the temp file.
                    try { File.Delete(docPath); }
                    catch { }
                }

                PerformedRequest = RsoServerRequest.CheckIn;
            }
            else
            {
                // Error code 100 reopens the password prompt with the failure notice shown and
                // repeats the whole check-in, comment prompt included; this repeats for as long as
                // the server answers 100 and the user keeps confirming.
                if (requestResult.ErrorCode == 100)
                {
                   return CheckIn(docPath, false, true);
                }
                string message = RsoAddInMessages.GetString("CheckInFailed.Error",
                    requestResult.Message);

                _addIn.ShowMessage(null, message, requestResult.Details, MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }

            return requestResult;
        }

        /// <summary>
        /// Runs three steps in order: the password prompt; a first request through the handler with
        /// no operation, under the authentication message; then the comment prompt and the upload.
        /// The comment prompt appears only after the first request succeeds. Both requests use the
        /// same handler and therefore share its cookie container.
        /// </summary>
        private RsoServerRequestResult CheckInCore(string docPath, bool authenticationFailed)
        {
            //  Show dialog to prompt for password.
            using (RsoServerLoginDialog loginDialog = new RsoServerLoginDialog())
            {
                loginDialog.AuthenticationFailed = authenticationFailed;

                if (loginDialog.PromptPassword(_addIn.GetOwnerWindow(_addIn.ApplicationObject),
                    _configuration) == DialogResult.Cancel)
                {
                    return new RsoServerRequestResult();
                }
            }

            RsoServerRequestHandler requestHandler = new RsoServerRequestHandler(_configuration);
            ProgressDialog progressDialog = ProgressDialog;
            progressDialog.Arg = docPath;
            // OnRequestExecuted unsubscribes itself after each result, which is why the handler is
            // subscribed again before the second request.
            requestHandler.RequestExecuted += OnRequestExecuted;
            progressDialog.Message = RsoAddInMessages.GetString("AuthenticationProgress.Message");
            progressDialog.Start(_addIn.GetOwnerWindow(_addIn.ApplicationObject), 0, 100, 0,
                delegate
                {
                    requestHandler.ExecuteRequest(null);
                    // The request runs on its own thread; the dialog stays up until its result arrives.
                    while (progressDialog.Result == null) Application.DoEvents();
                });
            // Show dialog to prompt for checkin comment.
            RsoServerRequestResult requestResult = (RsoServerRequestResult)progressDialog.Result;

            // A failed first request goes back to CheckIn, where error code 100 leads to the login
            // retry and any other code to the error message.
            if (!requestResult.Success)
                return requestResult;

            using (RsoCheckInCommentDialog checkInDialog = new RsoCheckInCommentDialog())
            {
                if (checkInDialog.PromptCheckInComment(_addIn.GetOwnerWindow(_addIn.ApplicationObject),
                    _configuration) == DialogResult.Cancel)
                {
                    return new RsoServerRequestResult();
                }
            }

            // Execute checkin request.
            requestHandler.RequestExecuted += OnRequestExecuted;
            progressDialog.Message = RsoAddInMessages.GetString("CheckInProgress.Message");
            progressDialog.Start(_addIn.GetOwnerWindow(_addIn.ApplicationObject), 0, 100, 0,
                delegate
                {
                    requestHandler.ExecuteRequest(ExecuteCheckInRequest, docPath);
                    // The request runs on its own thread; the dialog stays up until its result arrives.
                    while (progressDialog.Result == null) Application.DoEvents();
                });

            return (RsoServerRequestResult)progressDialog.Result;
        }

        private static RsoServerRequestResult ExecuteCheckInRequest(RsoServerRequestHandler handler, object[] args)
        {
            // The URL carries the command and the artifact id in its query string.
            string requestUrl = CreateCheckInUrl(handler.Configuration);
            HttpWebRequest httpRequest = CreateRequest(requestUrl, handler);

            string checkInComment = handler.Configuration.GetProperty("CheckInComment", null) as string;
            if (!string.IsNullOrEmpty(checkInComment))
            {
                // HTTP header values cannot contain line breaks, so each CRLF becomes a space; an
                // empty or absent comment sends no header at all.
                checkInComment = checkInComment.Replace("\r\n", " ");
                httpRequest.Headers.Set(HttpHeaderCheckInComment, checkInComment);
            }

            // A missing key yields the boxed false default, so the cast holds even when the flag
            // was never stored.
            bool checkInMajorVersion = (bool)handler.Configuration.GetProperty("CheckInMajorVersion", false);
            if (checkInMajorVersion)
            {
                httpRequest.Headers.Set(HttpHeaderCheckInMajorVersion, "true");
            }

            // This method is much simpler than a streaming approach.
            string checkInFile = (string)args[0];
            // The whole file is loaded into memory and written as the POST body in one call.
            byte[] fileBytes = ReadFile(checkInFile);

            // Closing the request stream completes the body before ReadRequestResult reads the
            // response.
            Stream stream = httpRequest.GetRequestStream();
            stream.Write(fileBytes, 0, fileBytes.Length);
            stream.Close();

            return RsoServerRequestHandler.ReadRequestResult(httpRequest);
        }

        //  This method is much simpler than a streaming approach.
        private static byte[] ReadFile(string filename)
        {
            byte[] buffer;
            using (FileStream fileStream =
              new FileStream(filename, FileMode.Open))
            {
                // The buffer is sized to the file length and filled by a single Read call.
                buffer = new byte[(int)fileStream.Length];
                fileStream.Read(buffer, 0, buffer.Length);
            }
            return buffer;
        }

        private static string CreateCheckInUrl(RsoServerConfiguration configuration)
        {
            // Example: the result is RequestUrl followed by "?command=CheckIn&elementId=" and the
            // artifact UUID.
            return "{0}?command={1}&elementId={2}".FormatString(configuration.RequestUrl,
                CheckInCommand, configuration.ArtifactUuid);
        }

        /// <summary>
        /// Discards chekc-out of the document at the specified location.
        /// </summary>
        /// <param name="docPath"></param>
        public RsoServerRequestResult DiscardCheckOut(string docPath)
        {
            // Like CheckIn, the public entry starts with the normal login prompt; the private
            // overload is re-entered with the failure flag after error code 100.
            return DiscardCheckOut(docPath, false);
        }

        /// <summary>
        /// Unlike check-in, the password prompt lives here rather than in the core method, and no
        /// separate authentication request precedes the operation.
        /// </summary>
        private RsoServerRequestResult DiscardCheckOut(string docPath, bool authenticationFailed)
        {
            //  Show dialog to prompt for password.
            using (RsoServerLoginDialog loginDialog = new RsoServerLoginDialog())
            {
                loginDialog.AuthenticationFailed = authenticationFailed;

                if (loginDialog.PromptPassword(_addIn.GetOwnerWindow(_addIn.ApplicationObject),
                    _configuration) == DialogResult.Cancel)
                {
                    // Returning here skips both the success message and the error message below.
                    return new RsoServerRequestResult(false, null, null);
                }
            }

            RsoServerRequestResult requestResult = DiscardCheckOutCore(docPath);

            if (requestResult.Success)
            {
                string message = RsoAddInMessages.GetString("DiscardCheckOutSuccess.Message");
                _addIn.ShowMessageIf(null, message, null, MessageBoxButtons.OK,
                    MessageBoxIcon.Information, "DiscardCheckOutSuccess", DialogResult.OK);
                
                PerformedRequest = RsoServerRequest.DiscardCheckout;
            }
            else
            {
                if (requestResult.ErrorCode == 100)
                {
                    // Error code 100 repeats the whole operation with the login dialog showing the
                    // failure notice.
                    return DiscardCheckOut(docPath, true);
                }
                string message = RsoAddInMessages.GetString("DiscardCheckOutFailed.Error",
                    requestResult.Message);

                _addIn.ShowMessage(null, message, requestResult.Details, MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }

            return requestResult;
        }

        private RsoServerRequestResult DiscardCheckOutCore(string docPath)
        {
            ProgressDialog progressDialog = ProgressDialog;
            progressDialog.Arg = docPath;
            progressDialog.Message = RsoAddInMessages.GetString("DiscardCheckOutProgress.Message");
            progressDialog.Start(_addIn.GetOwnerWindow(_addIn.ApplicationObject), 0, 100, 0,
                delegate
                {
                    // A new handler is created for each attempt, inside the progress delegate.
                    RsoServerRequestHandler requestHandler = new RsoServerRequestHandler(_configuration);
                    requestHandler.RequestExecuted += OnRequestExecuted;
                    requestHandler.ExecuteRequest(ExecuteDiscardCheckoutRequest, docPath);
                    // The request runs on its own thread; the dialog stays up until its result arrives.
                    while (progressDialog.Result == null) Application.DoEvents();
                });

            return progressDialog.Result as RsoServerRequestResult;
        }

        private static RsoServerRequestResult ExecuteDiscardCheckoutRequest(RsoServerRequestHandler handler, object[] args)
        {
            string requestUrl = CreateDiscardCheckOutUrl(handler.Configuration);
            HttpWebRequest httpRequest = CreateRequest(requestUrl, handler);
            // A POST without a body still states its length.
            httpRequest.ContentLength = 0;

            return RsoServerRequestHandler.ReadRequestResult(httpRequest);
        }

        private static HttpWebRequest CreateRequest(string requestUrl, RsoServerRequestHandler handler)
        {
            // Every request is a POST carrying the current Windows credentials, the handler's
            // cookie container, and headers naming the client, its assembly version and the
            // document's data source.
            HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(requestUrl);
            
            httpRequest.Credentials = CredentialCache.DefaultCredentials;
            httpRequest.CookieContainer = handler.CookieContainer;
            httpRequest.Method = "POST";

            // Version.ToString gives the assembly version in its four-part dotted form.
            string version = typeof(RsoServerController).Assembly.GetName().Version.ToString();
            httpRequest.Headers.Set(HttpHeaderSyncClientName, "Rule Solutions for Office");
            httpRequest.Headers.Set(HttpHeaderSyncClientVersion, version);
            httpRequest.Headers.Set(HttpHeaderRtsConnectionDatasource, handler.Configuration.DataSource);
            
            return httpRequest;
        }

        private void OnRequestExecuted(object sender, RsoServerRequestEventArgs e)
        {
            // The sender is the handler that raised the event; unsubscribing here makes each
            // subscription serve exactly one request.
            RsoServerRequestHandler handler = (RsoServerRequestHandler)sender;
            handler.RequestExecuted -= OnRequestExecuted;
            // Setting Result ends the wait loop inside the progress delegate, and the calling
            // method then reads the same value.
            ProgressDialog.Result = e.RequestResult;
        }

        private static string CreateDiscardCheckOutUrl(RsoServerConfiguration configuration)
        {
            return "{0}?command={1}&elementId={2}".FormatString(configuration.RequestUrl,
                DiscardCheckOutCommand, configuration.ArtifactUuid);
        }

        public void OpenServerSiteInBrowser()
        {
            // Nothing is launched when no browser command can be found.
            string browserExecutable = GetDefaultBrowser();

            if (browserExecutable != null)
            {
                // The server URL is passed as the only argument; the registry's argument template
                // is not used.
                System.Diagnostics.Process.Start(browserExecutable, Configuration.ServerUrl);
            }
        }

        // Some sample values:
        //"C:\Program Files\Google\Chrome\Application\chrome.exe" --single-argument %1
        //"C:\Program Files (x86)\Mozilla Firefox\firefox.exe" -osint -url "%1"
        private static string GetDefaultBrowser()
        {
            // Opens read-only the command registered under HKEY_CLASSES_ROOT for opening HTML
            // files.
            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(
                @"htmlfile\shell\open\command", false);

            if (key != null)
            {
                // GetValue(null) reads the key's default value.
                string value = key.GetValue(null) as string;
                if (value == null)
                    return null;

                // Escaped quotes become plain quotes before matching.
                value = value.Trim().Replace("\\\"", "\"");
                System.Text.RegularExpressions.Regex regEx = new System.Text.RegularExpressions.Regex(
                    "\"?\"([^\"]*)\"\"?", System.Text.RegularExpressions.RegexOptions.Singleline);
                // The pattern captures the text inside the first pair of double quotes; for the
                // second sample above it yields the executable path before -osint. An unquoted
                // command does not match, so null is returned.
                System.Text.RegularExpressions.Match match = regEx.Match(value);

                if (match.Success)
                {
                    return match.Groups[1].Value;
                }

                return null;
            }

            return null;
        }
    }
}
