/*
 * Collects errors and warnings in two separate lists and prints issue collections to a TextWriter.
 * The Add overloads append in arrival order, and the getters return read-only wrappers over the
 * lists. HasErrors looks only at errors, so warnings alone leave it false. WriteIssues is static,
 * works on any issue collection and groups consecutive issues under their location.
 */
using System.ComponentModel;
using System.Collections.Generic;
using ILOG.J2CsMapping.Collections.Generics;
using System.IO;
namespace ILOG.CoreRuleEngine.Util.Issue
{
	/// <summary>
	/// The default <c>IlrIssueHandler</c> implementation.
	/// <p/>It stores the messages and display them.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrDefaultIssueHandler : IlrIssueHandler
	{
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		private IList<IlrError> errors;
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		private IList<IlrWarning> warnings;
		
		/// <summary>
		/// Constructs an object.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public IlrDefaultIssueHandler()
		{
			{
				errors = new List<IlrError>();
				warnings = new List<IlrWarning>();
			}
		}
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void  Add(IlrError error)
		{
			errors.Add(error);
		}
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void  Add(IlrWarning warning)
		{
			warnings.Add(warning);
		}
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public virtual ICollection<IlrError> GetErrors()
		{
			return Collections.UnmodifiableCollection<IlrError>(errors);
		}
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public virtual ICollection<IlrWarning> GetWarnings()
		{
			return Collections.UnmodifiableCollection<IlrWarning>(warnings);
		}
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool  HasErrors()
		{
			return errors.Count != 0;
		}
		
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public static void  WriteIssues<T0>(TextWriter stream, ICollection<T0> issues) where T0:IlrIssue
		{
			// A null or empty collection writes nothing.
			if (issues != null && issues.Count != 0)
			{
				IlrFormattedMessage previousLocation = null;
				foreach (T0 obj in issues)
				{
					IlrIssue issue = (IlrIssue) obj;
					IlrFormattedMessage location = issue.GetLocation();
					// The != compares references, not Equals, so a location header is printed only
					// when it differs from the previous issue's. A null location resets the
					// tracking, so locations A, A, null, A print A's header twice.
					if (location != null && location != previousLocation)
					{
						stream.WriteLine(location.GetMessage());
					}
					previousLocation = location;
					if (location != null)
					{
						// Issues under a location are indented two spaces, while issues without
						// one start at the margin; WriteLine prints the issue's ToString.
						stream.Write("  ");
					}
					stream.WriteLine(issue);
				}
			}
		}
	}
}
