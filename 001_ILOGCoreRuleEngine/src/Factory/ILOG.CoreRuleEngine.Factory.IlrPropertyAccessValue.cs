/*
 * Represents reading a named property from another value. It carries the target value, the
 * property name and the property's result type, and it hands itself to an explorer for processing.
 */
namespace ILOG.CoreRuleEngine.Factory
{
	using System;
    using System.ComponentModel;
    using ILOG.CoreRuleEngine.Bom;

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrPropertyAccessValue : IlrValue
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
        private IlrValue obj0;
		[EditorBrowsable(EditorBrowsableState.Never)]
        private System.String property;
		[EditorBrowsable(EditorBrowsableState.Never)]
        private IlrReflectClass propertyType;
        
        /// <summary>
        /// Converts the given IlrClass to its reflect form through reflect.MapClass, then passes
        /// everything to the constructor below.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrPropertyAccessValue(IlrReflect reflect, IlrValue obj0, System.String property_0, IlrClass type):this(reflect, obj0, property_0, reflect.MapClass((IlrType)type))
		{
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrPropertyAccessValue(IlrReflect reflect, IlrValue obj0, System.String property_0, IlrReflectClass type):base(reflect)
		{
			this.obj0 = obj0;
			property = property_0;
			propertyType = type;
		}
		
        /// <summary>
        /// Returns the type of the property's result, not the type of the object it is read from.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IlrReflectClass GetReflectType()
		{
			return propertyType;
		}
		
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrValue GetObject()
		{
			return obj0;
		}
		
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.String GetProperty()
		{
			return property;
		}
        
        /// <summary>
        /// Calls the explorer overload for this value type and returns that overload's result
        /// unchanged.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override System.Object ExploreValue(IlrFactoryExplorer explorer)
		{
			return explorer.ExploreValue(this);
		}
		
	}
}
