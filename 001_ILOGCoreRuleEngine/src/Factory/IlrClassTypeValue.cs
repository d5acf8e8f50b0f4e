using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Util;
using ILOG.J2CsMapping.Collections.Generics;
using System;
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Factory
{
    /// <summary>
    /// This class represents a standard Rule Language value that evaluates to a 
    /// Java class.
    /// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrClassTypeValue:IlrValue
    {
		/// <summary>
		/// Holds the class this value evaluates to, while the reflect field inherited from IlrValue
		/// holds the model it belongs to.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        private IlrReflectClass clazz;

        /// <summary>
        /// This constructor should be used for deserialization.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrClassTypeValue() : base(null)
        {
            // nothing to do here.
        }

        /// <summary>
        /// This method is used in the deserialization process.
        /// For internal use only, should not be called by any class.
        /// </summary>
        /// <param name="clazz">A reflect class.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        internal void Init(IlrReflectClass clazz)
        {
            // The reflect comes from the class itself, so the two stay consistent after
            // deserialization, when the base constructor was given null.
            reflect = clazz.GetReflect();
            this.clazz = clazz;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="reflect">A reflect instance.</param>
        /// <param name="clazz">A reflect class.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrClassTypeValue(IlrReflect reflect, System.Type clazz) : base(reflect)
        {
            // Maps the native type into this reflect; the result depends on what MapClass returns
            // for an unknown type.
            this.clazz = reflect.MapClass(clazz);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="reflect">A reflect instance.</param>
        /// <param name="className">A class name.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrClassTypeValue(IlrReflect reflect, System.String className)
            : base(reflect)
        {
            // The class is looked up by name in this reflect, so its value depends on what
            // FindClassByName returns for an unknown name.
            this.clazz = reflect.FindClassByName(className);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="clazz">A class.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrClassTypeValue(ILOG.CoreRuleEngine.Bom.IlrClass clazz)
            : base((IlrReflect)clazz.GetObjectModel())
        {
            // The reflect is taken from the class's own object model, so that model must be an
            // IlrReflect or the cast in the base call throws.
            this.clazz = reflect.MapClass((ILOG.CoreRuleEngine.Bom.IlrType)clazz);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="clazz">A reflect class.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrClassTypeValue(IlrReflectClass clazz)
            : base(clazz.GetReflect())
        {
            this.clazz = clazz;
        }

        /// <summary>
        /// Returns the type of the expression.
        /// </summary>
        /// <returns>The type of the value.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public override IlrReflectClass GetReflectType()
        {
            // Reports the reflect class of System.Type, the type of the value this expression
            // evaluates to, not the stored class itself; use GetReflectValue for that.
            return reflect.MapClass(typeof(System.Type));
        }

        /// <summary>
        /// Returns the computed value of the expression.
        /// </summary>
        /// <returns>A reflect class.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectClass GetReflectValue()
        {
            return clazz;
        }

        /// <summary>
        /// Returns the value that the expression evaluates.
        /// </summary>
        /// <returns>The .NET type.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public System.Type GetValue()
        {
            // Casts the stored reflect class to IlrType to reach its native class, so clazz must
            // not be null here.
            return ((ILOG.CoreRuleEngine.Bom.IlrType)clazz).GetNativeClass();
        }

        /// <summary>
        /// Returns the XOM class the expression evaluates.
        /// </summary>
        /// <returns>The XOM class.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public ILOG.CoreRuleEngine.Bom.IlrType GetXOMValue()
        {
            return clazz.GetXOMClass();
        }

        /// <summary>
        /// Returns the name of the class.
        /// </summary>
        /// <returns>The qualified name of the class.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public System.String GetClassName()
        {
            return clazz.GetClassName();
        }

        /// <summary>
        /// Returns the short name of the class.
        /// </summary>
        /// <returns>The short name of the class.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public System.String GetShortClassName()
        {
            return clazz.GetShortClassName();
        }

		/// <summary>
		/// Double dispatch: the explorer picks its overload from the static type of this,
		/// IlrClassTypeValue.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public override System.Object ExploreValue(IlrFactoryExplorer explorer)
        {
            return explorer.ExploreValue(this);
        }
    }
}
