namespace ILOG.Rules.Vocabulary.Model
{
	/// <summary>
	/// Whether a role holds one value or a collection. One instance each.
	/// </summary>
	public sealed class IlrCardinality
	{
		public static readonly IlrCardinality SINGLE_LITERAL = new IlrCardinality("single");
		public static readonly IlrCardinality MULTIPLE_LITERAL = new IlrCardinality("multiple");

		private readonly string _name;

		private IlrCardinality(string name)
		{
			_name = name;
		}

		public string GetName()
		{
			return _name;
		}

		public override string ToString()
		{
			return _name;
		}
	}
}
