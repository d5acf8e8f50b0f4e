namespace ILOG.Rules.Commands
{
	/// <summary>
	/// An action on a model that can be undone.
	/// </summary>
	public interface ICommand
	{
		void Execute();

		void Undo();
	}
}
