/*
 * A growable stack of DateTime values that uses the size counter of IlrSEQRTStack. Capacity starts
 * at 32 and grows by 32 whenever a push overflows.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential.Runtime
{
	public class IlrSEQRTDateStack : ILOG.CoreRuleEngine.Engine.Sequential.Runtime.IlrSEQRTStack
	{
		private System.DateTime[] elements;
		public IlrSEQRTDateStack()
		{
			this.elements = new System.DateTime[32];
		}
		public System.DateTime Top()
		{
			return this.elements[this.size - 1];
		}
		public void Top(System.DateTime element)
		{
			this.elements[this.size - 1] = element;
		}
		public void Push(System.DateTime element)
		{
			// size is raised first, so a push onto a full 32-slot array makes size 33, copies into
			// 64 slots, and then writes index 32.
			if ((this.size = this.size + 1) > this.elements.Length)
			{
				System.DateTime[] destinationArray = new System.DateTime[this.elements.Length + 32];
				System.Array.Copy(this.elements, 0, destinationArray, 0, this.elements.Length);
				this.elements = destinationArray;
			}
			this.elements[this.size - 1] = element;
		}
		public override void Pop()
		{
			this.size--;
		}
	}
}
