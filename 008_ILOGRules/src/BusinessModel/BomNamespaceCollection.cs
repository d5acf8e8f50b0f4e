using System;
using ILOG.Rules.Collections.Generic;

namespace ILOG.Rules.BusinessModel
{
	/// <summary>
	/// The sub-namespaces of a namespace. Adding "A.B.C" to the namespaces of "A" places it under
	/// "A.B", which is created if missing.
	/// </summary>
	public class BomNamespaceCollection : CollectionBase<BomNamespace>
	{
		private readonly BomNamespace _owner;

		internal BomNamespaceCollection(BomNamespace owner)
		{
			_owner = owner;
		}

		/// <summary>
		/// Finds a namespace by full name anywhere below the owner; null if there is none.
		/// </summary>
		public BomNamespace FindNamespace(string fullName)
		{
			foreach (BomNamespace ns in InnerList)
			{
				if (ns.FullName == fullName)
				{
					return ns;
				}
				if (fullName.StartsWith(ns.FullName + ".", StringComparison.Ordinal))
				{
					return ns.Namespaces.FindNamespace(fullName);
				}
			}
			return null;
		}

		public void Add(BomNamespace ns)
		{
			string prefix = _owner.FullName.Length == 0 ? string.Empty : _owner.FullName + ".";
			string rest = ns.FullName.Substring(prefix.Length);
			int dot = rest.IndexOf('.');
			if (dot == -1)
			{
				ns.SetParentNamespace(_owner);
				InnerList.Add(ns);
				return;
			}
			string childName = prefix + rest.Substring(0, dot);
			BomNamespace child = null;
			foreach (BomNamespace candidate in InnerList)
			{
				if (candidate.FullName == childName)
				{
					child = candidate;
					break;
				}
			}
			if (child == null)
			{
				child = new BomNamespace(_owner.Model, childName);
				Add(child);
			}
			child.Namespaces.Add(ns);
		}

		public bool Remove(BomNamespace ns)
		{
			return InnerList.Remove(ns);
		}

		public void Clear()
		{
			InnerList.Clear();
		}
	}
}
