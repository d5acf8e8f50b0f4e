// Stands in for the Java-to-C# converter's runtime library ILOG.J2CsMapping (written from its callers).
namespace ILOG.J2CsMapping.Util
{
	/// <summary>
	/// Marks an event listener (java.util.EventListener).
	/// </summary>
	public interface IEventListener
	{
	}
}
