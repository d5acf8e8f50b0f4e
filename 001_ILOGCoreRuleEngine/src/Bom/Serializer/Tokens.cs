namespace ILOG.CoreRuleEngine.Bom.Serializer
{
	/// <summary>
	/// Marks the reader and the writer of the text form of an object model; the keywords are in
	/// Tokens_Constants.
	/// </summary>
	internal interface Tokens
	{
	}
}
