/*
 * Holds a parsed else block as an action block, made from its keyword, braces, optional semicolon
 * token and action list. It yields no statement when explored and adds nothing to source support.
 */
using System.Collections;
using ILOG.CoreRuleEngine;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Data;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Parser{
[EditorBrowsable(EditorBrowsableState.Never)]
internal class IlrElseExpression : IlrActionBlockExpression{
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal IlrElseExpression(Token keyword,
                               Token obrace,
                               Token cbrace,
                               Token semiColon,
                               IList actions)
		:base(keyword,obrace,cbrace,semiColon,actions)
	{
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal override IlrStatement Explore(IlrRuleExplorer explorer)
	{
		// No statement is produced for an else block, so callers of Explore get null here.
		return null;
	}

	/// <summary>
	/// The empty body leaves the support untouched.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal override void BuildSupport(IlrRulesetParser parser, IlrBlockSourceSupport support)
	{
	}

}
}
