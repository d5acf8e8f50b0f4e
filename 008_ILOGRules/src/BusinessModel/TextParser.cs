using System;
using System.Globalization;

namespace ILOG.Rules.BusinessModel
{
	/// <summary>
	/// Reads a display text such as "{this} is between {0} and {1}" as a sequence of tokens:
	/// text, the "{this}" placeholder and argument placeholders "{n}".
	/// </summary>
	public class TextParser
	{
		public enum Token
		{
			None,
			Text,
			This,
			Argument
		}

		private readonly string _text;
		private int _position;
		private Token _tokenType;
		private string _tokenText;
		private int _argument;

		public TextParser(string text)
		{
			_text = text ?? string.Empty;
		}

		public Token TokenType
		{
			get { return _tokenType; }
		}

		/// <summary>
		/// The text of a Text token.
		/// </summary>
		public string Text
		{
			get { return _tokenText; }
		}

		/// <summary>
		/// The index of an Argument token.
		/// </summary>
		public int Argument
		{
			get { return _argument; }
		}

		/// <summary>
		/// Reads the next token; false at the end. A '{' without its '}' or with something other
		/// than "this" or a number inside throws a FormatException.
		/// </summary>
		public bool Read()
		{
			if (_position >= _text.Length)
			{
				_tokenType = Token.None;
				return false;
			}
			if (_text[_position] == '{')
			{
				int end = _text.IndexOf('}', _position);
				if (end == -1)
				{
					throw new FormatException(_text);
				}
				string name = _text.Substring(_position + 1, end - _position - 1).Trim();
				_position = end + 1;
				if (name == "this")
				{
					_tokenType = Token.This;
				}
				else
				{
					_argument = int.Parse(name, NumberStyles.None, CultureInfo.InvariantCulture);
					_tokenType = Token.Argument;
				}
				_tokenText = null;
				return true;
			}
			int next = _text.IndexOf('{', _position);
			if (next == -1)
			{
				next = _text.Length;
			}
			_tokenText = _text.Substring(_position, next - _position);
			_position = next;
			_tokenType = Token.Text;
			return true;
		}
	}
}
