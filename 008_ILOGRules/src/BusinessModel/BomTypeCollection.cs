/*
 * Holds business types keyed by their full name, so adding a type whose full name is already
 * present replaces the earlier one at the same position.
 */
using System.Collections;
using System.Collections.Generic;
using ILOG.Rules.Collections.Generic;

namespace ILOG.Rules.BusinessModel
{
	public class BomTypeCollection : IndexedCollection<BomType>
	{
		internal static readonly BomTypeCollection EmptyTypes = new BomTypeCollection();

		public BomTypeCollection()
			: this(null)
		{
		}

		public BomTypeCollection(ICollection<BomType> types)
			: base(delegate(BomType type) { return type.FullName; }, types)
		{
		}

		public new BomType this[int index]
		{
			get { return InnerList[index]; }
		}

		/// <summary>
		/// Adds only the types whose full name is absent, so on a clash the type already held is
		/// kept, whereas Add would replace it.
		/// </summary>
		internal void Merge(BomTypeCollection types)
		{
			foreach (BomType t in types)
			{
				if (!Contains(t))
					Add(t);
			}
		}
	}

}
