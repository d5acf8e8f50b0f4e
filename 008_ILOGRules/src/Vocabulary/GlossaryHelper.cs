using System.Collections;
using System.Collections.Generic;
using System.Resources;
using System.Globalization;
using System.IO;
using ILOG.J2CsMapping.Collections;
using ILOG.Rules.Vocabulary.Model;
using ILOG.Rules.Vocabulary.Model.Helper;
using ILOG.Rules.BusinessObjectModel;
using Thread = System.Threading.Thread;

namespace ILOG.Rules.Vocabulary
{
	/// <summary>
	/// Static helper methods for managing glossaries.
	/// </summary>
	/// <threads>All the methods are static and manipulate a passed in <see cref="Glossary"/>
	/// instance whose thread-read/write safety is exactly that of the <code>Glossary</code>
	/// instance passed as argument</threads>
	public static class GlossaryHelper
	{
		/// <summary>
		/// Load a resource file into the specified <c>Glossary</c>.
		/// </summary>
		/// <param name="glossary">A glossary to load contents into.</param>
		/// <param name="fileName">File name of the resource file to load into the glossary.</param>
		public static void LoadGlossary(Glossary glossary, string fileName)
		{
			// The resource file is read with replace false, so terms already in the glossary keep
			// their properties.
			using (ResXResourceSet resources = new ResXResourceSet(fileName))
			{
				LoadResources(glossary, resources, false);
			}
		}

		#region File loading methods

		/// <summary>
		/// Save a glossary into a resource file.
		/// </summary>
		/// <param name="glossary">Glossary to save.</param>
		/// <param name="fileName">File name of the XML resource file to write the glossary to.</param>
		public static void SaveGlossary(Glossary glossary, string fileName)
		{
			using (ResXResourceWriter writer = new ResXResourceWriter(fileName))
			{
				foreach (KeyValuePair<string, object> r in GetResources(glossary))
				{
					writer.AddResource(r.Key, r.Value);
				}
			}
		}

		#endregion

		/// <summary>
		/// Merges destination glossary with source glossary (source terms added to destination glossary).
		/// </summary>
		/// <remarks>
		/// <p>
		/// This operation mainly consists in merging <b>srcGlossary</b>'s terms into <b>destGlossary</b> glossary.
		/// </p>
		/// <p>
		/// <b>Note:</b>
		/// <ul>
		/// <li>
		/// If a term with an identical label already exists, the existing term's properties are updated with source terms properties.
		/// </li>
		/// <li>
		/// In any case, Vocabulary Editor only uses the source glossary object to store serialized terms. Consequently, properties of srcGlossary for itself,
		/// for instance <i>srcGlossary.GetDefaultCulture()</i> or <i>srcGlossary.GetAcl()</i> are not considered.
		/// </li>
		/// </ul>
		/// </p>
		/// </remarks>
		/// <param name="srcGlossary">Source glossary to merge with.</param>
		/// <param name="destGlossary">Destination glossary.</param>
		/// <returns>The merged glossary (destGlossary).</returns>
		public static IlrGlossary MergeGlossary(IlrGlossary srcGlossary, IlrGlossary destGlossary)
		{
			IEnumerable<KeyValuePair<string, object>> serializedTerms = GetResources(srcGlossary);

			// Passing replace true lets source properties overwrite those of existing terms with
			// the same label.
			LoadResources(destGlossary, serializedTerms, true);

			return destGlossary;
		}

		/// <summary>
		/// Returns all serialized terms of a glossary.
		/// </summary>
		/// <param name="glossary">The glossary from wich to retrieve serialized terms.</param>
		/// <returns>The serialized IlrTerms of the glossary.</returns>
		public static IEnumerable<KeyValuePair<string, object>> GetResources(IlrGlossary glossary)
		{
			// The sorted dictionary gives a stable order of keys in the written resource file.
			SortedDictionary<string, object> resources = new SortedDictionary<string, object>();

			foreach (IlrTerm term in glossary.TermSet())
			{
				// assure that a resource exists for each term, even without properties
				resources[GetTermResourceName(term.GetLabel(), null)] = string.Empty;

				foreach (DictionaryEntry kvp in term.GetTermProperties())
				{
					resources[GetTermResourceName(term.GetLabel(), (string) kvp.Key)] = kvp.Value;
				}
			}

			return resources;
		}

