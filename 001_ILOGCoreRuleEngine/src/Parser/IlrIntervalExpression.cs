/*
 * Represents an interval written as two bound expressions between two delimiter tokens, and
 * evaluates it to an IlrIntervalValue. Whether each bound is open is fixed in the constructor from
 * the kind of its delimiter token. GetValue evaluates both bounds before it combines them.
 */
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Util.Prefs;
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Parser
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrIntervalExpression : IlrExpression
	{
        [EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrExpression left;

        [EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrExpression right;

        [EditorBrowsable(EditorBrowsableState.Never)]
		internal Token leftToken;

        [EditorBrowsable(EditorBrowsableState.Never)]
		internal Token rightToken;

        [EditorBrowsable(EditorBrowsableState.Never)]
		internal bool leftopen;

        [EditorBrowsable(EditorBrowsableState.Never)]
		internal bool rightopen;

        [EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrIntervalExpression(IlrExpression left_0, IlrExpression right_1, Token leftToken_2, Token rightToken_3)
		{
			this.left = left_0;
			this.right = right_1;
			this.leftToken = leftToken_2;
			this.rightToken = rightToken_3;
			// A bound is closed only when its token has the exact kind tested here (130 on the
			// left, 131 on the right), and any other delimiter makes it open.
			this.leftopen = leftToken_2.kind != 130;
			this.rightopen = rightToken_3.kind != 131;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override Token GetBeginToken()
		{
			return this.leftToken;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override Token GetEndToken()
		{
			return this.rightToken;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override IlrValue GetValue(IlrRuleExplorer explorer)
		{
			IlrRulesetParser parser = explorer.parser;
			IlrValue leftvalue = left.GetValue(explorer);
			if (leftvalue == null)
			{
				left.InsertErrors(parser);
			}
			// The right bound is evaluated even when the left one has failed, so errors from both
			// sides are reported in one pass before null is returned.
			IlrValue rightvalue = right.GetValue(explorer);
			if (rightvalue == null)
			{
				right.InsertErrors(parser);
			}
			if (leftvalue == null || rightvalue == null)
			{
				return null;
			}
			return new IlrIntervalValue(parser.GetReflect(), leftvalue, rightvalue, leftopen, rightopen);
		}
	}
}
