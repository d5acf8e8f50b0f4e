/*
 * A lookup that builds the model's root classes itself instead of mapping them from native types.
 * Object, string, cloneable, serializable and number are each created as public classes named
 * after their .NET types and marked with a "transparent" property. String is sealed and has object
 * and serializable as superclasses. Cloneable and serializable are interfaces, and number has
 * serializable as its superclass. Primitives are created from their Type alone, and other type
 * mapping goes to the native binding.
 */
using System;
using ILOG.CoreRuleEngine.Bom;
using System.Collections;
using ILOG.CoreRuleEngine.Bom.Mutable;
using ILOG.CoreRuleEngine.Bom.Util.Platform;
using ILOG.CoreRuleEngine.Bom.Util;
using ILOG.J2CsMapping.Collections;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Bom.Util.Platform {

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrDotNetLookup : IlrAbstractDotNetLookup {

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrDotNetLookup(IlrMutableObjectModel objectModel) : base(objectModel) {
		}

		public override IList InitPrimitiveTypes() {
			IList result = new ArrayList();
			IlrModelFactory mf = objectModel.GetModelFactory();
			{
				// Passes only the Type, without the table index or the wrapper name that the other
				// lookups use.
				for (int k = IlrNativeBinding.primitiveTypesTable.Length, i = 0; i < k; ++i) {
					Type primitiveClazz = IlrNativeBinding.GetPrimitiveClass(i);
					IlrClass type = mf.CreateClass(primitiveClazz);
					Collections.Add(result, type);
				}
			}
			return result;
		}

		/// <summary>
		/// Common factory for the root classes; every root built here is public and has the
		/// "transparent" property set to true.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrMutableClass CreateClass(string className) {
			IlrMutableClass newClass = GetObjectModel().GetModelFactory().CreateClass(className);
			newClass.SetPublic();
			newClass.SetPropertyValue("transparent", true);
			return newClass;
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal override IlrClass CreateObjectClass() 
        {
            IlrMutableClass objectClass = CreateClass(GetObjectClassname());
            return objectClass;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal override IlrClass CreateStringClass() 
        {
            IlrMutableClass stringClass = CreateClass(GetStringClassname());
            stringClass.SetSealed(true);
            // Depends on the object model returning the object class and the serializable
            // interface at the moment the string class is created.
            stringClass.AddSuperclass(GetObjectModel().GetObjectClass());
            stringClass.AddSuperclass(GetObjectModel().GetSerializableInterface());
            return stringClass;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal override IlrClass CreateCloneableInterface() 
        {
            // Built as an interface named after ICloneable.
            IlrMutableClass cloneableInterface = CreateClass(GetCloneableClassname());
            cloneableInterface.SetInterface(true);
            return cloneableInterface;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal override IlrClass CreateSerializableInterface() 
        {
            // Built the same way as the cloneable interface; only the class name differs.
            IlrMutableClass cloneableInterface = CreateClass(GetSerializableClassname());
            cloneableInterface.SetInterface(true);
            return cloneableInterface;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal override IlrClass CreateNumberInterface() 
        {
            IlrMutableClass numberClass = CreateClass(GetNumberClassname());
            numberClass.AddSuperclass(GetObjectModel().GetSerializableInterface());
            return numberClass;
        }

		public override IlrType MapType(Type nativeClass) {
			return GetObjectModel().GetNativeBinding().MapNativeType(GetObjectModel(), nativeClass);
		}

		public override IlrType MapType(string className) {
			return GetObjectModel().GetNativeBinding().MapNativeType(GetObjectModel(), className);
		}

		public override IlrClass MapGenericDefinition(string className, int numberOfGenericArguments)
		{
			return GetObjectModel().GetNativeBinding().MapNativeGenericDefinition(GetObjectModel(), className, numberOfGenericArguments);
		}
	}
}
