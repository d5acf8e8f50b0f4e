using ILOG.CoreRuleEngine.Bom;
using ILOG.J2CsMapping.Collections;
using System.ComponentModel;
using System;
using System.Collections;

namespace ILOG.CoreRuleEngine.Factory
{
	/// <summary>
	/// An implementation of <code>IlrClassDriver</code>
	/// that can be used for the dynamic definition of new object-oriented
	/// constructs in rules. It simulates objects by hash tables,
	/// where attributes are elements in the hash table.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrHashDriver : IlrClassDriver
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrReflect reflect;

		/// <summary>
		/// Static attribute values for every class served by this driver are kept in this one
		/// table, keyed by attribute name only, so two classes with a static attribute of the same
		/// name share one entry.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IDictionary staticFields;

		/// <summary>
		/// Create a class driver for object simulation by hash tables.
		/// </summary>
		/// <param name="reflect">A reflection context.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrHashDriver(IlrReflect reflect)
		{
			this.reflect = reflect;
		}

		/// <summary>
		/// Create a class driver. The driver may be shared among several
		/// reflection contexts.
		/// </summary>
		/// <param name="reflect">A reflection context.</param>
		/// <returns>A driver that is compatible with the specified reflection context.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static IlrClassDriver Create(IlrReflect reflect)
		{ return new IlrHashDriver(reflect); }

		/// <summary>
		/// Return the class that is the ultimate superclass of
		/// all classes represented by this driver.
		/// </summary>
		/// <returns>The IlrHashObject class.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual System.Type GetRootClass()
		{ return typeof (IlrHashObject); }

		/// <summary>
		/// Return the dictionary of static fields.
		/// </summary>
		/// <remarks>
		/// The dictionary is held by this driver and is created
		/// the first time it is requested.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IDictionary GetStaticFields()
		{
			// The table is created lazily, and it is one shared instance: every static reader,
			// writer and checker built by this driver receives this same table, so a static value
			// written through one is visible through all of them.
			if (staticFields == null)
			{
				staticFields = new Hashtable();
			}
			return staticFields;
		}

		/// <summary>
		/// Return the self class of an object in this system.
		/// </summary>
		/// <param name="obj">An object.</param>
		/// <returns>The self class if the object is an
		/// <code>IlrHashObject</code>, else
		/// <code>null</code>.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IlrClass GetXOMClass(object obj)
		{
			if (!(obj is IlrHashObject))
			{
				return null;
			}
			// Passing the driver's reflection context lets the object resolve its class by name
			// when it was created under another object model.
			return ((IlrHashObject) obj).GetXOMClass
				((IlrObjectModel)reflect);
		}

		/// <summary>
		/// Return a class tester for this kind of class model.
		/// </summary>
		/// <param name="aclass">The attached class of the tester.</param>
		/// <returns>A tester for this class.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IlrClassDriver_Constants.ClassTester
			GetTester(IlrClass aclass)
		{ return new IlrHashDriver.DynamicTester(aclass); }

		/// <summary>
		/// Return an attribute reader for this kind of class model.
		/// </summary>
		/// <param name="attribute">The attribute to read.</param>
		/// <returns>A reader that can be invoked on any object compatible
		/// with the specified attribute.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IlrClassDriver_Constants.Reader
			GetReader(IlrAttribute attribute)
		{
			// Static attributes read the driver-wide table and ignore the object passed in;
			// instance attributes read the object's own entries.
			if (attribute.IsStatic())
			{
				return new IlrHashDriver.StaticReader
					(attribute.GetName(), GetStaticFields());
			}
			return new IlrHashDriver.Reader(attribute.GetName());
		}

		/// <summary>
		/// Return an attribute writer for this kind of class model.
		/// </summary>
		/// <param name="attribute">The attribute.</param>
		/// <returns>A writer that can be invoked on any object compatible
		/// with the specified attribute.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IlrClassDriver_Constants.Writer
			GetWriter(IlrAttribute attribute)
		{
			if (attribute.IsStatic())
			{
				return new IlrHashDriver.StaticWriter
					(attribute.GetName(), GetStaticFields());
			}
			return new IlrHashDriver.Writer(attribute.GetName());
		}

		/// <summary>
		/// Return an unknown-value checker for the specified attribute.
		/// </summary>
		/// <param name="attribute">The attribute to read.</param>
		/// <returns>An unknown checker that can be invoked on any object compatible
		/// with the specified attribute.</returns>
		/// <remarks>
		/// Checkers never return <code>null</code>.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IlrClassDriver_Constants.UnknownChecker
			GetUnknownChecker(IlrAttribute attribute)
		{
			if (attribute.IsStatic())
			{
				return new IlrHashDriver.StaticUnknownChecker
					(attribute.GetName(), GetStaticFields());
			}
			return new IlrHashDriver.UnknownChecker(attribute.GetName());
		}

		/// <summary>
		/// Return a method invoker for this kind of class model.
		/// </summary>
		/// <param name="method">The method to invoke.</param>
		/// <returns>An invoker that can be invoked on any object compatible
		/// with the specified method.</returns>
		/// <remarks>
		/// This kind of class model does not support method invocation,
		/// so the return value is <code>null</code>.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IlrClassDriver_Constants.Invoker GetInvoker
			(IlrMethod method)
		{ return null; }

