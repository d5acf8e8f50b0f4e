/*
 * Value of long type tied to an event value, dispatched to the explorer's overload for event
 * times.
 */
namespace ILOG.CoreRuleEngine.Factory {

    public sealed class IlrEventTimeValue : IlrValue
    {
        private IlrValue evt;

        /// <summary>
        /// Keeps evt only when it is an event; otherwise GetEvent returns null.
        /// </summary>
        public IlrEventTimeValue(IlrValue evt) : base(evt.reflect)
        {
            if (evt.IsEvent())
                this.evt = evt;
        }

        public override IlrReflectClass GetReflectType()
        {
            return reflect.LongType();
        }

        public IlrValue GetEvent()
        {
            return evt;
        }

        public override object ExploreValue(IlrFactoryExplorer explorer)
        {
            return explorer.ExploreValue(this);
        }
    }
}
