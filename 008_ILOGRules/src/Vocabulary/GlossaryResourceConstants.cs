/*
 * Two static StringDictionary maps, filled once in the static constructor, translate between the
 * resource-name constants and glossary property names, each map being the inverse of the other.
 * StringDictionary lowercases its keys, so lookups in either direction ignore case. Unknown names
 * are handled differently by the two lookups: ResourceToProperty returns null, while
 * PropertyToResource hands the name back unchanged.
 */
using System.Collections.Specialized;

using ILOG.Rules.Vocabulary.Model;
using ILOG.Rules.Vocabulary.Model.Helper;

namespace ILOG.Rules.Vocabulary
{
	/**
	 * Maintains the relationship between the resource names and the glossary
	 * property names for the standard properties of noun and verb phrases.
	 */
	public sealed class GlossaryResourceConstants
	{
		public const string Plural = "Plural";
		/// <summary>
		/// Gender has no entry in either map, so ResourceToProperty returns null for it.
		/// </summary>
		public const string Gender = "Gender";
		public const string DefiniteArticle = "Article.Definite.Singular";
		public const string DefiniteArticlePlural = "Article.Definite.Plural";
		public const string IndefiniteArticle = "Article.Indefinite.Singular";
		public const string IndefiniteArticlePlural = "Article.Indefinite.Plural";
		
		private static readonly StringDictionary _propertyMap;
		private static readonly StringDictionary _resourceMap;

        static GlossaryResourceConstants()
		{
			_propertyMap = new StringDictionary();
			_propertyMap.Add(Plural, "plural");
			_propertyMap.Add(DefiniteArticle, IlrGlossaryHelper.SINGULAR_DEFINITE_ARTICLE);
			_propertyMap.Add(DefiniteArticlePlural, IlrGlossaryHelper.PLURAL_DEFINITE_ARTICLE);
			_propertyMap.Add(IndefiniteArticle, IlrGlossaryHelper.SINGULAR_INDEFINITE_ARTICLE);
			_propertyMap.Add(IndefiniteArticlePlural, IlrGlossaryHelper.PLURAL_INDEFINITE_ARTICLE);

			_resourceMap = new StringDictionary();
			_resourceMap.Add("plural", Plural);
			_resourceMap.Add(IlrGlossaryHelper.SINGULAR_DEFINITE_ARTICLE, DefiniteArticle);
			_resourceMap.Add(IlrGlossaryHelper.PLURAL_DEFINITE_ARTICLE, DefiniteArticlePlural);
			_resourceMap.Add(IlrGlossaryHelper.SINGULAR_INDEFINITE_ARTICLE, IndefiniteArticle);
			_resourceMap.Add(IlrGlossaryHelper.PLURAL_INDEFINITE_ARTICLE, IndefiniteArticlePlural);
		}

		/// <summary>
		/// Private, so the class serves only its constants and static lookups.
		/// </summary>
		private GlossaryResourceConstants()
		{
		}

		public static string ResourceToProperty(string resourceName)
		{
			return _propertyMap[resourceName];
		}

		public static string PropertyToResource(string propertyName)
		{
			// An unmapped property name serves as its own resource name, e.g. an unknown 'color'
			// comes back as 'color'.
			if (!_resourceMap.ContainsKey(propertyName))
				return propertyName;
			return _resourceMap[propertyName];
		}
		
	}
}
