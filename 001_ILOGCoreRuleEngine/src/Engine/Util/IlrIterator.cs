/*
 * Declares a minimal iterator with Peek and Next, both returning object and with no
 * end-of-sequence member.
 */
namespace ILOG.CoreRuleEngine.Engine.Util
{
    public interface IlrIterator
    {
        object Peek();

        object Next();

    }
}
