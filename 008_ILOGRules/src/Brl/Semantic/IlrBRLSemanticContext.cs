using System.Collections.Generic;
using ILOG.Rules.Brl.Brldf;
using ILOG.Rules.Brl.SyntaxTree;
using ILOG.Rules.Vocabulary.Model;

namespace ILOG.Rules.Brl.Semantic
{
	/// <summary>
	/// What a parser knows while it makes sense of a text: the vocabulary and its categories, the
	/// language definition, the external variables and the markers of the last text.
	/// </summary>
	public class IlrBRLSemanticContext
	{
		/// <summary>
		/// A region of a text.
		/// </summary>
		public class Position
		{
			private readonly int _offset;
			private readonly int _length;

			public Position(int offset, int length)
			{
				_offset = offset;
				_length = length;
			}

			public int GetOffset()
			{
				return _offset;
			}

			public int GetLength()
			{
				return _length;
			}

			public override string ToString()
			{
				return "[" + _offset + ", " + _length + "]";
			}
		}

		/// <summary>
		/// Told of each syntax tree the parser builds.
		/// </summary>
		public interface SyntaxTreeListener
		{
			void SyntaxTreeBuilt(IlrSyntaxTree syntaxTree);
		}

		private readonly IlrVocabulary _vocabulary;
		private readonly IlrBRLDefinition _definition;
		private readonly List<IlrBRLMarker> _markers = new List<IlrBRLMarker>();
		private IlrBRLVariableProvider _variableProvider;

		public IlrBRLSemanticContext(IlrVocabulary vocabulary, IlrBRLDefinition definition)
		{
			_vocabulary = vocabulary;
			_definition = definition;
		}

		/// <summary>The region of a node, or null for a node not from a text.</summary>
		public static Position GetPosition(IlrSyntaxTree.Node node)
		{
			return node == null || node.GetOffset() < 0 ? null : new Position(node.GetOffset(), node.GetLength());
		}

		public IlrVocabulary GetVocabulary()
		{
			return _vocabulary;
		}

		public IlrBRLDefinition GetDefinition()
		{
			return _definition;
		}

		public IlrCategoryManager GetCategoryManager()
		{
			return _vocabulary.GetController().GetCategoryManager();
		}

		public IlrBRLVariableProvider GetVariableProvider()
		{
			return _variableProvider;
		}

		public void SetVariableProvider(IlrBRLVariableProvider variableProvider)
		{
			_variableProvider = variableProvider;
		}

		/// <summary>An external variable of the provider, or null.</summary>
		public IlrBRLVariable GetVariable(string name)
		{
			return _variableProvider == null ? null : _variableProvider.GetVariable(_vocabulary, name);
		}

		public IList<IlrBRLMarker> GetMarkers()
		{
			return _markers;
		}

		public void AddMarker(IlrBRLMarker marker)
		{
			_markers.Add(marker);
		}

		public void ClearMarkers()
		{
			_markers.Clear();
		}

		/// <summary>The number of semantic error markers on a node.</summary>
		public int GetSemanticErrorCount(IlrSyntaxTree.Node node)
		{
			int count = 0;
			foreach (IlrBRLMarker marker in _markers)
				if (marker.IsSemantic() && marker.IsError() && marker.GetNode() == node)
					count++;
			return count;
		}
	}
}
