/*
 * Exposes one public string constant, IMPLICIT_PROPERTY, with no other members or state.
 */
namespace ILOG.CoreRuleEngine.Bom.Mutable
{
	using System.ComponentModel;

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrMutableClass_Constants
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const string IMPLICIT_PROPERTY = "implicit";
	}

}
