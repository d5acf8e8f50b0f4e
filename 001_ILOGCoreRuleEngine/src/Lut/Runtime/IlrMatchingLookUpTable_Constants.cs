/*
 * WILDCARD is a unique object. Under reference equality, only this exact instance compares equal
 * to it.
 */
using System;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Lut.Runtime
{
	
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrMatchingLookUpTable_Constants
	{
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static readonly System.Object WILDCARD = new System.Object();
		
	}
}
