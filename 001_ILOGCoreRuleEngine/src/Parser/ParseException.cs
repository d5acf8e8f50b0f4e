using System;
using System.ComponentModel;
using System.Text;

namespace ILOG.CoreRuleEngine.Parser
{
    /// <summary>
    /// Raised by the parser when the next token is not one it can accept. When built from the
    /// parser state (specialConstructor), it holds the last token consumed (currentToken, whose
    /// next is the offending token), the token sequences that were expected and the token table.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ParseException : Exception
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal bool specialConstructor;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Token currentToken;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int[][] expectedTokenSequences;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string[] tokenImage;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public ParseException(Token currentTokenVal, int[][] expectedTokenSequencesVal, string[] tokenImageVal)
            : base(MakeMessage(currentTokenVal, expectedTokenSequencesVal, tokenImageVal))
        {
            specialConstructor = true;
            currentToken = currentTokenVal;
            expectedTokenSequences = expectedTokenSequencesVal;
            tokenImage = tokenImageVal;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public ParseException()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public ParseException(string message) : base(message)
        {
        }

        /// <summary>Builds "Encountered "x" at line l, column c. Was expecting one of: ...".</summary>
        private static string MakeMessage(Token currentToken, int[][] expected, string[] tokenImage)
        {
            StringBuilder expectedText = new StringBuilder();
            foreach (int[] seq in expected)
            {
                foreach (int kind in seq)
                    expectedText.Append(tokenImage[kind]).Append(' ');
                expectedText.Append(Environment.NewLine).Append("    ");
            }
            StringBuilder retval = new StringBuilder("Encountered \"");
            Token tok = currentToken.next;
            int maxSize = 0;
            foreach (int[] seq in expected)
                maxSize = Math.Max(maxSize, seq.Length);
            for (int i = 0; i < maxSize && tok != null; i++, tok = tok.next)
            {
                if (i != 0)
                    retval.Append(' ');
                if (tok.kind == 0)
                {
                    retval.Append(tokenImage[0]);
                    break;
                }
                retval.Append(TokenMgrError.AddEscapes(tok.image));
            }
            retval.Append("\" at line ").Append(currentToken.next.beginLine).Append(", column ").Append(currentToken.next.beginColumn).Append('.');
            retval.Append(Environment.NewLine).Append(expected.Length == 1 ? "Was expecting:" : "Was expecting one of:");
            retval.Append(Environment.NewLine).Append("    ").Append(expectedText);
            return retval.ToString();
        }
    }
}
