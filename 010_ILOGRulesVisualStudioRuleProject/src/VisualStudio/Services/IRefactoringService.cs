using System;

namespace ILOG.Rules.VisualStudio.Services
{
	/// <summary>
	/// The refactoring of a rule project: rule files rewritten after the business model or the
	/// rules changed, then saved.
	/// </summary>
	public interface IRefactoringService
	{
		event EventHandler<ProjectFilesEventArgs> BeginRefactor;

		event EventHandler<ProjectFileEventArgs> FileRefactoring;

		event EventHandler<FileRefactorEventArgs> FileRefactored;

		event EventHandler<ProjectFilesEventArgs> BeginSave;

		event EventHandler<ProjectFileEventArgs> FileSaved;
	}
}
