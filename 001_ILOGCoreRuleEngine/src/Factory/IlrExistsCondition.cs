/*
 * Exists condition over a class. Each public constructor turns its form of class reference into a
 * reflect class before calling Init.
 */
namespace ILOG.CoreRuleEngine.Factory {
    using ILOG.CoreRuleEngine.Bom;

    public class IlrExistsCondition : IlrClassCondition
    {
        internal IlrExistsCondition()
        {
        }

        public IlrExistsCondition(IlrReflectClass clazz)
        {
            Init(clazz);
        }

        public IlrExistsCondition(IlrReflect reflect, System.Type clazz)
        {
            Init(reflect.MapClass(clazz));
        }

        public IlrExistsCondition(IlrReflect reflect, string className)
        {
            Init(reflect.FindClassByName(className));
        }
        /// <summary>
        /// The class's object model must be an IlrReflect, or the cast throws InvalidCastException.
        /// </summary>
        public IlrExistsCondition(IlrClass clazz)
        {
            Init(((IlrReflect)clazz.GetObjectModel()).MapClass(clazz));
        }

        public void SetEventCondition(bool eventCondition)
        {
            this.isEventCondition = eventCondition;
        }

        public override object ExploreCondition(IlrFactoryExplorer explorer)
        {
            return explorer.ExploreCondition(this);
        }
    }
}
