using System;
using System.ComponentModel;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Util;

namespace ILOG.CoreRuleEngine.Bom.Util
{
    /// <summary>
    /// Utility static methods that manage collections.
    /// </summary>
	[ EditorBrowsable(EditorBrowsableState.Never) ]
    public sealed class IlrCollections
    {
        /// <summary>
        /// Holds only static helpers.
        /// </summary>
        [ EditorBrowsable(EditorBrowsableState.Never) ]
        private IlrCollections()
        {
            // private constructor, so that no instance of
            // IlrCollections can be created.
        }

        /// <summary>
        /// Collects the elements of an iterator into a list and sorts them. 
        /// </summary>
		/// <param name="iter"> The iterator over the elements to be sorted.</param>
		/// <param name="c"> The comparator to determine the order of the list.</param>
		/// <returns>sorted list in ascending order according to the specified comparator</returns>
		[ EditorBrowsable(EditorBrowsableState.Never) ]
		public static System.Collections.IList Sort(IIterator iter, System.Collections.IComparer c)
		{

			// Create collection of all elements
			System.Collections.IList result = new System.Collections.ArrayList();
			// Consumes the iterator, so it is exhausted afterwards. A null iterator throws, unlike
			// in Vector.
			while (iter.HasNext())
			{
				ILOG.J2CsMapping.Collections.Collections.Add(result, iter.Next());
			}
			
			// Sort *including* duplicates
			ILOG.J2CsMapping.Collections.Collections.Sort(result, c);
			
			return result;
        }

    	/// <summary>
    	/// Creates a <code>Vector</code> from the elements of an <code>Iterator</code>.
       	/// </summary>
		/// <param name="iter"> The iterator that contains the elements to be added to the vector.</param>
		/// <returns>A vector of the elements in the input iterator.</returns>
		[ EditorBrowsable(EditorBrowsableState.Never) ]
    	public static System.Collections.ArrayList Vector(IIterator iter)
    	{
			System.Collections.ArrayList v = new System.Collections.ArrayList();
			// A null iterator gives an empty list rather than an error.
			if (iter != null)
			{
				while (iter.HasNext())
				{
					v.Add(iter.Next());
				}
			}
			return v;
        }
        
        /// <summary>
        /// Creates a <code>Vector</code> from the elements of a 
        /// <code>Collection</code>.
        /// </summary>
		/// <param name="list"> The list that contains the elements to be added to the vector.</param>
		/// <returns>A vector of the elements in the input list.</returns>
		[ EditorBrowsable(EditorBrowsableState.Never) ]
		public static System.Collections.ArrayList Vector(System.Collections.IList list) 
		{
			if(list != null) 
			{
				// Makes a shallow copy: changes to the result do not change the input list, but
				// the elements themselves are shared.
				System.Collections.ArrayList result = new System.Collections.ArrayList(list);
				return result;
			}
			return new System.Collections.ArrayList();
		}
    	
    	/// <summary>
    	/// Returns the size of the list.
       	/// </summary>
		/// <param name="list">The list for which its size is to be determined.</param>
		/// <returns>The size of the list, if not null. Otherwise it answers 0.</returns>
		[ EditorBrowsable(EditorBrowsableState.Never) ]
		public static int GetSize(System.Collections.IList list) 
		{
			// A null list counts as empty, so callers need no null check before using the size.
			if (list != null) 
			{
				return list.Count;
			}
			return 0;
		}
		
		/// <summary>
		/// Returns the length of the array.
		/// </summary>
		/// <param name="array">The array for which its length is to be determined.</param>
		/// <returns>The length of the array, if not null. Otherwise it answers 0.</returns>
		[ EditorBrowsable(EditorBrowsableState.Never) ]
		public static int GetSize(System.Object[] array) 
		{
			if (array != null) 
			{
				return array.Length;
			}
			return 0;
		}
    }
}
