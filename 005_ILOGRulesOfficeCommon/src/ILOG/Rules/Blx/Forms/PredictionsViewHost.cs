namespace ILOG.Rules.Blx.Forms
{
	/// <summary>
	/// Holds the completion menu that one or more <see cref="RuleEditor"/>s show their
	/// predictions in.
	/// </summary>
	public class PredictionsViewHost
	{
		private RuleCompletionMenu _ruleCompletionMenu;

		/// <summary>
		/// The completion menu, created on first use.
		/// </summary>
		public RuleCompletionMenu RuleCompletionMenu
		{
			get
			{
				if (_ruleCompletionMenu == null || _ruleCompletionMenu.IsDisposed)
				{
					_ruleCompletionMenu = new RuleCompletionMenu(false);
				}
				return _ruleCompletionMenu;
			}
		}

		/// <summary>
		/// The editor whose predictions the menu shows last.
		/// </summary>
		internal RuleEditor Editor { get; set; }
	}
}
