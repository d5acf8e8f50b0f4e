using System;
using System.ComponentModel;

namespace ILOG.Rules.VisualStudio.Services
{
	/// <summary>
	/// A description given by resource key, localized through <see cref="Vs.GetResourceString"/>.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	public class VsDescriptionAttribute : DescriptionAttribute
	{
		public VsDescriptionAttribute(string resourceKey)
			: base(resourceKey)
		{
		}

		public override string Description
		{
			get { return Vs.GetResourceString(DescriptionValue); }
		}
	}
}
