/*
 * Numeric codes for the binary arithmetic operators together with their display texts.
 */
using System;

namespace ILOG.CoreRuleEngine.Factory
{
[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
public class IlrBinaryOperator_Constants
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public const int ADD = 100;
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public const int SUBTRACT = 101;
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public const int MULTIPLY = 102;
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public const int DIVIDE = 103;
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public const int REMAINDER = 104;
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public const int MAX = 105;
	
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public const int MIN = 106;
	
	/// <summary>
	/// Texts follow the codes in order, so a code's text sits at index code minus 100; for example,
	/// DIVIDE is 103, giving index 3 and "/". IlrBinaryValue accepts only 100 to 104, so MAX and
	/// MIN are outside its range.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public static readonly String[] operatorTexts = new System.String[]{"+", "-", "*", "/", "%", "max", "min"};
}
}
