using System;
using System.IO;

namespace ILOG.Rules.Utilities
{
	/// <summary>
	/// Reads, as one text, a value stored in consecutive parts of at most a given length. The
	/// first part is given; each next one comes from <see cref="InternalReadNextPart"/>, until it
	/// returns null.
	/// </summary>
	public abstract class SplitReader : TextReader
	{
		private string _part;
		private int _position;

		/// <param name="maxLength">The maximum length of a part.</param>
		/// <param name="firstPart">The first part of the value.</param>
		/// <param name="currentIndex">The rank of the first part.</param>
		protected SplitReader(int maxLength, string firstPart, int currentIndex)
		{
			_part = firstPart ?? string.Empty;
			CurrentIndex = currentIndex;
		}

		/// <summary>
		/// The rank of the part being read.
		/// </summary>
		protected int CurrentIndex { get; set; }

		/// <summary>
		/// Returns the next part of the value, or null when there is none.
		/// </summary>
		protected abstract string InternalReadNextPart();

		private bool HasData()
		{
			while (_part != null && _position >= _part.Length)
			{
				_part = InternalReadNextPart();
				_position = 0;
			}
			return _part != null;
		}

		public override int Peek()
		{
			return HasData() ? _part[_position] : -1;
		}

		public override int Read()
		{
			return HasData() ? _part[_position++] : -1;
		}

		public override int Read(char[] buffer, int index, int count)
		{
			int read = 0;
			while (read < count && HasData())
			{
				int length = Math.Min(count - read, _part.Length - _position);
				_part.CopyTo(_position, buffer, index + read, length);
				_position += length;
				read += length;
			}
			return read;
		}
	}
}
