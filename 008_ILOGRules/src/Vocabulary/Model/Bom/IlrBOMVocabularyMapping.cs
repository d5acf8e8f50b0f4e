using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Bom.Util;
using ILOG.Rules.BusinessModel;

namespace ILOG.Rules.Vocabulary.Model.Bom
{
	/// <summary>
	/// Maps .NET type names to the identifiers of the concepts that stand for them in the object
	/// model of a class: "System.Int32" to "ilog.rules.brl.Number".
	/// </summary>
	public class IlrBOMVocabularyMapping
	{
		private readonly IlrObjectModel _objectModel;

		private IlrBOMVocabularyMapping(IlrObjectModel objectModel)
		{
			_objectModel = objectModel;
		}

		/// <summary>The mapping of the object model of the type.</summary>
		public static IlrBOMVocabularyMapping GetMapping(IlrType type)
		{
			return new IlrBOMVocabularyMapping(type == null ? null : type.GetObjectModel());
		}

		/// <summary>
		/// The concept identifier of the type name (a C# alias such as "int" read as its .NET
		/// name): its business counterpart, else the name itself when the object model has that
		/// type, else null.
		/// </summary>
		public string GetMappedConceptIdentifier(string typeName)
		{
			string brl = BomUtilities.NativeTypeToBrlType((string)IlrModelUtilities.DOTNET_SHORTNAME2FQN_MAP[typeName] ?? typeName);
			if (brl != null)
				return brl;
			IlrType type = _objectModel == null ? null : _objectModel.GetType(typeName);
			return type == null ? null : IlrBOMVocabularyHelper.GetConceptIdentifier(type);
		}
	}
}
