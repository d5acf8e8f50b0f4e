/*
 * Discovers property-like accessor pairs on a .NET type by reflection. Every public method that
 * GetMethods returns, inherited ones included, is tried both as a getter (special "get_" or plain
 * "Get" prefix) and as a setter (special "set_" or plain "Set" prefix), giving one-sided
 * SolbevanJITNativeProperty entries. Declared getters and setters are then paired when name, value
 * type, index types and static-ness all agree, and matched entries are removed from both lists.
 * Each leftover one-sided entry looks for its missing accessor first along the base-class chain,
 * then among the interfaces, before it is added. The public Merge* methods hold the pairing rules
 * that both passes reuse.
 */
namespace ILOG.CoreRuleEngine.Jit.Vm
{
    using System.Collections;
    using ILOG.J2CsMapping.Reflect;

    internal class SolbevanJITCSharpNativePropertyFinder : SolbevanJITNativePropertyFinder
    {
        /// <summary>
        /// Shared empty array that GetSetPropertyIndexNativeTypes returns for a method with no
        /// parameters.
        /// </summary>
        protected internal static readonly System.Type[] NO_CLASSES = new System.Type[0];

        /// <summary>
        /// Handed to every SolbevanJITNativeProperty built here; it stays null when the
        /// parameterless constructor is used.
        /// </summary>
        SolbevanJITReflect reflect;

        SolbevanJITCSharpNativePropertyFinder()
        {
	        reflect = null;
	    }

        public SolbevanJITCSharpNativePropertyFinder(SolbevanJITReflect ilxjitreflect)
        {
	        reflect = ilxjitreflect;
	    }

        /// <summary>
        /// The two lists come from the same method array, but the prefixes exclude each other, so a
        /// method lands in at most one list. The result holds declared pairs first, then the
        /// remaining getters, then the remaining setters, each possibly completed from a base type.
        /// </summary>
        public SolbevanJITNativeProperty[] GetDeclaredProperties(System.Type clazz)
        {
	        System.Reflection.MethodInfo[] methods = clazz.GetMethods();
	        ArrayList getProperties = GetDeclaredGetProperties(methods);
	        ArrayList setProperties = GetDeclaredSetProperties(methods);
	        ArrayList properties = MergeProperties(clazz, getProperties, setProperties);
	        int count = properties.Count;
	        SolbevanJITNativeProperty[] propertyArray = new SolbevanJITNativeProperty[count];
	        // The array is pre-sized to the merged count, so the copy fills it exactly.
	        return ((SolbevanJITNativeProperty[])ILOG.J2CsMapping.Collections.Collections.ToArray(properties, (object[])propertyArray));
	    }

        ArrayList GetDeclaredGetProperties(System.Reflection.MethodInfo[] methods)
        {
	        ArrayList getProperties = new ArrayList();
	        CollectDeclaredGetProperties(methods, getProperties);
	        return getProperties;
	    }

        ArrayList GetDeclaredSetProperties(System.Reflection.MethodInfo[] methods)
        {
	        ArrayList setProperties = new ArrayList();
	        CollectDeclaredSetProperties(methods, setProperties);
	        return setProperties;
	    }

        void CollectDeclaredGetProperties(System.Reflection.MethodInfo[] methods, ArrayList getProperties)
        {
	        for (int count = methods.Length, i = 0; i < count; i++)
            {
		        System.Reflection.MethodInfo method = methods[i];
		        // Methods whose names or signatures do not fit the getter rules come back null and
		        // are skipped.
		        SolbevanJITNativeProperty property = MakeGetProperty(method);
		        if (property != null)
                {
		            getProperties.Add(property);
		        }
            }
        }

        void CollectDeclaredSetProperties(System.Reflection.MethodInfo[] methods, ArrayList setProperties)
        {
	        for (int count = methods.Length, i = 0; i < count; i++)
            {
		        System.Reflection.MethodInfo method = methods[i];
		        // Methods that do not fit the setter rules come back null and are skipped; a
		        // parameterless "Set..." method is one such case.
		        SolbevanJITNativeProperty property = MakeSetProperty(method);
		        if (property != null)
                {
		            setProperties.Add(property);
		        }
            }
        }

