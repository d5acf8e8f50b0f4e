/*
 * A value whose type is the rule-instance class of its reflect; it carries no other data and only
 * takes part in explorer dispatch.
 */
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Factory
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrInstanceValue : IlrValue
    {
		/// <summary>
		/// Internal, so only code in this assembly can create it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrInstanceValue(IlrReflect reflect) : base(reflect)
		{
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
        public override IlrReflectClass GetReflectType()
		{
			return reflect.IlrRuleInstanceClass();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override object ExploreValue(IlrFactoryExplorer explorer)
		{
			return explorer.ExploreValue(this);
		}
	}
}
