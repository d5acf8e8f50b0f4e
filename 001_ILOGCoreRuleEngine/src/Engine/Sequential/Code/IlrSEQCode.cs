using ILOG.J2CsMapping.Collections;
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Engine.Sequential.Code
{
	/// <summary>
	/// Abstract root for sequential action definitions.
	/// Provides a next-related mechanism allowing sequential
	/// composition.
	/// 
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class IlrSEQCode
	{
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrSEQCode nextCode;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		private int address;
		
		/// <summary>Method for implementing a visitor pattern that can navigate along SEQ action compoennts. 
		/// 
		/// param visitor    The visitor for implementing the pattern.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract void Accept(IlrSEQCodeVisitor visitor);
		
		/// <summary>self constructor.
		/// 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrSEQCode():this((IlrSEQCode) null)
		{
		}
		
		
		/// <summary>self constructor with next code. 
		/// 
		/// 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrSEQCode(IlrSEQCode nextCode_0)
		{
			// Codes form a singly linked chain through nextCode; address starts at 0 until
			// SetAddress assigns one.
			nextCode = nextCode_0;
			address = 0;
		}
		
		/// <summary>Gets the address of the current code instruction.
		/// 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetAddress()
		{
			return address;
		}
		
		/// <summary>Sets the address of the current code instruction.
		/// 
		/// param address_0  The address.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void  SetAddress(int address_0)
		{
			address = address_0;
		}
		
		/// <summary>Gets the next code instruction.
		/// 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQCode GetNextCode()
		{
			return nextCode;
		}
		
		/// <summary>Gets the last inscruction of a sequential code by iterating to nextCode's.
		/// 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrSEQCode GetLastCode()
		{
			IlrSEQCode code = this;
			IlrSEQCode tmp_nextCode = nextCode;
			// Walks the whole chain each time, so appending costs time linear in its length; a
			// cycle would loop forever.
			while (tmp_nextCode != null)
			{
				code = tmp_nextCode;
				tmp_nextCode = tmp_nextCode.nextCode;
			}
			return code;
		}
		
		/// <summary>Sets the next code instrcuction with the given one.
		/// 
		/// param nextCode_0 The next code.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void  SetNextCode(IlrSEQCode nextCode_0)
		{
			nextCode = nextCode_0;
		}
		
		/// <summary>Appends a code to the inscruction by setting the last instruction's nextCode.
		/// 
		/// param code   The code to append.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void  AppendCode(IlrSEQCode code)
		{
			// Appending null is ignored.
			if (code != null)
			{
				IlrSEQCode lastCode = GetLastCode();
				// The appended code keeps its own successors, so a whole chain is attached.
				lastCode.SetNextCode(code);
			}
		}
		
		/// <summary>Inserts a code before all.
		/// 
		/// param code   The code to insert.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void  InsertCode(IlrSEQCode code)
		{
			if (code != null)
			{
				// The inserted chain is spliced in directly after this code, not before it: this
				// -> code ... last -> old next.
				IlrSEQCode lastCode = code.GetLastCode();
				// Linking the tail first keeps the old successors reachable before nextCode is
				// overwritten.
				lastCode.nextCode = nextCode;
				nextCode = code;
			}
		}
	}
}
