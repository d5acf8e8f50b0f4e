namespace ILOG.Rules.Vocabulary.Model
{
	/// <summary>
	/// Values of the "transient.type" property that tells a number's kind.
	/// </summary>
	public static class IlrVocConstants
	{
		public const string TYPE_FLOAT = "float";
		public const string TYPE_INT = "int";
	}
}
