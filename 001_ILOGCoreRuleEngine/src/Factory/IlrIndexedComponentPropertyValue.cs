/*
 * Represents access to an indexed property, either on an object value or statically on a class,
 * with the argument values as indexes. Constructors that take a property name resolve it against
 * the object's or class's type, using the argument types. They drop the match when its static-ness
 * disagrees with the kind of access. The accessors read the resolved property, so they expect
 * index to be set.
 */
using System;


using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Factory
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrIndexedComponentPropertyValue : IlrNaryValue, IlrAssignable
    {
		/// <summary>
		/// Target object; it is null for static access, which IsStatic relies on.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        protected internal IlrValue _object;
		/// <summary>
		/// Declaring class, set only by the constructors for static access.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        protected internal IlrReflectClass clazz;
		[EditorBrowsable(EditorBrowsableState.Never)]
        protected internal IlrReflectIndexedComponentProperty index;

		[EditorBrowsable(EditorBrowsableState.Never)]
        private void InitIndexedProperty(string name, IlrReflectClass clazz)
		{
			// The argument types come from the base class, which already holds the arguments
			// because the base constructor runs before this is called.
			IlrReflectClass[] args = GetReflectArgumentTypes();
			index = clazz.GetIndexedComponentProperty(name, args);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrIndexedComponentPropertyValue(IlrValue obj) : base(obj.reflect, (IlrValue[])null)
		{
			this._object = obj;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrIndexedComponentPropertyValue(IlrValue obj, String propertyName, IlrValue[] arguments)
            : base(obj.reflect, arguments)
		{
			this._object = obj;
            InitIndexedProperty(propertyName, obj.GetReflectType());
			// A static property found through an object is rejected, leaving index null.
			if (index != null && index.IsStatic())
			{
				index = null;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrIndexedComponentPropertyValue(IlrReflectClass clazz, String propertyName, IlrValue[] arguments)
            : base(clazz.GetReflect(), arguments)
		{
			this.clazz = clazz;
			InitIndexedProperty(propertyName, clazz);
			// An instance property found through a class is rejected in the same way.
			if (index != null && !index.IsStatic())
			{
				index = null;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrIndexedComponentPropertyValue(IlrValue obj, IlrReflectIndexedComponentProperty index, IlrValue[] arguments)
            : base(obj.reflect, arguments)
		{
			this._object = obj;
			// The property is taken as given, without the static check the name-based constructors
			// make.
			this.index = index;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrIndexedComponentPropertyValue(IlrReflectIndexedComponentProperty index, IlrValue[] arguments)
            : base(index.GetReflect(), arguments)
		{
			// Static access: the class comes from the property and there is no target object.
			this.clazz = index.GetDeclaringReflectClass();
			this.index = index;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsStatic()
		{
			// Decided by whether there is a target, not by the property's own IsStatic.
			return _object == null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrValue GetObject()
		{
			return _object;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectIndexedComponentProperty GetIndex()
		{
			return index;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public string GetClassName()
		{
			return index.GetDeclaringReflectClass().GetClassName();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
        public string GetShortClassName()
		{
			return index.GetDeclaringReflectClass().GetShortClassName();
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
        public override IlrReflectClass GetReflectType()
		{
			// The value's type is the property's type, read through its component-property view.
			return ((IlrReflectComponentProperty)index).GetType();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
        public string GetName()
		{
			return index.GetName();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
        public bool CanRead()
		{
			// Readable when the underlying XOM property has a read method; CanWrite checks for the
			// write method the same way.
			return (index.GetXOMIndexedComponentProperty().GetReadMethod() != null);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
        public bool CanWrite()
		{
			return (index.GetXOMIndexedComponentProperty().GetWriteMethod() != null);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool IsAssignableFrom(IlrValue value)
		{
			// Delegates to the inherited IsAssignable check.
			return IsAssignable(value);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override object ExploreValue(IlrFactoryExplorer explorer)
		{
			return explorer.ExploreValue(this);
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
		public virtual object ExploreAssignable(IlrFactoryExplorer explorer)
		{
			return explorer.ExploreAssignable(this);
		}
	}
}
