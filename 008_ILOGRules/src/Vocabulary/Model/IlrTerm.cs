using System.Collections;

namespace ILOG.Rules.Vocabulary.Model
{
	/// <summary>
	/// A term of a glossary: its label, its plural and gender, and its other properties by name
	/// (such as its articles).
	/// </summary>
	public interface IlrTerm
	{
		string GetLabel();

		void SetLabel(string label);

		string GetPluralLabel();

		void SetPluralLabel(string pluralLabel);

		IlrGender GetGender();

		void SetGender(IlrGender gender);

		/// <summary>
		/// The properties of the term, property name to value.
		/// </summary>
		IDictionary GetTermProperties();

		void AddTermProperty(string name, string value);

		string GetTermProperty(string name);
	}
}
