using System;
using System.IO;
using System.Xml;
using ILOG.Rules.Utilities;
using ILOG.Rules.Vocabulary.Model.Impl;
using ILOG.Rules.Xml;

namespace ILOG.Rules.Vocabulary.Model.IO.Xml
{
	/// <summary>
	/// Reads a vocabulary from its XML form, in the namespace
	/// "http://schemas.ilog.com/Rules/1.0/Vocabulary": a Vocabulary element holding Concept
	/// elements (Identifier, Label, ParentConcept children with an Identifier), ConceptInstance
	/// elements (Identifier, Label, Concept) and FactType elements (Identifier, Label; Role
	/// children with Label, Concept and Cardinality "single" or "multiple", the holder role first;
	/// Sentence children with Category, a sentence category name, and Template).
	/// </summary>
	public class IlrVocabularyXmlDOMSerializer
	{
		public const string NamespaceUri = "http://schemas.ilog.com/Rules/1.0/Vocabulary";

		/// <summary>
		/// Adds the elements read to the vocabulary. A role with no Cardinality is single; a
		/// sentence of an unknown category is skipped, with a warning to the handler if any.
		/// </summary>
		public void ReadVocabulary(IlrVocabulary vocabulary, TextReader reader, IErrorMessageHandler handler)
		{
			XmlDocument document = new XmlDocument();
			document.Load(reader);
			foreach (XmlElement element in document.DocumentElement.Elements())
			{
				if (element.NamespaceURI != NamespaceUri)
					continue;
				string identifier = element.GetAttribute("Identifier");
				string label = element.GetAttribute("Label");
				if (element.LocalName == "Concept")
				{
					IlrConceptImpl concept = new IlrConceptImpl(vocabulary, identifier, label);
					foreach (XmlElement parent in element.Elements("ParentConcept", NamespaceUri))
						concept.AddParentConceptIdentifier(parent.GetAttribute("Identifier"));
					vocabulary.AddConcept(concept);
				}
				else if (element.LocalName == "ConceptInstance")
				{
					vocabulary.AddConceptInstance(new IlrConceptInstanceImpl(vocabulary, identifier, label, element.GetAttribute("Concept")));
				}
				else if (element.LocalName == "FactType")
				{
					IlrFactTypeImpl factType = new IlrFactTypeImpl(vocabulary, identifier, label);
					foreach (XmlElement role in element.Elements("Role", NamespaceUri))
					{
						IlrCardinality cardinality = role.GetAttribute("Cardinality") == IlrCardinality.MULTIPLE_LITERAL.GetName() ? IlrCardinality.MULTIPLE_LITERAL : IlrCardinality.SINGLE_LITERAL;
						factType.AddRole(role.GetAttribute("Label"), role.GetAttribute("Concept"), cardinality);
					}
					foreach (XmlElement sentence in element.Elements("Sentence", NamespaceUri))
					{
						string name = sentence.GetAttribute("Category");
						IlrSentenceCategory category = Array.Find(IlrSentenceCategory.VALUES, c => c.GetName() == name);
						if (category != null)
							factType.AddSentence(category, sentence.GetAttribute("Template"));
						else if (handler != null)
							handler.MessageAdded(this, new ErrorMessageEventArgs(new ErrorMessage(ErrorMessageSeverity.Warning, identifier, "Unknown sentence category \"" + name + "\" skipped.")));
					}
					vocabulary.AddFactType(factType);
				}
			}
		}
	}
}
