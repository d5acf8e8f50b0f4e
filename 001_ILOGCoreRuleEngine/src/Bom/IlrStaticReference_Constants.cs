/*
 * Exposes one public string constant, PEER_PROPERTY, with no other members or state.
 */
namespace ILOG.CoreRuleEngine.Bom
{
	using System.ComponentModel;

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrStaticReference_Constants
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const string PEER_PROPERTY = "peer";
	}

}
