using System;
using ILOG.Rules.Refactor;

namespace ILOG.Rules.VisualStudio.Services
{
	/// <summary>
	/// A file of a project has been refactored.
	/// </summary>
	public class FileRefactorEventArgs : ProjectFileEventArgs
	{
		private readonly RefactoringResult _result;
		private readonly bool _updateEditor;

		/// <param name="updateEditor">Whether an open editor of the file takes the refactored document.</param>
		public FileRefactorEventArgs(string file, RefactoringResult result, bool updateEditor)
			: base(file)
		{
			_result = result;
			_updateEditor = updateEditor;
		}

		public RefactoringResult Result
		{
			get { return _result; }
		}

		public bool UpdateEditor
		{
			get { return _updateEditor; }
		}
	}
}
