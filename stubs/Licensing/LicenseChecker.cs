// Stands in for the licence checker (ILOG.Rules.Licensing). It always refuses: no licence is ever granted.
namespace ILOG.Rules.Licensing
{
	/// <summary>
	/// The licence check of a product module. This stand-in refuses every module, always.
	/// </summary>
	public class LicenseChecker
	{
		/// <summary>
		/// The product modules whose licence can be checked.
		/// </summary>
		public enum Module
		{
			RSO,
			ILOGEclipseTeamServerModule
		}

		/// <summary>Title of the box that reports a refused licence.</summary>
		public const string AccessErrorTitle = "Licence refused";

		/// <summary>Title of the box that warns of a licence about to expire.</summary>
		public const string AccessWarningTitle = "Licence warning";

		private readonly Module _module;

		/// <summary>
		/// Checks the licence of the given module.
		/// </summary>
		public LicenseChecker(Module module)
		{
			_module = module;
		}

		/// <summary>Always false: the licence is refused.</summary>
		public bool HasAccess
		{
			get { return false; }
		}

		/// <summary>Always false: there is no licence, so no warning period.</summary>
		public bool IsInWarningPeriod
		{
			get { return false; }
		}

		/// <summary>Why access is refused.</summary>
		public string ErrorMessages
		{
			get { return "The licence for module " + _module + " is refused: no licence is available."; }
		}

		/// <summary>No warnings: the licence is refused outright.</summary>
		public string WarningMessages
		{
			get { return string.Empty; }
		}

		/// <summary>The licence state shown in the about box.</summary>
		public string AboutMessages
		{
			get { return "Licence for module " + _module + ": refused."; }
		}
	}
}