        /// <summary>
        /// Applies the getter rules in sequence, and the first null result rejects the method. The
        /// return type becomes the value type and all parameters become index types. For example,
        /// the special method get_Item(int) returning string yields name "Item", type string and
        /// index types [int]. Only the get slot is filled; the set slot stays null.
        /// </summary>
        SolbevanJITNativeProperty MakeGetProperty(System.Reflection.MethodInfo method)
        {
	        System.String name = GetGetPropertyName(method);
	        if (name != null)
            {
		        System.Type nativeType = GetGetPropertyNativeType(method);
		        if (nativeType != null)
                {
		            System.Type[] indexTypes = GetGetPropertyIndexNativeTypes(method);
		            if (indexTypes != null)
                    {
		                System.Object modifiers = GetGetPropertyModifiers(method);
		                if (modifiers != null)
                        {
		                    return new SolbevanJITNativeProperty(reflect, System.Convert.ToInt32(modifiers), nativeType, name, indexTypes, method, null);
		                }
                    }
		        }
            }
	        return null;
	    }

        /// <summary>
        /// Mirrors MakeGetProperty for setters. The last parameter is the value type and the ones
        /// before it are index types, so set_Item(int, string) yields name "Item", type string and
        /// index types [int]. A method with no parameters has no value type and is rejected.
        /// </summary>
        SolbevanJITNativeProperty MakeSetProperty(System.Reflection.MethodInfo method)
        {
	        System.String name = GetSetPropertyName(method);
	        if (name != null)
            {
		        System.Type nativeType = GetSetPropertyNativeType(method);
		        if (nativeType != null)
                {
		            System.Type[] indexTypes = GetSetPropertyIndexNativeTypes(method);
		            if (indexTypes != null)
                    {
		                System.Object modifiers = GetSetPropertyModifiers(method);
		                if (modifiers != null)
                        {
		                    return new SolbevanJITNativeProperty(reflect, System.Convert.ToInt32(modifiers), nativeType, name, indexTypes, null, method);
		                }
                    }
		        }
            }
	        return null;
	    }

        /// <summary>
        /// The order matters. MergeDeclaredProperties removes matched entries from the two input
        /// lists in place, so the later add passes see only the unpaired leftovers.
        /// </summary>
        ArrayList MergeProperties(System.Type type, ArrayList getProperties, ArrayList setProperties)
        {
	        ArrayList properties = new ArrayList();
	        MergeDeclaredProperties(getProperties, setProperties, properties);
	        AddGetProperties(type, getProperties, properties);
	        AddSetProperties(type, setProperties, properties);
	        return properties;
	    }

        /// <summary>
        /// Pairs each getter with the first compatible setter, so a getter or setter is never used
        /// in two merged properties.
        /// </summary>
        void MergeDeclaredProperties(ArrayList getProperties, ArrayList setProperties, ArrayList mergedProperties)
        {
	        int getCount = getProperties.Count;
	        int setCount = setProperties.Count;
	        // Trace with getters [A, B] and setters [B', A']. At i=0, A matches A' at j=1 and both
	        // are removed, and i drops to -1 and then back to 0. That index now holds B, which
	        // pairs with B'.
	        for (int i = 0; i < getCount; i++)
            {
		        SolbevanJITNativeProperty getProperty = (SolbevanJITNativeProperty)getProperties[i];
		        for (int j = 0; j < setCount; j++)
                {
		            SolbevanJITNativeProperty setProperty = (SolbevanJITNativeProperty)setProperties[j];
		            SolbevanJITNativeProperty mergedProperty = MergeProperties(getProperty, setProperty);
		            if (mergedProperty != null)
                    {
		                mergedProperties.Add(mergedProperty);
		                // After the removal, the next getter shifts into index i, so the counters
		                // are stepped back to examine it. The break stops comparing the removed
		                // getter with other setters.
		                ILOG.J2CsMapping.Collections.Collections.RemoveAt(getProperties, i);
		                getCount--;
		                i--;
		                ILOG.J2CsMapping.Collections.Collections.RemoveAt(setProperties, j);
		                setCount--;
		                break;
		            }
                }
            }
        }

