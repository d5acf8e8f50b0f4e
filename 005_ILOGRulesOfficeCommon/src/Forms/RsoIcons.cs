using System;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms;
using ILOG.Rules.Model;
using ILOG.Rules.Office.Common.Data;
using Microsoft.Win32;
using Object=System.Object;
using Path=System.IO.Path;
using Resources=ILOG.Rules.Office.Common.Properties.Resources;

namespace ILOG.Rules.Office.Common.Forms
{
	/// <summary>
	/// Provides access to icons used by artifacts with the rule engine and in the user interface.
	/// </summary>
	public static class RsoIcons
	{
		/// <summary>
		/// Index of the BRL rule icon.
		/// </summary>
		public const int IcBrlRule = 0;

		/// <summary>
		/// Index of the ruleflow icon.
		/// </summary>
		public const int IcRuleflow = 1;

		/// <summary>
		/// Index of the BRL rule template instance icon.
		/// </summary>
		public const int IcBrlRuleTemplateInstance = 2;

		/// <summary>
		/// Shift to a warning icon index.
		/// </summary>
		public const int IcWarningOffset = 3;

		/// <summary>
		/// Shift to an error icon index.
		/// </summary>
		public const int IcErrorOffset = 6;

		/// <summary>
		/// Icon indices are a kind (0 to 2) plus an optional shift of 3 for warning or 6 for error.
		/// For example, an error ruleflow is 1 + 6 = 7.
		/// </summary>
		static ImageList _artifactsImageList;

		/// <summary>
		/// Returns an image list containing icons (16 by 16 pixels) corresponding to the different kinds of rule artifacts.
		/// </summary>
		/// <seealso cref="RsoIcons.IcBrlRule"/>
		/// <seealso cref="RsoIcons.IcRuleflow"/>
		/// <seealso cref="RsoIcons.IcBrlRuleTemplateInstance"/>
		public static ImageList ArtifactsImageList
		{
			get
			{
				// Created on first access; every caller then receives this same instance.
				if (_artifactsImageList == null)
				{
					_artifactsImageList = new ImageList { ColorDepth = ColorDepth.Depth32Bit };
					// AddStrip cuts the strip into images of the list's ImageSize (16 by 16 by
					// default), so an index is the position from the left in the strip resource.
					_artifactsImageList.Images.AddStrip(Resources.RuleArtifactIcons);
				}
				return _artifactsImageList;
			}
		}
	}
}
