namespace ILOG.Rules.Utilities
{
	/// <summary>
	/// How serious an <see cref="ErrorMessage"/> is.
	/// </summary>
	public enum ErrorMessageSeverity
	{
		Fatal,
		Error,
		SystemError,
		Warning,
		Info,
		SemanticError,
		SemanticWarning,
		SemanticInfo,
		SemanticVerbose
	}
}
