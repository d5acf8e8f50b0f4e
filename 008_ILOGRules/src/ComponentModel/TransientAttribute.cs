using System;

namespace ILOG.Rules.ComponentModel
{
	/// <summary>
	/// Marks a property whose value is computed at run time and is not saved.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class TransientAttribute : Attribute
	{
		private readonly bool _isTransient;

		public TransientAttribute(bool isTransient)
		{
			_isTransient = isTransient;
		}

		public bool IsTransient
		{
			get { return _isTransient; }
		}
	}
}
