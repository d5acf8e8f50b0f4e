using System.Collections.Generic;

namespace ILOG.Rules.Commands
{
	/// <summary>
	/// Runs commands and keeps them for undo and redo.
	/// </summary>
	public class CommandManager
	{
		private readonly Stack<ICommand> _undo = new Stack<ICommand>();
		private readonly Stack<ICommand> _redo = new Stack<ICommand>();

		public bool CanUndo
		{
			get { return _undo.Count > 0; }
		}

		public bool CanRedo
		{
			get { return _redo.Count > 0; }
		}

		/// <summary>
		/// Runs the command; a command that fails is not kept.
		/// </summary>
		public void Execute(ICommand command)
		{
			command.Execute();
			_undo.Push(command);
			_redo.Clear();
		}

		public void Undo()
		{
			ICommand command = _undo.Pop();
			command.Undo();
			_redo.Push(command);
		}

		public void Redo()
		{
			ICommand command = _redo.Pop();
			command.Execute();
			_undo.Push(command);
		}
	}
}
