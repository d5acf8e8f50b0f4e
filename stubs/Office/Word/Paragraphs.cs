// Stands in for the Word host's object model (Microsoft.Office.Interop.Word), in memory.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Word
{
	/// <summary>The paragraphs a range touches, indexed from 1.</summary>
	public class Paragraphs : IEnumerable
	{
		private readonly List<Paragraph> _paragraphs = new List<Paragraph>();

		internal Paragraphs(Range range)
		{
			Document document = range.Document;
			int start = 0;
			for (int i = 0; i < document.Length; i++)
			{
				if (document.CharAt(i) == '\r' || i == document.Length - 1)
				{
					if (i >= range.Start && start <= range.End)
					{
						_paragraphs.Add(new Paragraph(new Range(document, start, i + 1)));
					}
					start = i + 1;
				}
			}
		}

		public int Count
		{
			get { return _paragraphs.Count; }
		}

		public Paragraph Last
		{
			get { return _paragraphs[_paragraphs.Count - 1]; }
		}

		public Paragraph this[int Index]
		{
			get { return _paragraphs[Index - 1]; }
		}

		public IEnumerator GetEnumerator()
		{
			return _paragraphs.GetEnumerator();
		}
	}
}
