using ILOG.Rules.Collections.Generic;
using System.Collections.Generic;

namespace ILOG.Rules.BusinessModel
{
	/// <summary>
	/// Represents a collection of <see cref="BomParameter"/> elements.
	/// </summary>
	public class BomParameterCollection : CollectionBase<BomParameter>
	{
		/// <summary>
		/// Constructs an empty <see cref="BomParameterCollection"/> instance.
		/// </summary>
		public BomParameterCollection()
		{
		}

		/// <summary>
		/// Constructs a <see cref="BomParameterCollection"/> instance with
		/// the contents of a given enumerable.
		/// </summary>
		/// <param name="parameters">The parameters.</param>
		/// <exception cref="System.ArgumentNullException">If parameters is null.</exception>
		public BomParameterCollection(IEnumerable<BomParameter> parameters)
			: base(new List<BomParameter>(parameters))
		{
		}

		/// <summary>
		/// Returns the index (offset) of a parameter in this collection.
		/// </summary>
		/// <param name="value">The parameter.</param>
		/// <returns>The index of the given parameter
		/// in this parameter collection, or -1 if the parameter is not in this collection.</returns>
		public int IndexOf(BomParameter value)
		{
			// Lookup uses the inner list's equality, so a parameter that is not in this collection
			// yields -1 rather than an exception.
			return InnerList.IndexOf(value);
		}

		/// <summary>
		/// Gets the <see cref="BomParameter"/> at the given index.
		/// </summary>
		public BomParameter this[int index]
		{
			get
			{
				return InnerList[index];
			}
		}

		/// <summary>
		/// Shared empty instance; internal code can reach Add or Clear on it, so adding to it would
		/// leak parameters into every user of the shared value.
		/// </summary>
		internal readonly static BomParameterCollection EmptyParameters = new BomParameterCollection();

		#region Internal use only

		internal void Clear()
		{
			InnerList.Clear();
		}

		internal void Remove(BomParameter parameter)
		{
			InnerList.Remove(parameter);
		}

		internal void Add(BomParameter parameter)
		{
			InnerList.Add(parameter);
		}

		internal void AddRange(BomParameterCollection parameters, int startIdx, int count)
		{
			// Turns count into an exclusive end index; with startIdx 2 and count 3 the loop copies
			// indices 2, 3 and 4.
			count += startIdx;
			for (int i = startIdx; i < count; i++)
			{
				// No bounds check is made here, so startIdx plus count must not run past the
				// source, or the indexer throws part way after some items were already added.
				InnerList.Add(parameters[i]);
			}
		}

		internal void AddRange(BomParameter[] parameters, int startIdx, int count)
		{
			// Same exclusive-end arithmetic as the collection overload; for a 5-element array,
			// startIdx 1 and count 4 copies indices 1 to 4.
			count += startIdx;
			for (int i = startIdx; i < count; i++)
			{
				InnerList.Add(parameters[i]);
			}
		}

		#endregion
	}
}
