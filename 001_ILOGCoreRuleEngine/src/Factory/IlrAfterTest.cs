/*
 * Builds an "after" temporal test between two events. The right event is stored as the first event
 * and the left as the second, so the left and right accessors read and write the swapped slots.
 * Each constructor stores an argument only if IsEvent reports it as an event; otherwise that slot
 * stays null. Without explicit bounds, the lower bound defaults to the factory's ZERO and the
 * upper to its NULL.
 */
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Factory
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrAfterTest:IlrBinaryTemporalTest
	{

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrAfterTest(IlrValue leftEvent, IlrValue rightEvent, IlrValue lowerBound, IlrValue upperBound)
		{
			if (rightEvent.IsEvent())
				firstEvent = rightEvent;
			if (leftEvent.IsEvent())
				secondEvent = leftEvent;
			this.lowerBound = lowerBound;
			this.upperBound = upperBound;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrAfterTest(IlrValue leftEvent, IlrValue rightEvent)
		{
			if (rightEvent.IsEvent())
				firstEvent = rightEvent;
			if (leftEvent.IsEvent())
				secondEvent = leftEvent;
			// The default bounds come from the left value's reflect factory, and this applies
			// whether or not it is an event.
			IlrReflect reflect = leftEvent.reflect;
			lowerBound = reflect.factory.ZERO;
			upperBound = reflect.factory.NULL;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override IlrValue GetLeftEvent()
		{
			// Left maps to the second slot, so GetLeftEvent and GetSecondEvent always return the
			// same value.
			return GetSecondEvent();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void SetLeftEvent(IlrValue leftEvent)
		{
			SetSecondEvent(leftEvent);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override IlrValue GetRightEvent()
		{
			return GetFirstEvent();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void SetRightEvent(IlrValue rightEvent)
		{
			SetFirstEvent(rightEvent);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override System.Object ExploreTest(IlrFactoryExplorer explorer)
		{
			return explorer.ExploreTest(this);
		}
	}
}
