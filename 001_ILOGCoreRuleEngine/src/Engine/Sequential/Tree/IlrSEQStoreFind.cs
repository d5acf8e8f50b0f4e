using System.Collections;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Factory;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree
{
	/// <summary>
	/// Subclass of <tt>IlrSEQStoreLoopTree>tt> which is associated with
	/// registers of find sequences.
	/// More precisely, the first l instructions are the l registers
	/// who are dropped by using rows at the index j (<tt>getIndex()<tt>
	/// who are the same for all registers associated to a store find instruction
	/// and by testing that the type belongs to <tt>type</tt>
	///@see ILOG.CoreRuleEngine.Engine.Sequential.Tree.IlrSEQTree
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrSEQStoreFind : IlrSEQStoreLoopTree
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private ArrayList registers;
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQTree actionTree;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQStoreFind():this(- 1, null, null)
		{
		}
		
		/// <summary>
		/// With no action tree the value is null, and it can be set later through SetActionTree.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQStoreFind(int index, IlrReflectClass type, IlrSEQTree body):this (index, type, body, null)
		{
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQStoreFind(int index, IlrReflectClass type, IlrSEQTree body, IlrSEQTree action):base (index, type, body)
		{
			// Each find loop owns its own list of registers; the order in which they are added is
			// the order of the list.
			registers = new ArrayList();
			actionTree = action;
		}
		
		/// <summary>
		/// Answer the number of registers associated to this.
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetRegisterCount()
		{
			return registers.Count;
		}
		
		/// <summary>
		/// Answer the index-th register associated to this.
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQFindRegister GetRegister(int index)
		{
			// Throws ArgumentOutOfRangeException unless index is between 0 and count minus 1.
			return (IlrSEQFindRegister) registers[index];
		}
		
		/// <summary>
		/// Answer an IlrSEQFindRegister array containing registers associated to this.
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQFindRegister[] GetRegisters()
		{
			int size = registers.Count;
			IlrSEQFindRegister[] array = new IlrSEQFindRegister[size];
			// The array is pre-sized to the count, so the result has exactly one slot for each
			// register.
			IlrSEQFindRegister[] aux = (IlrSEQFindRegister[]) (object[]) ILOG.J2CsMapping.Collections.Collections.ToArray(registers, (object[]) array);
			return aux;
		}
		
		/// <summary>
		/// Adds a register associated to this.
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void AddRegister(IlrSEQFindRegister register)
		{
			ILOG.J2CsMapping.Collections.Collections.Add(registers, register);
		}
		
		/// <summary>Answer the action tree</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQTree GetActionTree()
		{
			return actionTree;
		}
		
		/// <summary>
		/// Sets an action tree to this loop tree.
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetActionTree(IlrSEQTree tree)
		{
			// No check is made, so null clears the action tree.
			actionTree = tree;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed override void Accept(IlrSEQTreeVisitor visitor)
		{
			visitor.Visit(this);
		}
	}
}
