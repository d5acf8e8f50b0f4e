namespace ILOG.Rules.Vocabulary.Model
{
	/// <summary>
	/// A vocabulary element whose label can be changed.
	/// </summary>
	public interface IlrMutableVerbalizable
	{
		void SetLabel(string label);
	}
}
