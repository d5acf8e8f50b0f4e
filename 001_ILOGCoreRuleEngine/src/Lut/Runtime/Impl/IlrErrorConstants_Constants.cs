/*
 * Message identifiers for look-up-table errors and warnings, each equal to its own name. They fall
 * into three groups: COMPILUT errors, COMPILUT warnings and RTLUT runtime errors. The
 * reader-writer passes raw identifiers, not these constants.
 */
using System;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Lut.Runtime.Impl
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrErrorConstants_Constants
	{
		/// <summary>
		/// Same text as the category argument the XML reader-writer passes with its LUT errors,
		/// such as ERROR_LUT_001 and ERROR_LUT_002.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public const System.String MSG_ID_PREFIX = "lut";
		
		/// <summary>
		/// Each value equals its name, so a logged identifier maps straight back to the constant.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public const System.String ERROR_COMPILUT_001 = "ERROR_COMPILUT_001";
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public const System.String ERROR_COMPILUT_002 = "ERROR_COMPILUT_002";
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public const System.String ERROR_COMPILUT_003 = "ERROR_COMPILUT_003";
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public const System.String ERROR_COMPILUT_004 = "ERROR_COMPILUT_004";
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public const System.String ERROR_COMPILUT_005 = "ERROR_COMPILUT_005";
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public const System.String ERROR_COMPILUT_006 = "ERROR_COMPILUT_006";
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public const System.String ERROR_COMPILUT_007 = "ERROR_COMPILUT_007";

		/// <summary>
		/// Warnings share the COMPILUT naming but have their own numbering, starting again at 001.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public const System.String WARNING_COMPILUT_001 = "WARNING_COMPILUT_001";
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public const System.String WARNING_COMPILUT_002 = "WARNING_COMPILUT_002";

		/// <summary>
		/// Runtime identifiers are numbered apart from the COMPILUT set, so ERROR_RTLUT_001 and
		/// ERROR_COMPILUT_001 are different messages.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public const System.String ERROR_RTLUT_001 = "ERROR_RTLUT_001";
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public const System.String ERROR_RTLUT_002 = "ERROR_RTLUT_002";
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public const System.String ERROR_RTLUT_003 = "ERROR_RTLUT_003";
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public const System.String ERROR_RTLUT_004 = "ERROR_RTLUT_004";
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public const System.String ERROR_RTLUT_005 = "ERROR_RTLUT_005";
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public const System.String ERROR_RTLUT_006 = "ERROR_RTLUT_006";
		
	}
}
