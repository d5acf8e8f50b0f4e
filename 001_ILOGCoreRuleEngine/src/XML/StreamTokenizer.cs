using System.IO;
using System.Text;

namespace ILOG.CoreRuleEngine.XML {
    /// <summary>
    /// Splits a character stream into words, quoted strings, comments and single characters,
    /// as set by the syntax methods. A new tokenizer has letters as word characters, control
    /// characters and space as white space, and ' and " as quotes; numbers are not parsed.
    /// </summary>
    public class StreamTokenizer {
        private const byte WHITESPACE = 1, WORD = 2, QUOTE = 4;
        private readonly byte[] ctype = new byte[256];
        private readonly TextReader reader;
        private bool slashStar, slashSlash, lowerCase, pushedBack;
        private int peekc = -2;
        private int line = 1;

        /// <summary>Type of the current token: a TT_* value or the character itself.</summary>
        public int ttype = -4;
        /// <summary>Text of the current word or quoted string.</summary>
        public string sval;
        /// <summary>Value of the current number.</summary>
        public double nval;

        public StreamTokenizer(TextReader reader) {
            this.reader = reader;
            WordChars('a', 'z');
            WordChars('A', 'Z');
            WordChars(160, 255);
            WhitespaceChars(0, ' ');
            QuoteChar('"');
            QuoteChar('\'');
        }

        /// <summary>Makes every character an ordinary one.</summary>
        public void ResetSyntax() {
            for (int i = 0; i < ctype.Length; i++)
                ctype[i] = 0;
        }

        public void WordChars(int low, int high) {
            for (int i = low; i <= high && i < ctype.Length; i++)
                ctype[i] = WORD;
        }

        public void WhitespaceChars(int low, int high) {
            for (int i = low; i <= high && i < ctype.Length; i++)
                ctype[i] = WHITESPACE;
        }

        public void QuoteChar(int c) {
            ctype[c] = QUOTE;
        }

        public void SlashStarComments(bool flag) {
            slashStar = flag;
        }

        public void SlashSlashComments(bool flag) {
            slashSlash = flag;
        }

        public void LowerCaseMode(bool flag) {
            lowerCase = flag;
        }

        /// <summary>Makes the next call of NextToken return the current token again.</summary>
        public void PushBack() {
            pushedBack = true;
        }

        /// <summary>Returns the current line number.</summary>
        public int Lineno() {
            return line;
        }

        private int Read() {
            int c = reader.Read();
            if (c == '\n')
                line++;
            return c;
        }

        private byte Type(int c) {
            return c < ctype.Length ? ctype[c] : WORD;
        }

        /// <summary>Reads the next token and returns its type.</summary>
        public int NextToken() {
            if (pushedBack) {
                pushedBack = false;
                return ttype;
            }
            sval = null;
            int c = peekc == -2 ? Read() : peekc;
            peekc = -2;
            while (c >= 0 && Type(c) == WHITESPACE)
                c = Read();
            if (c < 0)
                return ttype = StreamTokenizer_Fields.TT_EOF;
            StringBuilder buffer = new StringBuilder();
            if (Type(c) == WORD) {
                while (c >= 0 && Type(c) == WORD) {
                    buffer.Append((char)c);
                    c = Read();
                }
                peekc = c;
                sval = lowerCase ? buffer.ToString().ToLower() : buffer.ToString();
                return ttype = StreamTokenizer_Fields.TT_WORD;
            }
            if (Type(c) == QUOTE) {
                ttype = c;
                c = Read();
                while (c >= 0 && c != ttype && c != '\n' && c != '\r') {
                    if (c == '\\') {
                        c = Read();
                        switch (c) {
                            case 'n': c = '\n'; break;
                            case 't': c = '\t'; break;
                            case 'r': c = '\r'; break;
                            case 'b': c = '\b'; break;
                            case 'f': c = '\f'; break;
                        }
                        if (c < 0)
                            break;
                    }
                    buffer.Append((char)c);
                    c = Read();
                }
                peekc = c == ttype ? -2 : c;
                sval = buffer.ToString();
                return ttype;
            }
            if (c == '/' && (slashStar || slashSlash)) {
                int next = Read();
                if (next == '*' && slashStar) {
                    int prev = 0;
                    while ((c = Read()) >= 0 && !(prev == '*' && c == '/'))
                        prev = c;
                    return c < 0 ? (ttype = StreamTokenizer_Fields.TT_EOF) : NextToken();
                }
                if (next == '/' && slashSlash) {
                    while ((c = Read()) >= 0 && c != '\n' && c != '\r') {
                    }
                    peekc = c;
                    return NextToken();
                }
                peekc = next;
            }
            return ttype = c;
        }
    }
}
