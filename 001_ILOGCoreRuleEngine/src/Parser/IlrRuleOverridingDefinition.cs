/*
 * Collects overriding declarations, each an overrider token with a list of overridden tokens, and
 * in the first exploration pass hands their token texts to the ruleset factory as overriding
 * relations. It makes no source support and does nothing in the second pass.
 */
using System.Collections;
using ILOG.CoreRuleEngine.Data;
using ILOG.CoreRuleEngine.Factory;
using ILOG.J2CsMapping.Collections;
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Parser
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrRuleOverridingDefinition : IlrDefinition
	{
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		private Token keyword;
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		private ArrayList relations;


		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal IlrRuleOverridingDefinition(Token keyword)
		{
			relations = new ArrayList();
			this.keyword = keyword;
		}

		/// <summary>
		/// Relations are kept in declaration order, and ExploreFirstPass registers them in that
		/// same order.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal void AddOverridingDeclaration(Token left, ArrayList right)
		{
			OverridingRelation relation = new OverridingRelation(left, right);
			ILOG.J2CsMapping.Collections.Collections.Add(relations, relation);
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override IlrSourceSupport MakeSupport(IlrRulesetParser parser)
		{
			return null;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override IlrBlockSourceSupport MakeBlockSupport(IlrRulesetParser parser)
		{
			return null;
		}

		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ExploreFirstPass(IlrRulesetParser parser)
		{
			IlrRulesetFactory factory = parser.ruleset;
			int size = relations.Count;
			// Nothing to register when no declaration was added.
			if (size == 0)
				return;

			for (int i = 0; i < size; i++)
			{
				OverridingRelation relation = (OverridingRelation)relations[i];
				string overrider = relation.overrider.image;

				// Only token images are passed on, so the factory receives names without token
				// positions.
				ArrayList overriden = new ArrayList();
				ArrayList list = relation.overriden;
				for (int j = 0, count = list.Count; j < count; j++)
				{
					Token overridenToken = (Token)list[j];
					string overridenString = overridenToken.image;
					ILOG.J2CsMapping.Collections.Collections.Add(overriden, overridenString);
				}
				factory.AddOverridingRelation(overrider, overriden);
			}

		}

		/// <summary>
		/// Nothing is left to do, since all relations were registered in the first pass.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal override void ExploreSecondPass(IlrRulesetParser parser)
		{
		}

		#region Nested types

		/// <summary>
		/// Holds one declaration; the constructor stores the caller's list reference rather than a
		/// copy.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		internal class OverridingRelation
		{
			[EditorBrowsableAttribute(EditorBrowsableState.Never)]
			internal Token overrider;
			[EditorBrowsableAttribute(EditorBrowsableState.Never)]
			internal ArrayList overriden;

			[EditorBrowsableAttribute(EditorBrowsableState.Never)]
			internal OverridingRelation(Token left, ArrayList right)
			{
				overrider = left;
				overriden = right;
			}
		}

		#endregion Nested types

	}
}
