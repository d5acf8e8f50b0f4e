using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Util;
using ILOG.J2CsMapping.Collections.Generics;
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Factory
{
    /// <summary>
    /// This class represents the element collected by a "collect" condition
    /// in a Rule Language rule.
    /// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrCollectElement : IlrClassCondition
    {
		[EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrCollectElement()
        {
            // nothing to do.
        }

        /// <summary>
        /// Constructs a new IlrCollectElement object.
        /// </summary>
        /// <param name="clazz">A reflect class.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrCollectElement(IlrReflectClass clazz)
        {
            Init(clazz);
        }

        /// <summary>
        /// Constructs a new IlrCollectElement object.
        /// </summary>
        /// <param name="reflect">A reflect instance.</param>
        /// <param name="clazz">A native class.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrCollectElement(IlrReflect reflect,System.Type clazz)
        {
            Init(reflect.MapClass(clazz));
        }

        /// <summary>
        /// Constructs a new IlrCollectElement object.
        /// </summary>
        /// <param name="reflect">A reflect instance.</param>
        /// <param name="className">A class name.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrCollectElement(IlrReflect reflect,System.String className)
        {
            Init(reflect.FindClassByName(className));
        }

        /// <summary>
        /// Constructs a new IlrCollectElement object.
        /// </summary>
        /// <param name="clazz">A class.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrCollectElement(ILOG.CoreRuleEngine.Bom.IlrClass clazz)
        {
            Init(((IlrReflect)clazz.GetObjectModel())
                    .MapClass((ILOG.CoreRuleEngine.Bom.IlrType)clazz));
        }

		/// <summary>
		/// A collected element is never explored on its own; its condition is reached through the
		/// collect condition that owns it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public override System.Object ExploreCondition(IlrFactoryExplorer explorer)
        {
            // Returns null instead of calling the explorer.
            return null;
        }
    }
}
