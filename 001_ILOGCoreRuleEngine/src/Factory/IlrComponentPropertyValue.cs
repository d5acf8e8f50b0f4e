using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Util;
using ILOG.J2CsMapping.Collections.Generics;
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Factory
{
    /// <summary>
    /// This class represents a standard Rule Language value that corresponds to a 
    /// readable class of the specified object.
    /// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrComponentPropertyValue : IlrValue, IlrAssignable
    {
		/// <summary>
		/// Null when the property was built from a class, meaning a static access.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        private IlrValue _object;
		[EditorBrowsable(EditorBrowsableState.Never)]
        private IlrReflectComponentProperty property;

        /// <summary>
        /// Constructs a new IlrComponentPropertyValue object, with an instance (not a class)
        /// and a property name.
        /// </summary>
        /// <param name="obj">An instance.</param>
        /// <param name="propname">The name of the property belonging
        /// to the instance.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrComponentPropertyValue(IlrValue obj, System.String propname) : base(obj.reflect)
        {
            // The object is kept even when the property is rejected below.
            _object = obj;
            InitProperty(obj.GetReflectType(), propname);
            // A static property cannot be reached through an instance, so it is discarded, leaving
            // property null.
            if (property != null && property.IsStatic())
                property = null;
        }

        /// <summary>
        /// Constructs a new IlrComponentPropertyValue object with a class (not an instance).
        /// </summary>
        /// <param name="clazz">A reflect class.</param>
        /// <param name="propname">The name of the property belonging to the class.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrComponentPropertyValue(IlrReflectClass clazz, System.String propname)
            : base(clazz.GetReflect())
        {
            InitProperty(clazz, propname);
            // An instance property cannot be reached through a class alone, so it is discarded,
            // leaving property null.
            if (property != null && !property.IsStatic())
                property = null;
        }

        /// <summary>
        /// Constructs a new IlrComponentPropertyValue object with an instance and a property.
        /// </summary>
        /// <param name="obj">An instance.</param>
        /// <param name="prop">A property.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrComponentPropertyValue(IlrValue obj, IlrReflectComponentProperty prop)
            : base(prop.GetReflect())
        {
            // Nothing is checked here: the object and the property are stored as given, static or
            // not.
            _object = obj;
            property = prop;
        }

        /// <summary>
        /// Given a class and a property name, sets the property.
        /// </summary>
        /// <param name="clazz">A reflect class.</param>
        /// <param name="name">A property name.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        private void InitProperty(IlrReflectClass clazz, System.String name)
        {
            property = clazz.GetReflectComponentProperty(name);
        }

        /// <summary>
        /// Returns true if the property can be read.
        /// </summary>
        /// <returns>A boolean value.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public bool CanRead()
        {
            // Throws when the property was rejected or not found by a constructor, since property
            // is null then.
            return property.CanRead();
        }

        /// <summary>
        /// Return true if the property can be written.
        /// </summary>
        /// <returns>A boolean value.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public bool CanWrite()
        {
            return property.CanWrite();
        }

        /// <summary>
        /// Returns true if the property is static.
        /// </summary>
        /// <returns>A boolean value.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsStatic()
        {
            // Static-ness is inferred from a missing object, not from the property, so a static
            // property given with an instance reports false.
            return _object == null;
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool IsAssignableFrom(IlrValue value_ren)
        {
            // Delegates to IsAssignable inherited from IlrValue.
            return IsAssignable(value_ren);
        }

        /// <summary>
        /// Returns the value corresponding to the object.
        /// </summary>
        /// <returns>An object of type IlrValue.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrValue GetObject()
        {
            return _object;
        }

        /// <summary>
        /// Returns the reflect property.
        /// </summary>
        /// <returns>The reflect property.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectComponentProperty GetReflectProperty()
        {
            return property;
        }

        /// <summary>
        /// Returns the name of the property.
        /// </summary>
        /// <returns>
        /// A string specifying the name of the property.
        /// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public System.String GetName()
        {
            return property.GetName();
        }

        /// <summary>
        /// Returns the name of the class.
        /// </summary>
        /// <returns>The qualified name of the class.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public System.String GetClassName()
        {
            return property.GetDeclaringReflectClass().GetClassName();
        }

        /// <summary>
        /// Returns the short name of the class.
        /// </summary>
        /// <returns>The short name of the class.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public System.String GetShortClassName()
        {
            return property.GetDeclaringReflectClass().GetShortClassName();
        }

        /// <summary>
        /// Returns the type of the expression.
        /// </summary>
        /// <returns>The type of the value.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public override IlrReflectClass GetReflectType()
        {
            // Here GetType is the reflect property's own method, which gives its value type, not
            // the CLR object type.
            return property.GetType();
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
        public override System.Object ExploreValue(IlrFactoryExplorer explorer)
        {
            return explorer.ExploreValue(this);
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
        public virtual System.Object ExploreAssignable(IlrFactoryExplorer explorer)
        {
            return explorer.ExploreAssignable(this);
        }
    }
}
