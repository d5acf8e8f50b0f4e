/*
 * Numeric codes for the comparison operators used as the kind of IlrBinaryTest, plus a group of
 * match codes and the display texts of the comparisons.
 */
using System;

namespace ILOG.CoreRuleEngine.Factory
{
[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
public class IlrBinaryTester_Constants
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public const int EQUAL = 2;
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public const int NOT_EQUAL = 3;
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public const int GREATER_THAN = 4;
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public const int GREATER_OR_EQUAL = 5;
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public const int LESS_THAN = 6;
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public const int LESS_OR_EQUAL = 7;
	
	/// <summary>
	/// IN and NOT_IN make IlrBinaryTest.GetTester compare the left type with the component class
	/// when the right side is an array.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public const int IN = 8;
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public const int NOT_IN = 9;
	
	/// <summary>
	/// Match codes start at 100, outside the 2 to 9 range that IlrBinaryTest accepts, and have no
	/// entry in operatorTexts.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public const int MATCH = 100;
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public const int MATCH_UP = 101;
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public const int MATCH_DOWN = 102;
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public const int MATCH_UPDOWN = 103;
	
	/// <summary>
	/// Eight texts in code order, so a comparison's text sits at index code minus 2; for example,
	/// IN is 8, giving index 6 and "in".
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public static readonly String[] operatorTexts = new System.String[]{"==", "!=", ">", ">=", "<", "<=", "in", "!in"};
}
}
