namespace ILOG.CoreRuleEngine.Util.Resources
{
    using System;
    using System.ComponentModel;
    using System.IO;

    /// <summary>
    /// Character stream of the token managers. Reads the whole input, then hands out characters
    /// one at a time with their 1-based line and column ("\n", "\r" and "\r\n" end a line; a tab is
    /// one column). BeginToken marks the start of a token, Backup steps back over characters read
    /// ahead, and the end of the input is signalled by an IOException from ReadChar.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrCharStream
    {
        private string text;
        private int[] lines;
        private int[] columns;
        /// <summary>Index of the last character read, -1 before the first.</summary>
        private int bufpos;
        private int tokenBegin;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrCharStream(TextReader reader)
        {
            ReInit(reader);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ReInit(TextReader reader)
        {
            text = reader.ReadToEnd();
            int n = text.Length;
            lines = new int[n];
            columns = new int[n];
            int line = 1, column = 0;
            for (int i = 0; i < n; i++)
            {
                char c = text[i];
                column++;
                lines[i] = line;
                columns[i] = column;
                if (c == '\n' || (c == '\r' && (i + 1 == n || text[i + 1] != '\n')))
                {
                    line++;
                    column = 0;
                }
            }
            bufpos = -1;
            tokenBegin = 0;
        }

        /// <summary>Returns the next character; throws an IOException at the end of the input.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public char ReadChar()
        {
            if (bufpos + 1 >= text.Length)
                throw new IOException("end of input");
            return text[++bufpos];
        }

        /// <summary>Starts a new token with the next character and returns it.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public char BeginToken()
        {
            tokenBegin = bufpos + 1;
            return ReadChar();
        }

        /// <summary>Puts back the last amount characters read.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Backup(int amount)
        {
            bufpos -= amount;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string GetImage()
        {
            return bufpos < tokenBegin ? "" : text.Substring(tokenBegin, bufpos - tokenBegin + 1);
        }

        /// <summary>Returns the last len characters read.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public char[] GetSuffix(int len)
        {
            return text.ToCharArray(bufpos - len + 1, len);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetBeginLine()
        {
            return LineAt(tokenBegin);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetBeginColumn()
        {
            return ColumnAt(tokenBegin);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetEndLine()
        {
            return LineAt(bufpos);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetEndColumn()
        {
            return ColumnAt(bufpos);
        }

        /// <summary>Line of the character at index i; past the end, the line of the last one.</summary>
        private int LineAt(int i)
        {
            if (text.Length == 0)
                return 1;
            return lines[Math.Max(0, Math.Min(i, text.Length - 1))];
        }

        private int ColumnAt(int i)
        {
            if (text.Length == 0)
                return 1;
            return columns[Math.Max(0, Math.Min(i, text.Length - 1))];
        }
    }
}
