namespace ILOG.Rules.Brl
{
	/// <summary>
	/// An element made of named sub-elements, each parsed on its own.
	/// </summary>
	public interface IlrBRLSubElementContainer
	{
		int GetSubElementIndex(string subElementName);

		string GetSubElementName(int index);

		int SubElementCount();
	}
}
