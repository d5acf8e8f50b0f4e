using System;

namespace ILOG.CoreRuleEngine.Data
{
	
	/// <summary> Characterizes the position of an action in the course of the compilation
	/// 
	/// </summary>
	[System.Serializable]
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrActionKey
	{
		/// <summary> 
		/// Unique identifier of the class holding information about the compiled actions
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public System.String sourceIdentifier;
		
		/// <summary> 
		/// Identification number of the action among all the actions of a precompiled block
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public int index;
		
		/// <summary> 
		/// Indentation level of the current block
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public int level;
		
		/// <summary> 
		/// Integer representing the type of the action. This should probably not be used. 
		/// Should not be considered as static information.
		/// Kept for backward compatibility (if someone used it), but actions may have different types
		/// for the same location.
		/// 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static int Rule = 0;
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static int Function = 1;
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static int Setup = 2;
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static int Task = 3;
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public int type;
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool inCondition;
		
		/// <summary> Default constructor for action keys
		/// 
		/// 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrActionKey(System.String sourceIdentifier, int index, int level, bool inCondition)
		{
			// The type is not set here and stays at 0.
			this.sourceIdentifier = sourceIdentifier;
			this.index = index;
			this.level = level;
			this.inCondition = inCondition;
		}
		
		/// <summary>
		/// This leaves type at 0, which equals the initial value of Rule, so IxbeLix reports true
		/// for such a key.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrActionKey(System.String sourceIdentifier, int index, int level)
			: this(sourceIdentifier, index, level, false)
		{
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrActionKey(System.String sourceIdentifier, int index, int level, int type)
			: this(sourceIdentifier, index, level, type, false)
		{
		}
		
		
		/// <summary> Constructor for IlrActionKeys with everything.</summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrActionKey(System.String sourceIdentifier, int index, int level, int type, bool inCondition)
		{
			this.sourceIdentifier = sourceIdentifier;
			this.index = index;
			this.level = level;
			this.type = type;
			this.inCondition = inCondition;
		}
		
		/// <summary> Standard equals for action keys
		/// 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override bool Equals(System.Object arg)
		{
			if (!(arg is IlrActionKey))
				return false;
			IlrActionKey actionKey = (IlrActionKey) arg;
			// Equality uses only index, sourceIdentifier and inCondition. Keys that differ in
			// level or type still compare equal, so one lookup matches an action whatever its
			// recorded type.
			return (actionKey.index == index) && (actionKey.sourceIdentifier.Equals(sourceIdentifier)) && actionKey.inCondition == this.inCondition;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override int GetHashCode()
		{
			// The hash uses a subset of the fields Equals compares, so keys that are equal always
			// hash alike. For a given source, indexes 1 and 2 give hash codes that differ in their
			// low bits.
			return sourceIdentifier.GetHashCode() ^ index;
		}		

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override System.String ToString()
		{
			return "IlrActionKey [source : " + System.Convert.ToString(sourceIdentifier) + " ,index : " + System.Convert.ToString(index) + " ,level : " + System.Convert.ToString(level) + " , type : " + System.Convert.ToString(type) + ", inCondition : " + inCondition + "]";
		}

		
		/// <summary> Copies an IlrActionKey
		/// 
		/// </summary>
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IlrActionKey Copy()
		{
			// The copy is a new object carrying the same field values, so incrementing the copy's
			// index leaves this key unchanged.
			return new IlrActionKey(sourceIdentifier, index, level, type, inCondition);
		}
		
		
		/// <summary> Indicates whether this IlrActionKey is the first action of its block</summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool IsFirstAction()
		{
			// Indexes are assigned from zero in the order actions are added to a block, so index 0
			// marks the first one.
			return index == 0;
		}
		
		/// <summary> Reset the key
		/// 
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void Reset(System.String sourceIdentifier)
		{
			this.sourceIdentifier = sourceIdentifier;
			this.index = 0;
			this.level = 0;
		}
		
		/// <summary> Indicates whether the action corresponding to this IlrActionKey is in a task</summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool InTask()
		{
			// These tests compare against the static fields, so they reflect the current values of
			// those fields.
			return type == Task;
		}
		
		/// <summary> Indicates whether the action corresponding to this IlrActionKey is in a rule</summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool IxbeLix()
		{
			return type == Rule;
		}

		/// <summary> Indicates whether or if the action corresponding to this IlrActionKey is in a function
		/// 
		/// </summary>
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool InFunction()
		{
			return type == Function;
		}
		
		/// <summary> Indicates whether or if the action corresponding to this IlrActionKey is in a condition
		/// 
		/// </summary>
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool InCondition()
		{
			return inCondition;
		}
	}
}
