using System;
using System.Collections;
using ILOG.CoreRuleEngine.Bom;
using ILOG.J2CsMapping.Collections;
using Collections = ILOG.J2CsMapping.Collections.Collections;
namespace ILOG.CoreRuleEngine.Bom.Util
{
	/// <summary>
	/// A list which contains all the elements of multiple sub-lists, in a given order.
	/// <para>
	/// No memory is used to store all the elements at creation time; all the elements
	/// of the sublists are added in real time when the list is accessed.
	/// </para>
	/// </summary>
	public class IlrConcatenationList : ArrayList
	{
		
		/// <summary>
		/// Sublists are held by reference, so later changes to them show through this list. Null
		/// lists never get in, because every constructor goes through AddSubList.
		/// </summary>
		private ArrayList sublists;
		
		/// <summary>Empty constructor.</summary>
		public IlrConcatenationList():base()
		{
			sublists = new ArrayList();
		}
		
		/// <summary>Constructor with 2 sublists.</summary>
		public IlrConcatenationList(IList list1, IList list2):base()
		{
			sublists = new ArrayList();
			AddSubList(list1);
			AddSubList(list2);
		}
		
		/// <summary>Constructor with 3 sublists.</summary>
		public IlrConcatenationList(IList list1, IList list2, IList list3):base()
		{
			sublists = new ArrayList();
			AddSubList(list1);
			AddSubList(list2);
			AddSubList(list3);
		}
		
		/// <summary>Constructor with several(s) sublists).</summary>
		public IlrConcatenationList(IList[] lists):base()
		{
			sublists = new ArrayList();
			for (int i = 0; i < lists.Length; i++)
			{
				AddSubList(lists[i]);
			}
		}
		
		/// <summary>
		/// Get the sublist described by <paramref name="index"/>.
		/// </summary>
		/// <returns>The sublist found, or null</returns>
		public IList GetSubList(int index)
		{
			if (index < 0 || index >= sublists.Count)
			{
				return null;
			}
			return (IList)sublists[index];
		}
		
		/// <summary>
		/// Adds a sublist in the list
		/// </summary>
		/// <param name="list">
		/// A <see cref="IList"/> : the sublist to add
		/// </param>
		/// <returns>Itself for chaining calls.</returns>
		public IlrConcatenationList AddSubList(IList list)
		{
			// Null sublists are skipped, so they add nothing to Size or Get.
			if (list != null)
				sublists.Add(list);
			return this;
		}
		
		/// <summary>
		/// Appends the specified item to the sublists of the list.
		/// </summary>
		/// <remarks>This list is not used to store the added object.</remarks>
		/// <param name="item">item to add to the sublists.</param>
		/// <returns>Itself for chaining calls.</returns>
		public IlrConcatenationList AddItem(Object item)
		{
			// A null item is ignored; otherwise it becomes a one-element sublist placed after all
			// current sublists.
			if (item != null)
			{
				/* Building a temporary list allows us to choose the position of
				* the added object without copying the list of its sublists. */
				IList temp = J2CsMapping.Collections.Collections.SingletonList(item);
				AddSubList(temp);
			}
			return this;
		}
		
		public bool IsMutable()
		{
			return false;
		}
		
		public override void Clear()
		{
			// Drops only the references to the sublists; the lists themselves are left untouched.
			sublists.Clear();
		}
		
		/// <summary>
		/// Gets the element at the specified index
		/// <para>
		/// Elements in the list are in the same order as the order in which sublists were 
		/// specified. Nulls are ignored.
		/// </para>
		/// </summary>
		/// <param name="index">The position of the target element.</param>
		/// <returns>The target element, or null if the index is outside the bounds of the list.</returns>
		public  object Get(int index)
		{
			if (index >= 0)
			{
				// Subtracts each sublist's size until the index falls inside one. Example: sizes 2
				// and 3 with index 3 gives 3 - 2 = 1, so element 1 of the second sublist is
				// returned. Cost grows with the number of sublists.
				for (int i = 0; i < sublists.Count; i++)
				{
					IList list = (IList) sublists[i];
					
					// The object is stored on the current sub-list
					if (list != null)
					{
						if (index < list.Count)
						{
							return list[index];
						}
						index -= list.Count;
					}
				}
			}
			
			// Negative or past-the-end indexes return null instead of throwing.
			return null;
		}
		
		/// <summary> Gets the size of this concatenation list.</summary>
		public  int Size()
		{
			// Recomputed on every call, so it follows changes made to the sublists.
			int sum = 0;
			for (int i = 0; i < sublists.Count; i++)
			{
				IList list = (IList) sublists[i];
				if (list != null)
				{
					sum += list.Count;
				}
			}
			return sum;
		}

		public override IEnumerator GetEnumerator(){
			return new ConcatenationListEnumerator(this);
		}

		public override int Count
		{
			get { return Size(); }
		}

		public override object this[int index]
		{
			get
			{
				if (index < 0 || index >= Size())
					throw new ArgumentOutOfRangeException("index");
				return Get(index);
			}
		}

		public override void CopyTo(Array array, int arrayIndex)
		{
			int size = Size();
			for (int i = 0; i < size; i++)
				array.SetValue(Get(i), arrayIndex + i);
		}

	}
	internal class ConcatenationListEnumerator : IEnumerator
	{
		IlrConcatenationList list;
		object current;
		int index;
		public ConcatenationListEnumerator(IlrConcatenationList list)
		{
			this.list = list;
		}
		public bool MoveNext()
		{
			// Size and Get are evaluated again on every step, so each move rescans the sublists
			// and items added meanwhile are picked up.
			if (index < list.Size())
			{
				current = list.Get(index++);
				return true;
			}
			else
				return false;
		}
		/// <summary>
		/// The index is not reset, so an exhausted enumerator stays exhausted.
		/// </summary>
		public void Reset()
		{
		}
		public object Current
		{
			// Null before the first MoveNext; after the end it still holds the last element.
			get{return current;}
		}
	}
}
