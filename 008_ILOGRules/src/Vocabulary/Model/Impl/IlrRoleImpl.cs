namespace ILOG.Rules.Vocabulary.Model.Impl
{
	/// <summary>
	/// A role of a fact type; its concept is looked up by identifier in the vocabulary.
	/// </summary>
	public class IlrRoleImpl : IlrRole
	{
		private readonly IlrFactType _factType;
		private readonly int _index;
		private readonly string _label;
		private readonly string _conceptIdentifier;
		private readonly IlrCardinality _cardinality;

		/// <summary>
		/// The index is the position among the fact type's roles, and 0 is the holder role.
		/// </summary>
		public IlrRoleImpl(IlrFactType factType, int index, string label, string conceptIdentifier, IlrCardinality cardinality)
		{
			_factType = factType;
			_index = index;
			_label = label;
			_conceptIdentifier = conceptIdentifier;
			_cardinality = cardinality;
		}

		public IlrFactType GetFactType()
		{
			return _factType;
		}

		public int GetIndex()
		{
			return _index;
		}

		public string GetLabel()
		{
			return _label;
		}

		/// <summary>
		/// Resolved on each call rather than held, so a concept added after the role is still
		/// found. Null while the identifier is unknown.
		/// </summary>
		public IlrConcept GetConcept()
		{
			return _factType.GetVocabulary().GetConcept(_conceptIdentifier);
		}

		public IlrCardinality GetCardinality()
		{
			return _cardinality;
		}

		public override string ToString()
		{
			return _label;
		}
	}
}
