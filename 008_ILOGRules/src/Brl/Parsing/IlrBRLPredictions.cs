using System.Collections;
using ILOG.J2CsMapping.Collections;

namespace ILOG.Rules.Brl.Parsing
{
	/// <summary>
	/// The predictions of a parse: a set of <see cref="Parser.Prediction.IlrParserPrediction"/>.
	/// By default predictions that propose the same text are kept once; without merging each one
	/// added is kept. With a comparator, the predictions are enumerated in its order.
	/// </summary>
	public class IlrBRLPredictions : HashedSet
	{
		private bool _mergeProposal = true;
		private IComparer _comparator;
		private readonly ArrayList _all = new ArrayList();

		public void SetMergeProposal(bool mergeProposal)
		{
			_mergeProposal = mergeProposal;
		}

		public void SetComparator(IComparer comparator)
		{
			_comparator = comparator;
		}

		public override int Count
		{
			get { return _mergeProposal ? base.Count : _all.Count; }
		}

		public override bool Add(object item)
		{
			bool added = base.Add(item);
			foreach (object other in _all)
			{
				if (ReferenceEquals(other, item))
					return added;
			}
			_all.Add(item);
			return added || !_mergeProposal;
		}

		public override bool Remove(object item)
		{
			_all.Remove(item);
			return base.Remove(item);
		}

		public override void Clear()
		{
			base.Clear();
			_all.Clear();
		}

		public override IEnumerator GetEnumerator()
		{
			if (_mergeProposal && _comparator == null)
				return base.GetEnumerator();
			ArrayList items = new ArrayList();
			for (IEnumerator e = _mergeProposal ? base.GetEnumerator() : _all.GetEnumerator(); e.MoveNext(); )
				items.Add(e.Current);
			if (_comparator != null)
				items.Sort(_comparator);
			return items.GetEnumerator();
		}
	}
}
