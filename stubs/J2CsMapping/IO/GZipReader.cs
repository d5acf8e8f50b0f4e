// Stands in for the Java-to-C# converter's runtime library ILOG.J2CsMapping (written from its callers).
using System.IO;
using System.IO.Compression;

namespace ILOG.J2CsMapping.IO
{
	/// <summary>
	/// Reads gzip-compressed data from a stream (java.util.zip.GZIPInputStream).
	/// </summary>
	public class GZipReader : GZipStream
	{
		public GZipReader(Stream stream) : base(stream, CompressionMode.Decompress)
		{
		}
	}
}
