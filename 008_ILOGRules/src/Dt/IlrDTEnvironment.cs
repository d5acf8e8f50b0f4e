using System.Globalization;
using ILOG.Rules.Brl;
using ILOG.Rules.Brl.Brldf;
using ILOG.Rules.Brl.Parsing;
using ILOG.Rules.Vocabulary.Model;

namespace ILOG.Rules.Dt
{
	/// <summary>
	/// What decision table expressions are parsed with: the vocabularies, parsers and variables
	/// of the project.
	/// </summary>
	public interface IlrDTEnvironment
	{
		IlrVocabulary GetVocabulary(CultureInfo culture);

		IlrBRLVariableProvider GetVariableProvider();

		IlrBRLEarleyParser GetBALParser(IlrDTRuleElement dt);

		IlrBRLParser GetParser(IlrDTRuleElement dt);

		/// <summary>The object to lock while parsing; null for none.</summary>
		object GetLock();
	}
}
