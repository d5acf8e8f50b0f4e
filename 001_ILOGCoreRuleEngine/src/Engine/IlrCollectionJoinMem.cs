/*
 * Provides the join memory for heads that come from a collection navigated from each tail. Every
 * method first loads the tail into the match context and then reads the collection for that tail.
 * A null collection means there are no heads. Elements must be non-null, of the tested type and
 * pass the discrimination tests, and they may then be checked against the join tests. InitTail and
 * AddTail build head partials directly. UpdateTail marks each matching head with DO_ADD or
 * DO_UPDATE and leaves the rest to CustomUpdateTail.
 */
using ILOG.J2CsMapping.Collections;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Inset;
namespace ILOG.CoreRuleEngine.Engine
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public sealed class IlrCollectionJoinMem : IlrCustomJoinMem
	{
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal IlrCollectionJoinMem(IlrEngine engine, IlrJoinNode joinNode)
			: base(engine, joinNode)
		{
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void Explore(IlrContextExplorer explorer)
		{
			explorer.ExploreJoinMem(this);
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override bool IsObjectEnumerated(IlrMatchContext env, IlrPartial tail, object head)
		{
			// The tail is loaded first because the navigated collection is computed from the
			// tail's objects.
			tail.Init(env, level);
			System.Collections.ICollection iCollection = (System.Collections.ICollection)GetNavigatedObject(env);
			if (iCollection == null)
			{
				return false;
			}
			IIterator iterator = new IteratorAdapter(iCollection.GetEnumerator());
			while (iterator.HasNext())
			{
				object target = iterator.Next();
				if (support.SameObject(head, target))
				{
					return true;
				}
			}
			return false;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void InitTail(IlrPartial tail, IlrSubPartial subPartials)
		{
			IlrMatchContext env = engine.matchContext;
			tail.Init(env, level);
			System.Collections.ICollection iCollection = (System.Collections.ICollection)GetNavigatedObject(env);
			if (iCollection == null)
			{
				return;
			}
			IIterator iterator = new IteratorAdapter(iCollection.GetEnumerator());
			// Heads are enumerated here only when there are no tail events and no head event.
			// Otherwise subPartials is left unchanged.
			if (hasTailEvents == false)
			{
				if (!isHeadEvent)
				{
					while (iterator.HasNext())
					{
						object obj = iterator.Next();
						if (obj != null && tester.IsInstance(obj))
						{
							if (EvaluateDiscTests(env, obj))
							{
								// When objectNotTested is set, the join tests are skipped and any
								// element that passed the discrimination tests becomes a head.
								if (objectNotTested)
								{
									IlrPartial head = new IlrPartial(obj, tail);
									subPartials.Insert(head);
								}
								else
								{
									if (Evaluate(env, obj, tail))
									{
										IlrPartial head = new IlrPartial(obj, tail);
										subPartials.Insert(head);
									}
								}
							}
						}
					}
				}
			}
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void AddTail(IlrPartial tail, IlrSubPartial subPartials, int mask)
		{
			IlrMatchContext env = engine.matchContext;
			tail.Init(env, level);
			System.Collections.ICollection iCollection = (System.Collections.ICollection)GetNavigatedObject(env);
			if (iCollection == null)
			{
				return;
			}
			IIterator iterator = new IteratorAdapter(iCollection.GetEnumerator());
			while (iterator.HasNext())
			{
				object obj = iterator.Next();
				if (obj != null && tester.IsInstance(obj))
				{
					if (EvaluateDiscTests(env, obj))
					{
						// A zero testMask means there are no join tests to run. Each head that is
						// accepted is inserted and then passed to AddPartial with the caller's
						// mask.
						if (testMask == 0 || Evaluate(env, obj, tail))
						{
							IlrPartial head = new IlrPartial(obj, tail);
							subPartials.Insert(head);
							AddPartial(head, subPartials, mask);
						}
					}
				}
			}
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal override void UpdateTail(IlrPartial tail, IlrSubPartial subPartials, bool flag, int mask)
		{
			IlrMatchContext env = engine.matchContext;
			tail.Init(env, level);
			System.Collections.ICollection iCollection = (System.Collections.ICollection)GetNavigatedObject(env);
			if (iCollection == null)
			{
				return;
			}
			IIterator iterator = new IteratorAdapter(iCollection.GetEnumerator());
			// Join tests run only if the change mask touches them. For example, testMask 0b0101
			// with mask 0b0010 gives 0, so they are skipped, while mask 0b0100 gives 0b0100, so
			// they run.
			bool skipTests = (testMask & mask) == 0;
			while (iterator.HasNext())
			{
				object obj = iterator.Next();
				if (obj != null && tester.IsInstance(obj))
				{
					if (EvaluateDiscTests(env, obj))
					{
						if (skipTests)
						{
							// Existing heads are found through support, so an element already in
							// subPartials is marked DO_UPDATE instead of being inserted a second
							// time.
							IlrPartial ilrPartial = subPartials.GetHead(obj, support);
							if (ilrPartial == null)
							{
								IlrPartial newPartial = new IlrPartial(obj, tail);
								subPartials.Insert(newPartial);
								// A new head is inserted and marked DO_ADD. The event itself is
								// left to CustomUpdateTail.
								newPartial.AddTransientProp(IlrCustomJoinMem.DO_FLAG, IlrCustomJoinMem.DO_ADD);
							}
							else
							{
								ilrPartial.AddTransientProp(IlrCustomJoinMem.DO_FLAG, IlrCustomJoinMem.DO_UPDATE);
							}
						}
						else
						{
							if (Evaluate(env, obj, tail))
							{
								IlrPartial ilrPartial = subPartials.GetHead(obj, support);
								if (ilrPartial == null)
								{
									IlrPartial newPartial = new IlrPartial(obj, tail);
									subPartials.Insert(newPartial);
									newPartial.AddTransientProp(IlrCustomJoinMem.DO_FLAG, IlrCustomJoinMem.DO_ADD);
								}
								else
								{
									ilrPartial.AddTransientProp(IlrCustomJoinMem.DO_FLAG, IlrCustomJoinMem.DO_UPDATE);
								}
							}
						}
					}
				}
			}
			// CustomUpdateTail acts on the marks set above, with the caller's flag and mask.
			CustomUpdateTail(subPartials, flag, mask);
		}
	}
}
