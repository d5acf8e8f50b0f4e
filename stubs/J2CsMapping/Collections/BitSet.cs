// Stands in for the Java-to-C# converter's runtime library ILOG.J2CsMapping (written from its callers).
using System;
using System.Text;

namespace ILOG.J2CsMapping.Collections
{
	/// <summary>
	/// Growable vector of bits (java.util.BitSet). Length is the index of the highest set bit
	/// plus one; Size is the number of bits of room.
	/// </summary>
	[Serializable]
	public class BitSet : ICloneable
	{
		private long[] words;

		public BitSet() : this(64)
		{
		}

		public BitSet(int nbits)
		{
			words = new long[(nbits + 63) >> 6];
		}

		public bool Get(int index)
		{
			int word = index >> 6;
			return word < words.Length && (words[word] & (1L << (index & 63))) != 0;
		}

		public void Set(int index)
		{
			int word = index >> 6;
			if (word >= words.Length)
				Array.Resize(ref words, Math.Max(2 * words.Length, word + 1));
			words[word] |= 1L << (index & 63);
		}

		public void And(BitSet other)
		{
			for (int i = 0; i < words.Length; i++)
				words[i] &= i < other.words.Length ? other.words[i] : 0;
		}

		public void AndNot(BitSet other)
		{
			for (int i = 0; i < words.Length && i < other.words.Length; i++)
				words[i] &= ~other.words[i];
		}

		public void Or(BitSet other)
		{
			if (other.words.Length > words.Length)
				Array.Resize(ref words, other.words.Length);
			for (int i = 0; i < other.words.Length; i++)
				words[i] |= other.words[i];
		}

		public int Length()
		{
			for (int i = words.Length * 64 - 1; i >= 0; i--)
				if (Get(i))
					return i + 1;
			return 0;
		}

		public int Size()
		{
			return words.Length * 64;
		}

		public object Clone()
		{
			BitSet copy = (BitSet)MemberwiseClone();
			copy.words = (long[])words.Clone();
			return copy;
		}

		/// <summary>The indexes of the set bits, as Java prints them: {1, 4, 7}.</summary>
		public override string ToString()
		{
			StringBuilder text = new StringBuilder("{");
			for (int i = 0, n = Length(); i < n; i++)
				if (Get(i))
					text.Append(text.Length > 1 ? ", " : "").Append(i);
			return text.Append('}').ToString();
		}
	}
}
