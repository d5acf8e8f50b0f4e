/*
 * Keeps a growable stack of unsigned 64-bit values on top of the inherited size counter, which
 * Push, Pop and both Top methods read or change directly.
 */
using System;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Runtime
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrSEQRTULongStack : IlrSEQRTStack
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private ulong[] elements;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQRTULongStack()
		{
			elements = new ulong[32];
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ulong Top()
		{
			return elements[size - 1];
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Top(ulong element)
		{
			elements[size - 1] = element;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Push(ulong element)
		{
			// Size is raised before the check, so the array grows by 32 slots once the count
			// passes capacity; e.g. the 33rd push copies 32 values into a 64-slot array.
			if (++size > this.elements.Length) {
				ulong[] elements = new ulong[this.elements.Length + 32];
				Array.Copy(this.elements, 0, elements, 0, this.elements.Length);
				this.elements = elements;
			}
			this.elements[this.size - 1] = element;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Pop()
		{
			size--;
		}
	}
}
