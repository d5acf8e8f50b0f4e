/*
 * Base for parse elements that know their first and last tokens. It turns that token span into a
 * source zone and attaches the zone to the elements built from it.
 */
namespace ILOG.CoreRuleEngine.Parser
{
    using ILOG.CoreRuleEngine.Factory;
    using ILOG.CoreRuleEngine.Data;

    /// <summary> BNF Parsing Element.</summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public abstract class IlrParsingElement
    {
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal abstract Token GetBeginToken();
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal abstract Token GetEndToken();
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrParsingElement()
        {
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrSourceZone GetSourceZone(int[] positions)
        {
            // The zone starts at the first token's begin line and column and ends at the last
            // token's end line and column. If either token is missing, there is no zone.
            Token firstToken = this.GetBeginToken();
            Token lastToken = this.GetEndToken();
            if (firstToken == null || lastToken == null)
            {
                return null;
            }
            int beginLine = firstToken.beginLine;
            int beginColumn = firstToken.beginColumn;
            int endLine = lastToken.endLine;
            int endColumn = lastToken.endColumn;
            return new IlrSourceZone(beginLine, beginColumn, endLine, endColumn, positions);
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void SetSourceZone(IlrRuleExplorer explorer, IlrSourceElement element)
        {
            // Zones are attached only when the parser has line positions, which are passed into
            // the zone. A missing token still sets a null zone on the element here.
            if (explorer.parser.HasLinePositions())
            {
                element.SetSourceZone(GetSourceZone(explorer.parser.linePositions));
            }
        }
    }
}
