/*
 * Lets a pattern domain's pattern be set as a plain string after
 * IlrModelFactory.CreatePatternDomain returns it.
 */
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Bom.Mutable
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IlrMutablePatternDomain : IlrPatternDomain
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        void SetPattern(string pattern);
    }
}
