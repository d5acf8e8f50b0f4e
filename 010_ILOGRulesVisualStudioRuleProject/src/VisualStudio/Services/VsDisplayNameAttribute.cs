using System;
using System.ComponentModel;

namespace ILOG.Rules.VisualStudio.Services
{
	/// <summary>
	/// A display name given by resource key, localized through <see cref="Vs.GetResourceString"/>.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Event | AttributeTargets.Class | AttributeTargets.Method)]
	public class VsDisplayNameAttribute : DisplayNameAttribute
	{
		public VsDisplayNameAttribute(string resourceKey)
			: base(resourceKey)
		{
		}

		public override string DisplayName
		{
			get { return Vs.GetResourceString(DisplayNameValue); }
		}
	}
}
