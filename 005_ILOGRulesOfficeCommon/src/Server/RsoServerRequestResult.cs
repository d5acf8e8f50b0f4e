/*
 * Outcome of a server request, holding a success flag, message, details, error code and canceled
 * flag, each set once by a constructor. The parameterless constructor makes a canceled,
 * unsuccessful result, while the public ones always make non-canceled results. Parse builds a
 * result from the server's XML reply.
 */
using System.Xml.Linq;

namespace ILOG.Rules.Office.Common.Server
{
    using ILOG.Rules.Xml;

    public class RsoServerRequestResult
    {
        #region Constants

        /// <summary>
        /// The three-argument constructor and Parse leave ErrorCode at 0.
        /// </summary>
        public const int AuthenticationFailedErrorCode = 100;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a canceled request result.
        /// </summary>
        public RsoServerRequestResult() : this(true, false, null, null, 0)
        {
        }

        public RsoServerRequestResult(bool success, string message, string details) : this(success, message, details, 0)
        {
        }

        public RsoServerRequestResult(bool success, string message, string details, int errorCode)
            : this(false, success, message, details, errorCode)
        {
        }

        private RsoServerRequestResult(bool canceled, bool success, string message, string details, int errorCode)
        {
            Canceled = canceled;
            Success = success;
            Message = message;
            Details = details;
            ErrorCode = errorCode;
        }

        #endregion

        #region Public properties

        public int ErrorCode { get; private set; }

        public bool Success { get; private set; }

        public string Message { get; private set; }

        public string Details { get; private set; }

        public bool Canceled { get; private set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Reads the root's Success attribute with XmlConvert, which accepts true, false, 1 or 0
        /// and throws on anything else. The optional Message and Details child elements become null
        /// when absent. For &lt;r Success="1"&gt;&lt;Message&gt;ok&lt;/Message&gt;&lt;/r&gt; the
        /// result is successful, with message ok, null details and error code 0.
        /// </summary>
        public static RsoServerRequestResult Parse(string xml)
        {
            XDocument d = XDocument.Parse(xml);
            if(d.Root == null)
            {
                return null;
            }

            bool success = System.Xml.XmlConvert.ToBoolean(d.Root.GetAttribute("Success"));
            XElement elmt;

            elmt = d.Root.Element("Message");
            string message = elmt != null ? elmt.Value : null;
            elmt = d.Root.Element("Details");
            string details = elmt != null ? elmt.Value : null;

            return new RsoServerRequestResult(success, message, details);
        }
        #endregion
    }
}
