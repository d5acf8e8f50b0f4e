using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace ILOG.Rules.Dtx.Office2007
{
	/// <summary>
	/// MD5 hashes of decision table XML and sheet parts, and their text form as stored in the
	/// workbook data.
	/// </summary>
	public static class HashUtilities
	{
		/// <summary>
		/// The hash of the UTF-8 bytes of a text.
		/// </summary>
		public static byte[] GetHash(string text)
		{
			using (MD5 md5 = MD5.Create())
			{
				return md5.ComputeHash(Encoding.UTF8.GetBytes(text));
			}
		}

		/// <summary>
		/// The hash of the content of a stream, read from its current position to its end; the
		/// stream is closed.
		/// </summary>
		public static byte[] GetHash(Stream stream)
		{
			using (stream)
			using (MD5 md5 = MD5.Create())
			{
				return md5.ComputeHash(stream);
			}
		}

		/// <summary>
		/// Two upper-case hex digits per byte; a null hash gives the empty string.
		/// </summary>
		public static string HashToString(byte[] hash)
		{
			if (hash == null)
			{
				return string.Empty;
			}
			StringBuilder builder = new StringBuilder(hash.Length * 2);
			foreach (byte b in hash)
			{
				builder.Append(b.ToString("X2"));
			}
			return builder.ToString();
		}
	}
}
