using System.Drawing;

namespace ILOG.Rules.Rfx.Forms
{
	/// <summary>
	/// The picture of a ruleflow element kind, as shown in menus.
	/// </summary>
	public class RuleflowImage
	{
		public RuleflowImage(Image systemImage)
		{
			SystemImage = systemImage;
		}

		public Image SystemImage { get; private set; }
	}
}
