/*
 * Base for parsed control nodes in a flow, built with or without label tokens; subclasses name
 * their kind through KindToString, which ToString uses when no label exists.
 */
using System;
using ILOG.CoreRuleEngine;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Data;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Parser{
[EditorBrowsable(EditorBrowsableState.Never)]
public abstract class IlrControlNodeExpression : IlrFlowNodeExpression{

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal abstract String KindToString();

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal IlrControlNodeExpression(IlrFlowDefinition flow, Token keyword)
		:base(flow, keyword)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
	internal IlrControlNodeExpression(IlrFlowDefinition flow, Token keyword, Token[] tlabel)
		:base(flow, keyword,tlabel)
    {
    }

	[EditorBrowsable(EditorBrowsableState.Never)]
	public override String ToString()
    {
        // Without label tokens the name field stays null, so the node prints as its kind instead.
        if (name == null) return KindToString() ;
		return name;
	}

}
}
