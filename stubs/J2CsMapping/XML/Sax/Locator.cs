// Stands in for the Java-to-C# converter's runtime library ILOG.J2CsMapping (written from its callers).
namespace ILOG.J2CsMapping.XML.Sax
{
	/// <summary>
	/// A locator that holds a line and a document identifier; parsers override LineNumber to
	/// follow their input.
	/// </summary>
	public class Locator : ILocator
	{
		private readonly int lineNumber;
		private readonly string publicId;

		public Locator() : this(-1, null)
		{
		}

		public Locator(int lineNumber, string publicId)
		{
			this.lineNumber = lineNumber;
			this.publicId = publicId;
		}

		public virtual int LineNumber
		{
			get { return lineNumber; }
		}

		public virtual string GetPublicId()
		{
			return publicId;
		}
	}
}
