using System;
using System.Collections.Generic;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;

namespace ILOG.Rules.VisualStudio.Services
{
	/// <summary>
	/// The task items a task provider hands the error list: a list (at most <see cref="SizeLimit"/>
	/// items; later ones are dropped) that the error list enumerates.
	/// </summary>
	public class EnumTaskItems : List<IVsTaskItem>, IVsEnumTaskItems
	{
		private int _position;

		/// <summary>The most items kept; 0 for no limit.</summary>
		public int SizeLimit { get; set; }

		public new void Add(IVsTaskItem item)
		{
			if (SizeLimit == 0 || Count < SizeLimit)
			{
				base.Add(item);
			}
		}

		public int Next(uint celt, IVsTaskItem[] rgelt, uint[] pceltFetched)
		{
			uint fetched = 0;
			while (fetched < celt && _position < Count)
			{
				rgelt[fetched++] = this[_position++];
			}
			if (pceltFetched != null && pceltFetched.Length > 0)
			{
				pceltFetched[0] = fetched;
			}
			return fetched == celt ? VSConstants.S_OK : VSConstants.S_FALSE;
		}

		public int Skip(uint celt)
		{
			_position = (int)Math.Min(Count, _position + celt);
			return _position < Count ? VSConstants.S_OK : VSConstants.S_FALSE;
		}

		public int Reset()
		{
			_position = 0;
			return VSConstants.S_OK;
		}

		public int Clone(out IVsEnumTaskItems ppenum)
		{
			EnumTaskItems clone = new EnumTaskItems();
			clone.SizeLimit = SizeLimit;
			clone.AddRange(this);
			clone._position = _position;
			ppenum = clone;
			return VSConstants.S_OK;
		}
	}
}
