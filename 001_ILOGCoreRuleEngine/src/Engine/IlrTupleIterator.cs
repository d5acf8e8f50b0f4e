/*
 * Iterator over tuples: HasNext returns a bool, and Next returns nothing but takes an object
 * array, so it can only deliver a tuple through that array.
 */
namespace ILOG.CoreRuleEngine.Engine
{
    using System.ComponentModel;
	using INotNull = System.Object;
	
	[EditorBrowsable(EditorBrowsableState.Never)] public interface IlrTupleIterator
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		bool HasNext();
		[EditorBrowsable(EditorBrowsableState.Never)]
		void  Next(object[] objects);
	}
}
