/*
 * Wraps one test as its negation: the wrapped IlrTest is held in a single field that the
 * constructor and SetArgument replace, and exploration is handed back to the explorer's overload
 * for this type.
 */
using System.ComponentModel;


namespace ILOG.CoreRuleEngine.Factory
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrNotTest : IlrBaseTest
    {

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrTest argument;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrNotTest
            (IlrTest argument_0)
        {
            argument = argument_0;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrTest GetArgument()
        {
            return argument;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetArgument
            (IlrTest argument_0)
        {
            argument = argument_0;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override object ExploreTest(IlrFactoryExplorer explorer)
        {
            // Double dispatch: the explorer's IlrNotTest overload is chosen here, and the argument
            // is not explored by this method, so any visit to it is up to that overload.
            return explorer.ExploreTest(this);
        }
    }
}
