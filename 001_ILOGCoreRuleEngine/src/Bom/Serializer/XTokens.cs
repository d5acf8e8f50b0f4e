namespace ILOG.CoreRuleEngine.Bom.Serializer
{
	/// <summary>
	/// Marks the handlers that read the XML form of an object model.
	/// </summary>
	internal interface XTokens
	{
	}
}
