// Stands in for an automation property (EnvDTE.Property): a property of a browse object's type
// descriptor, read and written on the object. Members the package never calls fail with NotSupportedException.
using System;
using System.ComponentModel;
using EnvDTE;
using static VisualStudioHost.StandIn;

namespace VisualStudioHost
{
	/// <summary>
	/// A property of a browse object.
	/// </summary>
	public class AutomationProperty : Property
	{
		private readonly AutomationProperties _collection;
		private readonly PropertyDescriptor _descriptor;
		private readonly object _browseObject;

		public AutomationProperty(AutomationProperties collection, PropertyDescriptor descriptor, object browseObject)
		{
			_collection = collection;
			_descriptor = descriptor;
			_browseObject = browseObject;
		}

		public string Name { get { return _descriptor.Name; } }

		public object Value
		{
			get { return _descriptor.GetValue(_browseObject); }
			set { _descriptor.SetValue(_browseObject, value); }
		}

		public Properties Collection { get { return _collection; } }
		public Properties Parent { get { return _collection; } }
		public DTE DTE { get { return _collection.DTE; } }
		public object Application { get { return _collection.DTE; } }
		public short NumIndices { get { return 0; } }
		public object get_IndexedValue(object Index1, object Index2, object Index3, object Index4) { throw NotHeld(); }
		public void set_IndexedValue(object Index1, object Index2, object Index3, object Index4, object Val) { throw NotHeld(); }
		public void let_Value(object lppvReturn) { Value = lppvReturn; }
		public object Object { get { throw NotHeld(); } set { throw NotHeld(); } }
	}
}
