using System;
using System.ComponentModel;

namespace ILOG.Rules.VisualStudio.Services
{
	/// <summary>
	/// A category given by resource key, localized through <see cref="Vs.GetResourceString"/>.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	public class VsCategoryAttribute : CategoryAttribute
	{
		public VsCategoryAttribute(string resourceKey)
			: base(resourceKey)
		{
		}

		protected override string GetLocalizedString(string value)
		{
			return Vs.GetResourceString(value);
		}
	}
}
