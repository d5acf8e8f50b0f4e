using System.Drawing;

namespace ILOG.Rules.Windows.Forms.Wizards
{
	/// <summary>
	/// A page of a <see cref="WizardBase"/>; the page is a control shown in the wizard.
	/// </summary>
	public interface IWizardPage
	{
		/// <summary>
		/// Whether the wizard shows its heading, description and icon above the page.
		/// </summary>
		bool ShowTopPanel { get; }

		string HeadingLabel { get; }

		string DescriptionLabel { get; }

		string HelpKeyword { get; }

		Image Icon { get; }

		bool CanLeavePage { get; }

		/// <summary>
		/// Called once, when the wizard starts.
		/// </summary>
		void Initialize(WizardBase wizard);

		/// <summary>
		/// Called when the page is shown; false goes on to the next page.
		/// </summary>
		bool OnEnterPage();

		/// <summary>
		/// Called on Next; the number of pages to move forward (0 stays on the page).
		/// </summary>
		ushort OnLeavePage();

		/// <summary>
		/// First pass of the work done on Finish; false stops it.
		/// </summary>
		bool PerformWork1(WizardBase wizard);

		/// <summary>
		/// Second pass of the work done on Finish, once every page did the first; false stops it.
		/// </summary>
		bool PerformWork2(WizardBase wizard);
	}
}
