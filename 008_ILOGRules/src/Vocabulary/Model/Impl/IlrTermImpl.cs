using System.Collections;
using System.Collections.Specialized;

using ILOG.Rules.Vocabulary.Model.Event;

namespace ILOG.Rules.Vocabulary.Model.Impl
{
	/// <summary>
	/// A glossary term. Changing its label notifies feature <see cref="LABEL"/>; adding a
	/// property notifies feature <see cref="PROPERTIES"/>.
	/// </summary>
	public class IlrTermImpl : IlrNotifierImpl, IlrTerm
	{
		public const int LABEL = 131;
		public const int PROPERTIES = 132;

		private const string PluralProperty = "plural";
		/// <summary>
		/// Gender and plural label are ordinary properties, so they appear in GetTermProperties and
		/// are written with them.
		/// </summary>
		private const string GenderProperty = "Gender";

		private string _label;
		/// <summary>
		/// ListDictionary enumerates in the order names were first added.
		/// </summary>
		private readonly ListDictionary _properties = new ListDictionary();

		public IlrTermImpl(string label)
		{
			_label = label;
		}

		public string GetLabel()
		{
			return _label;
		}

		public void SetLabel(string label)
		{
			// Notifies even when the label is unchanged. A glossary holding the term keeps its key
			// from adding time.
			string old = _label;
			_label = label;
			Notify(new IlrNotificationImpl(this, LABEL, IlrNotificationImpl.SET, old, label));
		}

		public string GetPluralLabel()
		{
			return GetTermProperty(PluralProperty);
		}

		public void SetPluralLabel(string pluralLabel)
		{
			AddTermProperty(PluralProperty, pluralLabel);
		}

		public IlrGender GetGender()
		{
			return IlrGender.Get(GetTermProperty(GenderProperty));
		}

		public void SetGender(IlrGender gender)
		{
			AddTermProperty(GenderProperty, gender == null ? null : gender.GetName());
		}

		public IDictionary GetTermProperties()
		{
			return _properties;
		}

		public string GetTermProperty(string name)
		{
			return (string)_properties[name];
		}

		/// <summary>
		/// Sets a property; a null value removes it.
		/// </summary>
		public void AddTermProperty(string name, string value)
		{
			if (value == null)
			{
				_properties.Remove(name);
				return;
			}
			// Replacing the value of an existing name still notifies as ADD.
			_properties[name] = value;
			Notify(new IlrNotificationImpl(this, PROPERTIES, IlrNotificationImpl.ADD, null, new IlrTerm_Constants.TermProperty(name, value)));
		}

		public override string ToString()
		{
			return _label;
		}
	}
}
