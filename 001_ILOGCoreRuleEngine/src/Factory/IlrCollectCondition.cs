using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Util;
using ILOG.J2CsMapping.Collections.Generics;
using System;
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Factory
{
    /// <summary>
    /// This class represents a "collect" condition in a Rule Language rule.
    /// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrCollectCondition : IlrClassCondition
    {
		/// <summary>
		/// Value that produces the container objects are gathered into; the constructors always set
		/// it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrValue collector;
		[EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrCollectElement element;
		/// <summary>
		/// Stays null until BindObject is called.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrVariable binding;

        /// <summary>
        /// Constructs a new IlrCollectCondition.
        /// </summary>
        /// <param name="element">Specifies the element to gather.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrCollectCondition(IlrCollectElement element)
        {
            // The condition shares the element's reflect, so element must not be null.
            IlrReflect reflect = element.reflect;

            // Init must run before the collector is built, because GetReflectClassScope reads the
            // clazz it sets.
            Init(reflect.IlrDefaultCollectorClass());
            // A null argument array means a no-argument constructor call, which is one of the
            // three checks HasDefaultCollector makes.
            collector = 
                new IlrNewInstanceValue(GetReflectClassScope(), (IlrValue[])null);
            this.element = element;
        }

        /// <summary>
        /// Constructs a new IlrCollectCondition.
        /// </summary>
        /// <param name="element">Specifies the element to gather.</param>
        /// <param name="collector">Specifies the collector into which the element will
        /// be collected.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrCollectCondition(IlrCollectElement element, IlrValue collector)
        {
            // The condition's class scope becomes the collector's type, so a caller can read the
            // collector class through GetReflectClassScope.
            Init(collector.GetReflectType());

            this.collector = collector;
            this.element = element;
        }

        /// <summary>
        /// Gives a variable name for the object to be matched.
        /// </summary>
        /// <param name="name">A variable name.</param>
        /// <returns>
        /// An object of type IlrVariable corresponding to the specified name.
        /// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrVariable BindObject(System.String name)
        {
            // Replaces any earlier binding, and unlike BindField it does not add the variable to
            // the condition's binding list.
            return binding = new IlrVariable(name, objectValue);
        }

        /// <summary>
        /// Returns the objects variable.
        /// </summary>
        /// <returns>An object of type IlrVariable.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrVariable GetObjectBinding()
        {
            return binding;
        }

        /// <summary>
        /// Returns the value of the collector.
        /// </summary>
        /// <remarks>
        /// 
        /// To get the collector class, you can use the
        /// <see cref="IlrCondition.GetReflectClassScope">GetReflectClassScope</see>
        /// method.
        /// </remarks>
        /// <returns>An IlrValue object.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrValue GetCollector()
        {
            return collector;
        }

        /// <summary>
        /// Returns the element that is collected.
        /// </summary>
        /// <returns>An object of type IlrCollectElement.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrCollectElement GetCollectElement()
        {
            return element;
        }

        /// <summary>
        /// Returns true, if the condition has the default collector.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public bool HasDefaultCollector()
        {
            // True only for a no-argument new instance of the default collector class; an
            // explicitly passed collector of that same form also counts as default.
            return collector is ILOG.CoreRuleEngine.Factory.IlrNewInstanceValue
                   && collector.GetReflectType() == reflect.IlrDefaultCollectorClass()
                   && ((ILOG.CoreRuleEngine.Factory.IlrNewInstanceValue)collector).GetArgumentCount() == 0;
        }

		/// <summary>
		/// Double dispatch: the explorer picks its overload from the static type
		/// IlrCollectCondition.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public override System.Object ExploreCondition(IlrFactoryExplorer explorer)
        {
            return explorer.ExploreCondition(this);
        }
    }
}
