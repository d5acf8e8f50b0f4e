using System;
using System.ComponentModel;

namespace ILOG.Rules.ComponentModel
{
	/// <summary>
	/// A display name read, by key, from a resource provider; the key itself while no provider
	/// is known or the provider has no such string. A <see cref="LocalizedTypeDescriptor"/> gives
	/// the provider and the key's prefix.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Event | AttributeTargets.Class)]
	public class LocalizedDisplayNameAttribute : DisplayNameAttribute
	{
		private readonly string _key;

		public LocalizedDisplayNameAttribute(string key)
			: base(key)
		{
			_key = key;
		}

		public string Key
		{
			get { return _key; }
		}

		public IResourceProvider ResourceProvider { get; set; }

		/// <summary>
		/// The resource key of the name: "Prefix.Key.DisplayName", or "Key.DisplayName".
		/// </summary>
		public string Prefix { get; set; }

		public override string DisplayName
		{
			get { return LocalizedDescriptionAttribute.Lookup(ResourceProvider, Prefix, _key, "DisplayName") ?? _key; }
		}
	}
}
