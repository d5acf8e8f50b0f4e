using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using ILOG.CoreRuleEngine.Util.Resources;

namespace ILOG.CoreRuleEngine.Parser
{
    /// <summary>
    /// Lexer of the rule language. Produces the token kinds of IlrParserConstants_Constants:
    /// keywords and symbols as listed in tokenImage, identifiers, "?name" variables, "@name"
    /// protected identifiers and Java-style literals (the image keeps the literal text as written).
    /// Comments are special tokens hung on the next token; the image of a formal comment
    /// "/** text */" is its text. A character that starts no token gives an UNMATCHED token.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrParserTokenManager
    {
        /// <summary>Keyword images to kinds, built from the token table.</summary>
        private static readonly Dictionary<string, int> keywords = new Dictionary<string, int>();

        /// <summary>Symbol images to kinds, built from the token table.</summary>
        private static readonly Dictionary<string, int> symbols = new Dictionary<string, int>();

        /// <summary>
        /// Lexical state: DEFAULT, or the comment state (IN_FORMAL_COMMENT, IN_MULTI_LINE_COMMENT)
        /// in which the input ended.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal int curLexState;

        private IlrCharStream input_stream;

        static IlrParserTokenManager()
        {
            // Only table entries from NEW on whose image is quoted become fixed texts; other kinds
            // are matched by the code of ReadToken.
            string[] images = IlrParserConstants_Constants.tokenImage;
            for (int kind = IlrParserConstants_Constants.NEW; kind < images.Length; kind++)
            {
                string image = images[kind];
                if (image[0] != '"')
                    continue;
                // Strips the surrounding quotes. An image starting with a letter is a keyword,
                // looked up after a whole identifier is read; any other image is a symbol. A later
                // kind with the same image replaces an earlier one.
                image = image.Substring(1, image.Length - 2);
                if (char.IsLetter(image[0]))
                    keywords[image] = kind;
                else
                    symbols[image] = kind;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrParserTokenManager(IlrCharStream stream)
        {
            input_stream = stream;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ReInit(IlrCharStream stream)
        {
            input_stream = stream;
            // The constructor leaves curLexState at its default. ReInit sets DEFAULT, which also
            // clears a comment state left by an unterminated-comment error.
            curLexState = IlrParserConstants_Constants.DEFAULT;
        }

        /// <summary>Reads the next character, or -1 at the end of the input.</summary>
        private int Read()
        {
            try
            {
                return input_stream.ReadChar();
            }
            catch (IOException)
            {
                // An IOException from the stream counts as end of input; callers test for -1 and
                // never back up after it.
                return -1;
            }
        }

        /// <summary>Tells whether the next character is c, and reads it if so.</summary>
        private bool Next(char c)
        {
            int n = Read();
            if (n == c)
                return true;
            // Nothing was read at the end of input, so there is nothing to give back.
            if (n != -1)
                input_stream.Backup(1);
            return false;
        }

        private static bool IsIdentifierStart(int c)
        {
            // c > 0 keeps -1 (end of input) from being cast to a char and tested as a letter.
            return c == '_' || (c > 0 && char.IsLetter((char) c));
        }

        private static bool IsIdentifierPart(int c)
        {
            return c == '_' || (c > 0 && char.IsLetterOrDigit((char) c));
        }

        private void ReadIdentifierPart()
        {
            int c;
            while (IsIdentifierPart(c = Read()))
            {
            }
            // The character that ended the identifier is given back; it starts the next token.
            if (c != -1)
                input_stream.Backup(1);
        }

        private Token MakeToken(int kind, string image)
        {
            Token t = Token.NewToken(kind);
            // A null image takes the text the stream has read since BeginToken.
            t.image = image ?? input_stream.GetImage();
            t.beginLine = input_stream.GetBeginLine();
            t.beginColumn = input_stream.GetBeginColumn();
            t.endLine = input_stream.GetEndLine();
            t.endColumn = input_stream.GetEndColumn();
            return t;
        }

        /// <summary>Returns the next token, with the comments before it as special tokens.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Token GetNextToken()
        {
            // Comments read before the token are chained here. Each comment's specialToken is the
            // comment before it, and its next is the comment after it. The returned token holds
            // the last comment.
            Token special = null;
            while (true)
            {
                int c;
                try
                {
                    c = input_stream.BeginToken();
                }
                catch (IOException)
                {
                    // BeginToken failing means end of input; the EOF token still carries the
                    // pending comments.
                    Token eof = MakeToken(IlrParserConstants_Constants.EOF, "");
                    eof.specialToken = special;
                    return eof;
                }
                // Whitespace makes no token and no special token.
                if (c == ' ' || c == '\t' || c == '\n' || c == '\r' || c == '\f')
                    continue;
                Token comment = null;
                // If the second character is not '/', Next gives it back, so the '*' test below
                // reads it again.
                if (c == '/' && Next('/'))
                {
                    while ((c = Read()) != -1 && c != '\n' && c != '\r')
                    {
                    }
                    // A "\r\n" ends the comment as one line end, and the line end is part of the
                    // image. At end of input the comment ends without one.
                    if (c == '\r')
                        Next('\n');
                    comment = MakeToken(IlrParserConstants_Constants.SINGLE_LINE_COMMENT, null);
                }
                else if (c == '/' && Next('*'))
                {
                    bool formal = Next('*');
                    if (formal && Next('/'))
                        formal = false;
                    else
                    {
                        curLexState = formal ? IlrParserConstants_Constants.IN_FORMAL_COMMENT : IlrParserConstants_Constants.IN_MULTI_LINE_COMMENT;
                        int prev = 0;
                        while ((c = Read()) != -1 && !(prev == '*' && c == '/'))
                            prev = c;
                        // The error is thrown with curLexState still in the comment state, so it
                        // reports where the input ended.
                        if (c == -1)
                            throw new TokenMgrError(true, curLexState, input_stream.GetEndLine(), input_stream.GetEndColumn(), input_stream.GetImage(), ' ', TokenMgrError.LEXICAL_ERROR);
                        curLexState = IlrParserConstants_Constants.DEFAULT;
                    }
                    string image = input_stream.GetImage();
                    comment = formal
                        ? MakeToken(IlrParserConstants_Constants.FORMAL_COMMENT, image.Substring(3, image.Length - 5))
                        : MakeToken(IlrParserConstants_Constants.MULTI_LINE_COMMENT, image);
                }
                if (comment != null)
                {
                    comment.specialToken = special;
                    if (special != null)
                        special.next = comment;
                    special = comment;
                    continue;
                }
                Token t = ReadToken(c);
                t.specialToken = special;
                return t;
            }
        }

        /// <summary>Reads the token that starts with the character c.</summary>
        private Token ReadToken(int c)
        {
            // The keyword lookup is exact, so keywords are case sensitive.
            if (IsIdentifierStart(c))
            {
                ReadIdentifierPart();
                string image = input_stream.GetImage();
                int kind;
                return MakeToken(keywords.TryGetValue(image, out kind) ? kind : IlrParserConstants_Constants.IDENTIFIER, image);
            }
            // The image keeps the '?' or '@'. Without an identifier start after it, the next
            // character is given back and the sign is matched as a symbol.
            if ((c == '?' || c == '@'))
            {
                int n = Read();
                if (IsIdentifierStart(n))
                {
                    ReadIdentifierPart();
                    return MakeToken(c == '?' ? IlrParserConstants_Constants.VARIABLE : IlrParserConstants_Constants.PROTECTED_IDENTIFIER, null);
                }
                if (n != -1)
                    input_stream.Backup(1);
            }
            if (c >= '0' && c <= '9')
                return ReadNumber(c);
            // A '.' starts a number only when a digit follows, as in ".5"; the peeked character is
            // given back either way.
            if (c == '.')
            {
                int n = Read();
                if (n != -1)
                    input_stream.Backup(1);
                if (n >= '0' && n <= '9')
                    return ReadNumber(c);
            }
            if (c == '"' || c == '\'')
            {
                int n;
                // A backslash skips the next character, so \" does not close a string. An
                // unescaped line end or end of input stops the literal.
                while ((n = Read()) != -1 && n != c && n != '\n' && n != '\r')
                {
                    if (n == '\\')
                        Read();
                }
                if (n != c)
                {
                    // An unterminated literal becomes UNMATCHED, running from the quote to the
                    // line end; the line end is given back for the next token.
                    if (n != -1)
                        input_stream.Backup(1);
                    return MakeToken(IlrParserConstants_Constants.UNMATCHED, null);
                }
                return MakeToken(c == '"' ? IlrParserConstants_Constants.STRING_LITERAL : IlrParserConstants_Constants.CHARACTER_LITERAL, null);
            }
            // Longest symbol first: all symbols have one or two characters.
            int second = Read();
            int kind2;
            if (second != -1)
            {
                if (symbols.TryGetValue(new string(new char[] { (char) c, (char) second }), out kind2))
                    return MakeToken(kind2, null);
                // With no two-character symbol, the second character is given back and the first
                // is tried alone. An unknown character gives a one-character UNMATCHED.
                input_stream.Backup(1);
            }
            return MakeToken(symbols.TryGetValue(((char) c).ToString(), out kind2) ? kind2 : IlrParserConstants_Constants.UNMATCHED, null);
        }

        /// <summary>
        /// Reads a decimal, hexadecimal or octal integer (suffixes u, l) or a floating point number
        /// (fraction, exponent, suffixes f, d, m).
        /// </summary>
        private Token ReadNumber(int c)
        {
            int kind = IlrParserConstants_Constants.INTEGER_LITERAL;
            int n = Read();
            // In hex, 'f' and 'd' are digits, so "0x1f" is an integer. "0x" with no digit is
            // accepted too.
            if (c == '0' && (n == 'x' || n == 'X'))
            {
                while (((n = Read()) >= '0' && n <= '9') || (n >= 'a' && n <= 'f') || (n >= 'A' && n <= 'F'))
                {
                }
            }
            else
            {
                bool fraction = c == '.';
                // Only one '.' is taken: "1.2.3" gives "1.2" then ".3".
                while ((n >= '0' && n <= '9') || (n == '.' && !fraction))
                {
                    if (n == '.')
                    {
                        // "1.x" is not a number followed by a field access.
                        int after = Read();
                        if (after != -1)
                            input_stream.Backup(1);
                        // So "1.e5" gives 1, '.', e5. The '.' in n is given back at the end of the
                        // method.
                        if (IsIdentifierStart(after))
                            break;
                        fraction = true;
                        kind = IlrParserConstants_Constants.FLOATING_POINT_LITERAL;
                    }
                    n = Read();
                }
                if (c == '.')
                    kind = IlrParserConstants_Constants.FLOATING_POINT_LITERAL;
                // The exponent may have no digits: "1e" is one floating point token.
                if (n == 'e' || n == 'E')
                {
                    kind = IlrParserConstants_Constants.FLOATING_POINT_LITERAL;
                    n = Read();
                    if (n == '+' || n == '-')
                        n = Read();
                    while (n >= '0' && n <= '9')
                        n = Read();
                }
                // One suffix only; f, d or m alone make a float, as in "1f".
                if (n == 'f' || n == 'F' || n == 'd' || n == 'D' || n == 'm' || n == 'M')
                {
                    kind = IlrParserConstants_Constants.FLOATING_POINT_LITERAL;
                    n = Read();
                }
            }
            if (kind == IlrParserConstants_Constants.INTEGER_LITERAL)
            {
                // u must come before l: "1ul" is one token, but "1lu" gives "1l" and u.
                if (n == 'u' || n == 'U')
                    n = Read();
                if (n == 'l' || n == 'L')
                    n = Read();
            }
            // n is the first character outside the number; it is given back for the next token.
            if (n != -1)
                input_stream.Backup(1);
            return MakeToken(kind, null);
        }
    }
}
