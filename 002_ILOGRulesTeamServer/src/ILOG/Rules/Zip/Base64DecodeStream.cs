using System;
using System.IO;

namespace ILOG.Rules.Zip
{
	/// <summary>
	/// A read-only stream of the bytes that the base64 text of a reader encodes; white space in
	/// the text is skipped.
	/// </summary>
	public class Base64DecodeStream : Stream
	{
		private readonly TextReader _reader;
		private readonly char[] _chars = new char[4096];
		private byte[] _bytes = new byte[0];
		private int _position;

		public Base64DecodeStream(TextReader reader)
		{
			_reader = reader;
		}

		public override bool CanRead
		{
			get { return true; }
		}

		public override bool CanSeek
		{
			get { return false; }
		}

		public override bool CanWrite
		{
			get { return false; }
		}

		public override long Length
		{
			get { throw new NotSupportedException(); }
		}

		public override long Position
		{
			get { throw new NotSupportedException(); }
			set { throw new NotSupportedException(); }
		}

		/// <summary>
		/// Decodes the next block of text; false at the end of the text.
		/// </summary>
		private bool DecodeNextBlock()
		{
			int count = 0;
			int c;
			// The block size is a multiple of four, so a full block holds whole groups.
			while (count < _chars.Length && (c = _reader.Read()) != -1)
			{
				if (!char.IsWhiteSpace((char)c))
				{
					_chars[count++] = (char)c;
				}
			}
			_bytes = Convert.FromBase64CharArray(_chars, 0, count);
			_position = 0;
			return count != 0;
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			if (_position == _bytes.Length && !DecodeNextBlock())
			{
				return 0;
			}
			int length = Math.Min(count, _bytes.Length - _position);
			Array.Copy(_bytes, _position, buffer, offset, length);
			_position += length;
			return length;
		}

		public override void Flush()
		{
		}

		public override long Seek(long offset, SeekOrigin origin)
		{
			throw new NotSupportedException();
		}

		public override void SetLength(long value)
		{
			throw new NotSupportedException();
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			throw new NotSupportedException();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				_reader.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
