using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Factory.Translation
{
	/// <summary>
	/// This interface is to receive signals from the ruleset translation.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrTranslationErrorHandler
    {
		/// <summary>
		/// Parse error reporting.
		/// </summary>
		/// <param name="error">report an error during ruleset parsing</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		void ParseError(IlrTranslationBodyParseException error);

		/// <summary>
		/// Error reporting.
		/// </summary>
		/// <param name="error">report an error trapped during second phase of translation (verification)</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		void Error(IlrTranslationException error);

		/// <summary>
		/// Warning reporting.
		/// </summary>
		/// <param name="warning">report a warning during second phase of translation (verification)</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		void Warning(IlrTranslationException warning);
	}
}
