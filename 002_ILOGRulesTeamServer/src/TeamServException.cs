using System.ComponentModel;

namespace ILOG.Rules.TeamServer
{
    /// <summary>
    /// Exceptions thrown by Soa Teamserver classes.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class TeamServerException : System.ApplicationException
	{
		/// <summary> 
		/// Constructor without parameters.
		/// </summary>
        public TeamServerException()
			: 
			base()
		{}
		/// <summary> 
		/// Constructor which holds an error message.
		/// </summary>
		public TeamServerException(string message)
			: 
			base(message)
		{}
        /// <summary> 
        /// Constructor which holds an error message.
        /// </summary>
        public TeamServerException(string message, System.Exception innerException)
            :
            base(message, innerException)
        { }
	} 

    /// <summary>
    ///  Exception thrown by TeamServer activities to request a regeneration of UIDs.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class MustRegenerateUidTeamServerException : TeamServerException
    {
        /// <summary>
        /// Cancel records the user's answer and is fixed at construction since its setter is
        /// private.
        /// </summary>
        public MustRegenerateUidTeamServerException(bool cancel)
            :
            base()
        {
            Cancel = cancel;
        }

        /// <summary>
        /// Same as above, with a message for the base exception.
        /// </summary>
        public MustRegenerateUidTeamServerException(bool cancel, string message)
            :
            base(message)
        {
            Cancel = cancel;
        }

        /// <summary>
        /// Same as above, also keeping the exception that caused the request.
        /// </summary>
        public MustRegenerateUidTeamServerException(bool cancel, string message, System.Exception innerException)
           : 
            base(message, innerException)
        {
            Cancel = cancel;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user canceled the request.
        /// </summary>
        /// <remarks>
        /// When a user cancels some activities can request him if they can regenerate
        /// UIDs on the fly. The way the user deals with this question is managed by the cancel 
        /// property.
        /// </remarks>
        public bool Cancel { get; private set; }
    }
}
