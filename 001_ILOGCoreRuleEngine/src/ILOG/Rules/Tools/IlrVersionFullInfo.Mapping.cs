/*
 * Assembles human-readable version text from fixed digits and localized message templates.
 * GetVersion gives one line: brand text, the digits 7.0.0 and an optional trial suffix.
 * GetPatchLevel gives a build-number line and a release-status line, and GetDescription joins the
 * two results with a newline, so the full text has three lines. Main writes that text to standard
 * output, and no state is kept between calls.
 */
using System.Text;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Text;
using ILOG.J2CsMapping.Util;
using System;
using System.ComponentModel;
namespace Ilog.Rules.Tools
{
	[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class IlrVersionFullInfo : Ilog.Rules.Tools.IlrVersion
    {
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public new const int PATCH_LEVEL = 0;
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public new const string RELEASE_STATUS = "ALPHA";
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrVersionFullInfo() : base()
		{
		}
		
		/// <summary>
		/// Declared with new, so it hides the inherited static method rather than overriding it; a
		/// call written against the base type still runs the base version. The result is brand
		/// text, a space and 7.0.0, followed by " Trial Edition" only when IsTrial returns true.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public new static string GetVersion()
		{
			StringBuilder buf;
			buf = new StringBuilder();
			string brandText;
			brandText = ILOG.CoreRuleEngine.Util.Prefs.IlrMessages.GetMessage("tools.about.rules.brand.text", NAME);
			buf.Append(brandText);
			buf.Append(' ');
			buf.Append(7);
			buf.Append('.');
			buf.Append(0);
			buf.Append('.');
			buf.Append(0);
			if (IsTrial())
			{
				buf.Append(" Trial Edition");
			}
			return buf.ToString();
		}
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public static string GetPatchLevel()
		{
			StringBuilder buf;
			buf = new StringBuilder();
			string[] buildNumberParams;
			(buildNumberParams = new string[2])[0] = IlNumber.ToString(6);
			buildNumberParams[1] = DATE;
			string buildNumberResult;
			buildNumberResult = ILOG.CoreRuleEngine.Util.Prefs.IlrMessages.GetMessage("tools.about.rules.build.number", buildNumberParams);
			string buildNumberMessage;
			buildNumberMessage = buildNumberResult;
			buf.Append(buildNumberMessage);
			buf.Append('\n');
			string[] buildStatusParams;
			(buildStatusParams = new string[1])[0] = RELEASE_STATUS;
			string buildStatusResult;
			buildStatusResult = ILOG.CoreRuleEngine.Util.Prefs.IlrMessages.GetMessage("tools.about.rules.build.status", buildStatusParams);
			string buildStatusMessage;
			buildStatusMessage = buildStatusResult;
			buf.Append(buildStatusMessage);
			return buf.ToString();
		}
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public static string GetDescription()
		{
			StringBuilder buf;
			buf = new StringBuilder();
			string versionResult;
			versionResult = GetVersion();
			string versionMessage;
			versionMessage = versionResult;
			buf.Append(versionMessage);
			buf.Append('\n');
			string patchLevelResult;
			patchLevelResult = GetPatchLevel();
			string patchLevelMessage;
			patchLevelMessage = patchLevelResult;
			buf.Append(patchLevelMessage);
			return buf.ToString();
		}
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public static void Main(string[] args)
		{
			System.Console.Out.WriteLine(GetDescription());
		}
    }
}
