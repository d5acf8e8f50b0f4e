// Stands in for the Java-to-C# converter's runtime library ILOG.J2CsMapping (written from its callers).
namespace ILOG.J2CsMapping.Util
{
	/// <summary>
	/// java.util.StringTokenizer: splits a string into tokens at any of the delimiter characters.
	/// </summary>
	public class StringTokenizer
	{
		private readonly string text;
		private readonly string delimiters;
		private int position;

		/// <summary>Delimiters are space, tab, newline, carriage return and form feed.</summary>
		public StringTokenizer(string text) : this(text, " \t\n\r\f")
		{
		}

		public StringTokenizer(string text, string delimiters)
		{
			this.text = text;
			this.delimiters = delimiters;
		}

		private void SkipDelimiters()
		{
			while (position < text.Length && delimiters.IndexOf(text[position]) >= 0)
				position++;
		}

		public bool HasMoreTokens()
		{
			SkipDelimiters();
			return position < text.Length;
		}

		/// <summary>The next token; throws InvalidOperationException when there is none.</summary>
		public string NextToken()
		{
			SkipDelimiters();
			if (position >= text.Length)
				throw new System.InvalidOperationException("No more tokens");
			int start = position;
			while (position < text.Length && delimiters.IndexOf(text[position]) < 0)
				position++;
			return text.Substring(start, position - start);
		}
	}
}
