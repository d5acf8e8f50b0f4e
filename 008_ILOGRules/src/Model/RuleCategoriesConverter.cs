using System;
using ILOG.Rules.ComponentModel;

namespace ILOG.Rules.Model
{
	/// <summary>
	/// Converts the Categories property of rules: category names separated by commas.
	/// </summary>
	public class RuleCategoriesConverter : StringArrayConverter
	{
		public RuleCategoriesConverter()
			: base(true)
		{
		}
	}
}
