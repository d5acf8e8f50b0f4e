// Stands in for the Visual Studio error list (SVsErrorList / IVsTaskList).
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;

namespace VisualStudioHost
{
	/// <summary>
	/// The error list: task providers register, and a refresh reads their task items.
	/// </summary>
	public class ErrorList : IVsTaskList
	{
		private const int E_NOTIMPL = unchecked((int)0x80004001);
		private readonly Dictionary<uint, IVsTaskProvider> _providers = new Dictionary<uint, IVsTaskProvider>();
		private readonly Dictionary<uint, List<string>> _tasks = new Dictionary<uint, List<string>>();
		private uint _nextCookie = 1;

		/// <summary>The texts of the tasks each provider gave at its last refresh.</summary>
		public IDictionary<uint, List<string>> Tasks
		{
			get { return _tasks; }
		}

		public int RegisterTaskProvider(IVsTaskProvider pProvider, out uint pdwProviderCookie)
		{
			pdwProviderCookie = _nextCookie++;
			_providers[pdwProviderCookie] = pProvider;
			_tasks[pdwProviderCookie] = new List<string>();
			return 0;
		}

		public int UnregisterTaskProvider(uint dwProviderCookie)
		{
			_providers.Remove(dwProviderCookie);
			_tasks.Remove(dwProviderCookie);
			return 0;
		}

		public int RefreshTasks(uint dwProviderCookie)
		{
			IVsTaskProvider provider;
			if (!_providers.TryGetValue(dwProviderCookie, out provider))
			{
				return unchecked((int)0x80070057);
			}
			List<string> texts = new List<string>();
			IVsEnumTaskItems items;
			if (provider.EnumTaskItems(out items) == 0 && items != null)
			{
				items.Reset();
				IVsTaskItem[] item = new IVsTaskItem[1];
				uint[] fetched = new uint[1];
				while (items.Next(1, item, fetched) == 0 && fetched[0] == 1)
				{
					string text;
					item[0].get_Text(out text);
					texts.Add(text);
				}
			}
			_tasks[dwProviderCookie] = texts;
			return 0;
		}

		/// <summary>
		/// No task items are given here, whereas the IDE's list enumerates those of its providers;
		/// only RefreshTasks reads them, into Tasks.
		/// </summary>
		public int EnumTaskItems(out IVsEnumTaskItems ppenum)
		{
			ppenum = null;
			return E_NOTIMPL;
		}

		public int AutoFilter(VSTASKCATEGORY cat)
		{
			return 0;
		}

		public int UpdateProviderInfo(uint dwProviderCookie)
		{
			return 0;
		}

		public int SetSilentOutputMode(int fSilent)
		{
			return 0;
		}

		public int DumpOutput(uint dwReserved, VSTASKCATEGORY cat, IStream pstmOutput, out int pfOutputWritten)
		{
			pfOutputWritten = 0;
			return E_NOTIMPL;
		}

		public int RegisterCustomCategory(ref Guid guidCat, uint dwSortOrder, VSTASKCATEGORY[] pCat)
		{
			return E_NOTIMPL;
		}

		public int UnregisterCustomCategory(VSTASKCATEGORY catAssigned)
		{
			return E_NOTIMPL;
		}

		public int AutoFilter2(ref Guid guidCustomView)
		{
			return 0;
		}
	}
}
