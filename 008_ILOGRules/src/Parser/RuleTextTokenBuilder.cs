using ILOG.Rules.Brl.Parsing;
using ILOG.Rules.Brl.Semantic;
using ILOG.Rules.Brl.SyntaxTree;
using System;
using System.Collections.Generic;

namespace ILOG.Rules.Parser
{
    /// <summary>
    /// The <see cref="RuleTextTokenBuilder"/> class provides the logic for
    /// building syntactic tokens from a rule part text and syntax tree.
    /// </summary>
    public class RuleTextTokenBuilder
    {
        /// <summary>
        /// Index 0 holds the tab and index 1 the new-line character; NewLineDelimiter reads and
        /// writes index 1, so the order must not change.
        /// </summary>
        readonly char[] _formattingDelimiters;

        /// <summary>
        /// Creates a new instance of <see cref="RuleTextTokenBuilder"/>.
        /// </summary>
        public RuleTextTokenBuilder()
        {
            // Carriage return is the default new-line delimiter; any other character can be set
            // through NewLineDelimiter.
            _formattingDelimiters = new char[] { '\t', '\r' };
        }

        /// <summary>
        /// Gets or sets a new-line delimiter.
        /// </summary>
        public char NewLineDelimiter
        {
            get { return _formattingDelimiters[1]; }
            set { _formattingDelimiters[1] = value; }
        }

        /// <summary>
        /// Builds a list of tokens composing the specified rule text.
        /// </summary>
        /// <param name="ruleText">The rule text.</param>
        /// <param name="syntaxTree">The associated syntax tree.</param>
        /// <param name="errors">An optional collection of errors.</param>
        /// <param name="modes">Determines which tokens are produced (syntax, errors and/or formatting).</param>
        /// <returns>An ordered list containing the tokens.</returns>
        public IList<RuleTextToken> BuildTokens(string ruleText, IlrSyntaxTree syntaxTree, IEnumerable<RuleTextRegion> errors, RuleTextTokenBuilderModes modes)
        {
            // Null or empty text yields an empty array rather than a single zero-length text
            // token.
            if (string.IsNullOrEmpty(ruleText))
            {
                return new RuleTextToken[0];
            }

            List<RuleTextToken> result = new List<RuleTextToken>();

            // Compute syntactic tokens
            if ((modes & RuleTextTokenBuilderModes.Syntax) != 0)
            {
                SyntaxStyler styler = new SyntaxStyler();
                styler.Style(syntaxTree, null);
                // Tokens are sorted so the gap filling below can walk the text left to right;
                // unsorted tokens would produce negative gaps or overlaps.
                styler.SyntaxTokens.Sort();

                int currentPosition = 0;
                foreach (RuleTextToken syntaxToken in styler.SyntaxTokens)
                {
                    // A gap such as offset 10 after a token ending at 6 produces an unstyled text
                    // token at 6 with length 4.
                    if (syntaxToken.Offset > currentPosition)
                    {
                        // Unstyled text between previous token and current token
                        result.Add(RuleTextToken.CreateText(currentPosition,
                            syntaxToken.Offset - currentPosition, null));
                    }
                    // Zero-length styled tokens are dropped, but they still advance the current
                    // position.
                    if (syntaxToken.Length > 0)
                    {
                        result.Add(syntaxToken);
                    }
                    currentPosition = syntaxToken.End;
                }

                // Any trailing text after the last styled token becomes one unstyled token, so the
                // whole text is always covered.
                if (currentPosition < ruleText.Length)
                {
                    result.Add(RuleTextToken.CreateText(currentPosition, ruleText.Length - currentPosition, null));
                }
            }
            else
            {
                // Without syntax mode the whole text is a single unstyled token that errors and
                // formatting can then split.
                result.Add(RuleTextToken.CreateText(0, ruleText.Length, null));
            }

            // Merge error tokens
            if ((modes & RuleTextTokenBuilderModes.Errors) != 0 && errors != null)
            {
                List<RuleTextToken> errorTokens = new List<RuleTextToken>();
                foreach (RuleTextRegion error in errors)
                {
                    // Empty error regions are skipped because they would produce zero-length error
                    // tokens.
                    if (error.Length == 0)
                    {
                        continue;
                    }

                    // Offsets are inclusive at both ends here, so an error starting exactly at a
                    // token end matches that token first.
                    int beginIndex = GetTokenIndexAt(result, 0, error.Offset);
                    if (beginIndex == -1)
                    {
                        continue;
                    }

                    int end = error.End;
                    int endIndex = GetTokenIndexAt(result, beginIndex, end);
                    // An error end that matches no token is treated as ending inside the begin
                    // token.
                    if (endIndex == -1)
                    {
                        endIndex = beginIndex;
                    }

                    // Replace intersecting tokens by separately styled ones
                    RuleTextToken beginToken = result[beginIndex];
                    RuleTextToken endToken = result[endIndex];

                    // Text before the error keeps the begin token's style and text after it keeps
                    // the end token's style; tokens in between are covered by the error token.
                    int length = error.Offset - beginToken.Offset;
                    if (length > 0)
                    {
                        // Before error: reuse style of intersected token
                        errorTokens.Add(RuleTextToken.CreateText(beginToken.Offset, length,
                            beginToken.StyleName));
                    }
                    errorTokens.Add(RuleTextToken.CreateText(error.Offset, error.Length,
                        "error"));
                    // For a token at 0 with length 10 and an error from 3 to 5, this produces text
                    // 0..3, error 3..5 and text 5..10, the last two reusing the token style.
                    length = endToken.Offset + endToken.Length - end;
                    if (length > 0)
                    {
                        // After error: reuse style of intersected token
                        errorTokens.Add(RuleTextToken.CreateText(end, length,
                                                                 endToken.StyleName));
                    }

                    // The removal covers every token from begin to end index, so the tokens
                    // inserted must cover that same span.
                    result.RemoveRange(beginIndex, endIndex - beginIndex + 1);
                    result.InsertRange(beginIndex, errorTokens);

                    // The buffer is shared across errors and must be emptied before the next error
                    // reuses it.
                    errorTokens.Clear();
                }
            }

            // Build formatting tokens
            if ((modes & RuleTextTokenBuilderModes.Formatting) != 0)
            {
                // Formatting runs after error merging so tabs and line breaks inside error tokens
                // are split out as well.
                result = FormatTokens(result, ruleText);
            }

            // Compaction runs last so merges see the final styles, including error and formatting
            // splits.
            return CompactTokens(ruleText, result);
        }