		/// <summary>
		/// Return a constructor for this kind of class model.
		/// </summary>
		/// <param name="constructor">The constructor to invoke.</param>
		/// <returns>A constructor for this class model.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IlrClassDriver_Constants.Constructor GetConstructor
			(IlrConstructor constructor)
		{
			// Only the declaring class is kept; constructor arguments are ignored, so every new
			// object starts with no attribute entries.
			return new IlrHashDriver.Constructor(constructor.GetDeclaringClass());
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal class DynamicTester : IlrClassDriver_Constants.ClassTester
		{
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal IlrClass clazz;

			[EditorBrowsable(EditorBrowsableState.Never)]
			internal DynamicTester(IlrClass clazz)
			{
				this.clazz = clazz;
			}

			/// <summary>
			/// Test whether the class of specified object is a subclass or an
			/// implementing class.
			/// </summary>
			/// <param name="arg">The object to test.</param>
			/// <returns>
			/// <code>true</code> if the self class of the specified object is a
			/// subclass or a implementing class of the attached class,
			/// <code>false</code> otherwise.
			/// </returns>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual bool IsInstance(object arg)
			{
				// Objects not built by this driver are never instances, even when their class name
				// matches.
				if (!(arg is IlrHashObject))
				{
					return false;
				}
				IlrHashObject attr = (IlrHashObject) arg;
				// The object's class is looked up in the tester's object model first, so an object
				// created under a different model is still tested by name against this model.
				return clazz.IsAssignableFrom
					(attr.GetXOMClass(clazz.GetObjectModel()));
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal class Reader : IlrClassDriver_Constants.Reader
		{
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal string fieldname;

			[EditorBrowsable(EditorBrowsableState.Never)]
			internal Reader(string fieldname)
			{
				this.fieldname = fieldname;
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual object Get(object obj)
			{
				// The cast fails with an exception for any object that is not an IlrHashObject; an
				// attribute never written reads as whatever Collections.Get yields for a missing
				// key.
				return ILOG.J2CsMapping.Collections.Collections.Get((IDictionary)(IlrHashObject) obj, fieldname);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal class Writer : IlrClassDriver_Constants.Writer
		{
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal string fieldname;

			[EditorBrowsable(EditorBrowsableState.Never)]
			internal Writer(string fieldname)
			{
				this.fieldname = fieldname;
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual void Set(object obj, object value)
			{
				// Writing an attribute adds or replaces the entry named after it in the object's
				// own table.
				ILOG.J2CsMapping.Collections.Collections.Put((IDictionary)(IlrHashObject) obj, fieldname, value);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal class StaticReader : IlrClassDriver_Constants.Reader
		{
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal string fieldname;

			[EditorBrowsable(EditorBrowsableState.Never)]
			internal IDictionary staticFields;

			[EditorBrowsable(EditorBrowsableState.Never)]
			internal StaticReader(string fieldname, IDictionary staticFields)
			{
				this.fieldname = fieldname;
				this.staticFields = staticFields;
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual object Get(object obj)
			{
				// The object argument is unused; a static attribute never written reads as null,
				// because Hashtable returns null for a missing key.
				return staticFields[fieldname];
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal class StaticWriter : IlrClassDriver_Constants.Writer
		{
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal string fieldname;

			[EditorBrowsable(EditorBrowsableState.Never)]
			internal IDictionary staticFields;

			[EditorBrowsable(EditorBrowsableState.Never)]
			internal StaticWriter(string fieldname, IDictionary staticFields)
			{
				this.fieldname = fieldname;
				this.staticFields = staticFields;
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual void Set(object obj, object value)
			{
				// Any object, including null, may be passed; the value is stored under the
				// attribute name only.
				staticFields[fieldname] = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal class Constructor : IlrClassDriver_Constants.Constructor
		{
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal IlrClass clazz;

			[EditorBrowsable(EditorBrowsableState.Never)]
			internal Constructor(IlrClass clazz)
			{
				this.clazz = clazz;
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual object NewInstance(object[] arguments)
			{
				// The arguments are ignored: the object is created empty, and attributes appear
				// only once they are written.
				return new IlrHashObject(clazz);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal class UnknownChecker : IlrClassDriver_Constants.UnknownChecker
		{
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal string fieldname;

			[EditorBrowsable(EditorBrowsableState.Never)]
			internal UnknownChecker(string fieldname)
			{
				this.fieldname = fieldname;
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual bool IsUnknown(object obj)
			{
				// An attribute is unknown until it has been written at least once; storing null
				// still counts as known because the key is present.
				return !((IlrHashObject) obj).Contains((object)fieldname);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal class StaticUnknownChecker : IlrClassDriver_Constants.UnknownChecker
		{
			[EditorBrowsable(EditorBrowsableState.Never)]
			internal string fieldname;

			[EditorBrowsable(EditorBrowsableState.Never)]
			internal IDictionary staticFields;

			[EditorBrowsable(EditorBrowsableState.Never)]
			internal StaticUnknownChecker(string fieldname, IDictionary staticFields)
			{
				this.fieldname = fieldname;
				this.staticFields = staticFields;
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
			public virtual bool IsUnknown(object obj)
			{
				// This is true only until some writer stores a value under this name, even a null
				// one.
				return !staticFields.Contains(fieldname);
			}
		}
	}
}
