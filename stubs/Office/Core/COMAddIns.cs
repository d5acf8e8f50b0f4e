// Stands in for the Office host's core object model (Microsoft.Office.Core), in memory.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Core
{
	/// <summary>The add-ins loaded by the host.</summary>
	public class COMAddIns : IEnumerable
	{
		private readonly List<COMAddIn> _addIns = new List<COMAddIn>();

		public int Count
		{
			get { return _addIns.Count; }
		}

		public COMAddIn this[object Index]
		{
			get { return Index is string ? _addIns.Find(a => a.ProgId == (string)Index) : _addIns[System.Convert.ToInt32(Index) - 1]; }
		}

		/// <summary>Registers an add-in, as the host does when it loads one.</summary>
		public COMAddIn Add(string progId, object automationObject)
		{
			COMAddIn addIn = new COMAddIn(progId, automationObject);
			_addIns.Add(addIn);
			return addIn;
		}

		public IEnumerator GetEnumerator()
		{
			return _addIns.GetEnumerator();
		}
	}
}
