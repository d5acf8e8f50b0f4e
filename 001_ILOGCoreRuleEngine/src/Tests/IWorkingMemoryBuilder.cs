/*
 * Yields working memory content as an untyped sequence, configured by a string.
 */
namespace ILOG.CoreRuleEngine.Tests
{
    using System.Collections;

    public interface IWorkingMemoryBuilder
    {
        IEnumerable GetWorkingMemoryContent();

        void Configure(string configuration);
    }
}
