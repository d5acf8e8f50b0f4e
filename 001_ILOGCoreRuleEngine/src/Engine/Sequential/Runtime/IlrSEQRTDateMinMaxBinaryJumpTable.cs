/*
 * Maps a DateTime to an integer address by binary search over an array of date intervals, each
 * with its own open or closed bounds. Callers size the table, fill every slot through Set in
 * ascending interval order, and then call GetAddress. GetAddress returns -1 when no interval holds
 * the value.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential.Runtime
{
	public class IlrSEQRTDateMinMaxBinaryJumpTable
	{
		/// <summary>
		/// One interval and the address it leads to. The open flags live in the base interval and
		/// are set through its constructor or SetLimits.
		/// </summary>
		public class Element : ILOG.CoreRuleEngine.Engine.Sequential.Runtime.IlrSEQRTMinMaxInterval
		{
			public System.DateTime min;
			public System.DateTime max;
			public int address;
			public Element()
			{
			}
			public Element(bool minOpen, System.DateTime min, System.DateTime max, bool maxOpen, int address) : base(minOpen, maxOpen)
			{
				this.min = min;
				this.max = max;
				this.address = address;
			}
			public void Set(bool minOpen, System.DateTime min, System.DateTime max, bool maxOpen, int address)
			{
				this.SetLimits(minOpen, maxOpen);
				this.min = min;
				this.max = max;
				this.address = address;
			}
			/// <summary>
			/// The two open flags pick one of four comparisons: an open bound excludes equality and
			/// a closed bound includes it. For example, if min and max are the same date and both
			/// bounds are closed, only that exact date matches; if either bound is open, nothing
			/// matches.
			/// </summary>
			public bool Contains(System.DateTime value)
			{
				if (this.minOpen)
				{
					if (this.maxOpen)
					{
						return ILOG.CoreRuleEngine.Jit.SolbevanJITCSharpComparator.Compare(value, this.min) > 0 && ILOG.CoreRuleEngine.Jit.SolbevanJITCSharpComparator.Compare(value, this.max) < 0;
					}
					return ILOG.CoreRuleEngine.Jit.SolbevanJITCSharpComparator.Compare(value, this.min) > 0 && ILOG.CoreRuleEngine.Jit.SolbevanJITCSharpComparator.Compare(value, this.max) <= 0;
				}
				else
				{
					if (this.maxOpen)
					{
						return ILOG.CoreRuleEngine.Jit.SolbevanJITCSharpComparator.Compare(value, this.min) >= 0 && ILOG.CoreRuleEngine.Jit.SolbevanJITCSharpComparator.Compare(value, this.max) < 0;
					}
					return ILOG.CoreRuleEngine.Jit.SolbevanJITCSharpComparator.Compare(value, this.min) >= 0 && ILOG.CoreRuleEngine.Jit.SolbevanJITCSharpComparator.Compare(value, this.max) <= 0;
				}
			}
		}
		private IlrSEQRTDateMinMaxBinaryJumpTable.Element[] elements;
		private IlrSEQRTDateMinMaxBinaryJumpTable()
		{
			this.elements = null;
		}
		public IlrSEQRTDateMinMaxBinaryJumpTable(int size)
		{
			this.elements = new IlrSEQRTDateMinMaxBinaryJumpTable.Element[size];
		}
		public int Size()
		{
			return this.elements.Length;
		}
		public IlrSEQRTDateMinMaxBinaryJumpTable.Element Get(int index)
		{
			return this.elements[index];
		}
		public void Set(int index, bool minOpen, System.DateTime min, System.DateTime max, bool maxOpen, int address)
		{
			// An existing Element is updated in place, so refilling a table allocates nothing; an
			// empty slot gets a new Element.
			IlrSEQRTDateMinMaxBinaryJumpTable.Element element = this.elements[index];
			if (element == null)
			{
				element = new IlrSEQRTDateMinMaxBinaryJumpTable.Element(minOpen, min, max, maxOpen, address);
				this.elements[index] = element;
				return;
			}
			element.Set(minOpen, min, max, maxOpen, address);
		}
		public int GetAddress(System.DateTime value)
		{
			// Searches the whole array as the half-open range [0, Length), so an empty table
			// returns -1 at once.
			return this.GetAddress(value, 0, this.elements.Length);
		}
		private int GetAddress(System.DateTime value, int beginIndex, int endIndex)
		{
			if (beginIndex >= endIndex)
			{
				return -1;
			}
			// Shift binds looser than subtraction, so this is begin plus half the span, which
			// stays in range where (begin + end) / 2 could overflow.
			int middle = beginIndex + (endIndex - beginIndex >> 1);
			IlrSEQRTDateMinMaxBinaryJumpTable.Element element = this.elements[middle];
			if (element.Contains(value))
			{
				return element.address;
			}
			// When the middle interval does not hold the value, the value's position against that
			// interval's min picks the side: at or below min goes left, above goes right. This
			// needs intervals sorted and disjoint. With three slots, begin 0 and end 3 give middle
			// 1; a value above slot 1's min but outside it then searches [2, 3) with middle 2.
			int comparison = ILOG.CoreRuleEngine.Jit.SolbevanJITCSharpComparator.Compare(value, element.min);
			if (comparison <= 0)
			{
				return this.GetAddress(value, beginIndex, middle);
			}
			return this.GetAddress(value, middle + 1, endIndex);
		}
	}
}