		#region Resource handling methods

		/// <summary>
		/// Load an enumeration of resources into a glossary.
		/// </summary>
		/// <remarks>
		/// This will iterate over every resource candidate for the specified culture.
		/// </remarks>
		/// <param name="glossary">Glossary to load resources into.</param>
		/// <param name="resMgr">Resource manager from where to load resources.</param>
		/// <param name="culture">The culture to load, or null to add the invariant culture.</param>
		public static void LoadResources(IlrGlossary glossary, ResourceManager resMgr, CultureInfo culture)
		{
			culture = culture == null ? CultureInfo.InvariantCulture : culture;

			do
			{
				ResourceSet set = resMgr.GetResourceSet(culture, false, false);

				if (set != null)
				{
					LoadResources(glossary, set, false);
				}
				// The walk goes from the culture up through its parents and stops after the
				// invariant culture, e.g. fr-FR, then fr, then invariant.
				culture = culture.LCID == CultureInfo.InvariantCulture.LCID ? null : culture.Parent;
			} while (culture != null);
		}

		/// <summary>
		/// Load an enumeration of resources into a glossary.
		/// </summary>
		/// <param name="glossary">Glossary to load resources into.</param>
		/// <param name="resources">Enumeration of resources to load.</param>
		/// <param name="replace">True if terms are to be replaced by the terms in the source glossary.</param>
		public static void LoadResources(IlrGlossary glossary, IEnumerable<KeyValuePair<string, object>> resources, bool replace)
		{
			// Without replace, every id present before loading is excluded, so only new terms are
			// filled in; terms created during this load can still receive further properties.
			ISet excludeTermSet = (replace) ? null : new HashedSet(glossary.IdSet());

			foreach (KeyValuePair<string, object> e in resources)
			{
				LoadResource(glossary, e.Key, e.Value as string, excludeTermSet);
			}
		}

		/// <summary>
		/// Load an enumeration of resources into a glossary.
		/// </summary>
		/// <param name="glossary">Glossary to load resources into.</param>
		/// <param name="resources">Enumeration of resources to load.</param>
		/// <param name="replace">True if terms are to be replaced by the terms in the source glossary.</param>
		public static void LoadResources(IlrGlossary glossary, IEnumerable resources, bool replace)
		{
			ISet excludeTermSet = (replace) ? null : new HashedSet(glossary.IdSet());

			foreach (DictionaryEntry e in resources)
			{
				LoadResource(glossary, (string) e.Key, e.Value as string, excludeTermSet);
			}
		}

		/// <summary>
		/// Load a resource into a glossary.
		/// </summary>
		/// <param name="glossary">Glossary to load resources into.</param>
		/// <param name="resourceName">Name of the resource.</param>
		/// <param name="resourceValue">Value of the resource.</param>
		/// <param name="excludeTermSet">Set of terms to exclude from the loading.</param>
		/// <returns>True if the resource has been succesfully loaded.</returns>
		public static bool LoadResource(IlrGlossary glossary, string resourceName, string resourceValue, ISet excludeTermSet)
		{
			string termLabel, termProperty;

			// Short-circuit order matters: the label is only valid once decoding succeeded, and
			// excluded terms are never created.
			return DecodeResourceName(resourceName, out termLabel, out termProperty)
				&& ((excludeTermSet == null) || (excludeTermSet.Contains(termLabel) == false))
				&& ProcessTermProperty(glossary, termLabel, termProperty, resourceValue);
		}

