using System.Reflection;
using ILOG.Rules.Brl.Value.Descriptor;
using ILOG.Rules.Vocabulary.Model;

namespace ILOG.Rules.Brl.Brldf
{
	/// <summary>
	/// A language definition joined to the vocabulary a text is parsed with, and the lookups of
	/// the value descriptors of that vocabulary's concepts.
	/// </summary>
	public class IlrBRLDefinitionHelper
	{
		private readonly IlrBRLDefinition _definition;
		private readonly IlrVocabulary _vocabulary;

		public IlrBRLDefinitionHelper(IlrBRLDefinition definition, IlrVocabulary vocabulary)
		{
			_definition = definition;
			_vocabulary = vocabulary;
		}

		public IlrBRLDefinition GetDefinition()
		{
			return _definition;
		}

		public IlrVocabulary GetVocabulary()
		{
			return _vocabulary;
		}

		/// <summary>
		/// True for an ideograph (CJK, kana), which stands for a word by itself and so also
		/// delimits words.
		/// </summary>
		public bool IsIdeograph(char ch)
		{
			return (ch >= '\u2E80' && ch <= '\u9FFF') || (ch >= '\uF900' && ch <= '\uFAFF');
		}

		/// <summary>
		/// The value descriptor of a concept, from its <c>valueDescriptor</c> property through the
		/// current <see cref="IlrValueDescriptorFactory"/>; null when its values have no literal
		/// form.
		/// </summary>
		public static IlrValueDescriptor GetValueDescriptor(IlrConcept concept, Assembly assembly, IlrVocabulary vocabulary)
		{
			if (concept == null)
				return null;
			string descriptor = concept.GetProperty("valueDescriptor") as string;
			return IlrValueDescriptorFactory.GetFactory().CreateValueDescriptor(concept, descriptor, assembly);
		}
	}
}
