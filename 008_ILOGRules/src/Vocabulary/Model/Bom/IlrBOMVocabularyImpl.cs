using System.Collections;
using System.Globalization;
using ILOG.CoreRuleEngine.Bom;
using ILOG.Rules.Vocabulary.Model.Impl;

namespace ILOG.Rules.Vocabulary.Model.Bom
{
	/// <summary>
	/// A vocabulary over an object model. Concepts are named after the fully qualified names of
	/// their classes; fact types are bound to their members when they are made.
	/// </summary>
	public class IlrBOMVocabularyImpl : IlrVocabularyImpl, IlrBOMVocabulary
	{
		private IlrObjectModel _objectModel;
		private readonly Hashtable _members = new Hashtable();

		public IlrBOMVocabularyImpl(CultureInfo locale, IlrObjectModel objectModel)
			: base(locale)
		{
			_objectModel = objectModel;
		}

		public IlrObjectModel GetObjectModel()
		{
			return _objectModel;
		}

		public void SetObjectModel(IlrObjectModel objectModel)
		{
			_objectModel = objectModel;
		}

		public IlrClass GetClass(IlrConcept concept)
		{
			return concept == null || _objectModel == null ? null : _objectModel.GetClass(concept.GetIdentifier());
		}

		public IlrMember GetMember(IlrFactType factType)
		{
			return factType == null ? null : (IlrMember)_members[factType.GetIdentifier()];
		}

		public IlrFactType GetFactType(IlrMember member)
		{
			return GetFactType(IlrBOMVocabularyHelper.GetFactTypeIdentifier(member));
		}

		/// <summary>Adds a fact type that verbalizes the member.</summary>
		public void AddFactType(IlrFactType factType, IlrMember member)
		{
			AddFactType(factType);
			_members[factType.GetIdentifier()] = member;
		}
	}
}
