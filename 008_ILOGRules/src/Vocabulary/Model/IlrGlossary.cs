using System.IO;
using ILOG.J2CsMapping.Collections;

namespace ILOG.Rules.Vocabulary.Model
{
	/// <summary>
	/// The terms of a vocabulary, by label.
	/// </summary>
	public interface IlrGlossary
	{
		/// <summary>The labels of the terms.</summary>
		ISet IdSet();

		ISet TermSet();

		int GetTermCount();

		bool AddTerm(IlrTerm term);

		bool RemoveTerm(IlrTerm term);

		bool ContainTerm(IlrTerm term);

		IlrTerm GetTerm(string termLabel);

		void Read(Stream stream);

		void Write(Stream stream);
	}
}
