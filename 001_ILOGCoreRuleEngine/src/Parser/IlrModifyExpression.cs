/*
 * Converts a modify statement, made of an object expression and a braced block of actions, into an
 * IlrModifyAction. Explore evaluates the target first and then explores the actions against it. It
 * rejects a block that fails to convert and a block that is empty. The refresh flag given to the
 * constructor becomes the action's flushing setting.
 */
using ILOG.CoreRuleEngine.Data;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Util;
using ILOG.CoreRuleEngine.Util.Prefs;
using ILOG.J2CsMapping.Util.Logging;
using System.Collections;
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Parser
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrModifyExpression : IlrApplyExpression
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal bool refresh;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrModifyExpression(Token keyword, Token obrace, Token cbrace, Token semiColon, IlrExpression obj0, IList actions, bool flag):base(keyword, obrace, cbrace, semiColon, obj0, actions)
		{
			refresh = flag;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override IlrStatement Explore(IlrRuleExplorer explorer)
		{
			IlrRulesetParser parser = explorer.parser;
			IlrSourceSupport support = parser.support;
			IlrValue target = objectExpression.GetValue(explorer);
			if (target == null)
			{
				objectExpression.InsertErrors(parser);
				return null;
			}
			// Unlike the if/else block, the actions here are explored with the evaluated target
			// instead of null.
			IlrStatement[] stmts = ExploreActions(explorer, target);
			if (stmts == null)
			{
				return null;
			}
			// An empty block is an error, not a no-op: a modify whose braces hold no actions
			// reports messages.Rule.22 over the span from the opening brace to the closing one.
			if (stmts.Length == 0)
			{
				IlrSourceZone zone = parser.MakeSourceZone(obrace, cbrace);
				string msg = IlrMessages.GetMessage("messages.Rule.22");
				IlrParserError error = new IlrParserError(zone, msg, support, parser.currentDefinition);
				error.errorPlace = parser.currentParsedSection;
				parser.reporter.InsertError(error);
				return null;
			}
			IlrModifyAction result = new IlrModifyAction(target, stmts);
			result.SetFlushing(refresh);
			return result;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void  BuildSupport(IlrRulesetParser parser, IlrBlockSourceSupport support)
		{
			Token begin = objectExpression.GetBeginToken();
			Token end = objectExpression.GetEndToken();
			// Zones are appended in this order: the target expression, then the block contents,
			// then the keyword.
			support.AddActionZone(parser.MakeSourceZone(begin, end));
			BuildBlock(parser, support);
			support.AddActionZone(parser.MakeSourceZone(keyword));
		}
	}
}
