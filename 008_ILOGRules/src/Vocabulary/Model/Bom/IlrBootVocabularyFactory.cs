using System.Collections;
using System.Globalization;
using System.Reflection;

namespace ILOG.Rules.Vocabulary.Model.Bom
{
	/// <summary>
	/// Makes the boot vocabulary (the built-in concepts and sentences) of a locale, once per
	/// locale, through the factory that was set.
	/// </summary>
	public abstract class IlrBootVocabularyFactory
	{
		private static IlrBootVocabularyFactory _factory;
		private static readonly Hashtable Vocabularies = new Hashtable();

		public static void SetFactory(IlrBootVocabularyFactory factory)
		{
			lock (Vocabularies)
			{
				_factory = factory;
				Vocabularies.Clear();
			}
		}

		/// <summary>The boot vocabulary of the locale, or null when no factory was set.</summary>
		public static IlrVocabulary GetBootVocabulary(CultureInfo locale)
		{
			lock (Vocabularies)
			{
				if (_factory == null)
					return null;
				locale = locale ?? CultureInfo.InvariantCulture;
				IlrVocabulary vocabulary = (IlrVocabulary)Vocabularies[locale];
				if (vocabulary == null)
				{
					vocabulary = _factory.CreateBootVocabulary(locale, typeof(IlrBootVocabularyFactory).Assembly);
					Vocabularies[locale] = vocabulary;
				}
				return vocabulary;
			}
		}

		/// <summary>Makes the boot vocabulary of the locale from the resources of the assembly.</summary>
		protected abstract IlrVocabulary CreateBootVocabulary(CultureInfo cultureInfo, Assembly assembly);
	}
}
