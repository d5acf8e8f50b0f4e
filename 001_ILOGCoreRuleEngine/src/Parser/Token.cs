using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Parser
{
    /// <summary>
    /// A token read by a token manager: its kind (an index in the token table), its text and the
    /// 1-based line and column of its first and last characters. Tokens are chained through next;
    /// skipped comments in front of a token hang on its specialToken.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class Token
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int kind;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int beginLine;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int beginColumn;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int endLine;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int endColumn;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string image;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Token next;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Token specialToken;

        /// <summary>Returns the image.</summary>
        public override string ToString()
        {
            return image;
        }

        /// <summary>Returns a new token of the given kind.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Token NewToken(int ofKind)
        {
            Token t = new Token();
            t.kind = ofKind;
            return t;
        }
    }
}
