using System;
using System.ComponentModel;

namespace ILOG.Rules.ComponentModel
{
	/// <summary>
	/// A description read, by key, from a resource provider; empty while there is none.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Event | AttributeTargets.Class)]
	public class LocalizedDescriptionAttribute : DescriptionAttribute
	{
		private readonly string _key;

		public LocalizedDescriptionAttribute(string key)
		{
			_key = key;
		}

		public string Key
		{
			get { return _key; }
		}

		public IResourceProvider ResourceProvider { get; set; }

		public string Prefix { get; set; }

		public override string Description
		{
			// Empty rather than null when there is no provider or no resource, so Description is
			// never null.
			get { return Lookup(ResourceProvider, Prefix, _key, "Description") ?? string.Empty; }
		}

		internal static string Lookup(IResourceProvider provider, string prefix, string key, string kind)
		{
			if (provider == null)
				return null;
			// The prefix "Rule" with the key "Name" looks up "Rule.Name.Description"; with no
			// prefix it is "Name.Description".
			string name = string.IsNullOrEmpty(prefix) ? key + "." + kind : prefix + "." + key + "." + kind;
			return provider.GetResourceString(name);
		}
	}
}
