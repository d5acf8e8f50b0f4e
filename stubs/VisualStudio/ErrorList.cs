// Stands in for the Visual Studio error list (SVsErrorList / IVsTaskList).
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;

namespace VisualStudioHost
{
	/// <summary>
	/// The error list: task providers register, and a refresh reads their task items.
	/// </summary>
	public class ErrorList : IVsTaskList
	{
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
			return VSConstants.S_OK;
		}

		public int UnregisterTaskProvider(uint dwProviderCookie)
		{
			_providers.Remove(dwProviderCookie);
			_tasks.Remove(dwProviderCookie);
			return VSConstants.S_OK;
		}

		public int RefreshTasks(uint dwProviderCookie)
		{
			IVsTaskProvider provider;
			if (!_providers.TryGetValue(dwProviderCookie, out provider))
			{
				return VSConstants.E_INVALIDARG;
			}
			List<string> texts = new List<string>();
			IVsEnumTaskItems items;
			if (provider.EnumTaskItems(out items) == VSConstants.S_OK && items != null)
			{
				items.Reset();
				IVsTaskItem[] item = new IVsTaskItem[1];
				uint[] fetched = new uint[1];
				while (items.Next(1, item, fetched) == VSConstants.S_OK && fetched[0] == 1)
				{
					string text;
					item[0].get_Text(out text);
					texts.Add(text);
				}
			}
			_tasks[dwProviderCookie] = texts;
			return VSConstants.S_OK;
		}

		public int EnumTaskItems(out IVsEnumTaskItems ppenum)
		{
			ppenum = null;
			return VSConstants.E_NOTIMPL;
		}

		public int AutoFilter(VSTASKCATEGORY cat)
		{
			return VSConstants.S_OK;
		}

		public int UpdateProviderInfo(uint dwProviderCookie)
		{
			return VSConstants.S_OK;
		}

		public int SetSilentOutputMode(int fSilent)
		{
			return VSConstants.S_OK;
		}

		public int DumpOutput(uint dwReserved, VSTASKCATEGORY cat, IStream pstmOutput, out int pfOutputWritten)
		{
			pfOutputWritten = 0;
			return VSConstants.E_NOTIMPL;
		}

		public int RegisterCustomCategory(ref Guid guidCat, uint dwSortOrder, VSTASKCATEGORY[] pCat)
		{
			return VSConstants.E_NOTIMPL;
		}

		public int UnregisterCustomCategory(VSTASKCATEGORY catAssigned)
		{
			return VSConstants.E_NOTIMPL;
		}

		public int AutoFilter2(ref Guid guidCustomView)
		{
			return VSConstants.S_OK;
		}
	}
}
