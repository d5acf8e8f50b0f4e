/*
 * Maps a .NET type's members into a mutable business class by reflection, one whole class at a
 * time. Every Create* override calls FillMembers, which empties the class, lets the base create
 * constructors, collects methods declared on the type by name, turns declared fields and, when
 * enabled, properties into attributes, strikes property accessors from the method lists and then
 * creates the remaining methods. Static, final members typed as the class itself are gathered into
 * an enumerated domain. The framework binding calls FillMembers for raw classes. A static table
 * pairs each primitive type with itself, indexed by the tag constants.
 */
using System;
using System.Collections;
using System.Reflection;
using ILOG.CoreRuleEngine.Bom.Mutable;
using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Bom.Util.Platform
{
    internal  class IlrBusinessNativeBinding : IlrCSharpBinding
    {
        /// <summary>
        /// There are nine rows, each pairing a primitive type with itself, in the order void, bool,
        /// byte, short, char, int, long, float and double.
        /// </summary>
        public static Type[][] primitiveTypesTable;
        /// <summary>
        /// The tags index rows of primitiveTypesTable, from VOID_TYPE_TAG 0 to DOUBLE_TYPE_TAG 8.
        /// MIN_TYPE_TAG and MAX_TYPE_TAG bound that range, and all of them are assigned in the
        /// static constructor.
        /// </summary>
        public static int MIN_TYPE_TAG;
        public static int VOID_TYPE_TAG;
        public static int BOOLEAN_TYPE_TAG;
        public static int BYTE_TYPE_TAG;
        public static int SHORT_TYPE_TAG;
        public static int CHAR_TYPE_TAG;
        public static int INT_TYPE_TAG;
        public static int LONG_TYPE_TAG;
        public static int FLOAT_TYPE_TAG;
        public static int DOUBLE_TYPE_TAG;
        public static int MAX_TYPE_TAG;

        public IlrBusinessNativeBinding()
            :base()
        {}

        /// <summary>
        /// Same rule as the framework binding: the type and every enclosing type must be public or
        /// nested public, otherwise null is returned and the type is not mapped.
        /// </summary>
        protected internal override IlrType CreateClass(IlrMutableObjectModel objectModel, Type clazz)
        {
            for (Type type = clazz; type != null; type = type.DeclaringType)
                if (!(type.IsPublic || type.IsNestedPublic))
                    return null;
            return base.CreateClass(objectModel, clazz);
        }

        
        /// <summary>
        /// Create constructors for a class.
        /// </summary>
        /// <param name="complete">True if the current constructors are set before.</param>
        /// <param name="clazz">The parent class of constructors to create.</param>
        /// <param name="currentConstructors">The constructors to replace.</param>
        /// <param name="modelFactory">The currentModel factory.</param>
        public override void CreateConstructors(bool complete, IlrMutableClass clazz, System.Collections.IList currentConstructors, IlrModelFactory modelFactory)
        {
            // As with the other three overrides, the arguments other than the class are ignored,
            // and any category request refills every member category.
            FillMembers(clazz);
        }
        

        /// <summary>
        /// Create methods for a class.
        /// </summary>
        /// <param name="existingMethodNames">This parameter is not used.</param>
        /// <param name="clazz">The parent class of methods to create.</param>
        /// <param name="currentMethods">The methods to replace.</param>
        /// <param name="modelFactory">The currentModel factory.</param>
        public override void CreateMethods(ISet existingMethodNames, IlrMutableClass clazz, IlrMethodCollection currentMethods, IlrModelFactory modelFactory)
        {
            FillMembers(clazz);
        }
        

        /// <summary>
        /// Create attributes for a class.
        /// </summary>
        /// <param name="complete">The attributes are set before.</param>
        /// <param name="clazz">The class corresponding to the attributes.</param>
        /// <param name="currentAttributes">The attributes to replace.</param>
        /// <param name="modelFactory">The currentModel factory.</param>
        public override void CreateAttributes(bool complete, IlrMutableClass clazz, IDictionary currentAttributes, IlrModelFactory modelFactory)
        {
            FillMembers(clazz);
        }
        

        /// <summary>
        /// Create component properties for a class.
        /// </summary>
        /// <param name="complete">True if the parameter currentComponentProperties is set before.</param>
        /// <param name="clazz">The class corresponding to the component properties.</param>
        /// <param name="currentComponentProperties">The component properties to replace.</param>
        /// <param name="currentIndexedComponentProperties">The indexed component properties to replace.</param>
        /// <param name="modelFactory">The currentModel factory.</param>
        public override void CreateComponentProperties(bool complete, IlrMutableClass clazz, IList currentComponentProperties, IList currentIndexedComponentProperties, IlrModelFactory modelFactory)
        {
            FillMembers(clazz);
        }
        
        
        /// <summary>
        /// This is internal because IlrBusinessFramework2Binding calls it directly for raw classes.
        /// </summary>
        internal void FillMembers(IlrMutableClass clazz) 
        {
            IlrModelFactory modelFactory = clazz.GetMutableObjectModel().GetModelFactory();
		

            // Clearing first keeps repeated calls, one per category, from adding members on top of
            // those from an earlier call.
            clazz.SetAttributes(null);
            clazz.SetConstructors(null);
            clazz.SetMethods(null);
            clazz.SetComponentProperties(null);

            base.CreateConstructors(true, clazz, null, modelFactory);

            IDictionary sortedMethods = new Hashtable();

            MethodInfo[] methods = nativeMemberReflector.GetMethods(clazz.GetNativeClass());
            int methodsCount = methods.Length;
            for(int i = 0; i < methodsCount; i ++) 
            {
                // Only methods declared on the type itself are kept, so inherited methods do not
                // appear in the model. Overloads share the list for their name.
                if (methods[i].DeclaringType == clazz.GetNativeClass()) 
                {
                    IList methodList = (IList)sortedMethods[methods[i].Name];
                    if (methodList == null) 
                    {
                        methodList = new ArrayList();
                        sortedMethods[methods[i].Name] = methodList;
                    }
                    methodList.Add(methods[i]);
                }
            }		
		
            IList enumElements = null;

            FieldInfo[] fields = nativeMemberReflector.GetFields(clazz.GetNativeClass());
            int fieldsCount = fields.Length;
            for(int i = 0; i < fieldsCount; i ++) 
            { 
                // Inherited fields are skipped as well. Each declared field becomes an attribute
                // before properties are examined, so a field wins over a property of the same
                // name.
                if (fields[i].DeclaringType == clazz.GetNativeClass()) 
                {
                    IlrMutableAttribute attr = modelFactory.CreateAttribute(clazz, fields[i]);
                    CreateDomain(attr, fields[i].FieldType, modelFactory);
                    // A static, final attribute whose type is the class itself becomes an
                    // enumeration value, referenced by name.
                    if (attr.IsStatic() && attr.IsFinal() && attr.GetAttributeType() == clazz) 
                    {
                        if (enumElements == null) 
                        {
                            enumElements = new ArrayList();
                        }
                        enumElements.Add(modelFactory.CreateStaticReference(attr.GetName()));
                    }
                }
            }


            // Without component-property mapping, property accessors stay in sortedMethods and
            // become ordinary methods.
            if (clazz.GetObjectModel().IsMappingComponentProperties()) 
            {
                PropertyInfo[] properties = GetPropertyDescriptors(clazz);
                IlrType[] propertyIndexTypes = null;
                for (int i = 0; i < properties.Length; i++) 
                { 
                    PropertyInfo descriptor = properties[i];
                    string name = descriptor.Name;
                    if (descriptor.GetIndexParameters().Length > 0) 
                    {
                        PropertyInfo indexedDescriptor = descriptor;
                        if (propertyIndexTypes == null) 
                        {
                            propertyIndexTypes = new IlrType[]{clazz.GetObjectModel().GetIntType()};
                        }
                        modelFactory.CreateIndexedComponentProperty(clazz, indexedDescriptor);
                    }
                    // A property is added as an attribute only if no attribute of that name exists
                    // yet; indexed properties also reach this check.
                    if ( descriptor.PropertyType != null && clazz.GetAttribute(name) == null) 
                    {
                        IlrMutableAttribute member = modelFactory.CreateAttribute(clazz, name);
                        // The attribute type is the declared PropertyType as a type reference; the
                        // framework binding instead maps it and may take it from an accessor.
                        member.SetAttributeType(clazz.GetObjectModel().GetTypeReference(descriptor.PropertyType));
                        member.SetPublic();
                        // These two checks are independent and GetGetMethod/GetSetMethod return
                        // only public accessors. So a property with no public accessor is flagged
                        // both write-only and read-only, whereas the framework binding sets at
                        // most one flag.
                        if (descriptor.GetGetMethod() == null) 
                        {
                            member.SetWriteonly(true);
                        }
                        if (descriptor.GetSetMethod() == null) 
                        {
                            member.SetReadonly(true);
                        }
                        CreateDomain(member, descriptor.PropertyType, modelFactory);
                        // Accessors are removed so they are not created again as methods in the
                        // loop below.
                        RemoveMethod(sortedMethods, descriptor.GetGetMethod());
                        RemoveMethod(sortedMethods, descriptor.GetSetMethod());
                        if (member.IsStatic() && member.IsFinal() && member.GetAttributeType() == clazz) 
                        {
                            if (enumElements == null) 
                            {
                                enumElements = new ArrayList();
                            }
                            enumElements.Add(modelFactory.CreateStaticReference(member.GetName()));
                        }
                    }
                }
            }
            // Every remaining method is created directly by the factory, with no operator or cast
            // handling, in the unspecified order of Hashtable enumeration.
            foreach (IList methodList in sortedMethods.Values) 
            {
                int methodListSize = methodList.Count;
                for (int i = 0; i < methodListSize; i ++) 
                {
                    modelFactory.CreateMethod(clazz, (MethodInfo)methodList[i]);
                }
            }
            if (enumElements != null) 
            {
                clazz.SetDomain(modelFactory.CreateEnumeratedDomain(enumElements));
            }
        }

        /// <summary>
        /// A null accessor or an unknown name is ignored; an emptied list stays and yields no
        /// methods.
        /// </summary>
        private void RemoveMethod(IDictionary sortednativeMethods, MethodInfo nativeMethod) 
        {
            if (nativeMethod != null) 
            {
                IList methodList = (IList)sortednativeMethods[nativeMethod.Name];
                if (methodList != null) methodList.Remove(nativeMethod);
            }
        }
   
        /// <summary>
        /// Tests assignability to the non-generic ICollection only, so a type implementing just
        /// ICollection&lt;T&gt; is not treated as a collection.
        /// </summary>
        internal bool IsCollection(Type clazz)
        {
            return typeof(ICollection).IsAssignableFrom(clazz);
        }
        
        /// <summary>
        /// Collection-typed members get a domain of 0 to int.MaxValue elements with no element
        /// type, unlike the framework binding, which may set one from the generic argument.
        /// </summary>
        internal void CreateDomain(IlrMutableAttribute att, Type clazz, IlrModelFactory modelFactory)
        {
            if(IsCollection(clazz))
            {
                IlrCollectionDomain domain = modelFactory.CreateCollectionDomain(0, int.MaxValue);
                att.SetDomain(domain);
            }
        }

        /// <summary>
        /// Runs before the first use of the class, so the table and tags hold their values before
        /// any member reads them.
        /// </summary>
        static IlrBusinessNativeBinding(){
            primitiveTypesTable = new Type[][]{new Type[]{typeof(void), 
                    typeof(void)}, new Type[]{typeof(bool), typeof(bool)}, 
                    new Type[]{typeof(byte), typeof(byte)}, new Type[]{typeof(short), 
                    typeof(short)}, new Type[]{typeof(char), typeof(char)}, new Type[]{
                    typeof(int), typeof(int)}, new Type[]{typeof(long), typeof(long)
                    }, new Type[]{typeof(float), typeof(float)}, new Type[]{typeof(double
                    ), typeof(double)}};
            MIN_TYPE_TAG = 0;
            VOID_TYPE_TAG = 0;
            BOOLEAN_TYPE_TAG = 1;
            BYTE_TYPE_TAG = 2;
            SHORT_TYPE_TAG = 3;
            CHAR_TYPE_TAG = 4;
            INT_TYPE_TAG = 5;
            LONG_TYPE_TAG = 6;
            FLOAT_TYPE_TAG = 7;
            DOUBLE_TYPE_TAG = 8;
            MAX_TYPE_TAG = 8;
        }
   }// end of class IlrBusinessNativeBinding
}//namespace ILOG.CoreRuleEngine.Bom.Util.Platform
