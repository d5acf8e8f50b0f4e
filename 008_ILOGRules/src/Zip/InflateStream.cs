using System;
using System.IO;
using Compression = System.IO.Compression;

namespace ILOG.Rules.Zip
{
	/// <summary>
	/// Decompresses deflate data read from another stream; a zlib header in front of the data is
	/// skipped.
	/// </summary>
	public class InflateStream : Compression.DeflateStream
	{
		public InflateStream(Stream input)
			: base(SkipZlibHeader(input), Compression.CompressionMode.Decompress)
		{
		}

		private static Stream SkipZlibHeader(Stream input)
		{
			if (input.CanSeek && input.Length - input.Position >= 2)
			{
				long start = input.Position;
				int cmf = input.ReadByte();
				int flg = input.ReadByte();
				if (!((cmf & 0x0F) == 8 && ((cmf << 8) | flg) % 31 == 0))
				{
					input.Position = start;
				}
			}
			return input;
		}
	}
}
