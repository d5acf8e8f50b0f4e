using ILOG.Rules.Brl.Brldf;
using ILOG.Rules.Brl.SyntaxTree;
using ILOG.Rules.Vocabulary.Model;

namespace ILOG.Rules.Brl.Value.Descriptor
{
	/// <summary>
	/// Base of the value descriptors: holds the concept whose values are described.
	/// </summary>
	public abstract class IlrAbstractValueDescriptor : IlrValueDescriptor
	{
		private readonly IlrConcept _concept;

		/// <summary>
		/// Stores the concept as given; GetConcept returns that same reference, null included.
		/// </summary>
		protected IlrAbstractValueDescriptor(IlrConcept concept)
		{
			_concept = concept;
		}

		public IlrConcept GetConcept()
		{
			return _concept;
		}

		public abstract string GetParsableRepresentation(IlrBRLDefinition definition);

		public abstract string GetDefaultValue(IlrBRLDefinition definition);

		/// <summary>
		/// The overload with a definition reads text as written in rules; the shown subclasses read
		/// the other overload's text without quotes or decorations.
		/// </summary>
		public abstract object GetValue(string text, IlrBRLDefinition definition);

		public abstract object GetValue(string text);

		public abstract bool CheckValue(IlrSyntaxTree.Node node, object value);

		public abstract string GetPersistentText(object value);

		public abstract string GetLocalizedText(object value, IlrBRLDefinition definition);
	}
}
