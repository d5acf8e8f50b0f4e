using System;
using ILOG.Rules.Commands;

namespace ILOG.Rules.Dtx.Commands
{
	/// <summary>
	/// A command on a decision table. Undo puts back the table as it was before the command;
	/// a command that fails leaves the table unchanged.
	/// </summary>
	public abstract class DTCommand : ICommand
	{
		private string _before;

		protected abstract DTDocument Document { get; }

		protected abstract void ExecuteCore();

		public void Execute()
		{
			DTDocument document = Document;
			_before = document.OuterXml;
			try
			{
				ExecuteCore();
			}
			catch (Exception)
			{
				document.LoadXml(_before);
				throw;
			}
		}

		public void Undo()
		{
			Document.LoadXml(_before);
		}
	}
}
