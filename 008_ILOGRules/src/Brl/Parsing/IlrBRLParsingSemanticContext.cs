using System.Collections.Generic;
using ILOG.Rules.Brl.Brldf;
using ILOG.Rules.Brl.Semantic;
using ILOG.Rules.Brl.SyntaxTree;
using ILOG.Rules.Vocabulary.Model;

namespace ILOG.Rules.Brl.Parsing
{
	/// <summary>
	/// The semantic context of a parse, which also decorates the nodes of the trees it builds:
	/// each decorator names the style of the regions of its node (keyword, vocabulary, value,
	/// variable).
	/// </summary>
	public class IlrBRLParsingSemanticContext : IlrBRLSemanticContext
	{
		private const string DecoratorProperty = "decorator";

		/// <summary>
		/// The style of the regions of a node, optionally over the decorator it wraps.
		/// </summary>
		public class Decorator
		{
			/// <summary>Visits the regions of a decorator.</summary>
			public interface Visitor
			{
				void Visit(IlrBRLSemanticContext.Position token);
			}

			private readonly string _style;
			private readonly IList<IlrBRLSemanticContext.Position> _positions;
			private readonly Decorator _decorator;

			public Decorator(string style, IList<IlrBRLSemanticContext.Position> positions, Decorator decorator)
			{
				_style = style;
				_positions = positions;
				_decorator = decorator;
			}

			public string GetStyle()
			{
				return _style;
			}

			/// <summary>The decorator this one wraps, or null.</summary>
			public Decorator GetDecorator()
			{
				return _decorator;
			}

			/// <summary>The first decorator of the chain: the one this decorator wraps, at any depth.</summary>
			public Decorator GetRoot()
			{
				Decorator root = this;
				while (root._decorator != null)
					root = root._decorator;
				return root;
			}

			/// <summary>The regions of this decorator.</summary>
			public object[] GetSymbols()
			{
				object[] symbols = new object[_positions.Count];
				for (int i = 0; i < symbols.Length; i++)
					symbols[i] = _positions[i];
				return symbols;
			}

			public void Visit(Visitor visitor)
			{
				foreach (IlrBRLSemanticContext.Position position in _positions)
					visitor.Visit(position);
			}
		}

		public IlrBRLParsingSemanticContext(IlrVocabulary vocabulary, IlrBRLDefinition definition)
			: base(vocabulary, definition)
		{
		}

		/// <summary>
		/// The region of a symbol, a region or a node; for a symbol without one, null when orNull is
		/// set, else an empty region at the start of the text.
		/// </summary>
		public static IlrBRLSemanticContext.Position GetPosition(object symbol, bool orNull)
		{
			IlrBRLSemanticContext.Position position = symbol as IlrBRLSemanticContext.Position ?? GetPosition(symbol as IlrSyntaxTree.Node);
			return position != null || orNull ? position : new IlrBRLSemanticContext.Position(0, 0);
		}

		public static Decorator GetDecorator(IlrSyntaxTree.Node node)
		{
			return node.GetProperty(DecoratorProperty) as Decorator;
		}

		/// <summary>Decorates a node with a style over its region, wrapping its former decorator.</summary>
		public static void Decorate(IlrSyntaxTree.Node node, string style)
		{
			IlrBRLSemanticContext.Position position = GetPosition(node);
			if (position == null)
				return;
			node.SetProperty(DecoratorProperty,
				new Decorator(style, new[] { position }, GetDecorator(node)));
		}
	}
}
