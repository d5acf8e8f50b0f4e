using System.ComponentModel;
using ILOG.CoreRuleEngine.Engine;
using ILOG.CoreRuleEngine.Engine.Util;
using ILOG.CoreRuleEngine.Inset;

namespace ILOG.CoreRuleEngine.Engine
{
	/// <summary>A partial data structure.</summary>
	/// <remarks>
	/// A partial data structure.
	/// <br/>
	/// Reserved for internal use.
	/// </remarks>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrPartial:IlrItem
	{
		/// <summary>Reserved for internal use.</summary>
		/// <remarks>Reserved for internal use.</remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal object head;

		/// <summary>Reserved for internal use.</summary>
		/// <remarks>Reserved for internal use.</remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrPartial tail;

		/// <summary>Reserved for internal use.</summary>
		/// <remarks>Reserved for internal use.</remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrPartial previous;

		/// <summary>Reserved for internal use.</summary>
		/// <remarks>Reserved for internal use.</remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrPartial next;

		/// <summary>Reserved for internal use.</summary>
		/// <remarks>Reserved for internal use.</remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int refCount;

        /// <summary>Reserved for internal use.</summary>
        /// <remarks>Reserved for internal use.</remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrPartial(object head_0)
		{
			// A reference count of -1 means not yet counted; Matchable treats only 0 as
			// unmatchable.
			this.refCount = - 1;
			this.head = head_0;
		}

        /// <summary>Reserved for internal use.</summary>
        /// <remarks>Reserved for internal use.</remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrPartial(object head_0, IlrPartial tail_1)
		{
			this.refCount = - 1;
			this.head = head_0;
			this.tail = tail_1;
		}

        /// <summary>Reserved for internal use.</summary>
        /// <remarks>Reserved for internal use.</remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void Init(IlrMatchContext env, int level)
		{
			// Fills objects from index level-1 down to 0, head first. The chain length must not
			// exceed level, or the index goes negative.
			env.partial = this;
			object[] objects = env.objects;
			{
				IlrPartial current;
				for (current = this; current != null; current = current.tail)
				{
					objects[--level] = current.head;
				}
			}
		}

        /// <summary>Reserved for internal use.</summary>
        /// <remarks>Reserved for internal use.</remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal int Length()
		{
			int length = 0;
			{
				IlrPartial current;
				for (current = this; current != null; current = current.tail)
				{
					++length;
				}
			}
			return length;
		}

        /// <summary>Reserved for internal use.</summary>
        /// <remarks>Reserved for internal use.</remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal object GetObject(int index)
		{
			return GetTail(index - 1).head;
		}

        /// <summary>Reserved for internal use.</summary>
        /// <remarks>Reserved for internal use.</remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrPartial GetTail(int index)
		{
			IlrPartial current = this;
			for (int pos = 0; pos < index; pos++)
			{
				current = current.tail;
			}
			return current;
		}

        /// <summary>Reserved for internal use.</summary>
        /// <remarks>Reserved for internal use.</remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal object GetMaskObject(int mask)
		{
			if (mask == 0)
			{
				return null;
			}
			return this.GetMaskTail(mask).head;
		}

        /// <summary>Reserved for internal use.</summary>
        /// <remarks>Reserved for internal use.</remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrPartial GetMaskTail(int mask)
		{
			if (mask == 0)
			{
				return null;
			}
			IlrPartial current = this;
			{
				int bitmask = 1 << (current.Length() - 1);
				while ((bitmask & mask) == 0)
				{
					current = current.tail;
					// Unsigned shift keeps the sign bit from being copied down when bit 31 is set.
					bitmask = (int)((uint)bitmask >> 1);
				}
			}
			return current;
		}

        /// <summary>Reserved for internal use.</summary>
        /// <remarks>Reserved for internal use.</remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool Contains(object obj0)
		{
			IlrPartial current;
			for (current = this; current != null; current = current.tail)
			{
				if (current.head == obj0)
				{
					return true;
				}
			}
			return false;
		}

        /// <summary>Reserved for internal use.</summary>
        /// <remarks>Reserved for internal use.</remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool Matchable()
		{
			return !(this.refCount == 0);
		}

        /// <summary>Reserved for internal use.</summary>
        /// <remarks>Reserved for internal use.</remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrSubPartial GetSubPartials(IlrJoinMem joinMem)
		{
			// Sub-partials are stored as a property keyed by the join memory instance.
			IlrPropertyCell cell = this.GetProp(joinMem);
			if (cell != null)
			{
				return (IlrSubPartial)cell.value_ren;
			}
			return null;
		}

        /// <summary>Reserved for internal use.</summary>
        /// <remarks>Reserved for internal use.</remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrSubPartial AddSubPartials(IlrJoinMem joinMem)
		{
			IlrSubPartial subPartials = new IlrSubPartial();
			this.AddProp(joinMem, subPartials);
			return subPartials;
		}

        /// <summary>Reserved for internal use.</summary>
        /// <remarks>Reserved for internal use.</remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrSubPartial RemoveSubPartials(IlrJoinMem joinMem)
		{
			IlrPropertyCell cell = this.RemoveProp(joinMem);
			if (cell != null)
			{
				return (IlrSubPartial)cell.value_ren;
			}
			return null;
		}
	}
}
