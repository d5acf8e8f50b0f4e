using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using ILOG.Rules.Utilities;
using ILOG.Rules.Xml;

namespace ILOG.Rules.Refactor
{
	/// <summary>
	/// The outcome of refactoring one document: the document as the refactoring left it, whether
	/// the refactoring ran to its end and whether it changed the document.
	/// </summary>
	public class RefactoringResult
	{
		public RefactoringResult(XmlDocument document, bool documentChanged)
		{
			Document = document;
			DocumentChanged = documentChanged;
			Completed = true;
		}

		/// <summary>
		/// The refactored document.
		/// </summary>
		public XmlDocument Document { get; private set; }

		/// <summary>
		/// True when the refactoring changed the document.
		/// </summary>
		public bool DocumentChanged { get; private set; }

		/// <summary>
		/// False when the refactoring stopped before its end; the document is then not to be used.
		/// </summary>
		public bool Completed { get; set; }

		/// <summary>
		/// The errors met; none when the refactoring succeeded.
		/// </summary>
		public IEnumerable<ErrorMessage> Errors { get; set; } = new ErrorMessage[0];

		public bool Succeeded
		{
			get { return !Errors.Any(); }
		}

		/// <summary>
		/// The refactoring that gave this result.
		/// </summary>
		public RefactoringTask Task { get; set; }

		/// <summary>
		/// Sets the Locale property of the document's artifacts to the culture.
		/// </summary>
		public void UpdateProperties(CultureInfo culture)
		{
			foreach (XmlElement artifact in XmlRuleUtilities.SelectRuleArtifacts(Document))
			{
				artifact.SetRuleArtifactLocale(culture);
			}
		}
	}
}