		private static bool ProcessTermProperty(IlrGlossary glossary, string termLabel, string termProperty, string value)
		{
			bool result = false;

			if (termProperty == null)
			{
				// encountered a non-property resource
				GetOrCreateTerm(glossary, termLabel);
				result = true;
			}
			else if (termProperty.Equals("Plural"))
			{
				IlrTerm term = GetOrCreateTerm(glossary, termLabel);
				if (term != null)
				{
					term.SetPluralLabel(value);
					result = true;
				}
			}
			else if (termProperty.Equals("Gender"))
			{
				IlrTerm term = GetOrCreateTerm(glossary, termLabel);
				if (term != null)
				{
					term.SetGender(IlrGender.Get(value));
					result = true;
				}
			}
			else
			{
				string property = GlossaryResourceConstants.ResourceToProperty(termProperty);

				if (property != null)
				{
					IlrTerm term = GetOrCreateTerm(glossary, termLabel);
					if (term != null)
					{
						term.AddTermProperty(property, value);
						result = true;
					}
				}
			}

			return result;
		}

		#region Helper methods

		private static IlrTerm GetOrCreateTerm(IlrGlossary glossary, string termLabel)
		{
			if (termLabel != null)
			{
				IlrTerm result = glossary.GetTerm(termLabel);

				if (result == null)
				{
					result = IlrGlossaryHelper.CreateTerm(termLabel);
					glossary.AddTerm(result);
				}

				return result;
			}
			else
			{
				return null;
			}
		}

		#endregion

		/// <summary>
		/// Returns the resource name for the term label and associated category.
		/// </summary>
		/// <param name="termLabel">The label of the term.</param>
		/// <param name="propertyName">The property name of the resource.</param>
		/// <returns>The resource name for the term.</returns>
		public static string GetTermResourceName(string termLabel, string propertyName)
		{
			return (propertyName == null) 
				? "@" + termLabel
				: string.Format(CultureInfo.InvariantCulture, "@{0}#{1}", termLabel, GlossaryResourceConstants.PropertyToResource(propertyName));
		}

		/// <summary>
		/// Returns the term label for the resource name.
		/// </summary>
		/// <param name="resourceName">The resource name from which to get the term label.</param>
		/// <returns>The label of the term.</returns>
		public static string GetTermLabel(string resourceName)
		{
			string termLabel, termProperty;

			return !DecodeResourceName(resourceName, out termLabel, out termProperty) ? null : termLabel;
		}

		/// <summary>
		/// Decodes a resource name.
		/// </summary>
		/// <param name="resourceName">The name of the resource to decode.</param>
		/// <param name="termLabel">The label of the term.</param>
		/// <param name="termProperty">The property name.</param>
		/// <returns><b>true</b> if the resource name is a term property, <b>false</b> otherwise.</returns>
		public static bool DecodeResourceName(string resourceName, out string termLabel, out string termProperty)
		{
			if (resourceName.StartsWith("@"))
			{
				// get term name
				int i = 1;

				for (; i < resourceName.Length; i++)
				{
					// A '#' preceded by a backslash is part of the label, e.g. "@a\#b#Plural"
					// gives label "a\#b" and property "Plural"; the backslash is not removed.
					if (resourceName[i] == '#' && resourceName[i - 1] != '\\')
						break;
				}

				// A '#' that is the last character, or no '#' at all, yields no property, e.g.
				// "@abc#" gives label "abc#".
				if (i < resourceName.Length - 1)
				{
					termLabel = resourceName.Substring(1, i - 1);
					termProperty = resourceName.Substring(i + 1);
				}
				else
				{
					termLabel = resourceName.Substring(1);
					termProperty = null;
				}
				return true;
			}

			termLabel = null;
			termProperty = null;
			return false;
		}

		/// <summary>
		/// Generates a new term label.
		/// </summary>
		/// <param name="glossary">The glossary which already contains known terms.</param>
		/// <param name="baseName">The base name that will be concatenated with a unique ascending identifier.</param>
		/// <returns>The new term label.</returns>
		public static string GenerateNewTermLabel(IlrGlossary glossary, string baseName)
		{
			// Suffixes start at 1 and climb until a free label is found, e.g. "term1", "term2";
			// the loop only ends when a free label is found.
			for (int i = 1; true; i++)
			{
				string newName = baseName + i;

				if (glossary.GetTerm(newName) == null)
				{
					return newName;
				}
			}
		}

		#endregion
	}
}
