using System;
using System.ComponentModel;

namespace ILOG.Rules
{
	/// <summary>
	/// Property descriptor helpers.
	/// </summary>
	public static class PropertyDescriptorExtensions
	{
		/// <summary>
		/// Whether the property passes an attribute filter as the type descriptor applies it: for
		/// each filter attribute, the property's attribute of that type matches it, or the property
		/// has none and the filter attribute is the default. A null filter lets every property pass.
		/// </summary>
		public static bool MatchAttributes(this PropertyDescriptor property, Attribute[] attributes)
		{
			if (attributes == null)
				return true;
			foreach (Attribute filter in attributes)
			{
				Attribute own = property.Attributes[filter.GetType()];
				if (own == null ? !filter.IsDefaultAttribute() : !filter.Match(own))
					return false;
			}
			return true;
		}
	}
}