        List<RuleTextToken> FormatTokens(IEnumerable<RuleTextToken> tokens, string ruleText)
        {
            var result = new List<RuleTextToken>();
            foreach (var token in tokens)
            {
                FormatToken(token, ruleText, result);
            }
            return result;
        }

        /// <summary>
        /// Each tab or new-line character becomes its own one-character token and the text around
        /// it keeps the token style.
        /// </summary>
        void FormatToken(RuleTextToken token, string ruleText, ICollection<RuleTextToken> result)
        {
            var breaks = ComputeFormatBreaks(token, ruleText);
            if (breaks.Length == 0)
            {
                result.Add(token);
                return;
            }

            var begin = token.Offset;
            var n = breaks.Length;
            for (var i = 0; i < n; i++)
            {
                var breakPosition = breaks[i];
                if (breakPosition > begin)
                {
                    result.Add(RuleTextToken.CreateText(begin, breakPosition - begin, token.StyleName));
                }
                var breakToken =
                    ruleText[breakPosition] != '\t' ?
                    RuleTextToken.CreateNewLine(breakPosition) : RuleTextToken.CreateTab(breakPosition);
                result.Add(breakToken);
                // The character after the break starts the next piece, so consecutive delimiters
                // produce no empty text tokens.
                begin = breakPosition + 1;
            }
            if (begin < token.End)
            {
                result.Add(RuleTextToken.CreateText(begin, token.End - begin, token.StyleName));
            }
        }

