namespace ILOG.Rules.BusinessObjectModel
{
	/// <summary>
	/// What a matching criteria method of an extender gives: a test of a candidate object, the
	/// collection to search objects in, or the single object (resource) to take them from.
	/// </summary>
	public enum MatchingCategory
	{
		Error,
		Candidate,
		Collection,
		Resource,
		Match,
		NoMatch
	}
}
