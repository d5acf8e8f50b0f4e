using System;
using System.Collections;
using System.Runtime.Serialization;
using System.Text;
using ILOG.Rules.BusinessModel;

namespace ILOG.Rules.BusinessModel
{
    /// <summary>
    /// The BomException class is the base class for all BOM trigged exceptions.
    /// </summary>
    [System.Serializable]
    public class BomException : ApplicationException
    {
        /// <summary>
        /// Stays null until ErrorList is first read, so Errors may return null.
        /// </summary>
        private ArrayList _errors;

        /// <summary>
        /// Creates an instance of BomException.
        /// </summary>
        public BomException()
            : base()
        {
        }

        /// <summary>
        /// Creates an instance of BomException with a message.
        /// </summary>
        /// <param name="message">message about the exception.</param>
        public BomException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Creates an instance of BomException from another exception.
        /// </summary>
        /// <param name="message">message about the exception.</param>
        /// <param name="innerException">the other exception</param>
        public BomException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Creates an instance of BomException from another exception.
        /// </summary>
        /// <param name="innerException">the other exception</param>
        public BomException(Exception innerException)
            : base(innerException.Message, innerException)
        {
        }

        /// <exclude />
        protected BomException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            InitBomException(info);
        }

        /// <summary>
        /// Gets the list of errors for this exception.
        /// </summary>
        /// <value>The error list or <see langword="null"/> if there is no error.</value>
        /// <remarks>
        /// <para>
        /// If <see cref="Errors"/> returns <see langword="null"/> or an empty collection, this means that
        /// the error list wasn't built, and the rule compilation has been aborted by a fatal error.
        /// </para>
        /// <para>Note that there can be errors with the severity <see cref="BomMessageSeverity.Warning" />
        /// or <see cref="BomMessageSeverity.Information" />.
        /// </para>
        /// </remarks>
        public ICollection Errors
        {
            get { return _errors; }
        }

        /// <summary>
        /// Creates the list lazily so internal callers can always add errors.
        /// </summary>
        internal ArrayList ErrorList
        {
            get
            {
                if (_errors == null)
                {
                    _errors = new ArrayList();
                }
                return _errors;
            }
        }

        /// <summary>
        /// Gets the error message for this exception.
        /// </summary>
        /// <value>The error message string.</value>
        public override String Message
        {
            get
            {
                // Without errors the plain message is returned; otherwise each error is appended
                // on its own indented line.
                if (_errors == null || _errors.Count == 0)
                {
                    return base.Message;
                }
                StringBuilder sb = new StringBuilder();
                sb.Append(base.Message);
                // Every item must be an Error; any other item type throws InvalidCastException
                // here.
                foreach (Error e in _errors)
                {
                    sb.Append(Environment.NewLine);
                    sb.Append("  ");
                    sb.Append(e.Message);
                }
                return sb.ToString();
            }
        }

        /// <exclude />
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Core Exception data as defined by C#
            base.GetObjectData(info, context);

            // Custom data
            GetObjectDataBOMException(info);
        }

        private void InitBomException(SerializationInfo info)
        {
            // The list is stored under "Errors" and may be null after deserialization.
            _errors = (ArrayList)info.GetValue("Errors", typeof(ArrayList));
        }

        private void GetObjectDataBOMException(SerializationInfo info)
        {
            info.AddValue("Errors", _errors, typeof(ArrayList));
        }

        /// <summary>
        /// An error that was detected during type loading or rule compilation.
        /// </summary>
        [Serializable]
        public class Error
        {
            string _message;
            Exception _cause;

            /// <summary>
            /// Creates an instance of error with a message.
            /// </summary>
            /// <param name="message">message about the error.</param>
            public Error(string message)
                : this(message, null)
            {
            }

            /// <summary>
            /// Creates an instance of error with an exception.
            /// </summary>
            /// <param name="cause">the exception causing this error.</param>
            public Error(Exception cause)
                : this(cause.Message, cause)
            {
            }

            /// <summary>
            /// Creates an instance of error with a message and an exception.
            /// </summary>
            /// <param name="message">message about the error.</param>
            /// <param name="cause">the exception causing this error.</param>
            public Error(string message, Exception cause)
            {
                _message = message;
                _cause = cause;
            }

            /// <summary>
            /// Gets the message of this error.
            /// </summary>
            /// <value>The message</value>
            public string Message
            {
                get { return _message; }
            }

            /// <summary>
            /// Gets the exception causing this error.
            /// </summary>
            /// <value>The exception causing this error.</value>
            public Exception Cause
            {
                get { return _cause; }
            }
        }
    }  // End of class BomException
}