        /// <summary>
        /// For each unpaired getter, looks for a compatible setter on base classes or interfaces.
        /// When one is found, the merged entry keeps the getter's own modifiers, type, name and
        /// index types instead of the AND-ed modifiers of MergePropertyModifiers. Otherwise the
        /// getter-only entry is added unchanged.
        /// </summary>
        void AddGetProperties(System.Type type, ArrayList getProperties, ArrayList properties)
        {
	        for (int count = getProperties.Count, i = 0; i < count; i++)
            {
		        SolbevanJITNativeProperty getProperty = (SolbevanJITNativeProperty)getProperties[i];
		        System.Reflection.MethodInfo setMethod = GetSuperGetPropertySetter(type, getProperty);
		        if (setMethod != null)
                {
		            int modifiers = getProperty.GetModifiers();
		            System.Type nativeType = getProperty.GetNativeType();
		            System.String name = getProperty.GetName();
		            System.Type[] indexTypes = getProperty.GetIndexNativeTypes();
		            System.Reflection.MethodInfo getMethod = getProperty.GetNativeGetMethod();
		            SolbevanJITNativeProperty mergedProperty = new SolbevanJITNativeProperty(reflect, modifiers, nativeType, name, indexTypes, getMethod, setMethod);
		            properties.Add(mergedProperty);
		        }
 else
                {
		            properties.Add(getProperty);
		        }
            }
        }

        /// <summary>
        /// Mirrors AddGetProperties for unpaired setters. When an inherited getter is found, the
        /// merged entry keeps the setter's modifiers, type, name and index types.
        /// </summary>
        void AddSetProperties(System.Type type, ArrayList setProperties, ArrayList properties)
        {
	        for (int count = setProperties.Count, i = 0; i < count; i++)
            {
		        SolbevanJITNativeProperty setProperty = (SolbevanJITNativeProperty)setProperties[i];
		        System.Reflection.MethodInfo getMethod = GetSuperSetPropertyGetter(type, setProperty);
		        if (getMethod != null)
                {
		            int modifiers = setProperty.GetModifiers();
		            System.Type nativeType = setProperty.GetNativeType();
		            System.String name = setProperty.GetName();
		            System.Type[] indexTypes = setProperty.GetIndexNativeTypes();
		            System.Reflection.MethodInfo setMethod = setProperty.GetNativeSetMethod();
		            SolbevanJITNativeProperty mergedProperty = new SolbevanJITNativeProperty(reflect, modifiers, nativeType, name, indexTypes, getMethod, setMethod);
		            properties.Add(mergedProperty);
		        }
 else
                {
		            properties.Add(setProperty);
		        }
            }
        }

        /// <summary>
        /// The whole class chain is searched before any interface, and the first match wins.
        /// </summary>
        System.Reflection.MethodInfo GetSuperGetPropertySetter(System.Type type, SolbevanJITNativeProperty getProperty)
        {
	        System.Reflection.MethodInfo setter = GetSuperClassGetPropertySetter(type, getProperty);
	        if (setter == null)
            {
		        setter = GetSuperInterfacesGetPropertySetter(type, getProperty);
		    }
	        return setter;
	    }

        /// <summary>
        /// The search order matches GetSuperGetPropertySetter: base classes first, then interfaces.
        /// </summary>
        System.Reflection.MethodInfo GetSuperSetPropertyGetter(System.Type type, SolbevanJITNativeProperty setProperty)
        {
	        System.Reflection.MethodInfo getter = GetSuperClassSetPropertyGetter(type, setProperty);
	        if (getter == null)
            {
		        getter = GetSuperInterfacesSetPropertyGetter(type, setProperty);
		    }
	        return getter;
	    }

        /// <summary>
        /// Recurses up BaseType until it is null, which happens above System.Object and also at
        /// once for an interface type. Each level scans that base type's public methods.
        /// </summary>
        System.Reflection.MethodInfo GetSuperClassGetPropertySetter(System.Type type, SolbevanJITNativeProperty getProperty)
        {
	        System.Type baseType = type.BaseType;
	        if (baseType == null)
            {
		        return null;
		    }
	        System.Reflection.MethodInfo setter = GetDeclaredGetPropertySetter(baseType, getProperty);
	        if (setter != null)
            {
		        return setter;
		    }
	        return GetSuperClassGetPropertySetter(baseType, getProperty);
	    }

