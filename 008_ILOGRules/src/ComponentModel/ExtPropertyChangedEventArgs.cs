using System;
using System.ComponentModel;

namespace ILOG.Rules.ComponentModel
{
	/// <summary>
	/// Announces a property change after it is made, with the value it replaced.
	/// </summary>
	public class ExtPropertyChangedEventArgs : PropertyChangedEventArgs
	{
		private readonly object _oldValue;

		public ExtPropertyChangedEventArgs(string propertyName, object oldValue)
			: base(propertyName)
		{
			_oldValue = oldValue;
		}

		public object OldValue
		{
			get { return _oldValue; }
		}
	}
}
