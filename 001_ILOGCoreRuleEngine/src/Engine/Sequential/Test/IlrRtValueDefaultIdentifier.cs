/*
 * Supplies value identity for value collections by deferring directly to each value's own
 * GetHashCode and IsEquivalentTo.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential.Test
{
    
    using ILOG.CoreRuleEngine.Engine.Base;
    
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrRtValueDefaultIdentifier : IlrRtValueIdentifier
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrRtValueDefaultIdentifier()
        {
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual int GetHashCode(IlrRtValue value_ren)
        {
            // A null value throws here, since the call is made on the value itself.
            return value_ren.GetHashCode();
        }
        
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual bool AreEquivalent(IlrRtValue first, IlrRtValue second)
        {
            // The -1 is passed through unchanged as IsEquivalentTo's second argument, and the
            // comparison is made from first's side.
            return first.IsEquivalentTo(second, -1);
        }
    }
}