        /// <summary>
        /// Recursion mirrors GetSuperClassGetPropertySetter.
        /// </summary>
        System.Reflection.MethodInfo GetSuperClassSetPropertyGetter(System.Type type, SolbevanJITNativeProperty setProperty)
        {
	        System.Type baseType = type.BaseType;
	        if (baseType == null)
            {
		        return null;
		    }
	        System.Reflection.MethodInfo getter = GetDeclaredSetPropertyGetter(baseType, setProperty);
	        if (getter != null)
            {
		        return getter;
		    }
	        return GetSuperClassSetPropertyGetter(baseType, setProperty);
	    }

        /// <summary>
        /// GetInterfaces includes interfaces inherited through base types and other interfaces, so
        /// one level of scanning covers them all. The first interface, in returned order, with a
        /// match wins.
        /// </summary>
        System.Reflection.MethodInfo GetSuperInterfacesGetPropertySetter(System.Type type, SolbevanJITNativeProperty getProperty)
        {
	        System.Type[] interfaces = type.GetInterfaces();
	        for (int count = interfaces.Length, i = 0; i < count; i++)
            {
		        System.Type interfaceType = interfaces[i];
		        System.Reflection.MethodInfo setter = GetDeclaredGetPropertySetter(interfaceType, getProperty);
		        if (setter != null)
                {
		            return setter;
		        }
            }
	        return null;
	    }

        /// <summary>
        /// Same scan as GetSuperInterfacesGetPropertySetter, looking for a getter.
        /// </summary>
        System.Reflection.MethodInfo GetSuperInterfacesSetPropertyGetter(System.Type type, SolbevanJITNativeProperty setProperty)
        {
	        System.Type[] interfaces = type.GetInterfaces();
	        for (int count = interfaces.Length, i = 0; i < count; i++)
            {
		        System.Type interfaceType = interfaces[i];
		        System.Reflection.MethodInfo getter = GetDeclaredSetPropertyGetter(interfaceType, setProperty);
		        if (getter != null)
                {
		            return getter;
		        }
            }
	        return null;
	    }

        /// <summary>
        /// Returns the first public method of the type that forms a valid setter for the getter
        /// under the MergeProperties rules.
        /// </summary>
        System.Reflection.MethodInfo GetDeclaredGetPropertySetter(System.Type type, SolbevanJITNativeProperty getProperty)
        {
	        System.Reflection.MethodInfo[] methods = type.GetMethods();
	        for (int count = methods.Length, i = 0; i < count; i++)
            {
		        System.Reflection.MethodInfo method = methods[i];
		        if (IsGetPropertySetter(getProperty, method))
                {
		            return method;
		        }
            }
	        return null;
	    }

        System.Reflection.MethodInfo GetDeclaredSetPropertyGetter(System.Type type, SolbevanJITNativeProperty setProperty)
        {
	        System.Reflection.MethodInfo[] methods = type.GetMethods();
	        for (int count = methods.Length, i = 0; i < count; i++)
            {
		        System.Reflection.MethodInfo method = methods[i];
		        if (IsSetPropertyGetter(setProperty, method))
                {
		            return method;
		        }
            }
	        return null;
	    }

        /// <summary>
        /// The candidate must first qualify as a setter by itself, through its name prefix and its
        /// parameters, and only then pass the pairing rules. The merged result is used only as a
        /// yes/no test.
        /// </summary>
        bool IsGetPropertySetter(SolbevanJITNativeProperty getProperty, System.Reflection.MethodInfo method)
        {
	        SolbevanJITNativeProperty setProperty = MakeSetProperty(method);
	        if (setProperty == null)
            {
		        return false;
		    }
	        SolbevanJITNativeProperty mergedProperty = MergeProperties(getProperty, setProperty);
	        return !(mergedProperty == null);
	    }

