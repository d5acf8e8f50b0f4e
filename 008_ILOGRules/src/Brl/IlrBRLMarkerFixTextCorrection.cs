namespace ILOG.Rules.Brl
{
	/// <summary>
	/// Replaces a region of the text by another text.
	/// </summary>
	public class IlrBRLMarkerFixTextCorrection
	{
		private readonly int _offset;
		private readonly int _length;
		private readonly string _replacementText;

		/// <summary>
		/// Offset, length and text are stored as given, with no range check, and the text may be
		/// null.
		/// </summary>
		public IlrBRLMarkerFixTextCorrection(int offset, int length, string replacementText)
		{
			_offset = offset;
			_length = length;
			_replacementText = replacementText;
		}

		public int GetOffset()
		{
			return _offset;
		}

		public int GetLength()
		{
			return _length;
		}

		public string GetReplacementText()
		{
			return _replacementText;
		}
	}
}
