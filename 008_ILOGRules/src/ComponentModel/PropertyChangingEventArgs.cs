using System;
using System.ComponentModel;

namespace ILOG.Rules.ComponentModel
{
	/// <summary>
	/// Announces a property change before it is made; a handler vetoes it with Cancel.
	/// </summary>
	public class PropertyChangingEventArgs : CancelEventArgs
	{
		private readonly string _propertyName;
		private readonly object _newValue;

		public PropertyChangingEventArgs(string propertyName, object newValue)
		{
			_propertyName = propertyName;
			_newValue = newValue;
		}

		public string PropertyName
		{
			get { return _propertyName; }
		}

		public object NewValue
		{
			get { return _newValue; }
		}
	}
}
