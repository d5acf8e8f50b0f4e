namespace ILOG.Rules.Brl.Parsing.Parser
{
	/// <summary>
	/// Base of the parsers of the business rule language: a semantic context and an error
	/// recovery switch.
	/// </summary>
	public abstract class IlrParser
	{
		private bool _errorRecoveryEnabled = true;

		/// <summary>The semantic context the parser makes sense of texts in.</summary>
		public abstract object GetContext();

		/// <summary>When enabled, a text with errors still gives a tree, its unplaced parts marked
		/// as error recovery nodes; otherwise it gives none.</summary>
		public bool IsErrorRecoveryEnabled()
		{
			return _errorRecoveryEnabled;
		}

		public void SetErrorRecoveryEnabled(bool enabled)
		{
			_errorRecoveryEnabled = enabled;
		}
	}
}
