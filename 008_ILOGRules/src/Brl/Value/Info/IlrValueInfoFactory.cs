using System.Collections;
using ILOG.Rules.Vocabulary.Model;

namespace ILOG.Rules.Brl.Value.Info
{
	/// <summary>
	/// Creates the value information of a concept from its <c>valueInfo</c> property. The factory
	/// in use can be replaced (<see cref="SetFactory"/>) by one that falls back on the one it
	/// replaces.
	/// </summary>
	public class IlrValueInfoFactory
	{
		private static IlrValueInfoFactory _factory = new IlrValueInfoFactory();

		public static IlrValueInfoFactory GetFactory()
		{
			return _factory;
		}

		public static void SetFactory(IlrValueInfoFactory factory)
		{
			_factory = factory;
		}

		/// <summary>
		/// The value information of a concept: a concept with instances offers them as its only
		/// values; other concepts have none (null).
		/// </summary>
		public virtual IlrValueInfo CreateValueInfo(IlrConcept concept, string valueInfo)
		{
			IlrVocabulary vocabulary = concept.GetVocabulary();
			IList instances = vocabulary == null ? null : vocabulary.GetConceptInstances(concept);
			return instances == null || instances.Count == 0 ? null : new IlrConceptInstanceValueInfo(concept, valueInfo, instances);
		}
	}
}
