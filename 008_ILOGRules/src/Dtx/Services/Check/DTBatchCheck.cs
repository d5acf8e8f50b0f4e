using System;

namespace ILOG.Rules.Dtx.Services.Check
{
	/// <summary>
	/// A simple class to control batch editino of a decision table.
	/// Instantiate it by providing the table to edit, and close it
	/// with Dispose() when done editing.
	/// Example: using(new DTBatchCheck(table)) { ...edit the table...}
	/// </summary>
	public class DTBatchCheck : IDisposable
	{
		readonly DTDocument _document;
		readonly DTCheckMode _checkMode;

		/// <summary>
		/// Switches the document to manual checking for the batch and remembers the previous mode
		/// to restore later.
		/// </summary>
		public DTBatchCheck(DTDocument document)
		{
			_document = document;
			_checkMode = _document.CheckMode;
			if (_checkMode != DTCheckMode.ManualCheck)
				_document.CheckMode = DTCheckMode.ManualCheck;
		}

		public void Dispose()
		{
			_document.CheckMode = _checkMode;
			// One update and report run only if the old mode was automatic; a batch started under
			// manual mode leaves checking to the caller.
			if (_checkMode != DTCheckMode.ManualCheck)
			{
				_document.CheckService.UpdateCheck();
				_document.CheckService.ReportChecks();
			}
		}
	}
}
