using System;
using System.ComponentModel;
using System.Text;

namespace ILOG.CoreRuleEngine.Parser
{
    /// <summary>
    /// Raised by a token manager when the input holds no valid token, or when it is asked for a
    /// lexical state it does not have.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class TokenMgrError : Exception
    {
        /// <summary>No token matches the input.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int LEXICAL_ERROR = 0;

        /// <summary>A second static token manager was created.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int STATIC_LEXER_ERROR = 1;

        /// <summary>A switch to a lexical state that does not exist.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int INVALID_LEXICAL_STATE = 2;

        /// <summary>The token manager matched an empty token in a loop.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int LOOP_DETECTED = 3;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal int errorCode;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public TokenMgrError(string message, int reason) : base(message)
        {
            errorCode = reason;
        }

        /// <summary>
        /// A lexical error at the given line and column: after the text errorAfter, the character
        /// curChar (or the end of the input when EOFSeen) starts no token.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public TokenMgrError(bool EOFSeen, int lexState, int errorLine, int errorColumn, string errorAfter, char curChar, int reason)
            : this(LexicalError(EOFSeen, lexState, errorLine, errorColumn, errorAfter, curChar), reason)
        {
        }

        /// <summary>Escapes the characters of str that have no printable form.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal static string AddEscapes(string str)
        {
            StringBuilder retval = new StringBuilder();
            foreach (char ch in str)
            {
                switch (ch)
                {
                    case '\0': continue;
                    case '\b': retval.Append("\\b"); continue;
                    case '\t': retval.Append("\\t"); continue;
                    case '\n': retval.Append("\\n"); continue;
                    case '\f': retval.Append("\\f"); continue;
                    case '\r': retval.Append("\\r"); continue;
                    case '"': retval.Append("\\\""); continue;
                    case '\'': retval.Append("\\'"); continue;
                    case '\\': retval.Append("\\\\"); continue;
                }
                if (ch < 0x20 || ch > 0x7e)
                    retval.Append("\\u").Append(((int) ch).ToString("x4"));
                else
                    retval.Append(ch);
            }
            return retval.ToString();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal static string LexicalError(bool EOFSeen, int lexState, int errorLine, int errorColumn, string errorAfter, char curChar)
        {
            return "Lexical error at line " + errorLine + ", column " + errorColumn + ".  Encountered: "
                + (EOFSeen ? "<EOF> " : "\"" + AddEscapes(curChar.ToString()) + "\"" + " (" + (int) curChar + "), ")
                + "after : \"" + AddEscapes(errorAfter) + "\"";
        }
    }
}