        int[] ComputeFormatBreaks(RuleTextToken token, string ruleText)
        {
            // The buffer is sized for the worst case where every character is a delimiter, then
            // trimmed to the number of breaks found.
            int[] breaks = new int[token.Length];
            int nbBreaks = 0;
            var position = token.Offset;
            // The end is clamped to the text length so a token running past the text cannot make
            // IndexOfAny throw.
            var end = Math.Min(token.End, ruleText.Length);
            do
            {
                // The search is limited to the token span; breaks come back in ascending order.
                position = ruleText.IndexOfAny(_formattingDelimiters, position, end - position);
                if (position != -1)
                {
                    breaks[nbBreaks++] = position;
                    position++; // consume the break character
                }
            } while (position != -1 && position < end);

            Array.Resize(ref breaks, nbBreaks);

            return breaks;
        }

        static IList<RuleTextToken> CompactTokens(string ruleText, IList<RuleTextToken> tokens)
        {
            // Zero or one token cannot be merged.
            if (tokens.Count < 2)
            {
                return tokens;
            }

            var result = new List<RuleTextToken>(tokens.Count);

            // The helper returns the next index to process, which may skip several merged tokens.
            for (int i = 0; i < tokens.Count; )
            {
                i = CompactTokens(ruleText, tokens, i, result);
            }

            return result;
        }

        /// <summary>
        /// Merges a text token with following text tokens that either share its style or are
        /// whitespace-only and unstyled; non-text tokens act as barriers.
        /// </summary>
        static int CompactTokens(string ruleText, IList<RuleTextToken> tokens, int position, ICollection<RuleTextToken> result)
        {
            var token = tokens[position];
            if (token.Kind != RuleTextTokenKind.Text)
            {
                result.Add(token);
                return position + 1;
            }

            // The last two tokens are copied unchanged, which is why the helper may return an
            // index past the end.
            if (position + 2 >= tokens.Count)
            {
                // Do not try to optimize the last two tokens
                result.Add(token);
                if (position + 1 < tokens.Count)
                {
                    result.Add(tokens[position + 1]);
                }
                return position + 2;
            }

            var tokenStyle = token.StyleName;

            RuleTextToken nextToken = token;
            int i;
            // The scan stops before the final token, so the final token is never absorbed here.
            for (i = position + 1; i < (tokens.Count - 1); i++)
            {
                nextToken = tokens[i];
                // Accumulate epsilon TEXT tokens or TEXT tokens with the same style
                // An epsilon text token is t such as t.StyleName == null && t.GetText(str).Trim().Length == 0 
                if (nextToken.Kind == RuleTextTokenKind.Text &&
                    ((nextToken.StyleName == null && nextToken.GetText(ruleText).Trim().Length == 0)
                     || nextToken.StyleName == tokenStyle))
                {
                    continue;
                }

                break;
            }

            if (i > position + 1)
            {
                // When the scan breaks on a nonmatching token, the merge ends at that token's
                // start; otherwise the loop reached the final index and the merge extends to the
                // end of the last accumulated token.
                int end = i < tokens.Count - 1 ? nextToken.Offset : nextToken.End;
                result.Add(RuleTextToken.CreateText(token.Offset, end - token.Offset, tokenStyle));
                return i;
            }

            result.Add(token);
            return position + 1;
        }

