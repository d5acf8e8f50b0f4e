/*
 * Builds the members of a mutable business class from its .NET type by reflection. All four
 * Create* overrides go through FillMembers, which empties the class and rebuilds constructors,
 * fields, component properties and methods in one pass, so a request for any one category refills
 * all of them. Raw classes are handed to the native binding's FillMembers instead. Methods are
 * first grouped by name so that property accessors can be struck out before the remaining methods,
 * including conversion and other operators, are created through CreateMethod.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using ILOG.CoreRuleEngine.Bom.Mutable;
using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Bom.Util.Platform
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class IlrBusinessFramework2Binding : IlrFramework2Binding
    {
        /// <summary>
        /// FillMembers casts regularBinding to IlrBusinessNativeBinding for raw classes, so it
        /// relies on that binding being of this type.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrBusinessFramework2Binding()
            :base(new IlrBusinessNativeBinding())
        {}

        /// <summary>
        /// Walks from the type out through each enclosing type and gives up as soon as one is
        /// neither public nor nested public. For example, a public class nested inside an internal
        /// class yields null, so it is never mapped, while a public class nested in a public class
        /// reaches the base implementation.
        /// </summary>
        protected internal override IlrType CreateClass(IlrMutableObjectModel objectModel, Type clazz)
        { 
            for(Type type = clazz ;type != null; type = type.DeclaringType)
                if (!type.IsPublic && !type.IsNestedPublic)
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
            // Every category request rebuilds the whole class. The flag, current-member list and
            // factory arguments are not consulted, because FillMembers takes its factory from the
            // class's own object model.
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

        
        private void FillMembers(IlrMutableClass clazz) 
        {
            // Raw classes skip the logic below and get the native binding's simpler fill, which
            // keeps declared methods without AcceptMethod and maps no operators.
            if (IlrClassUtilities.IsRawClass(clazz)) {
                ((IlrBusinessNativeBinding) regularBinding).FillMembers(clazz);
            }
            else {
                
                IlrModelFactory modelFactory = clazz.GetMutableObjectModel().GetModelFactory();
    		
    		
                // All four member sets are reset first, so each of the repeated calls (one per
                // category) starts from an empty class instead of adding to members from an
                // earlier call.
                clazz.SetAttributes(null);
                clazz.SetConstructors(null);
                clazz.SetMethods(null);
                clazz.SetComponentProperties(null);
    
                base.CreateConstructors(true, clazz, null, modelFactory);
    
                // Methods are keyed by name, so overloads share one list. For example, Add(int)
                // and Add(string) both land in the list under "Add".
                IDictionary sortedMethods = new Hashtable();
    
                MethodInfo[] methods = nativeMemberReflector.GetMethods(clazz.GetNativeClass());
                int methodsCount = methods.Length;
                for(int i = 0; i < methodsCount; i ++) 
                {
                    MethodInfo method = methods[i];
    
                    if (AcceptMethod(clazz, method)) 
                    {
                        IList methodList = (IList)sortedMethods[method.Name];
                        if (methodList == null) 
                        {
                            methodList = new ArrayList();
                            sortedMethods[method.Name] = methodList;
                        }
                        methodList.Add(method);
                    }
                }		
    		
                IList enumElements = null;
    
                FieldInfo[] fields = nativeMemberReflector.GetFields(clazz.GetNativeClass());
                int fieldsCount = fields.Length;
                for(int i = 0; i < fieldsCount; i ++) 
                { 
                    // Only fields declared on the type itself become attributes; inherited fields
                    // are skipped.
                    if (fields[i].DeclaringType == clazz.GetNativeClass()) 
                    {
                        IlrMutableAttribute attr = modelFactory.CreateAttribute(clazz, fields[i]);
                        CreateDomain(attr, fields[i].FieldType, modelFactory);
                        // A static, final attribute typed as the class itself is treated as an
                        // enumeration value and collected as a static reference to its name, for
                        // example a static field Red of type Color declared on Color.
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
    
    
                // Properties are mapped only when the object model is set to map component
                // properties; otherwise their accessors stay in sortedMethods and become ordinary
                // methods.
                if (clazz.GetObjectModel().IsMappingComponentProperties()) 
                {
                    PropertyInfo[] properties = GetPropertyDescriptors(clazz);
                    IlrType[] propertyIndexTypes = null;
                    for (int i = 0; i < properties.Length; i++) 
                    { 
                        PropertyInfo descriptor = properties[i];
                        string name = descriptor.Name;
                        // A property that has index parameters is handed to
                        // CreateIndexedComponentProperty as well.
                        if (descriptor.GetIndexParameters().Length > 0) 
                        {
                            PropertyInfo indexedDescriptor = descriptor;
                            if (propertyIndexTypes == null) 
                            {
                                propertyIndexTypes = new IlrType[]{clazz.GetObjectModel().GetIntType()};
                            }
                            modelFactory.CreateIndexedComponentProperty(clazz, indexedDescriptor);
                        }
                        // Because fields were added first, a field and a property with the same
                        // name keep the field, and the property's accessors are then left to
                        // become methods. Indexed properties also reach this check.
                        if ( descriptor.PropertyType != null && clazz.GetAttribute(name) == null) 
                        {
                            IlrMutableAttribute member = modelFactory.CreateAttribute(clazz, name);
                            Type propType = descriptor.PropertyType;
                            // GetGetMethod() returns only a public getter, so a property whose
                            // getter is not public counts as write-only here. Its type is then
                            // taken from the setter's first generic argument as reported by
                            // genericsReflect, if there is one, otherwise from PropertyType.
                            if (descriptor.GetGetMethod() == null)
                            {
                                member.SetWriteonly(true);
                                Type[] gtp = genericsReflect.GetGenericArguments(descriptor.GetSetMethod());
                                if(gtp != null && gtp.Length > 0)
                                    propType = gtp[0];
                            }
                            else if(descriptor.GetSetMethod() == null)
                            {
                                // For a read-only property the type comes from the getter's return
                                // type. With both accessors public, propType stays PropertyType.
                                member.SetReadonly(true);
                                propType = descriptor.GetGetMethod().ReturnType;
                            }
                            // The bindings table is filled by PutClassBindings for this class and
                            // lets MapType turn the native type into an IlrType in the context of
                            // the class.
                            IDictionary bindings = new Hashtable();
                            this.PutClassBindings(bindings, clazz);
                            IlrType attType = this.MapType(bindings, clazz.GetMutableObjectModel(), propType);
                            member.SetAttributeType(attType);				    
                            member.SetPublic();
                            // The domain is derived from the declared PropertyType, not from the
                            // adjusted propType above.
                            CreateDomain(member, descriptor.PropertyType, modelFactory);
                            // Accessors are struck out of their name lists so they are not created
                            // a second time as methods; this is why methods are created only after
                            // properties.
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
                // Hashtable enumeration order is unspecified, so methods of different names are
                // not created in declaration order; overloads of one name follow their order in
                // the reflector's array.
                foreach (IList methodList in sortedMethods.Values) 
                {
                    int methodListSize = methodList.Count;
                    for (int i = 0; i < methodListSize; i ++) 
                    {
                        CreateMethod(clazz, (MethodInfo)methodList[i], modelFactory);
                    }
                }
                if (enumElements != null) 
                {
                    // An enumerated domain is set only when at least one enumeration value was
                    // collected from fields or properties.
                    clazz.SetDomain(modelFactory.CreateEnumeratedDomain(enumElements));
                }
            }
        }

        /// <summary>
        /// Chooses how a reflected method enters the model. op_Explicit and op_Implicit become cast
        /// operators named after the target type, other special names that GetSpecialMethodName
        /// recognises become operators, and everything else, including special names it does not
        /// recognise, becomes a plain method.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void CreateMethod(IlrMutableClass clazz, MethodInfo method, IlrModelFactory modelFactory)
        {
            string name;
            bool operatorBool = false;
            bool isExplicit = false;
            bool isImplicit = false;
            if (method.IsSpecialName)
            {
                // For example, an explicit conversion to int has the name op_Explicit and return
                // type System.Int32, and that full name is passed to NativeRuntimeToLanguageName
                // to name the operator.
                if("op_Explicit".Equals(method.Name))
                {
                    operatorBool = true;
                    isExplicit = true;
                    name = NativeRuntimeToLanguageName(method.ReturnType.FullName);
                }
                else
                    if("op_Implicit".Equals(method.Name))
                {
                    operatorBool = true;
                    isImplicit = true;
                    name = NativeRuntimeToLanguageName(method.ReturnType.FullName);
                }

                else if (GetSpecialMethodName(method) != null)
                {
                    // GetSpecialMethodName is called a second time to fetch the same name that the
                    // test above found non-null.
                    name = GetSpecialMethodName(method);
                    operatorBool = true;
                }
                else
                    name = method.Name;
                
            }
            else 
            {
                name = method.Name;
            }
            if(operatorBool)
                if(isExplicit || isImplicit) 
                {
                    // The isImplicit flag tells the factory whether the cast needs no explicit
                    // conversion, and the created member is then flagged as an operator.
                    modelFactory.CreateCastOperator(clazz, name, method, isImplicit).SetOperator(true);
                }
                else
                    modelFactory.CreateOperator(clazz, name, method);
            else
                modelFactory.CreateMethod(clazz, method);
            
        }

        /// <summary>
        /// A null accessor or a name with no list is ignored. A list emptied this way stays in the
        /// dictionary and simply produces no methods.
        /// </summary>
        private void RemoveMethod(IDictionary sortednativeMethods, MethodInfo nativeMethod) 
        {
            if (nativeMethod != null) 
            {
                IList methodList = (IList)sortednativeMethods[nativeMethod.Name];
                if (methodList != null)
                    methodList.Remove(nativeMethod);
            }
        }
   
        /// <summary>
        /// Checks only the non-generic ICollection. Arrays and List&lt;T&gt; qualify, but a type
        /// that implements only ICollection&lt;T&gt;, such as HashSet&lt;T&gt;, does not.
        /// </summary>
        internal bool IsCollection(Type clazz)
        {
            return typeof(ICollection).IsAssignableFrom(clazz);
        }
        
        /// <summary>
        /// Collection-typed members get an unbounded collection domain of 0 to int.MaxValue
        /// elements, and an element type only when the type has exactly one generic argument that
        /// passes IsFullyBound. For example, List&lt;string&gt; gets string, while
        /// Dictionary&lt;K,V&gt; with two arguments gets none.
        /// </summary>
        internal void CreateDomain(IlrMutableAttribute att, Type clazz, IlrModelFactory modelFactory)
        {
            if(IsCollection(clazz))
            {
                IlrMutableCollectionDomain domain = modelFactory.CreateCollectionDomain(0, int.MaxValue);
                att.SetDomain(domain);
                Type[] generics = genericsReflect.GetGenericArguments(clazz);
                if(generics != null && generics.Length == 1 && IsFullyBound(clazz))
                {
                    domain.SetElementType(att.GetObjectModel().MapNativeClass(generics[0]));
                }
            }
        }

        /// <summary>
        /// Recurses through the generic arguments as reported by genericsReflect. A null slot at
        /// any depth returns false, and a type for which genericsReflect returns null counts as
        /// true.
        /// </summary>
        protected bool IsFullyBound(Type clazz)
        { 
            Type[] generics = genericsReflect.GetGenericArguments(clazz);
            if(generics != null)
            {
            	bool tmp = true;
                for(int i = 0; i < generics.Length; i++)
                {
                    if(generics[i] != null)
                        tmp &= IsFullyBound(generics[i]);
                    else 
                        return false;
                }
    
                return tmp;
            }
            else 
                return true;
        }
    }//class IlrBusinessFramework2Binding
}//namespace ILOG.CoreRuleEngine.Bom.Util.Platform
