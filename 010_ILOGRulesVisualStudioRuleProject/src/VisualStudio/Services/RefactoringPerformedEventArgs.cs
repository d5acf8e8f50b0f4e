using System;
using System.Collections.Generic;
using ILOG.Rules.Refactor;

namespace ILOG.Rules.VisualStudio.Services
{
	/// <summary>
	/// A refactoring has run; it gives the files it changed and their new documents.
	/// </summary>
	public class RefactoringPerformedEventArgs : EventArgs
	{
		private readonly IDictionary<string, RefactoringResult> _results;

		public RefactoringPerformedEventArgs(IDictionary<string, RefactoringResult> results)
		{
			_results = results;
		}

		public IDictionary<string, RefactoringResult> Results
		{
			get { return _results; }
		}
	}
}
