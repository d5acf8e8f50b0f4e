// Stands in for the Java-to-C# converter's runtime library ILOG.J2CsMapping (written from its callers).
namespace ILOG.J2CsMapping.Text
{
	/// <summary>
	/// Turns values into text and back (java.text.Format).
	/// </summary>
	public abstract class IlFormat
	{
		public abstract string Format(object obj);

		/// <summary>The value the text stands for; throws ILOG.J2CsMapping.Util.ParseException when it cannot be read.</summary>
		public abstract object ParseObject(string source);
	}
}
