using System;
using System.Text;
using ILOG.J2CsMapping.Reflect;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Util.Prefs;
using ILOG.J2CsMapping.Util;
#region Ilog.Rules.Tools.IlrVersion
namespace Ilog.Rules.Tools {
	/// <summary>
	/// Version of the JRules component.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class IlrVersion {
		/// <summary>
		/// Vendor name.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const System.String VENDOR = "ILOG";
		/// <summary>
		/// Product family name.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const System.String NAME = "ILOG JRules";
		/// <summary>
		/// Major version number.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int MAJOR_VERSION = 7;
		/// <summary>
		/// Minor version number.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int MINOR_VERSION = 0;
		/// <summary>
		/// Update version number.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int UPDATE_VERSION = 0;
		/// <summary>
		/// Build number.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const int BUILD_NUMBER = 6;
		/// <summary>
		/// Build date.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const string DATE = "2008.02.28";

		/// <summary>
		/// Prevents construction.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal IlrVersion() {
		}

		/// <summary>
		/// Determines whether this is a trial version.
		/// </summary>
		/// <returns>True iff it's a trial version</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static bool IsTrial() {
			try {
				// Trial status depends only on whether this type can be loaded. A load failure
				// means a licensed version.
				Helper.GetNativeType("ilog.jum.client650.IluModuleTriLicense");
			}
			catch (TypeLoadException) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// Retrieves trial message.
		/// </summary>
		/// <returns>The trial license message or null.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static String GetTrialMessage() {
			if (IsTrial())
				return IlrMessages.GetMessage("tools.about.rules.trial.text");
			return null;
		}

		/// <summary>
		/// Retrieves version description.
		/// </summary>
		/// <returns>The version description message.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static System.String GetDescription() {
			StringBuilder res = new StringBuilder();
			// The product name is formatted into the localized brand message.
			String buffer = IlrMessages.GetMessage("tools.about.rules.brand.text", NAME);
			res.Append(buffer);
			res.Append(' ');
			res.Append(MAJOR_VERSION);
			res.Append('.');
			res.Append(MINOR_VERSION);
			res.Append('.');
			res.Append(UPDATE_VERSION);
			// The line break goes before the trial note, so the note starts the second line after
			// a space.
			res.Append('\n');
			if (IsTrial()) {
				res.Append(' ');
				res.Append(GetTrialMessage());
			}
			// The build number and date fill the localized build message.
			buffer = IlrMessages.GetMessage("tools.about.rules.build.number",
					new String[] { IlNumber.ToString(BUILD_NUMBER), DATE });
			res.Append(buffer);
			return res.ToString();
		}

		/// <summary>
		/// Program entry point.
		/// </summary>
		/// <param name="args">This is ignored</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static void Main(String[] args) {
			// Prints the version description. Arguments are ignored.
			Console.Out.WriteLine(GetDescription());
		}
	}
}
#endregion
