/*
 * Turns a parsed foreach statement into an executable foreach statement and records where its
 * parts sit in the source. Explore opens a block scope and declares the loop block to the parser.
 * It then reads the loop variable's type, name, default value, collection and array flag from the
 * optional header. Next it explores the body inside an action-loop context and closes the scopes
 * in reverse order. It returns null when the body cannot be explored. BuildSupport records the
 * whole parenthesized header as one action zone ahead of the body's zones.
 */
using ILOG.CoreRuleEngine.Data;
using ILOG.CoreRuleEngine.Factory;

namespace ILOG.CoreRuleEngine.Parser {
    /// <summary>
    /// The parser's representation of a foreach.
    /// </summary>
    /// <remarks>
    /// This class represents an
    /// <see href="rule-ref:STATEMENT_RULE">action statement</see> used in a
    /// rule or a function implementing the
    /// <see href="rule-ref:FOREACH_KEYWORD">foreach</see> element. Note that
    /// it is derived from the
    /// <see cref="T:ILOG.CoreRuleEngine.Parser.IlrActionExpression" /> class.
    /// </remarks>
    /// 
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrForeachExpression : IlrActionBlockExpression {
        /// <summary>
        /// Header of the loop; when it is null, Explore still builds a statement, with null type,
        /// name and values and a false array flag.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrForeachBlockExpression initBlock;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal Token opar;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal Token cpar;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal Token semiColon1;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal Token semiColon2;

        /// <summary>Creates a new instance of the foreach element.</summary>
        /// <param name="keyword">The token corresponding to the
        /// <see href="rule-ref:FOREACH_KEYWORD">foreach</see> keyword.</param>

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrForeachExpression(Token keyword)
            : base(keyword,
                   null,
                   null,
                   null,
                   new System.Collections.ArrayList(5)) { }

        /// <summary>
        /// Only the body decides success; whatever the header's own exploration reports does not
        /// affect the result.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override IlrStatement Explore(IlrRuleExplorer explorer) {
            IlrRulesetParser parser = explorer.parser;
            bool complete = true;
            explorer.EnterBlock();
            IlrStatement[] newActs;
            // The opening brace starts the block, or the open parenthesis when the body has no
            // braces. The end falls back to endToken, then to that start. For example, with no
            // braces and no endToken, eToken is opar and eBrace is false.
            Token bToken = obrace != null ? obrace : opar;
            Token eToken = endToken != null ? endToken : bToken;
            bool eBrace = (obrace != null)
                ? cbrace != null
                : endToken != null;
            // Opened before the header and body are explored; EndCodeBlock below closes it.
            parser.DeclareForBlock(opar, eToken, eBrace);
            IlrReflectClass clazz = null;
            string name = null;
            IlrValue value = null;
            bool isArray = false;
            IlrValue arrayValue = null;
            if(initBlock != null) {
                // Explore is called first, then the getters are read.
                initBlock.Explore(explorer);
                clazz = initBlock.GetType();
                name = initBlock.GetName();
                arrayValue = initBlock.GetDefaultValue();
                value = initBlock.GetCollection();
                isArray = initBlock.AsArray();
            }
            // The body is explored between EnterActionLoop and ExitActionLoop. The closing calls
            // mirror the opening calls in reverse: EndCodeBlock closes DeclareForBlock and
            // ExitBlock closes EnterBlock.
            parser.DeclareForStatements();
            explorer.EnterActionLoop();
            newActs = ExploreActions(explorer, null);
            explorer.ExitActionLoop();
            parser.EndCodeBlock();
            explorer.ExitBlock();
            // complete can only become false here, when the body's exploration returned null.
            complete &= newActs != null;
            if(complete == false) {
                return null;
            }

            // arrayValue comes from the header's default value and value from its collection; they
            // are passed in that order.
            IlrForeachStatement action = new IlrForeachStatement(clazz,
                                                                 name,
                                                                 arrayValue,
                                                                 value,
                                                                 isArray,
                                                                 newActs);
            SetSourceZone(explorer, action);
            return action;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void BuildSupport(IlrRulesetParser parser,
                                      IlrBlockSourceSupport support) {
            // A single zone runs from the open to the close parenthesis, covering the whole
            // header.
            support.AddActionZone(parser.MakeSourceZone(opar, cpar));
            BuildBlock(parser, support);
        }

        // BEGIN NotIRL

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override Token GetBeginToken() {
            return keyword;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override Token GetEndToken() {
            // The span ends at the header's closing parenthesis, so the body lies outside it.
            return cpar;
        }

        // END NotIRL
    }
}
