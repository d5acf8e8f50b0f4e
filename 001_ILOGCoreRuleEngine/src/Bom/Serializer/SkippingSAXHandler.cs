namespace ILOG.CoreRuleEngine.Bom.Serializer
{
	/// <summary>
	/// A handler that ignores everything up to the end of the element it is activated on.
	/// </summary>
	internal class SkippingSAXHandler : ChainedSAXHandler
	{
		private string enclosingTag;

		internal SkippingSAXHandler(string enclosingTag)
		{
			this.enclosingTag = enclosingTag;
		}

		public override bool IsEnclosingTag(string localName)
		{
			return enclosingTag.Equals(localName);
		}
	}
}
