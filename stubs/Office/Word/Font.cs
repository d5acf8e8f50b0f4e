// Stands in for the Word host's object model (Microsoft.Office.Interop.Word), in memory.
using System;

namespace Microsoft.Office.Interop.Word
{
	/// <summary>
	/// A font: Calibri 11 black unless set. Flags are 0 (off) or -1 (on). The font of a range reads
	/// its first character's font, and what is set on it is set on each character of the range.
	/// </summary>
	public class Font
	{
		private Range _range;
		private string _name = "Calibri";
		private float _size = 11;
		private int _bold, _boldBi, _italic, _italicBi, _color;
		private WdUnderline _underline;

		public Font()
		{
			Shading = new Shading();
		}

		public string Name
		{
			get { return _name; }
			set { Set(f => f._name = value); }
		}

		public float Size
		{
			get { return _size; }
			set { Set(f => f._size = value); }
		}

		public int Bold
		{
			get { return _bold; }
			set { Set(f => f._bold = value); }
		}

		public int BoldBi
		{
			get { return _boldBi; }
			set { Set(f => f._boldBi = value); }
		}

		public int Italic
		{
			get { return _italic; }
			set { Set(f => f._italic = value); }
		}

		public int ItalicBi
		{
			get { return _italicBi; }
			set { Set(f => f._italicBi = value); }
		}

		public WdUnderline Underline
		{
			get { return _underline; }
			set { Set(f => f._underline = value); }
		}

		/// <summary>An OLE colour (0x00BBGGRR).</summary>
		public int Color
		{
			get { return _color; }
			set { Set(f => f._color = value); }
		}

		public Shading Shading { get; private set; }

		/// <summary>Whether two fonts look alike.</summary>
		internal bool SameAs(Font other)
		{
			return _name == other._name && _size == other._size && _bold == other._bold && _boldBi == other._boldBi && _italic == other._italic
				&& _italicBi == other._italicBi && _color == other._color && _underline == other._underline
				&& Shading.ForegroundPatternColor == other.Shading.ForegroundPatternColor;
		}

		/// <summary>A copy; bound to a range, what is set on it is set on the range's characters.</summary>
		internal Font Copy(Range range)
		{
			Font copy = (Font)MemberwiseClone();
			copy.Shading = new Shading { ForegroundPatternColor = Shading.ForegroundPatternColor };
			copy._range = range;
			return copy;
		}

		private void Set(Action<Font> change)
		{
			change(this);
			if (_range != null)
			{
				_range.Document.Format(_range.Start, _range.End, font =>
				{
					Font copy = font.Copy(null);
					change(copy);
					return copy;
				});
			}
		}
	}
}
