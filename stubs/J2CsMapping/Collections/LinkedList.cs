// Stands in for the Java-to-C# converter's runtime library ILOG.J2CsMapping (written from its callers).
using System;
using System.Collections;

namespace ILOG.J2CsMapping.Collections
{
	/// <summary>
	/// Java list class (java.util.LinkedList) on an ArrayList; reading past the end throws
	/// IndexOutOfRangeException, as Java's IndexOutOfBoundsException.
	/// </summary>
	[Serializable]
	public class LinkedList : ArrayList
	{
		public override object this[int index]
		{
			get
			{
				if (index < 0 || index >= Count)
					throw new IndexOutOfRangeException("Index: " + index + ", Size: " + Count);
				return base[index];
			}
		}
	}
}