        /// <summary>
        /// Mirror of IsGetPropertySetter: the candidate must qualify as a getter by itself before
        /// it is tested against the setter.
        /// </summary>
        bool IsSetPropertyGetter(SolbevanJITNativeProperty setProperty, System.Reflection.MethodInfo method)
        {
	        SolbevanJITNativeProperty getProperty = MakeGetProperty(method);
	        if (getProperty == null)
            {
		        return false;
		    }
	        SolbevanJITNativeProperty mergedProperty = MergeProperties(getProperty, setProperty);
	        return !(mergedProperty == null);
	    }

        /// <summary>
        /// Pairs two one-sided properties only when all four rules hold: equal names, identical
        /// value types, identical index type lists, and the same static-ness. The result takes the
        /// get method from the getter and the set method from the setter, and null means no pair.
        /// </summary>
        SolbevanJITNativeProperty MergeProperties(SolbevanJITNativeProperty getProperty, SolbevanJITNativeProperty setProperty)
        {
	        System.String getName = getProperty.GetName();
	        System.String setName = setProperty.GetName();
	        System.String name = MergePropertyNames(getName, setName);
	        if (name != null)
            {
		        System.Type getNativeType = getProperty.GetNativeType();
		        System.Type setNativeType = setProperty.GetNativeType();
		        System.Type nativeType = MergePropertyNativeTypes(getNativeType, setNativeType);
		        if (nativeType != null)
                {
		            System.Type[] getIndexTypes = getProperty.GetIndexNativeTypes();
		            System.Type[] setIndexTypes = setProperty.GetIndexNativeTypes();
		            System.Type[] indexTypes = MergePropertyIndexNativeTypes(getIndexTypes, setIndexTypes);
		            if (indexTypes != null)
                    {
		                int getModifiers = getProperty.GetModifiers();
		                int setModifiers = setProperty.GetModifiers();
		                System.Object modifiers = MergePropertyModifiers(getModifiers, setModifiers);
		                if (modifiers != null)
                        {
		                    System.Reflection.MethodInfo getMethod = getProperty.GetNativeGetMethod();
		                    System.Reflection.MethodInfo setMethod = setProperty.GetNativeSetMethod();
		                    return new SolbevanJITNativeProperty(reflect, System.Convert.ToInt32(modifiers), nativeType, name, indexTypes, getMethod, setMethod);
		                }
                    }
		        }
            }
	        return null;
	    }

        /// <summary>
        /// A special "get_" name loses four characters, and any other name starting with "Get"
        /// loses three. For example, the inherited public GetType() yields a property named "Type".
        /// A non-special "get_X" does not match the case-sensitive "Get" prefix and is rejected.
        /// </summary>
        public System.String GetGetPropertyName(System.Reflection.MethodInfo method)
        {
	        System.String name = method.Name;
	        bool isSpecialName = method.IsSpecialName;
	        if (isSpecialName && name.StartsWith("get_"))
            {
		        return name.Substring(4);
		    }
	        if (name.StartsWith("Get"))
            {
		        return name.Substring(3);
		    }
	        return null;
	    }

        /// <summary>
        /// No filtering happens here; whatever the method returns becomes the value type.
        /// </summary>
        public System.Type GetGetPropertyNativeType(System.Reflection.MethodInfo method)
        {
	        return method.ReturnType;
	    }

        /// <summary>
        /// Every parameter counts as an index, so a getter with no parameters gets an empty index
        /// list and one with (int, string) gets [int, string].
        /// </summary>
        public System.Type[] GetGetPropertyIndexNativeTypes(System.Reflection.MethodInfo method)
        {
	        System.Reflection.ParameterInfo[] infos = method.GetParameters();
	        return new IlrMethodInfoAdapter(infos).GetTypes();
	    }

        public System.Object GetGetPropertyModifiers(System.Reflection.MethodInfo method)
        {
	        return new IlrModifier(method).GetModifiers();
	    }

        /// <summary>
        /// Same prefix logic as GetGetPropertyName with "set_" and "Set". For example, SetValue(x)
        /// and set_Value both yield "Value".
        /// </summary>
        public System.String GetSetPropertyName(System.Reflection.MethodInfo method)
        {
	        System.String name = method.Name;
	        bool isSpecialName = method.IsSpecialName;
	        if (isSpecialName && name.StartsWith("set_"))
            {
		        return name.Substring(4);
		    }
	        if (name.StartsWith("Set"))
            {
		        return name.Substring(3);
		    }
	        return null;
	    }

