using System.Collections;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Parser
{
    /// <summary>
    /// What a parser-built ParseException says, in images: the expected token sequences (each a
    /// string[] of token images) and the text that was found instead, with its line and column.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class ParseExceptionInfo
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal object[] sequences;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal string encountered;

        /// <summary>Returns null when the exception names no expected token.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static ParseExceptionInfo CreateInfo(ParseException ex)
        {
            if (ex.expectedTokenSequences == null || ex.expectedTokenSequences.Length == 0)
                return null;
            ParseExceptionInfo info = new ParseExceptionInfo();
            ArrayList seqs = new ArrayList();
            foreach (int[] seq in ex.expectedTokenSequences)
            {
                string[] images = new string[seq.Length];
                for (int i = 0; i < seq.Length; i++)
                    images[i] = ex.tokenImage[seq[i]];
                seqs.Add(images);
            }
            info.sequences = seqs.ToArray();
            Token t = ex.currentToken.next;
            info.encountered = (t == null || t.kind == IlrParserConstants_Constants.EOF) ? ex.tokenImage[0] : '"' + t.image + '"';
            if (t != null)
                info.encountered += " at line " + t.beginLine + ", column " + t.beginColumn;
            return info;
        }

        /// <summary>Tells whether one expected sequence starts with the given image.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool CheckExpected(string image)
        {
            foreach (string[] seq in sequences)
            {
                if (seq.Length > 0 && seq[0] == image)
                    return true;
            }
            return false;
        }
    }
}
