using System.Globalization;
using ILOG.J2CsMapping.Util.Logging;
using ILOG.Rules.Brl.Brldf;
using ILOG.Rules.Brl.Parsing;
using ILOG.Rules.Vocabulary.Model;

namespace ILOG.Rules.Rf.Model
{
	/// <summary>
	/// What the ruleflow checker and compiler need from their host: the parsers and vocabulary of
	/// the bodies, and the artifacts a ruleflow refers to by uuid.
	/// </summary>
	public interface IlrRFEnvironment
	{
		string GetDisplayName(string key);

		string GetLabelFromUUID(string uuid);

		string GetFQNFromUUID(string uuid);

		object GetLock();

		Logger GetLogger();

		IlrBRLEarleyParser GetParser(IlrRFBodyKind kind, CultureInfo locale);

		IlrRFModel GetRFModelFromUUID(string ruleflowUUID);

		IlrBRLVariableProvider GetVariableProvider(IlrRFBodyKind kind, CultureInfo locale);

		IlrVocabulary GetVocabulary(CultureInfo locale);

		bool IsValidScopeReference(string uuid);
	}
}
