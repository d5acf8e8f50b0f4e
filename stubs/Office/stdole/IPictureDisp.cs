// Stands in for the OLE automation types (stdole), in memory.
namespace stdole
{
	/// <summary>A picture handed between the host and an add-in.</summary>
	public interface IPictureDisp
	{
		int Handle { get; }
	}
}
