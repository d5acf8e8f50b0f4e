/*
 * Builds a temporal test stating that one event comes before another, with optional lower and
 * upper bounds. It maps the generic left and right event accessors onto the first and second
 * events of IlrBinaryTemporalTest.
 */
using System;

namespace ILOG.CoreRuleEngine.Factory
{
[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
public sealed class IlrBeforeTest : IlrBinaryTemporalTest
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public IlrBeforeTest(IlrValue leftEvent, IlrValue rightEvent, IlrValue lowerBound, IlrValue upperBound)
	{
		// An argument that is not an event is not stored. Both arguments must be non-null, since
		// each is asked IsEvent.
		if (leftEvent.IsEvent())
		{
			firstEvent = leftEvent;
		}
		if (rightEvent.IsEvent())
		{
			secondEvent = rightEvent;
		}
		this.lowerBound = lowerBound;
		this.upperBound = upperBound;
	}
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public IlrBeforeTest(IlrValue leftEvent, IlrValue rightEvent)
	{
		if (leftEvent.IsEvent())
		{
			firstEvent = leftEvent;
		}
		if (rightEvent.IsEvent())
		{
			secondEvent = rightEvent;
		}
		// Without explicit bounds, the lower bound becomes the factory's ZERO value and the upper
		// bound its NULL value, both taken from the left event's reflect.
		IlrReflect reflect = leftEvent.reflect;
		lowerBound = reflect.factory.ZERO;
		upperBound = reflect.factory.NULL;
	}
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public override IlrValue GetLeftEvent()
	{
		return GetFirstEvent();
	}
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public override void SetLeftEvent(IlrValue leftEvent)
	{
		SetFirstEvent(leftEvent);
	}
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public override IlrValue GetRightEvent()
	{
		return GetSecondEvent();
	}
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public override void SetRightEvent(IlrValue rightEvent)
	{
		SetSecondEvent(rightEvent);
	}
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public override System.Object ExploreTest(IlrFactoryExplorer explorer)
	{
		return explorer.ExploreTest(this);
	}
}
}
