/*
 * Represents a rule variable bound to an object, usually through the condition that matches it,
 * and decides when two such variables are equivalent at a given comparison level. At level -1 they
 * must be the same instance, or share a condition index and a matching class-condition clause and
 * enumerator. At level 0 any two objects that both have conditions match, and at other levels only
 * the condition indexes are compared. GetLocationIndex uses the same level rule and falls back to
 * VARIABLE_INDEX where no condition index applies.
 */
using System;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Engine.Base;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Base
{


	/// <summary>A run-time value that represents an object</summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrRtObjectValue:IlrRtValue
	{
		/// <summary>
		/// A mutable static shared by every instance; GetLocationIndex returns it for level 0 or
		/// for objects without a condition.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static int VARIABLE_INDEX = 20;

		/// <summary>The matching condition</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRtCondition condition;

		/// <summary>True if the object is global</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool global;

		/// <summary>Create a new expression of type object.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRtObjectValue(IlrRtCondition cond, IlrReflectClass clazz):base(cond.rule.GetContextClass().GetReflect(), clazz)
		{
			// The base call has already dereferenced cond and its rule, so cond is non-null here;
			// global starts false in both constructors.
			this.global = false;
			this.condition = cond;
		}

		/// <summary>Create a new expression of type object.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrRtObjectValue(IlrReflectClass clazz):base(clazz.GetReflect(), clazz)
		{
			// This constructor leaves condition null, so equivalence falls back to the global-flag
			// check.
			this.global = false;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool IsEquivalentTo(IlrRtValue arg, int level)
		{
			arg = IlrRtValue.UnwrapValue(arg);
			if (!(arg is IlrRtObjectValue))
			{
				return false;
			}
			IlrRtObjectValue objArg = (IlrRtObjectValue) arg;

			// Without a condition, the only match is another condition-less object with the same
			// global flag; a global and a non-global object never match.
			if (this.condition == null)
			{
				return (this.global == objArg.global && objArg.condition == null);
			}

			if (objArg.condition == null)
			{
				return false;
			}

			switch (level)
			{
				case -1: 
					return this == objArg || (this.condition.index == objArg.condition.index && this.IsConditionEquivalentTo(objArg.condition, level));
				case 0: 
					return true;
				default: 
					return this.condition.index == objArg.condition.index;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool IsConditionEquivalentTo(IlrRtCondition condition_0, int level)
		{
			if (this.condition is IlrRtClassCondition && condition_0 is IlrRtClassCondition)
			{
				IlrRtClassCondition ccond0 = (IlrRtClassCondition) this.condition;
				IlrRtClassCondition ccond1 = (IlrRtClassCondition) condition_0;
				System.String clause0 = ccond0.clause;
				System.String clause1 = ccond1.clause;

				// Clause can be null for global conditions
				if (clause0 == null)
					return (clause1 == null);

				// Different clauses, a null clause1, or non-class conditions give false; equal
				// clauses defer to the enumerators at the same level.
				if (clause1 != null && clause0.Equals(clause1))
				{
					IlrRtValue enumerator0 = ccond0.enumerator;
					IlrRtValue enumerator1 = ccond1.enumerator;

					return enumerator0.IsEquivalentTo(enumerator1, level);
				}
			}

			return false;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetLocationIndex(int level)
		{
			if (level == 0 || this.condition == null)
			{
				return VARIABLE_INDEX;
			}
			return this.condition.index;
		}


		/// <summary>Returns true if this object variable is event</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsEvent()
		{
			// True only when the condition is a class condition flagged as an event; a null
			// condition gives false.
			return (this.condition is IlrRtClassCondition && ((IlrRtClassCondition) this.condition).eventCondition);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override System.Object ExploreValue(IlrValueExplorer explorer)
		{
			return explorer.ExploreValue(this);
		}
	}
}
