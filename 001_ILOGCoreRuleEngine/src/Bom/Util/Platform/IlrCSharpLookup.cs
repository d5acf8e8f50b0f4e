/*
 * A C# lookup that maps the model's root classes to native classes by name. Type and
 * generic-definition mapping are forwarded to the object model's native binding. Primitive types
 * come from the native binding's table, and each is created from its Type and its table index. In
 * a business-kind model, the object class is taken as a class reference by name rather than as a
 * mapped native class.
 */
using System;
using System.Collections;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Bom.Mutable;
using ILOG.CoreRuleEngine.Bom.Util;
using ILOG.CoreRuleEngine.Bom.Util.Platform;
using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Bom.Util.Platform 
{
    public class IlrCSharpLookup : IlrAbstractDotNetLookup 
    {
        public IlrCSharpLookup(IlrMutableObjectModel objectModel) : base(objectModel) 
        {
        }

        public override IList InitPrimitiveTypes() 
        {
            IList result = new ArrayList();
            IlrModelFactory mf = objectModel.GetModelFactory();
            {
                // Unlike the base version, no wrapper name is passed here; the factory gets only
                // the primitive Type and its index in the table.
                for (int k = IlrNativeBinding.primitiveTypesTable.Length, i = 0; i < k; ++i) 
                {
                    Type primitiveClazz = IlrNativeBinding.GetPrimitiveClass(i);
                    IlrClass type = mf.CreateClass(primitiveClazz, i);
                    Collections.Add(result, type);
                }
            }
            return result;
        }

        public override IlrClass MapGenericDefinition(string className, int numberOfGenericArguments)
        {
            return GetObjectModel().GetNativeBinding().MapNativeGenericDefinition(GetObjectModel(), className, numberOfGenericArguments);
        }
         
        protected internal override IlrClass CreateCloneableInterface() 
        {
            return GetObjectModel().MapNativeClass(GetCloneableClassname());
        }

        protected internal override IlrClass CreateObjectClass() 
        {
            // Business models resolve the object class through GetClassReference, while every
            // other kind maps System.Object natively.
            if (GetObjectModel().GetKind() == IlrObjectModel_Constants.Kind.BUSINESS) 
            {
                return GetObjectModel().GetClassReference(GetObjectClassname());
            }
            return GetObjectModel().MapNativeClass(GetObjectClassname());
        }

        protected internal override IlrClass CreateSerializableInterface() 
        {
            return GetObjectModel().MapNativeClass(GetSerializableClassname());
        }

        protected internal override IlrClass CreateStringClass() 
        {
            return GetObjectModel().MapNativeClass(GetStringClassname());
        }

        protected internal override IlrClass CreateNumberInterface() 
        {
            return GetObjectModel().MapNativeClass(GetNumberClassname());
        }

        /// <summary>
        /// Both MapType overloads and MapGenericDefinition pass the object model on to the native
        /// binding, so the mapping rules live there.
        /// </summary>
        public override IlrType MapType(Type nativeClass) 
        {
            return GetObjectModel().GetNativeBinding().MapNativeType(GetObjectModel(), nativeClass);
        }

        public override IlrType MapType(string className) 
        {
            return GetObjectModel().GetNativeBinding().MapNativeType(GetObjectModel(), className);
        }
    }
}
