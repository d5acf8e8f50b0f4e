/*
 * Defines one compile-time string constant, COSTLY, holding a dotted key; as a const, its value is
 * copied into calling code when that code is compiled.
 */
namespace ILOG.CoreRuleEngine.Engine.Sequential.Test
{
    
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrRtValueProperties_Constants
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public const string COSTLY="ilog.rules.engine.costly";
    }
}
