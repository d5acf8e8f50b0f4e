using System.Collections;

namespace ILOG.Rules.Office.Common.Data
{
	/// <summary>
	/// The prefixes of a rule document part, as its XPath expressions use them.
	/// </summary>
	public abstract class RuleDocNamespaceManager : IEnumerable
	{
		public abstract string LookupNamespace(string prefix);

		public abstract string LookupPrefix(string namespaceUri);

		public abstract void AddNamespace(string prefix, string namespaceUri);

		/// <summary>
		/// Enumerates the prefixes.
		/// </summary>
		public abstract IEnumerator GetEnumerator();

		/// <summary>
		/// The prefix of namespaceUri, declared as "ns0", "ns1", ... when the part has none.
		/// </summary>
		public string GetPrefix(string namespaceUri)
		{
			string prefix = LookupPrefix(namespaceUri);
			if (string.IsNullOrEmpty(prefix))
			{
				int index = 0;
				while (!string.IsNullOrEmpty(LookupNamespace("ns" + index)))
					index++;
				prefix = "ns" + index;
				AddNamespace(prefix, namespaceUri);
			}
			return prefix;
		}
	}
}
