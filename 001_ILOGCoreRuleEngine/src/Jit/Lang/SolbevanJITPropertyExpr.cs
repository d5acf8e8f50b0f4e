namespace ILOG.CoreRuleEngine.Jit.Lang
{

	public class SolbevanJITPropertyExpr : SolbevanJITCallExpr, SolbevanJITObjectExpr, SolbevanJITMutableExpr
	{
		private SolbevanJITExpr obj0;
		private SolbevanJITProperty property;
		
		/// <summary>
		/// The casts pick the two-argument constructor, so both the target object and the property
		/// start null until the setters fill them.
		/// </summary>
		public SolbevanJITPropertyExpr()
			: this((SolbevanJITExpr)null, (SolbevanJITProperty)null)
		{
		}
		public SolbevanJITPropertyExpr(SolbevanJITProperty property)
			: this(null, property)
		{
		}
		public SolbevanJITPropertyExpr(SolbevanJITExpr obj0, SolbevanJITProperty property)
		{
			this.obj0 = obj0;
			this.property = property;
		}
		/// <summary>
		/// Reads the property's type, so a property must be set first; with a null property this
		/// throws NullReferenceException.
		/// </summary>
		public sealed override SolbevanJITType GetType()
		{
			return property.GetType();
		}
		public SolbevanJITExpr GetObject()
		{
			return obj0;
		}
		public void SetObject(SolbevanJITExpr obj0)
		{
			this.obj0 = obj0;
		}
		public SolbevanJITProperty GetProperty()
		{
			return property;
		}
		public void SetProperty(SolbevanJITProperty property)
		{
			this.property = property;
		}
		/// <summary>
		/// The visitor must also implement SolbevanJITMutableExprVisitor, or the cast throws
		/// InvalidCastException.
		/// </summary>
		public sealed override void Accept(SolbevanJITExprVisitor visitor)
		{
			((SolbevanJITMutableExprVisitor)visitor).Visit(this);
		}
		public void Accept(SolbevanJITMutableExprVisitor visitor)
		{
			visitor.Visit(this);
		}
	}
}
