/*
 * Turns a parsed if statement, with an optional test and an optional else block, into an
 * IlrIfStatement and records its source zones. The parser builds the node from the if keyword and
 * then fills in the test, the parentheses and the else part. Explore converts the test, the
 * then-block and the else-block in that order, and returns null as soon as any one of them fails.
 * BuildSupport adds the zone of the parenthesized test before the zones of both blocks.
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
	public class IlrIfElseExpression : IlrActionBlockExpression
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrTestExpression test;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal Token opar;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal Token cpar;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrElseExpression elsePart;
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrIfElseExpression(Token keyword) 
			: base(keyword, null, null, null, new ArrayList(5))
		{
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void  SetTest(IlrTestExpression test_0)
		{
			this.test = test_0;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void  SetElsePart(Token keyword)
		{
			// Each call replaces any earlier else part with a fresh, empty one.
			this.elsePart = new IlrElseExpression(keyword, null, null, null, new ArrayList(5));
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override IlrStatement Explore(IlrRuleExplorer explorer)
		{
			IlrTest test = null;
			// A missing test is allowed and gives an IlrIfStatement with a null test, but a test
			// that fails to convert drops the whole statement.
			if (this.test != null)
			{
				test = this.test.Explore(explorer);
				if (test == null)
				{
					return null;
				}
			}
			IlrStatement[] statements = ExploreActions(explorer, null);
			if (statements == null)
			{
				return null;
			}
			IlrIfStatement.ElseBlock @else = null;
			if (this.elsePart != null)
			{
				// Like the then-block, a failed else-block discards the entire if statement.
				IlrStatement[] elseStatements = this.elsePart.ExploreActions(explorer, null);
				if (elseStatements == null)
				{
					return null;
				}
				@else = new IlrIfStatement.ElseBlock(elseStatements);
			}
			IlrIfStatement result = new IlrIfStatement(test, statements, @else);
			SetSourceZone(explorer, result);
			return result;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void  BuildSupport(IlrRulesetParser parser, IlrBlockSourceSupport support)
		{
			// When no closing parenthesis was recorded, the zone covers only the opening one.
			IlrSourceZone zone = (this.cpar != null)?parser.MakeSourceZone(this.opar, this.cpar):parser.MakeSourceZone(this.opar);
			support.AddActionZone(zone);
			BuildBlock(parser, support);
			if (this.elsePart != null)
			{
				this.elsePart.BuildBlock(parser, support);
			}
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override Token GetBeginToken()
		{
			return this.keyword;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override Token GetEndToken()
		{
			return this.cpar;
		}
	}
}
