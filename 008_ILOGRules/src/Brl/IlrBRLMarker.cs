using System;
using System.Collections.Generic;
using ILOG.Rules.Brl.SyntaxTree;

namespace ILOG.Rules.Brl
{
	/// <summary>
	/// A message of a parse (error, warning or information) on a region of the text. Syntax
	/// markers carry the texts the parser expected there, from which fixes are proposed.
	/// </summary>
	public class IlrBRLMarker
	{
		/// <summary>Severity of a marker.</summary>
		public enum Severity
		{
			Error,
			Warning,
			Info
		}

		/// <summary>
		/// The kind of a marker, named by an identifier (for example <c>UnexpectedToken</c>).
		/// </summary>
		public class Descriptor
		{
			private readonly string _id;

			public Descriptor(string id)
			{
				_id = id;
			}

			public string GetId()
			{
				return _id;
			}
		}

		private readonly Descriptor _descriptor;
		private readonly string _message;
		private readonly int _offset;
		private readonly int _length;
		private readonly Severity _severity;
		private readonly bool _semantic;
		private readonly string _text;
		private readonly IList<string> _expected;
		private IlrSyntaxTree.Node _node;

		public IlrBRLMarker(string id, string message, int offset, int length, Severity severity,
			bool semantic, string text, IList<string> expected)
			: this(new Descriptor(id), message, offset, length, severity, semantic, text, expected)
		{
		}

		public IlrBRLMarker(Descriptor descriptor, string message, int offset, int length, Severity severity,
			bool semantic, string text, IList<string> expected)
		{
			_descriptor = descriptor;
			_message = message;
			_offset = offset;
			_length = length;
			_severity = severity;
			_semantic = semantic;
			_text = text;
			_expected = expected ?? new List<string>();
		}

		public Descriptor GetDescriptor()
		{
			return _descriptor;
		}

		public string GetMessage()
		{
			return _message;
		}

		public int GetOffset()
		{
			return _offset;
		}

		public int GetLength()
		{
			return _length;
		}

		public bool IsError()
		{
			return _severity == Severity.Error;
		}

		public bool IsWarning()
		{
			return _severity == Severity.Warning;
		}

		public bool IsInfo()
		{
			return _severity == Severity.Info;
		}

		/// <summary>Semantic markers are on a text that parses but does not make sense (an unknown
		/// variable, a value out of range); the others are syntax markers.</summary>
		public bool IsSemantic()
		{
			return _semantic;
		}

		/// <summary>The node the marker is on, if any.</summary>
		public IlrSyntaxTree.Node GetNode()
		{
			return _node;
		}

		public void SetNode(IlrSyntaxTree.Node node)
		{
			_node = node;
		}

		public bool IsFixable()
		{
			return _expected.Count > 0;
		}

		/// <summary>
		/// One proposal per expected text, replacing the marked region; the texts whose first word
		/// is closest to the marked text come first.
		/// </summary>
		public IlrBRLMarkerFixProposal[] ComputeFixProposals()
		{
			List<string> candidates = new List<string>(_expected);
			string current = (_text ?? string.Empty).ToLowerInvariant();
			candidates.Sort((a, b) => Distance(current, FirstWord(a)).CompareTo(Distance(current, FirstWord(b))));
			IlrBRLMarkerFixProposal[] result = new IlrBRLMarkerFixProposal[candidates.Count];
			for (int i = 0; i < candidates.Count; i++)
			{
				// At the end of the text (no marked token) the expected text is inserted.
				string replacement = _length == 0 && _offset > 0 ? " " + candidates[i] : candidates[i];
				result[i] = new IlrBRLMarkerFixProposal(candidates[i],
					new IlrBRLMarkerFixTextCorrection(_offset, _length, replacement));
				result[i].SetRelevantDistance(Distance(current, FirstWord(candidates[i])));
			}
			return result;
		}

		private static string FirstWord(string text)
		{
			int space = text.IndexOf(' ');
			return (space < 0 ? text : text.Substring(0, space)).ToLowerInvariant();
		}

		private static int Distance(string a, string b)
		{
			int[] previous = new int[b.Length + 1];
			int[] current = new int[b.Length + 1];
			for (int j = 0; j <= b.Length; j++)
				previous[j] = j;
			for (int i = 1; i <= a.Length; i++)
			{
				current[0] = i;
				for (int j = 1; j <= b.Length; j++)
				{
					int cost = a[i - 1] == b[j - 1] ? 0 : 1;
					current[j] = Math.Min(Math.Min(current[j - 1] + 1, previous[j] + 1), previous[j - 1] + cost);
				}
				int[] swap = previous;
				previous = current;
				current = swap;
			}
			return previous[b.Length];
		}

		public override string ToString()
		{
			return _message;
		}
	}
}
