/*
 * Represents an object value typed either by a reflected class or by a condition. Each constructor
 * fills one of the two fields and leaves the other null, and the overrides check condition first,
 * so a value built from a condition reports the condition's class and event flag, while one built
 * from a class reports that class and the base event behaviour.
 */
using System.ComponentModel;


namespace ILOG.CoreRuleEngine.Factory
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public sealed class IlrObjectValue : IlrValue
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrCondition condition;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrReflectClass clazz;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrObjectValue
            (IlrReflectClass clazz_0) : base(clazz_0.GetReflect())
        {
            clazz = clazz_0;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrObjectValue
            (IlrCondition cond) : base(cond.reflect)
        {
            condition = cond;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrCondition GetCondition()
        {
            // Null for values built from a class.
            return condition;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override bool IsEventCondition()
        {
            // A condition-built value defers entirely to its condition; the base answer is used
            // only when there is none.
            if (condition != null)
            {
                return condition.IsEventCondition();
            }
            return base.IsEventCondition();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override IlrReflectClass GetReflectType()
        {
            if (condition != null)
            {
                return condition.clazz;
            }
            return clazz;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override object ExploreValue(IlrFactoryExplorer explorer)
        {
            return explorer.ExploreValue(this);
        }
    }
}
