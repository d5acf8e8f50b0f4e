/*
 * Value node that returns the object stored at slot index of env.objects, the slot array that
 * IlrExecLhsVariable also reads. Both constructors only forward their values to the base location
 * value.
 */
using ILOG.CoreRuleEngine.Factory;
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Inset
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrExecObjectValue : IlrExecLocationValue
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecObjectValue(int index) : base(index)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrExecObjectValue(string name, IlrReflectClass type, int index, bool rhs) : base(name, type, index, rhs)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override object GetValue(IlrMatchContext env)
		{
			return env.objects[index];
		}
    
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override object Explore(IlrExecValueExplorer explorer)
    {
      return explorer.ExploreValue(this);
    }
	}
}
