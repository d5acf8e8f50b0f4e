namespace ILOG.CoreRuleEngine.Bom
{
	/// <summary>Holds the constants of a collection domain.</summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class IlrCollectionDomain_Constants
    {
		/// <summary>Indicates the domain of a collection is not limited.</summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public const int INFINITE = 2147483647;
	}
}
