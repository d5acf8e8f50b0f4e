/*
 * Measures how many address units a sequential code node occupies, using double dispatch.
 * GetCodeSize calls Accept on the node, the matching Visit overload runs, and that overload writes
 * its answer into the shared size field, which GetCodeSize then returns. Many node kinds have a
 * fixed size. Others depend on a runtime type code or collection code from the type computer, or
 * on a memory count, and an unsupported code throws RuntimeException. Because size is a single
 * field overwritten on every visit, one instance cannot measure two nodes concurrently.
 */
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Jit;
using ILOG.CoreRuleEngine.Engine.Sequential.Runtime;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Code
{
	/// <exclude />
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	public class IlrSEQRTCodeSizeComputer : IlrSEQCodeVisitor, IlrSEQRTCode
	{
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		private IlrSEQRTTypeComputer typeComputer;
		
		/// <summary>
		/// Result slot overwritten by each Visit overload. It is meaningful only straight after
		/// GetCodeSize has triggered a visit.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		private int size;
		
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		private IlrSEQRTCodeSizeComputer()
		{
			this.typeComputer = null;
			this.size = 0;
		}
		
		/// <summary>
		/// Builds its own type computer from the JIT reflection object, so every size lookup in
		/// this instance uses that one type computer.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public IlrSEQRTCodeSizeComputer(SolbevanJITReflect jitReflect) : this(new IlrSEQRTTypeComputer(jitReflect))
		{
		}
		
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public IlrSEQRTCodeSizeComputer(IlrSEQRTTypeComputer typeComputer) : base()
		{
			this.typeComputer = typeComputer;
			this.size = 0;
		}
		
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public IlrSEQRTTypeComputer GetTypeComputer()
		{
			return typeComputer;
		}
		
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public int GetCodeSize(IlrSEQCode code)
		{
			// Relies on Accept calling back the Visit overload for the node's kind. That overload
			// sets size before it is read here, so a stale value from the previous node is not
			// returned.
			code.Accept(this);
			return this.size;
		}
		
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void Visit(IlrSEQNop code)
		{
			size = 1;
		}
		
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void Visit(IlrSEQEnd code)
		{
			size = 1;
		}
		
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void Visit(IlrSEQJump code)
		{
			size = 2;
		}
		
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void Visit(IlrSEQJsr code)
		{
			size = 2;
		}
		
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void Visit(IlrSEQRet code)
		{
			size = 1;
		}
		
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void Visit(IlrSEQNullJump code)
		{
			// The size is 3 whether the jump is positive or negative.
			bool positive = code.IsPositive();
			if (positive)
			{
				size = 3;
			}
			else
			{
				size = 3;
			}
		}
		
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void Visit(IlrSEQTypeJump code)
		{
			bool positive = code.IsPositive();
			if (positive)
			{
				size = 3;
			}
			else
			{
				size = 3;
			}
		}
		
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void Visit(IlrSEQTestJump code)
		{
			bool positive = code.IsPositive();
			if (positive)
			{
				size = 3;
			}
			else
			{
				size = 3;
			}
		}
		
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void Visit(IlrSEQTableJump code)
		{
			// The node's reflected type is mapped to a runtime type code. Codes 0 through 7 take 2
			// units, and any other code, such as 8, throws.
			IlrReflectClass type = code.GetType();
			int rtType = typeComputer.GetRTType(type);
			switch (rtType)
			{
				case 0:
				case 1:
				case 2:
				case 3:
				case 4:
				case 5:
				case 6:
				case 7:
					size = 2;
					break;
				default:
					throw new ILOG.J2CsMapping.RuntimeException();
			}
		}
		
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void Visit(IlrSEQBinaryJump code)
		{
			IlrReflectClass type = code.GetType();
			int rtType = typeComputer.GetRTType(type);
			// Both the type code (0 to 7) and the index kind (0 to 2) must be accepted. For
			// example, type 3 with kind 1 gives 2 units, while kind 3 throws even for an accepted
			// type.
			int rtkind = code.GetIndexKind();
			switch (rtType)
			{
				case 0:
				case 1:
				case 2:
				case 3:
				case 4:
				case 5:
				case 6:
				case 7:
					switch (rtkind)
					{
						case 0:
						case 1:
						case 2:
							size = 2;
							break;
						default:
							throw new ILOG.J2CsMapping.RuntimeException();
					}
					break;
				default:
					throw new ILOG.J2CsMapping.RuntimeException();
			}
		}
		
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void Visit(IlrSEQHashJump code)
		{
			IlrReflectClass type = code.GetType();
			int rtType = typeComputer.GetRTType(type);
			// Accepts only type code 8, which is the one code that the table and binary jumps
			// reject.
			if (rtType == 8)
			{
				size = 2;
			}
			else
			{
				throw new ILOG.J2CsMapping.RuntimeException();
			}
		}
		
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void Visit(IlrSEQLoadValueCode code)
		{
			size = 3;
		}
		
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void Visit(IlrSEQPushValue code)
		{
			IlrRtValue value = code.GetValue();
			IlrReflectClass type = value.type;
			// Unlike the jumps, this accepts every code from 0 through 8, and each gives 2 units.
			int rtType = typeComputer.GetRTType(type);
			switch (rtType)
			{
				case 0:
				case 1:
				case 2:
				case 3:
				case 4:
				case 5:
				case 6:
				case 7:
				case 8:
					size = 2;
					break;
				default:
					throw new ILOG.J2CsMapping.RuntimeException();
			}
		}
		
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void Visit(IlrSEQPopValue code)
		{
			IlrReflectClass type = code.GetType();
			// Accepts the same codes as pushing a value, but a pop takes 1 unit.
			int rtType = typeComputer.GetRTType(type);
			switch (rtType)
			{
				case 0:
				case 1:
				case 2:
				case 3:
				case 4:
				case 5:
				case 6:
				case 7:
				case 8:
					size = 1;
					break;
				default:
					throw new ILOG.J2CsMapping.RuntimeException();
			}
		}
		
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void Visit(IlrSEQActionCode code)
		{
			size = 3;
		}
		
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void Visit(IlrSEQValueForeachCode code)
		{
			IlrReflectClass type = code.GetCollectionType();
			// Collection types are mapped through a separate code range. Only codes 0 to 3 are
			// accepted, and each gives 3 units.
			int rtCollectionType = typeComputer.GetRTCollectionType(type);
			switch (rtCollectionType)
			{
				case 0:
				case 1:
				case 2:
				case 3:
					size = 3;
					break;
				default:
					throw new ILOG.J2CsMapping.RuntimeException();
			}
		}
		
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void Visit(IlrSEQValueNextCode code)
		{
			IlrReflectClass type = code.GetCollectionType();
			// Uses the same collection-code check as the foreach node, also giving 3 units.
			int rtCollectionType = typeComputer.GetRTCollectionType(type);
			switch (rtCollectionType)
			{
				case 0:
				case 1:
				case 2:
				case 3:
					size = 3;
					break;
				default:
					throw new ILOG.J2CsMapping.RuntimeException();
			}
		}
		
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void Visit(IlrSEQPushSearch code)
		{
			size = 2;
		}
		
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void Visit(IlrSEQFoundCode code)
		{
			IlrReflectClass type = code.GetCollectionType();
			// Uses the same collection-code check and 3-unit size as the foreach and next nodes.
			int rtCollectionType = typeComputer.GetRTCollectionType(type);
			switch (rtCollectionType)
			{
				case 0:
				case 1:
				case 2:
				case 3:
					size = 3;
					break;
				default:
					throw new ILOG.J2CsMapping.RuntimeException();
			}
		}
		
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void Visit(IlrSEQFoundJump code)
		{
			// Takes 3 units regardless of sign, like the other conditional jumps.
			bool positive = code.IsPositive();
			if (positive)
			{
				size = 3;
			}
			else
			{
				size = 3;
			}
		}
		
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void Visit(IlrSEQPopSearch code)
		{
			size = 1;
		}
		
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void Visit(IlrSEQPushLocals code)
		{
			size = 2;
		}
		
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void Visit(IlrSEQLocal code)
		{
			size = 3;
		}
		
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void Visit(IlrSEQLoadLocal code)
		{
			size = 3;
		}
		
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void Visit(IlrSEQPopLocals code)
		{
			size = 2;
		}
		
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void Visit(IlrSEQCollectorAddCode code)
		{
			size = 3;
		}
		
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void Visit(IlrSEQPushStore code)
		{
			size = 3;
		}
		
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void Visit(IlrSEQPopStore code)
		{
			size = 1;
		}
		
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void Visit(IlrSEQPushMemories code)
		{
			int memoryCount = code.GetMemoryCount();
			// With no memories the node occupies no address space, so PutCodeIndexes gives the
			// following node the same address as this one.
			if (memoryCount == 0)
			{
				size = 0;
			}
			else
			{
				size = 2;
			}
		}
		
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void Visit(IlrSEQCodeMemory code)
		{
			// Always takes zero units, so the next node in the chain receives the same address as
			// this one.
			size = 0;
		}
		
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void Visit(IlrSEQPushMemory code)
		{
			size = 2;
		}
		
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void Visit(IlrSEQMemoryAddCode code)
		{
			size = 3;
		}
		
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void Visit(IlrSEQPopMemory code)
		{
			size = 1;
		}
		
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void Visit(IlrSEQPopMemories code)
		{
			// The size follows the matching push node's memory count, so the push and pop always
			// agree. For example, 4 memories make both take 2 units, and 0 memories make both take
			// 0.
			IlrSEQPushMemories pushCode = code.GetPushCode();
			int memoryCount = pushCode.GetMemoryCount();
			if (memoryCount == 0)
			{
				size = 0;
			}
			else
			{
				size = 2;
			}
		}
		
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void Visit(IlrSEQPushMapping code)
		{
			size = 2;
		}
		
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void Visit(IlrSEQPopMapping code)
		{
			// Mapping push and pop each take 2 units, whereas the store, search and single-memory
			// pops take 1.
			size = 2;
		}
	}
}
