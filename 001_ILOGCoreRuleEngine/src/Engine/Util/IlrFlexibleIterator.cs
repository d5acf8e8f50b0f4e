////////////////////////////////////////////////////////////////////////////////
// File: ilrflexibleiterator.cs
////////////////////////////////////////////////////////////////////////////////
namespace ILOG.CoreRuleEngine.Engine.Util
{
	using System;
	using System.ComponentModel;
	/// <summary>
	/// Wraps another iterator and passes each element it yields through a converter, so one entry
	/// iterator can serve as either a key iterator or a value iterator.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrFlexibleIterator : IlrIterator
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrIterator iterator;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrConverter converter;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrFlexibleIterator( IlrIterator iterator_0, IlrConverter converter_1 ):base()
		{
			this.iterator = iterator_0;
			this.converter = converter_1;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual object Peek()
		{
			// The converter runs on every call, so Peek followed by Next converts the same element
			// twice. It also receives whatever the inner iterator returns at the end, such as
			// null.
			return(converter.Convert(iterator.Peek()));
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual object Next()
		{
			return(converter.Convert(iterator.Next()));
		}
	}
}
