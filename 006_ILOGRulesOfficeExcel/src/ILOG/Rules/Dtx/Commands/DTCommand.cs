using System;
using System.Linq;
using System.Text.RegularExpressions;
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

		/// <summary>
		/// Gives a cell the text shown for it (its expression with the parameter texts in place of
		/// the place holders): each parameter takes the text found in place of its place holder;
		/// false if the text does not read so.
		/// </summary>
		protected static bool SetInstanceText(DTExpressionInstance expression, string text)
		{
			string template = expression.BrlExpressionInstance.GetDefinition().GetExpressionText();
			Match match = Regex.Match(text.Trim(), "^" + string.Join("(.*?)", Regex.Split(template, "<[^<>]*>").Select(Regex.Escape)) + "$");
			for (int i = 1; match.Success && i < match.Groups.Count; i++)
			{
				expression.SetParameterText(i - 1, match.Groups[i].Value.Trim());
			}
			return match.Success;
		}

		public void Undo()
		{
			Document.LoadXml(_before);
		}
	}
}