        static int GetTokenIndexAt(IList<RuleTextToken> tokens, int startIndex, int offset)
        {
            for (int i = startIndex; i < tokens.Count; i++)
            {
                RuleTextToken token = tokens[i];
                // Both bounds are inclusive, so an offset at a boundary between two tokens
                // resolves to the earlier one.
                if (token.Offset <= offset && offset <= token.End)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Collects styled positions as text tokens instead of raising the NewStyle event.
        /// </summary>
        class SyntaxStyler : SyntaxTreeStyler
        {
            readonly List<RuleTextToken> _syntaxTokens;

            public SyntaxStyler()
            {
                _syntaxTokens = new List<RuleTextToken>();
            }

            protected override void OnNewStyle(IlrBRLSemanticContext.Position position, string styleName)
            {
                _syntaxTokens.Add(RuleTextToken.CreateText(position.GetOffset(), position.GetLength(), styleName));
            }

            public List<RuleTextToken> SyntaxTokens
            {
                get { return _syntaxTokens; }
            }
        }
    }


    /// <summary>
    /// The <see cref="SyntaxTreeStyler"/> class provides the logic for
    /// iterating over the decorators of a BRL syntax tree and producing styles for the
    /// tokens they describe.
    /// </summary>
    public class SyntaxTreeStyler
    {
        DecoratorStyler _styler;

        /// <summary>
        /// Occurs when a new style has been produced for a token.
        /// </summary>
        public event EventHandler<SyntaxTreeStylerArgs> NewStyle;

        /// <summary>
        /// Creates a new instance of <see cref="SyntaxTreeStyler"/>.
        /// </summary>
        public SyntaxTreeStyler()
        {
            _styler = new DecoratorStyler(this);
        }

        /// <summary>
        /// Produces styles for the tokens described by the decorators on the specified syntax tree.
        /// </summary>
        /// <param name="syntaxTree">The syntax tree to style.</param>
        /// <param name="context">An optional semantic context for the syntax tree.</param>
        public void Style(IlrSyntaxTree syntaxTree, IlrBRLParsingSemanticContext context)
        {
            if (syntaxTree == null)
            {
                throw new ArgumentNullException("syntaxTree");
            }

            if (context == null)
            {
                // When no context is given, the one attached to the tree is used; it stays null if
                // it is not a parsing context.
                context = syntaxTree.GetSemanticContext() as IlrBRLParsingSemanticContext;
            }

            IlrSyntaxTree.Iterator iterator = new IlrSyntaxTree.Iterator(syntaxTree);
            while (iterator.HasNext())
            {
                ProcessNode(iterator.NextNode(), context);
            }
        }

        void ProcessNode(IlrSyntaxTree.Node node, IlrBRLParsingSemanticContext context)
        {
            // Placeholders are styled even when the node also has semantic errors, but never when
            // it is an error-recovery node.
            if (node.IsPlaceHolder())
            {
                var pos = IlrBRLSemanticContext.GetPosition(node);
                if (pos != null && !node.IsErrorRecovery())
                {
                    OnNewStyle(pos, "placeHolder");
                }
            }

            // With no semantic context, only error recovery prevents styling.
            if (!node.IsErrorRecovery() &&
                (context == null || context.GetSemanticErrorCount(node) == 0))
            {
                // do not style nodes that recovered from an error
                // or those with semantic errors
                 IlrBRLParsingSemanticContext.Decorator decorator = IlrBRLParsingSemanticContext.GetDecorator(node);
                if (decorator != null)
                {
                    ProcessDecorator(decorator);
                }
            }
        }

        void ProcessDecorator(IlrBRLParsingSemanticContext.Decorator decorator)
        {
            // Wrapped decorators are styled first, so inner styles are emitted before outer ones
            // for the same node.
            IlrBRLParsingSemanticContext.Decorator wrappedDecorator = decorator.GetDecorator();
            if (wrappedDecorator != null)
            {
                ProcessDecorator(wrappedDecorator);
            }

            // Style
            string styleName = decorator.GetStyle();
            if (styleName != null)
            {
                // The visitor is shared, so its style name is cleared even when Visit throws,
                // preventing a stale style on the next decorator.
                try
                {
                    _styler.Prepare(styleName);
                    decorator.Visit(_styler);
                }
                finally
                {
                    _styler.Dispose();
                }
            }
        }

        /// <summary>
        /// Notifies that a new style has been produced for a token.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="styleName">The style name for the token.</param>
        protected virtual void OnNewStyle(IlrBRLSemanticContext.Position token, string styleName)
        {
            if (NewStyle != null)
            {
                NewStyle(this, new SyntaxTreeStylerArgs(token.GetOffset(), token.GetLength(), styleName));
            }
        }

        /// <summary>
        /// A single reusable visitor that forwards each visited position with the style set by
        /// Prepare.
        /// </summary>
        class DecoratorStyler : IlrBRLParsingSemanticContext.Decorator.Visitor
        {
            SyntaxTreeStyler _styler;
            string _styleName;

            internal DecoratorStyler(SyntaxTreeStyler styler)
            {
                _styler = styler;
            }

            public void Prepare(string styleName)
            {
                _styleName = styleName;
            }

            public void Visit(IlrBRLSemanticContext.Position token)
            {
                _styler.OnNewStyle(token, _styleName);
            }

            public void Dispose()
            {
                _styleName = null;
            }
        }
    }
}  // End of namespace ILOG.Rules.Parser
