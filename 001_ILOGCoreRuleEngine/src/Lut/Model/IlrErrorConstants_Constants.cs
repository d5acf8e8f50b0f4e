using System;

namespace ILOG.CoreRuleEngine.Lut.Model
{
	/// <summary>
	/// Marker interface with no members; the values are held in IlrErrorConstants_Constants.
	/// </summary>
	public interface IlrErrorConstants
	{
	}

	/// <summary>
	/// Message identifiers of the errors and warnings reported for lookup tables.
	/// 
	/// <i>This class is used internally and should not be used directly.</i>
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrErrorConstants_Constants
	{
		/// <summary>
		/// Prefix shared by the lookup-table message identifiers below.
		/// </summary>
		public const System.String MSG_ID_PREFIX = "lut";
		/// <summary>
		/// Each identifier equals its own constant name, so a key can be traced back by text
		/// search; renaming one changes the key looked up.
		/// </summary>
		public const System.String ERROR_LUT_001 = "ERROR_LUT_001";
		public const System.String ERROR_LUT_002 = "ERROR_LUT_002";
		public const System.String ERROR_LUT_003 = "ERROR_LUT_003";
		public const System.String ERROR_LUT_004 = "ERROR_LUT_004";
		public const System.String ERROR_LUT_005 = "ERROR_LUT_005";
		public const System.String ERROR_LUT_006 = "ERROR_LUT_006";
		public const System.String ERROR_LUT_007 = "ERROR_LUT_007";
		public const System.String ERROR_LUT_008 = "ERROR_LUT_008";
		public const System.String ERROR_LUT_009 = "ERROR_LUT_009";
		public const System.String ERROR_LUT_010 = "ERROR_LUT_010";
		public const System.String ERROR_LUT_011 = "ERROR_LUT_011";
		public const System.String ERROR_LUT_012 = "ERROR_LUT_012";
		public const System.String ERROR_LUT_013 = "ERROR_LUT_013";
		public const System.String ERROR_LUT_014 = "ERROR_LUT_014";
		public const System.String ERROR_LUT_015 = "ERROR_LUT_015";
		public const System.String ERROR_LUT_016 = "ERROR_LUT_016";
		/// <summary>
		/// Warnings use their own numbering, separate from the ERROR_LUT series.
		/// </summary>
		public const System.String WARNING_LUT_001 = "WARNING_LUT_001";
		public const System.String WARNING_LUT_002 = "WARNING_LUT_002";
		
		public IlrErrorConstants_Constants()
		{
		}
	}
}
