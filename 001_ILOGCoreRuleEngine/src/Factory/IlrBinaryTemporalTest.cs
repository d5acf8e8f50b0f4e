/*
 * Shared state for temporal tests over two events that are bounded by a lower and an upper value.
 * The first and second event slots are fixed, and each subclass decides which slot counts as left
 * and which as right; IlrAfterTest, for example, maps left to second. The event setters ignore any
 * value for which IsEvent is false and keep the old event. The bound setters store any value,
 * including null.
 */
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Factory
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class IlrBinaryTemporalTest:IlrBaseTest
	{
		
		/// <summary>
		/// The field is internal so that subclass constructors in the assembly can assign it
		/// directly.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrValue firstEvent;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrValue secondEvent;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrValue lowerBound, upperBound;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract IlrValue GetLeftEvent();

		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract void SetLeftEvent(IlrValue evt0);

		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract IlrValue GetRightEvent();

		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract void SetRightEvent(IlrValue evt0);

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrValue GetFirstEvent()
		{
			return firstEvent;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetFirstEvent(IlrValue evt0)
		{
			// A null argument throws NullReferenceException here instead of clearing the slot.
			if (evt0.IsEvent())
				firstEvent = evt0;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrValue GetSecondEvent()
		{
			return secondEvent;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetSecondEvent(IlrValue evt0)
		{
			if (evt0.IsEvent())
				secondEvent = evt0;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrValue GetLowerBound()
		{
			return lowerBound;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetLowerBound(IlrValue lowerBound_0)
		{
			lowerBound = lowerBound_0;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrValue GetUpperBound()
		{
			return upperBound;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetUpperBound(IlrValue upperBound_0)
		{
			upperBound = upperBound_0;
		}
	}
}
