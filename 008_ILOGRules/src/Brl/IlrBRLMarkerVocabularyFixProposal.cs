namespace ILOG.Rules.Brl
{
	/// <summary>
	/// A fix proposal that fixes a marker by a change of the vocabulary rather than of the text.
	/// </summary>
	public class IlrBRLMarkerVocabularyFixProposal : IlrBRLMarkerFixProposal
	{
		public IlrBRLMarkerVocabularyFixProposal(string displayString, params IlrBRLMarkerFixTextCorrection[] corrections)
			: base(displayString, corrections)
		{
		}
	}
}
