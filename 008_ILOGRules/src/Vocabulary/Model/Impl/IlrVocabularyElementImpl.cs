using System.Collections;

namespace ILOG.Rules.Vocabulary.Model.Impl
{
	/// <summary>
	/// The common part of the vocabulary elements: identifier, label, vocabulary and properties.
	/// </summary>
	public abstract class IlrVocabularyElementImpl : IlrVocabularyElement, IlrMutableVerbalizable
	{
		private readonly string _identifier;
		private string _label;
		private readonly Hashtable _properties = new Hashtable();

		protected IlrVocabularyElementImpl(string identifier, string label)
		{
			_identifier = identifier;
			_label = label;
		}

		public string GetIdentifier()
		{
			return _identifier;
		}

		public string GetLabel()
		{
			return _label;
		}

		public void SetLabel(string label)
		{
			_label = label;
		}

		public abstract IlrVocabulary GetVocabulary();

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

		public override string ToString()
		{
			return _label ?? _identifier;
		}
	}
}
