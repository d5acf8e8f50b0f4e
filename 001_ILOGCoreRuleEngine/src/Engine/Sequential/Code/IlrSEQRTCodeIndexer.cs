/*
 * Assigns consecutive addresses to a linked chain of sequential code nodes. It uses a size
 * computer, built from the given JIT reflection object, to decide how far each node moves the
 * address forward. Addresses are stored on the nodes themselves, so GetCodeIndex returns whatever
 * PutCodeIndex last set.
 */
using ILOG.CoreRuleEngine.Jit;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Code
{
	/// <exclude />
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	public class IlrSEQRTCodeIndexer
	{
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		private IlrSEQRTCodeSizeComputer codeSizeComputer;
		
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		private IlrSEQRTCodeIndexer()
		{
			this.codeSizeComputer = null;
		}
		
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public IlrSEQRTCodeIndexer(SolbevanJITReflect jitReflect)
		{
			// The size computer creates its own type computer, which callers reach through
			// GetTypeComputer.
			this.codeSizeComputer = new IlrSEQRTCodeSizeComputer(jitReflect);
		}
		
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public IlrSEQRTTypeComputer GetTypeComputer()
		{
			return codeSizeComputer.GetTypeComputer();
		}
		
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void Clear()
		{
		}
		
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public int GetCodeIndex(IlrSEQCode code)
		{
			return code.GetAddress();
		}
		
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void PutCodeIndex(IlrSEQCode code, int index)
		{
			code.SetAddress(index);
		}
		
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public int PutCodeIndexes(IlrSEQCode code, int index)
		{
			// Follows GetNextCode until null. Each node receives the running index, and then the
			// index grows by that node's size. For example, starting at 10 with sizes 1, 2 and 3
			// gives addresses 10, 11 and 13 and returns 16. A null start returns the index
			// unchanged.
			while (code != null)
			{
				int size = codeSizeComputer.GetCodeSize(code);
				PutCodeIndex(code, index);
				index = index + size;
				code = code.GetNextCode();
			}
			return index;
		}
	}
}
