using System;
using System.Drawing;
using System.Drawing.Design;

namespace ILOG.Rules.Rfx.Forms
{
	/// <summary>
	/// A toolbox entry creating a ruleflow element of a type.
	/// </summary>
	[Serializable]
	public class RuleflowToolboxItem : ToolboxItem
	{
		public RuleflowToolboxItem(Type itemType, string displayName, Bitmap bitmap)
			: base(itemType)
		{
			ItemType = itemType;
			DisplayName = displayName;
			Bitmap = bitmap;
		}

		public Type ItemType { get; private set; }
	}
}
