using System;

namespace ILOG.Rules.VisualStudio.Services
{
	/// <summary>
	/// The class name, by resource key, that the property browser shows for a browse object.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class VsClassNameAttribute : Attribute
	{
		private readonly string _className;

		public VsClassNameAttribute(string className)
		{
			_className = className;
		}

		public string ClassName
		{
			get { return _className; }
		}
	}
}
