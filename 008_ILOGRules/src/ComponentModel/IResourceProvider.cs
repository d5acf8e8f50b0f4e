namespace ILOG.Rules.ComponentModel
{
	/// <summary>
	/// Gives localized strings by key.
	/// </summary>
	public interface IResourceProvider
	{
		/// <summary>
		/// The string of that key, or null if there is none.
		/// </summary>
		string GetResourceString(string name);
	}
}
