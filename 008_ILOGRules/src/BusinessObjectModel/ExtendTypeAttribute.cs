using System;

namespace ILOG.Rules.BusinessObjectModel
{
	/// <summary>
	/// Marks a class whose static methods extend another type of the business object model.
	/// With IsSubtype, the extension makes a new subtype of that type.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	public class ExtendTypeAttribute : Attribute
	{
		private readonly Type _extendedType;
		private string _typeName;

		public ExtendTypeAttribute(Type extendedType)
		{
			_extendedType = extendedType;
			_typeName = extendedType.FullName;
		}

		public ExtendTypeAttribute(string typeName)
		{
			_typeName = typeName;
		}

		/// <summary>
		/// The extended type, when given as a type.
		/// </summary>
		public Type ExtendedType
		{
			get { return _extendedType; }
		}

		/// <summary>
		/// The full name of the extended type.
		/// </summary>
		public string TypeName
		{
			get { return _typeName; }
		}

		public bool IsSubtype { get; set; }

		internal void SetTypeName(string typeName)
		{
			_typeName = typeName;
		}

		/// <summary>
		/// The attribute on a type, or null.
		/// </summary>
		public static ExtendTypeAttribute Get(Type type)
		{
			return (ExtendTypeAttribute)GetCustomAttribute(type, typeof(ExtendTypeAttribute), false);
		}
	}
}
