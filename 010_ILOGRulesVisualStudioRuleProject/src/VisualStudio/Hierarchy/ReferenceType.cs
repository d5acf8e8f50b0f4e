namespace ILOG.Rules.VisualStudio.Hierarchy
{
	/// <summary>
	/// What a project reference points at.
	/// </summary>
	public enum ReferenceType
	{
		AssemblyReference,
		ProjectReference
	}
}
