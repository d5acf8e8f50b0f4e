namespace ILOG.Rules.Windows.Forms.Wizards
{
	/// <summary>
	/// How a wizard ended.
	/// </summary>
	public enum WizardResult
	{
		CANCEL,
		FINISH
	}
}
