using ILOG.Rules.ComponentModel;

namespace ILOG.Rules.Dtx.Forms.Design
{
	/// <summary>
	/// Describes a decision-table component to the property grid, its texts localized under the
	/// component key.
	/// </summary>
	public class DTableElementDescriptor : LocalizedTypeDescriptor
	{
		public DTableElementDescriptor(DTableComponent component, string componentKey)
			: base(component, componentKey)
		{
		}

		public override string GetComponentName()
		{
			return ((DTableComponent)OwnerObject).GetComponentName();
		}
	}
}
