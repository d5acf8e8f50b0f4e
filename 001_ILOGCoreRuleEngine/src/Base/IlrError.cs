using System;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Base
{
    /// <summary>
    /// This is the class for instances of errors.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrError
    {
        /// <summary>
        /// Unknown column or row number.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int UNKNOWN_INT = -1;

        /// <summary>
        /// Error message.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal string message;

        /// <summary>
        /// Error identifier.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal string id;

        /// <summary>
        /// Column where the error occured (at a syntax error for example).
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal int column;

        /// <summary>
        /// Line where the error occured (at a syntax error for example).
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal int line;

        /// <summary>
        /// Name of the input stream.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal string source;

        /// <summary>
        /// Exception of wich this error is an instance. Can be <code>null</code>.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal Exception sourceException;

        /// <summary>
        /// Creates an instance of IlrError.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="id">The error identifier.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrError(string message, string id)
        {
            // Line and column stay at UNKNOWN_INT until SetLocation is called, so callers must
            // check for -1 before using them as positions.
            this.line = UNKNOWN_INT;
            this.column = UNKNOWN_INT;
            this.message = message;
            this.id = id;
        }

        /// <summary>
        /// Creates an instance of IlrError with the initial exception of which this error is an instance.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="id">The error identifier.</param>
        /// <param name="sourceException">The exception.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrError(string message, string id, Exception sourceException) :
            this(message, id)
        {
            // The message and id are still set by the chained constructor; only the cause is added
            // here.
            this.sourceException = sourceException;
        }

        /// <summary>
        /// Sets the location of the error in terms of source source.
        /// </summary>
        /// <param name="column">Source column.</param>
        /// <param name="line">Source line.</param>
        /// <param name="source">Source name.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetLocation(int column, int line, string source)
        {
            // No range check is made; any value, including UNKNOWN_INT, is stored as given.
            this.column = column;
            this.line = line;
            this.source = source;
        }

        /// <summary>
        /// Returns the error message.
        /// </summary>
        /// <returns>Message.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string GetMessage()
        {
            return message;
        }

        /// <summary>
        /// Returns the error identifier.
        /// </summary>
        /// <returns>Error identifier.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string GetId()
        {
            return id;
        }

        /// <summary>
        /// Returns the source column where the error occured.
        /// </summary>
        /// <returns>Column.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetColumn()
        {
            return column;
        }

        /// <summary>
        /// Returns the source line where the error occured.
        /// </summary>
        /// <returns>Line.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetLine()
        {
            return line;
        }

        /// <summary>
        /// Returns the name of the source stream where the error occured.
        /// </summary>
        /// <returns>Source name.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string GetSource()
        {
            return source;
        }

        /// <summary>
        /// Returns null when the error was created without an exception.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Exception GetSourceException()
        {
            return sourceException;
        }

        /// <summary>
        /// Formats as "id: message"; a null id or message appears as an empty string.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string ToString()
        {
            return id + ": " + GetMessage();
        }
    }
}
