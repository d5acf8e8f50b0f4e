using System;
using System.IO;
using Compression = System.IO.Compression;

namespace ILOG.Rules.Zip
{
	/// <summary>
	/// Compresses (deflate) what is written to it into another stream.
	/// </summary>
	public class DeflateStream : Compression.DeflateStream
	{
		public DeflateStream(Stream output)
			: base(output, Compression.CompressionMode.Compress)
		{
		}
	}
}
