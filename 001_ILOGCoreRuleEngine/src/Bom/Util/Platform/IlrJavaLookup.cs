using System;
using ILOG.CoreRuleEngine.Bom.Util.Platform;
using ILOG.CoreRuleEngine.Bom.Mutable;

namespace ILOG.CoreRuleEngine.Bom.Util.Platform
{

	/// <summary>
	/// .NET lookup used when mapping .NET type to JRules types or to Java reflect types.
	/// </summary>
	/// 
	/// <remarks>
	/// <para>Only supports types with Java structure by opposition to the new
	/// binding. If you need BOM access for native .NET types, then just add
	/// your .NET connector to your project and the associated DLL will
	/// provide access to <see cref="System.Object"/> instances through the BOM.</para>
	/// </remarks>
	///
	internal class IlrJavaLookup : IlrAbstractDotNetLookup
	{

		/// <summary>
		/// Primitive type names.
		/// </summary>
		private static readonly string[][] PRIMITIVE_TYPE_NAMES = new string[10][] { new string[] { "void", "java.lang.Void" }, new string[] { "boolean", "java.lang.Boolean" }, new string[] { "char", "java.lang.Character" }, new string[] { "byte", "java.lang.Byte" }, new string[] { "sbyte", "java.lang.Byte" }, new string[] { "float", "java.lang.Float" }, new string[] { "double", "java.lang.Double" }, new string[] { "short", "java.lang.Short" }, new string[] { "int", "java.lang.Integer" }, new string[] { "long", "java.lang.Long" } };
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="objectModel">The associated object model.</param>
		public IlrJavaLookup(IlrMutableObjectModel objectModel) : base(objectModel)
		{
		}

		/// <summary>
		/// Creates the IlrClass representing the primitive types in JRULES, which are
		/// IlrClass objects in the lookup.
		/// </summary>
		/// 
		/// <returns>A list of the primitive types created.</returns>
		public override System.Collections.IList InitPrimitiveTypes()
		{
			System.Collections.IList primitiveTypes = new System.Collections.ArrayList();
			IlrModelFactory factory = GetObjectModel().GetModelFactory();
			IlrMutablePackage javaLangPackage = (IlrMutablePackage) GetObjectModel().MakePackage("java.lang");
			// The loop index i becomes the primitive's code, so reordering PRIMITIVE_TYPE_NAMES
			// changes the code of every primitive after the moved entry. byte and sbyte both map
			// to java.lang.Byte.
			for (int i = 0; i < PRIMITIVE_TYPE_NAMES.Length; i++)
			{
				IlrClass type = factory.CreatePrimitiveType(PRIMITIVE_TYPE_NAMES[i][0], PRIMITIVE_TYPE_NAMES[i][1], i);
				// Every primitive created here, and every class made by CreateClass, gets the
				// "transparent" property set to true.
				type.SetPropertyValue("transparent", true);
				primitiveTypes.Add(type);
			}
			return primitiveTypes;
		}

		/// <summary>
		/// Creates a public class by making its public and by initializing its dynamic properties.
		/// </summary>
		/// 
		/// <param name="className">The name of the class to create.</param>
		/// <returns>The new class.</returns>
		private IlrMutableClass CreateClass(string className)
		{
			IlrMutableClass clazz = GetObjectModel().GetModelFactory().CreateClass(className);
			clazz.SetPublic();
			clazz.SetPropertyValue("transparent", true);
			return clazz;
		}

		/// <summary>
		/// Creates a public class by making its public and by initializing its dynamic properties. The created
		/// class is an interface.
		/// </summary>
		/// 
		/// <param name="className">The name of the interface to create.</param>
		/// <returns>The new interface.</returns>
		private IlrMutableClass CreateInterface(string className)
		{
			IlrMutableClass clazz = CreateClass(className);
			clazz.SetInterface(true);
			return clazz;
		}

		protected internal override IlrClass CreateObjectClass()
		{
			IlrMutableClass objectClass = CreateClass(GetObjectClassname());
			return objectClass;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] // hides field/method from the standard user
		public override String GetObjectClassname()
		{
			return "java.lang.Object";
		}

		protected internal override IlrClass CreateStringClass()
		{
			IlrMutableClass stringType = CreateClass(GetStringClassname());
			// String is sealed. IsCastableTo therefore only lets an interface cast to String when
			// String is a subclass of that interface.
			stringType.SetSealed(true);
			// GetObjectClass and GetSerializableInterface are called during String creation, so
			// both must be obtainable at this point.
			stringType.AddSuperclass(GetObjectModel().GetObjectClass());
			stringType.AddSuperclass(GetObjectModel().GetSerializableInterface());
			return stringType;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] // hides field/method from the standard user
		public override String GetStringClassname()
		{
			return "java.lang.String";
		}

		protected internal override IlrClass CreateCloneableInterface()
		{
			IlrMutableClass cloneableType = CreateInterface(GetCloneableClassname());
			// Cloneable lists Serializable as its superclass. An array assignable to Cloneable is
			// therefore also viewed through Serializable.
			cloneableType.AddSuperclass(GetObjectModel().GetSerializableInterface());
			return cloneableType;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] // hides field/method from the standard user
		public override String GetCloneableClassname()
		{
			return "java.lang.Cloneable";
		}

		protected internal override IlrClass CreateSerializableInterface()
		{
			return CreateInterface(GetSerializableClassname());
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] // hides field/method from the standard user
		public override String GetSerializableClassname()
		{
			return "java.io.Serializable";
		}

		protected internal override IlrClass CreateNumberInterface()
		{
			return CreateClass(GetNumberClassname());
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)] // hides field/method from the standard user
		public override String GetNumberClassname()
		{
			return "java.lang.Number";
		}

		/// <summary>
		/// This lookup resolves no type from a .NET Type, so callers always receive null here.
		/// </summary>
		public override IlrType MapType(System.Type javaClass)
		{
			return null;
		}

		/// <summary>
		/// Lookups by class name always return null from this lookup.
		/// </summary>
		public override IlrType MapType(String className)
		{
			return null;
		}

		/// <summary>
		/// Generic definitions are never mapped here: the result is always null.
		/// </summary>
		public override IlrClass MapGenericDefinition(String className, int numberOfGenericArguments)
		{
			return null;
		}
	}
}
