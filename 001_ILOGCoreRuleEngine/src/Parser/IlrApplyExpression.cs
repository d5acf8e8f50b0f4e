/*
 * Models an apply block: an object expression followed by actions. Explore resolves the object
 * first and then builds the block's actions against that value, so the object must resolve before
 * any action is explored.
 */
using System.Collections;
using System.ComponentModel;

using ILOG.CoreRuleEngine.Factory;

using ILOG.CoreRuleEngine.Data;

namespace ILOG.CoreRuleEngine.Parser {
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrApplyExpression : IlrActionBlockExpression {
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrExpression objectExpression;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrApplyExpression(Token keyword, Token obrace, Token cbrace, Token semiColon, IlrExpression obj0, System.Collections.IList actions):base(keyword, obrace, cbrace, semiColon, actions) {
			{
				objectExpression = obj0;
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override IlrStatement Explore(IlrRuleExplorer explorer) {
			IlrValue obj0 = objectExpression.GetValue(explorer);
			// If the object can't be resolved, its collected errors go to the parser's reporter
			// and the actions are never explored.
			if (obj0 == null) {
				objectExpression.InsertErrors(explorer.parser);
				return null;
			}
			
			IlrStatement[] stats = ExploreActions(explorer, obj0);
			if (stats == null) {
				return null;
			}
			IlrApplyAction result = new IlrApplyAction(obj0, stats);
			SetSourceZone(explorer, result);
			return result;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void BuildSupport(IlrRulesetParser parser, IlrBlockSourceSupport support) {
			Token begin = objectExpression.GetBeginToken();
			Token end = objectExpression.GetEndToken();
			// The object expression's token span is registered as an action zone before the
			// block's own zones are built.
			support.AddActionZone(parser.MakeSourceZone(begin, end));
			BuildBlock(parser, support);
		}
	}
}
