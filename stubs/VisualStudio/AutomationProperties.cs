// Stands in for the automation Properties collection the IDE makes of a browse object (EnvDTE.Properties):
// one property a property of the object's type descriptor.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using EnvDTE;

namespace VisualStudioHost
{
	/// <summary>
	/// The properties of a browse object, by position (from 1) or by name.
	/// </summary>
	public class AutomationProperties : Properties
	{
		private readonly Dte _dte;
		private readonly object _parent;
		private readonly List<AutomationProperty> _properties = new List<AutomationProperty>();

		public AutomationProperties(Dte dte, object parent, object browseObject)
		{
			_dte = dte;
			_parent = parent;
			foreach (PropertyDescriptor descriptor in TypeDescriptor.GetProperties(browseObject))
			{
				_properties.Add(new AutomationProperty(this, descriptor, browseObject));
			}
		}

		public Property Item(object index)
		{
			AutomationProperty property = index is int ? _properties[(int)index - 1] : _properties.Find(p => p.Name == (string)index);
			if (property == null)
			{
				throw new ArgumentException("No property " + index);
			}
			return property;
		}

		public int Count { get { return _properties.Count; } }
		public object Parent { get { return _parent; } }
		public object Application { get { return _dte; } }
		public DTE DTE { get { return _dte; } }
		public IEnumerator GetEnumerator() { return _properties.GetEnumerator(); }
	}
}
