using System.Collections;
using System.Collections.Specialized;
using System.Globalization;

namespace ILOG.Rules.Vocabulary.Model.Impl
{
	/// <summary>
	/// A vocabulary held in memory: its elements by identifier, in the order they were added.
	/// </summary>
	public class IlrVocabularyImpl : IlrVocabulary
	{
		private readonly CultureInfo _locale;
		private readonly IlrVocabularyController _controller = new IlrVocabularyController();
		private IlrGlossary _glossary;
		/// <summary>
		/// Keeps the order of adding. Re-adding an identifier replaces the element in its existing
		/// position.
		/// </summary>
		private readonly OrderedDictionary _concepts = new OrderedDictionary();
		private readonly OrderedDictionary _instances = new OrderedDictionary();
		private readonly OrderedDictionary _factTypes = new OrderedDictionary();
		private readonly Hashtable _properties = new Hashtable();

		public IlrVocabularyImpl(CultureInfo locale)
		{
			// A null locale falls back to the invariant culture, so GetLocale never returns null.
			_locale = locale ?? CultureInfo.InvariantCulture;
		}

		public CultureInfo GetLocale()
		{
			return _locale;
		}

		public IlrVocabularyController GetController()
		{
			return _controller;
		}

		public IlrGlossary GetGlossary()
		{
			return _glossary;
		}

		public void SetGlossary(IlrGlossary glossary)
		{
			_glossary = glossary;
		}

		public IlrConcept GetConcept(string identifier)
		{
			// OrderedDictionary throws on a null key, hence the guard.
			return identifier == null ? null : (IlrConcept)_concepts[identifier];
		}

		public IlrConcept GetConcept(IlrConceptInstance instance)
		{
			return GetConcept(instance.GetConceptIdentifier());
		}

		public IList GetConcepts()
		{
			return new ArrayList(_concepts.Values);
		}

		public IList GetParentConcepts(IlrConcept concept)
		{
			// Parent lists are cached per concept identifier until the next AddConcept clears the
			// cache. Identifiers with no concept are left out.
			object key = "parents:" + concept.GetIdentifier();
			IList parents = (IList)_controller.GetCacheManager().Get(key);
			if (parents == null)
			{
				parents = new ArrayList();
				foreach (string id in concept.GetParentConceptIdentifiers())
				{
					IlrConcept parent = GetConcept(id);
					if (parent != null)
						parents.Add(parent);
				}
				_controller.GetCacheManager().Put(key, parents);
			}
			return parents;
		}

		public IList GetConceptInstances(IlrConcept concept)
		{
			ArrayList result = new ArrayList();
			foreach (IlrConceptInstance i in _instances.Values)
			{
				// Identifiers are compared by string value.
				if (i.GetConceptIdentifier() == concept.GetIdentifier())
					result.Add(i);
			}
			return result;
		}

		public IlrFactType GetFactType(string identifier)
		{
			return identifier == null ? null : (IlrFactType)_factTypes[identifier];
		}

		public IList GetFactTypes()
		{
			return new ArrayList(_factTypes.Values);
		}

		/// <summary>
		/// Sentence identifiers are the fact type identifier, '#' and the sentence's own part.
		/// </summary>
		public IlrVocabularyElement GetVocabularyElement(string identifier)
		{
			if (identifier == null)
				return null;
			// Concepts are searched before instances and fact types, so an identifier used in more
			// than one collection gives the concept.
			IlrVocabularyElement e = (IlrVocabularyElement)_concepts[identifier]
				?? (IlrVocabularyElement)_instances[identifier]
				?? (IlrVocabularyElement)_factTypes[identifier];
			// Example: "f#c2" splits at its last '#' into fact type "f". hash > 0 excludes an
			// identifier that starts with '#'.
			int hash = identifier.LastIndexOf('#');
			if (e == null && hash > 0)
			{
				IlrFactType f = GetFactType(identifier.Substring(0, hash));
				if (f != null)
				{
					foreach (IlrSentence s in f.GetSentences())
					{
						if (s.GetIdentifier() == identifier)
							return s;
					}
				}
			}
			return e;
		}

		public void AddConcept(IlrConcept concept)
		{
			_concepts[concept.GetIdentifier()] = concept;
			// Clearing the whole cache lets cached parent lists pick up the new concept.
			_controller.GetCacheManager().Clear();
		}

		public void AddConceptInstance(IlrConceptInstance instance)
		{
			_instances[instance.GetIdentifier()] = instance;
		}

		public void AddFactType(IlrFactType factType)
		{
			_factTypes[factType.GetIdentifier()] = factType;
		}

		public object GetProperty(string name)
		{
			return _properties[name];
		}

		/// <summary>Sets a property; a null value removes it.</summary>
		public void SetProperty(string name, object value)
		{
			if (value == null)
				_properties.Remove(name);
			else
				_properties[name] = value;
		}

		public bool HasProperty(string name)
		{
			return _properties.ContainsKey(name);
		}
	}
}
