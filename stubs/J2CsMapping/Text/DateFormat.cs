// Stands in for the Java-to-C# converter's runtime library ILOG.J2CsMapping (written from its callers).
namespace ILOG.J2CsMapping.Text
{
	/// <summary>
	/// Formats dates (java.text.DateFormat).
	/// </summary>
	public abstract class DateFormat : IlFormat
	{
	}
}
