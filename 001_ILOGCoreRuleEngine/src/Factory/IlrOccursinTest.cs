/*
 * Holds the three operands of an IlrOccursinTest, an event value and lower and upper bound values,
 * behind getters and setters, and dispatches exploration to the explorer's overload for this type.
 * The event operand is stored only when its IsEvent() reports true, while the bounds are stored
 * without any check.
 */
using System.ComponentModel;


namespace ILOG.CoreRuleEngine.Factory
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed class IlrOccursinTest : IlrBaseTest
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrValue evt0;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrValue lowerBound;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrValue upperBound;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrOccursinTest
            (IlrValue evt0, IlrValue lowerBound_0, IlrValue upperBound_1)
        {
            // A non-event value is dropped without error, leaving evt0 null so GetEvent returns
            // null; a null evt0 argument throws here because IsEvent is called on it.
            if (evt0.IsEvent())
            {
                this.evt0 = evt0;
            }
            // Bounds may be null or any value; nothing compares them with each other or with the
            // event.
            lowerBound = lowerBound_0;
            upperBound = upperBound_1;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrValue GetEvent()
        {
            return evt0;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetEvent
            (IlrValue evt0)
        {
            // Unlike in the constructor, a rejected value here keeps whatever event was stored
            // before.
            if (evt0.IsEvent())
            {
                this.evt0 = evt0;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrValue GetLowerBound()
        {
            return lowerBound;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetLowerBound
            (IlrValue lowerBound_0)
        {
            lowerBound = lowerBound_0;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrValue GetUpperBound()
        {
            return upperBound;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetUpperBound
            (IlrValue upperBound_0)
        {
            upperBound = upperBound_0;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override sealed object ExploreTest(IlrFactoryExplorer explorer)
        {
            return explorer.ExploreTest(this);
        }
    }
}