        /// <summary>
        /// With no parameters there is no value to set, so null rejects the method. Otherwise the
        /// last parameter is the value, and both non-empty branches return that same element.
        /// </summary>
        public System.Type GetSetPropertyNativeType(System.Reflection.MethodInfo method)
        {
	        System.Reflection.ParameterInfo[] infos = method.GetParameters();
	        System.Type[] parameterTypes = new IlrMethodInfoAdapter(infos).GetTypes();
	        int count = parameterTypes.Length;
	        if (count < 1)
            {
		        return null;
		    }
	        if (count == 1)
            {
		        return parameterTypes[0];
		    }
	        return parameterTypes[count - 1];
	    }

        /// <summary>
        /// Copies every parameter type except the last, which is the value. A one-parameter setter
        /// therefore gets an empty, freshly allocated array rather than NO_CLASSES.
        /// </summary>
        public System.Type[] GetSetPropertyIndexNativeTypes(System.Reflection.MethodInfo method)
        {
	        System.Reflection.ParameterInfo[] infos = method.GetParameters();
	        System.Type[] parameterTypes = new IlrMethodInfoAdapter(infos).GetTypes();
	        int count = parameterTypes.Length;
	        if (count == 0)
            {
		        return NO_CLASSES;
		    }
	        int indexCount = count - 1;
	        System.Type[] indexTypes = new System.Type[indexCount];
	        for (int i = 0; i < indexCount; i++)
            {
		        indexTypes[i] = parameterTypes[i];
		    }
	        return indexTypes;
	    }

        public System.Object GetSetPropertyModifiers(System.Reflection.MethodInfo method)
        {
	        return new IlrModifier(method).GetModifiers();
	    }

        /// <summary>
        /// The comparison is exact and case-sensitive, so GetName() pairs with set_Name but not
        /// with set_name.
        /// </summary>
        public System.String MergePropertyNames(System.String getName, System.String setName)
        {
	        if (getName.Equals(setName))
            {
		        return getName;
		    }
	        return null;
	    }

        /// <summary>
        /// This is exact type equality with no assignability, so a getter returning object does not
        /// pair with a setter taking string.
        /// </summary>
        public System.Type MergePropertyNativeTypes(System.Type getNativeType, System.Type setNativeType)
        {
	        if (getNativeType.Equals(setNativeType))
            {
		        return getNativeType;
		    }
	        return null;
	    }

        /// <summary>
        /// The lists must match in length and in each position. The getter's array is returned as
        /// the merged index list.
        /// </summary>
        public System.Type[] MergePropertyIndexNativeTypes(System.Type[] getIndexTypes, System.Type[] setIndexTypes)
        {
	        int getCount = getIndexTypes.Length;
	        int setCount = setIndexTypes.Length;
	        if (getCount == setCount)
            {
		        for (int i = 0; i < getCount; i++)
                {
		            System.Type getIndexType = getIndexTypes[i];
		            System.Type setIndexType = setIndexTypes[i];
		            if (!getIndexType.Equals(setIndexType))
                    {
		                return null;
		            }
                }
		        return getIndexTypes;
		    }
	        return null;
	    }

        /// <summary>
        /// The result is boxed so that null can signal a static/instance mismatch, and callers
        /// unbox it with Convert.ToInt32. The bitwise AND keeps only the flags both accessors
        /// share, so a flag that only one accessor carries is dropped from the merged property.
        /// </summary>
        public System.Object MergePropertyModifiers(int getModifiers, int setModifiers)
        {
	        if (SolbevanJITModifier.IsStatic(getModifiers) && SolbevanJITModifier.IsStatic(setModifiers) || (!SolbevanJITModifier.IsStatic(getModifiers) && !SolbevanJITModifier.IsStatic(setModifiers)))
            {
		        return getModifiers & setModifiers;
		    }
	        return null;
	    }
    }
}
