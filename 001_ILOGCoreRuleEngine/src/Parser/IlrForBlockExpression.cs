/*
 * Holds the actions of a block in the order AddStatement receives them and turns them into
 * statements or source support on request. Explore yields no statement of its own. The owner must
 * call ExploreActions, which explores every action and returns their statements only when all
 * succeed, and BuildBlock, which builds each action's support one level deeper.
 */
namespace ILOG.CoreRuleEngine.Parser
{
	using System.Collections;
	using ILOG.J2CsMapping.Text;
	using ILOG.J2CsMapping.Collections;
	using ILOG.J2CsMapping.Util;
	using ILOG.CoreRuleEngine.Bom;
	using ILOG.CoreRuleEngine.Factory;
	using ILOG.CoreRuleEngine.Util;
	using ILOG.CoreRuleEngine.Data;
	using ILOG.CoreRuleEngine.Util.Prefs;
	using System.ComponentModel;
	
	
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrForBlockExpression : IlrActionExpression
	{
		/// <summary>
		/// Action expressions in insertion order; ExploreActions and BuildBlock walk them in that
		/// order.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IList actions;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrForBlockExpression(Token beginToken, Token endToken)
		{
			actions = new System.Collections.ArrayList(5);
			this.beginToken = beginToken;
			this.endToken = endToken;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override IlrStatement Explore(IlrRuleExplorer explorer)
		{
			return null;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrStatement[] ExploreActions(IlrRuleExplorer explorer)
		{
			int size = actions.Count;
			IList statements = new System.Collections.ArrayList(size);
			bool status = true;
			for (int i = 0; i < size; i++)
			{
				IlrActionExpression action = (IlrActionExpression) actions[i];
				IlrStatement statement = action.Explore(explorer);
				if (statement != null)
				{
					J2CsMapping.Collections.Collections.Add(statements, statement);
				}
				else
				{
					status = false;
				}
			}
			// Every action is explored before this test, so one failed action still lets the
			// others run, and the block then yields null rather than a partial array.
			if (!status)
			{
				return null;
			}
			return (IlrStatement[]) J2CsMapping.Collections.Collections.ToArray(statements, new IlrStatement[statements.Count]);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void BuildBlock(IlrRulesetParser parser, IlrBlockSourceSupport support)
		{
			// The level is raised for the actions and lowered afterwards, so the support ends at
			// the level it started from.
			support.IncrementLevel();
			int size = actions.Count;
			for (int i = 0; i < size; i++)
			{
				IlrActionExpression action = (IlrActionExpression) actions[i];
				action.BuildSupport(parser, support);
			}
			support.DecrementLevel();
		}
		
		/// <summary>
		/// Empty; the block's actions get their support only through BuildBlock.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override void  BuildSupport(IlrRulesetParser parser, IlrBlockSourceSupport support)
		{
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal void  AddStatement(IlrActionExpression action)
		{
			J2CsMapping.Collections.Collections.Add(actions, action);
		}
	}
}
