namespace ILOG.CoreRuleEngine.Bom.Serializer
{
	using System.Collections;

	/// <summary>
	/// A pooled handler of an element that declares a namespace of the model: the object model, a
	/// package or a class.
	/// </summary>
	internal abstract class NamespaceSAXHandler : PooledSAXHandler
	{
		internal NamespaceSAXHandler(IList pool) : base(pool)
		{
		}
	}
}
