using System;
using ILOG.Rules.Brl.Parsing;

namespace ILOG.Rules.Blx.Forms
{
	/// <summary>
	/// Asks the owner of a <see cref="RuleEditor"/> for the prediction configuration used to
	/// complete its text at <see cref="RuleEditor.PredictionOffset"/>; when none is given, the
	/// editor predicts at that offset with the default configuration.
	/// </summary>
	public class QueryPredictionConfigurationEventArgs : EventArgs
	{
		/// <summary>
		/// The prediction configuration; its predictions fill the completion menu.
		/// </summary>
		public IlrBRLPredictionConfigurationDef PredictionConfiguration { get; set; }
	}
}
