using System;

namespace ILOG.Rules.ComponentModel
{
	/// <summary>
	/// Marks a property shown only to advanced users; a property grid given
	/// <see cref="No"/> among its browsable attributes hides the advanced ones.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class AdvancedPropertyAttribute : Attribute
	{
		public static readonly AdvancedPropertyAttribute Yes = new AdvancedPropertyAttribute(true);
		public static readonly AdvancedPropertyAttribute No = new AdvancedPropertyAttribute(false);
		public static readonly AdvancedPropertyAttribute Default = No;

		private readonly bool _isAdvanced;

		public AdvancedPropertyAttribute(bool isAdvanced)
		{
			_isAdvanced = isAdvanced;
		}

		public bool IsAdvanced
		{
			get { return _isAdvanced; }
		}

		public override bool Equals(object obj)
		{
			AdvancedPropertyAttribute other = obj as AdvancedPropertyAttribute;
			return other != null && other._isAdvanced == _isAdvanced;
		}

		public override int GetHashCode()
		{
			return _isAdvanced.GetHashCode();
		}

		public override bool IsDefaultAttribute()
		{
			return Equals(Default);
		}
	}
}
