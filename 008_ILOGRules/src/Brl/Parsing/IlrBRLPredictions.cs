using ILOG.J2CsMapping.Collections;

namespace ILOG.Rules.Brl.Parsing
{
	/// <summary>
	/// The predictions of a parse: a set of <see cref="Parser.Prediction.IlrParserPrediction"/>.
	/// </summary>
	public class IlrBRLPredictions : HashedSet
	{
	}
}
