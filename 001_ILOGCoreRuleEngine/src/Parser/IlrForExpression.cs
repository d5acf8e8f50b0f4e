using ILOG.CoreRuleEngine.Data;
using ILOG.CoreRuleEngine.Factory;

namespace ILOG.CoreRuleEngine.Parser {
    /// <summary>
    /// The parser's representation of a for loop.
    /// </summary>
    /// <remarks>
    /// This class represents an
    /// <see href="rule-ref:STATEMENT_RULE">action</see> used in a rule or a
    /// function implementing the
    /// <see href="rule-ref:FOR_KEYWORD">for</see> element. Note that it is
    /// derived from the
    /// <see cref="T:ILOG.CoreRuleEngine.Parser.IlrActionExpression" />
    /// class.
    /// </remarks>
    /// <example>
    /// <para><u>Function sample.</u></para>
    /// <code>
    /// function int sum(int i)
    /// {
    ///    int s;
    ///    for(int j=0 ; j&lt;i ; j++){
    ///      s+=j;
    ///    }
    ///    return s;
    /// }
    /// </code>
    /// <para>
    /// The for instruction will be represented by an
    /// <see cref="T:ILOG.CoreRuleEngine.Parser.IlrForExpression" /> object,
    /// with :
    /// </para>
    /// <list type="definition">
    /// <item>
    /// <term>initBlock</term>
    /// <description>
    /// an <see cref="ILOG.CoreRuleEngine.Parser.IlrForBlockExpression" />
    /// representing the statement <code>int j=0</code>.
    /// </description>
    /// </item>
    /// <item>
    /// <term>test</term>
    /// <description>
    /// an <see cref="ILOG.CoreRuleEngine.Parser.IlrTestExpression" />
    /// representing the condition <code>j&lt;i</code>.
    /// </description>
    /// </item>
    /// <item>
    /// <term>nextBlock</term>
    /// <description>
    /// an <see cref="ILOG.CoreRuleEngine.Parser.IlrForBlockExpression" />
    /// representing the statement <code>j++</code>.
    /// </description>
    /// </item>
    /// <item>
    /// <term>actions</term>
    /// <description>
    /// a list of <see cref="ILOG.CoreRuleEngine.Parser.IlrActionExpression" />
    /// containing all the &laquo;<code>s+=j;</code>&raquo; statement.
    /// </description>
    /// </item>
    /// </list>
    /// </example>
    /// 
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrForExpression : IlrActionBlockExpression {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrTestExpression test;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrForBlockExpression initBlock;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrForBlockExpression nextBlock;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal Token opar;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal Token cpar;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal Token semiColon1;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal Token semiColon2;

        /// <summary>Creates a new instance of the for element.</summary>
        /// <param name="keyword">The token corresponding to the
        /// <see href="rule-ref:FOR_KEYWORD">for</see> keyword.</param>

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrForExpression(Token keyword)
            : base(keyword,
                   null,
                   null,
                   null,
                   new System.Collections.ArrayList(5)) { }

        /// <summary>Adds an initialization element to a for loop.</summary>
        /// <remarks>
        /// This function sets the element that corresponds to the
        /// &laquo;<code>j=0</code>&raquo; expression in the loop below:
        /// <code>
        /// for(int j=0 ; j&lt;5 ; j++){}
        /// </code>
        /// </remarks>
        /// <param name="init">
        /// An <see cref="ILOG.CoreRuleEngine.Parser.IlrForBlockExpression" />
        /// representing the initialization expression &laquo;<code>
        /// j=0 </code>
        /// &raquo;.
        /// </param>
        /// 
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void SetInitBlock(IlrForBlockExpression init) {
            initBlock = init;
        }

        /// <summary>Adds a condition to a for loop.</summary>
        /// <remarks>
        /// This function sets the element that corresponds to the
        /// &laquo;<code>j&lt;5</code>&raquo; expression in the loop below:
        /// <code>
        /// for(int j=0 ; j&lt;5 ; j++){}
        /// </code>
        /// </remarks>
        /// <param name="test_0">
        /// An <see cref="ILOG.CoreRuleEngine.Parser.IlrTestExpression" />
        /// representing the test expression &laquo;<code>j&lt;5</code>&raquo;.
        /// </param>
        /// 
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void SetTest(IlrTestExpression test_0) {
            test = test_0;
        }

        /// <summary>Adds a next element to a for loop.</summary>
        /// <remarks>
        /// This function sets the element that corresponds to the
        /// &laquo;<code>j++</code>&raquo; expression in the loop below :
        /// <code>
        /// for(int j=0 ; j&lt;5 ; j++){}
        /// </code>
        /// </remarks>
        /// <param name="next">
        /// An <see cref="ILOG.CoreRuleEngine.Parser.IlrForBlockExpression" />
        /// representing the next expression &laquo;<code>j++</code>&raquo;.
        /// </param>
        /// 
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void SetNextBlock(IlrForBlockExpression next) {
            nextBlock = next;
        }

        /// <summary>
        /// Explores the header parts and the body, and returns a for statement only when every part
        /// that is present explored without returning null.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override IlrStatement Explore(IlrRuleExplorer explorer) {
            IlrStatement[] newInit = null;
            IlrTest newTest = null;
            IlrStatement[] newNext = null;
            IlrStatement[] newActs = null;
            bool complete = true;

            IlrRulesetParser parser = explorer.parser;
            explorer.EnterBlock();
            // Same rule as foreach: the block ends at the end token if one exists, otherwise at
            // the opening brace or parenthesis. It counts as closed only if its closing token was
            // parsed.
            Token bToken = obrace != null ? obrace : opar;
            Token eToken = endToken != null ? endToken : bToken;
            bool eBrace = (obrace != null)
                ? cbrace != null
                : endToken != null;
            parser.DeclareForBlock(opar, eToken, eBrace);

            // The init block is explored first so that variables it declares are in scope for the
            // test, the next block and the body.
            if(initBlock != null) {
                newInit = initBlock.ExploreActions(explorer);
                complete &= newInit != null;
            }

            if(test != null) {
                newTest = test.Explore(explorer);
                complete &= newTest != null;
            }

            if(nextBlock != null) {
                // The next block gets its own nested scope, so a variable it declares does not
                // leak into the body.
                explorer.EnterBlock();
                newNext = nextBlock.ExploreActions(explorer);
                explorer.ExitBlock();
                complete &= newNext != null;
            }

            // Every header part that is present is explored, even after one has failed, so all
            // errors in the header are reported in one pass.
            parser.DeclareForStatements();
            explorer.EnterActionLoop();
            newActs = ExploreActions(explorer, null);
            explorer.ExitActionLoop();
            parser.EndCodeBlock();
            // Each enter call is matched before the completeness check, so an early return never
            // leaves a scope open.
            explorer.ExitBlock();
            complete &= newActs != null;

            if(complete == false) {
                return null;
            }

            // Absent header parts are passed as null; for example, for(;;) gives null init, test
            // and next.
            IlrForStatement action = new IlrForStatement(newInit,
                                                         newTest,
                                                         newNext,
                                                         newActs);
            SetSourceZone(explorer, action);
            return action;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void BuildSupport(IlrRulesetParser parser,
                                      IlrBlockSourceSupport support) {
            // Zones are added in source order, except that the next block's zones come after the
            // body's.
            if(initBlock != null) {
                initBlock.BuildBlock(parser, support);
            }
            if(test != null) {
                // The test zone is the span between the two semicolons.
                support.AddActionZone(parser.MakeSourceZone(semiColon1,
                                                            semiColon2));
            }
            BuildBlock(parser, support);
            if(nextBlock != null) {
                nextBlock.BuildBlock(parser, support);
            }
        }

        // BEGIN NotIRL

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override Token GetBeginToken() {
            return keyword;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override Token GetEndToken() {
            return cpar;
        }

        // END NotIRL

    }
}
