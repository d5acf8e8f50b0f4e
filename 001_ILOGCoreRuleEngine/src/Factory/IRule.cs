/*
 * Declares a rule exposed only through a read-only Name.
 */
namespace ILOG.CoreRuleEngine.Factory
{
    public interface IRule
    {
        string Name
        {
            get;
        }
    }
}
