using System.Collections;
using System.Globalization;
using ILOG.Rules.Brl.SyntaxTree;
using ILOG.Rules.Brl.Translation.Codegen;
using ILOG.Rules.Vocabulary.Model;

namespace ILOG.Rules.Brl.Value.Info
{
	/// <summary>
	/// The values of a concept that are its instances in the vocabulary: offered as a flat list,
	/// exclusively, and written by their labels.
	/// </summary>
	internal class IlrConceptInstanceValueInfo : IlrValueInfo, IlrValueProvider, IlrValueChecker
	{
		private readonly IlrConcept _concept;
		private readonly string _valueInfo;
		private readonly IList _instances;

		public IlrConceptInstanceValueInfo(IlrConcept concept, string valueInfo, IList instances)
		{
			_concept = concept;
			_valueInfo = valueInfo;
			_instances = instances;
		}

		public string GetDisplayName(CultureInfo locale)
		{
			return _concept.GetLabel();
		}

		public string GetValueDescriptor()
		{
			return _valueInfo;
		}

		public string GetValueEditor()
		{
			return null;
		}

		public IlrValueProvider GetValueProvider()
		{
			return this;
		}

		public IlrValueChecker GetValueChecker()
		{
			return this;
		}

		public IlrValueTranslator GetValueTranslator(string str)
		{
			return null;
		}

		public void Prepare(IlrSyntaxTree.Node node)
		{
		}

		public object[] GetValues()
		{
			// Returns a fresh array, so callers cannot change the instance list.
			object[] values = new object[_instances.Count];
			_instances.CopyTo(values, 0);
			return values;
		}

		/// <summary>
		/// The values form a flat list: no children, no parents.
		/// </summary>
		public object[] GetChildren(object obj)
		{
			return null;
		}

		public object GetParent(object obj)
		{
			return null;
		}

		public bool HasChildren(object obj)
		{
			return false;
		}

		public string GetDisplayText(object value, CultureInfo locale)
		{
			return GetText(value, locale);
		}

		public string GetText(object value, CultureInfo locale)
		{
			IlrConceptInstance instance = value as IlrConceptInstance;
			// Values that are not concept instances have no text.
			return instance == null ? null : instance.GetLabel();
		}

		public void Dispose()
		{
		}

		/// <summary>
		/// Only the listed instances are valid values, as CheckValue enforces.
		/// </summary>
		public bool IsExclusive()
		{
			return true;
		}

		public bool CheckValue(object value)
		{
			// Membership uses the list's Contains, which is equality against the stored instances.
			return _instances.Contains(value);
		}
	}
}
