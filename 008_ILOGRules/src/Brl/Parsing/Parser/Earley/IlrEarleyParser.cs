using System.Collections;
using System.Collections.Generic;

namespace ILOG.Rules.Brl.Parsing.Parser.Earley
{
	/// <summary>
	/// An Earley parser over a grammar of productions whose symbols are nonterminal names
	/// (strings) and <see cref="Terminal"/>s. The grammar has no empty productions. The chart
	/// keeps, for each token position, the items that reach it, so a parse gives a derivation,
	/// the position where a text stops making sense, and the terminals expected there.
	/// </summary>
	public abstract class IlrEarleyParser : IlrParser
	{
		/// <summary>
		/// Works on the result of a parse once it is built.
		/// </summary>
		public interface Processor
		{
			void Process(IlrEarleyParser parser, object result);
		}

		/// <summary>
		/// A terminal symbol: matches tokens.
		/// </summary>
		public abstract class Terminal
		{
			public abstract bool Match(object token);

			/// <summary>The text proposed for the terminal.</summary>
			public abstract string GetText();

			public override string ToString()
			{
				return GetText();
			}
		}

		/// <summary>
		/// A production <c>lhs -&gt; rhs</c>, with a tag telling what its derivations build.
		/// </summary>
		public sealed class Production
		{
			public readonly string Lhs;
			public readonly object[] Rhs;
			public readonly object Tag;

			public Production(string lhs, object[] rhs, object tag)
			{
				Lhs = lhs;
				Rhs = rhs;
				Tag = tag;
			}

			public override string ToString()
			{
				return Lhs + " -> " + string.Join(" ", System.Array.ConvertAll(Rhs, s => s.ToString()));
			}
		}

		/// <summary>
		/// An Earley item: a production, how far it is matched and where it started, with the
		/// item it was advanced from and what it was advanced over (a token or a complete item).
		/// </summary>
		public sealed class Item
		{
			public readonly Production Production;
			public readonly int Dot;
			public readonly int Origin;
			private readonly Item _previous;
			private readonly object _child;

			internal Item(Production production, int dot, int origin, Item previous, object child)
			{
				Production = production;
				Dot = dot;
				Origin = origin;
				_previous = previous;
				_child = child;
			}

			public object NextSymbol
			{
				get { return Dot < Production.Rhs.Length ? Production.Rhs[Dot] : null; }
			}

			public bool IsComplete
			{
				get { return Dot == Production.Rhs.Length; }
			}

			/// <summary>What the matched symbols were matched by, in order: tokens for terminals,
			/// complete items for nonterminals.</summary>
			public object[] GetChildren()
			{
				object[] children = new object[Dot];
				Item item = this;
				for (int i = Dot - 1; i >= 0; i--)
				{
					children[i] = item._child;
					item = item._previous;
				}
				return children;
			}
		}

		private readonly Dictionary<string, List<Production>> _productions = new Dictionary<string, List<Production>>();

		protected IlrEarleyParser(IEnumerable<Production> productions)
		{
			foreach (Production production in productions)
			{
				List<Production> list;
				if (!_productions.TryGetValue(production.Lhs, out list))
					_productions[production.Lhs] = list = new List<Production>();
				list.Add(production);
			}
		}

		/// <summary>Whether a production takes part in the current parse.</summary>
		protected virtual bool IsEnabled(Production production)
		{
			return true;
		}

		/// <summary>
		/// Builds the chart of the first <paramref name="count"/> tokens from the start symbol.
		/// The chart ends early (its last set non-empty) where a token matches nothing; its length
		/// minus one is then the index of that token.
		/// </summary>
		protected List<List<Item>> Recognize(IList tokens, int count, string start)
		{
			List<List<Item>> chart = new List<List<Item>>();
			List<HashSet<(Production, int, int)>> keys = new List<HashSet<(Production, int, int)>>();
			List<Dictionary<string, List<Item>>> waiting = new List<Dictionary<string, List<Item>>>();
			for (int i = 0; i <= count; i++)
			{
				if (i == chart.Count)
					AddSet(chart, keys, waiting);
				if (i == 0)
					Predict(chart, keys, waiting, 0, start);
				List<Item> set = chart[i];
				HashSet<string> predicted = new HashSet<string>();
				for (int j = 0; j < set.Count; j++)
				{
					Item item = set[j];
					object symbol = item.NextSymbol;
					if (symbol == null)
					{
						List<Item> parents;
						if (waiting[item.Origin].TryGetValue(item.Production.Lhs, out parents))
							for (int k = 0; k < parents.Count; k++)
								Add(chart, keys, waiting, i, new Item(parents[k].Production, parents[k].Dot + 1, parents[k].Origin, parents[k], item));
					}
					else if (symbol is string)
					{
						if (predicted.Add((string)symbol))
							Predict(chart, keys, waiting, i, (string)symbol);
					}
					else if (i < count && ((Terminal)symbol).Match(tokens[i]))
					{
						if (chart.Count == i + 1)
							AddSet(chart, keys, waiting);
						Add(chart, keys, waiting, i + 1, new Item(item.Production, item.Dot + 1, item.Origin, item, tokens[i]));
					}
				}
				if (i < count && chart.Count == i + 1)
					break;
			}
			return chart;
		}

		private static void AddSet(List<List<Item>> chart, List<HashSet<(Production, int, int)>> keys, List<Dictionary<string, List<Item>>> waiting)
		{
			chart.Add(new List<Item>());
			keys.Add(new HashSet<(Production, int, int)>());
			waiting.Add(new Dictionary<string, List<Item>>());
		}

		private void Predict(List<List<Item>> chart, List<HashSet<(Production, int, int)>> keys, List<Dictionary<string, List<Item>>> waiting, int index, string symbol)
		{
			List<Production> productions;
			if (!_productions.TryGetValue(symbol, out productions))
				return;
			foreach (Production production in productions)
				if (IsEnabled(production))
					Add(chart, keys, waiting, index, new Item(production, 0, index, null, null));
		}

		private static void Add(List<List<Item>> chart, List<HashSet<(Production, int, int)>> keys, List<Dictionary<string, List<Item>>> waiting, int index, Item item)
		{
			if (!keys[index].Add((item.Production, item.Dot, item.Origin)))
				return;
			chart[index].Add(item);
			string next = item.NextSymbol as string;
			if (next != null)
			{
				List<Item> list;
				if (!waiting[index].TryGetValue(next, out list))
					waiting[index][next] = list = new List<Item>();
				list.Add(item);
			}
		}

		/// <summary>The complete derivation of the start symbol over the whole chart, or null.</summary>
		protected static Item GetResult(List<List<Item>> chart, int count, string start)
		{
			if (chart.Count <= count)
				return null;
			foreach (Item item in chart[count])
				if (item.IsComplete && item.Origin == 0 && item.Production.Lhs == start)
					return item;
			return null;
		}

		/// <summary>The items of a chart set waiting for a terminal.</summary>
		protected static IList<Item> GetScanningItems(List<List<Item>> chart, int index)
		{
			List<Item> items = new List<Item>();
			foreach (Item item in chart[index])
				if (item.NextSymbol is Terminal)
					items.Add(item);
			return items;
		}
	}
}
