namespace ILOG.CoreRuleEngine.Jit.Vm
{
    using System.Collections;
    using ILOG.J2CsMapping.Reflect;

    internal class SolbevanJITCSharpNativePropertyFinder : SolbevanJITNativePropertyFinder
    {
        protected internal static readonly System.Type[] NO_CLASSES = new System.Type[0];

        SolbevanJITReflect reflect;

        /// <summary>
        /// Leaves reflect null, and every property built through this instance would carry that
        /// null.
        /// </summary>
        SolbevanJITCSharpNativePropertyFinder()
        {
	        reflect = null;
	    }

        public SolbevanJITCSharpNativePropertyFinder(SolbevanJITReflect ilxjitreflect)
        {
	        reflect = ilxjitreflect;
	    }

        /// <summary>
        /// Type.GetMethods returns public methods, both static and instance, including inherited
        /// ones. So inherited accessors can pair here directly, before any base-type lookup.
        /// </summary>
        public SolbevanJITNativeProperty[] GetDeclaredProperties(System.Type var_class)
        {
	        System.Reflection.MethodInfo[] methods = var_class.GetMethods();
	        ArrayList arraylist = GetDeclaredGetProperties(methods);
	        ArrayList arraylist0 = GetDeclaredSetProperties(methods);
	        ArrayList arraylist1 = MergeProperties(var_class, arraylist, arraylist0);
	        int var_int = arraylist1.Count;
	        SolbevanJITNativeProperty[] ilxjitnativeproperty = new SolbevanJITNativeProperty[var_int];
	        SolbevanJITNativeProperty[] ilxjitnativeproperty0 = ((SolbevanJITNativeProperty[]) ((object[])ILOG.J2CsMapping.Collections.Collections.ToArray(arraylist1, (object[])ilxjitnativeproperty)));
	        return ilxjitnativeproperty0;
	    }

        ArrayList GetDeclaredGetProperties(System.Reflection.MethodInfo[] methods)
        {
	        ArrayList arraylist = new ArrayList();
	        CollectDeclaredGetProperties(methods, arraylist);
	        return arraylist;
	    }

        ArrayList GetDeclaredSetProperties(System.Reflection.MethodInfo[] methods)
        {
	        ArrayList arraylist = new ArrayList();
	        CollectDeclaredSetProperties(methods, arraylist);
	        return arraylist;
	    }

        void CollectDeclaredGetProperties(System.Reflection.MethodInfo[] methods, ArrayList arraylist)
        {
	        for (int i = methods.Length, var_int0_ = 0; var_int0_ < i; var_int0_++)
            {
		        System.Reflection.MethodInfo method = methods[var_int0_];
		        SolbevanJITNativeProperty ilxjitnativeproperty = MakeGetProperty(method);
		        if (ilxjitnativeproperty != null)
                {
		            arraylist.Add(ilxjitnativeproperty);
		        }
            }
        }

        void CollectDeclaredSetProperties(System.Reflection.MethodInfo[] methods, ArrayList arraylist)
        {
	        for (int i = methods.Length, var_int0_ = 0; var_int0_ < i; var_int0_++)
            {
		        System.Reflection.MethodInfo method = methods[var_int0_];
		        SolbevanJITNativeProperty ilxjitnativeproperty = MakeSetProperty(method);
		        if (ilxjitnativeproperty != null)
                {
		            arraylist.Add(ilxjitnativeproperty);
		        }
            }
        }

        /// <summary>
        /// Builds a read-only property record with no set method. Any step that yields null rejects
        /// the method.
        /// </summary>
        SolbevanJITNativeProperty MakeGetProperty(System.Reflection.MethodInfo method)
        {
	        System.String str = GetGetPropertyName(method);
	        if (str != null)
            {
		        System.Type var_class = GetGetPropertyNativeType(method);
		        if (var_class != null)
                {
		            System.Type[] vars_classes = GetGetPropertyIndexNativeTypes(method);
		            if (vars_classes != null)
                    {
		                System.Object obj = GetGetPropertyModifiers(method);
		                if (obj != null)
                        {
		                    SolbevanJITNativeProperty ilxjitnativeproperty = new SolbevanJITNativeProperty(reflect, System.Convert.ToInt32(obj), var_class, str, vars_classes, method, null);
		                    return ilxjitnativeproperty;
		                }
                    }
		        }
            }
	        return null;
	    }

        /// <summary>
        /// Builds a write-only property record with no get method.
        /// </summary>
        SolbevanJITNativeProperty MakeSetProperty(System.Reflection.MethodInfo method)
        {
	        System.String str = GetSetPropertyName(method);
	        if (str != null)
            {
		        System.Type var_class = GetSetPropertyNativeType(method);
		        if (var_class != null)
                {
		            System.Type[] vars_classes = GetSetPropertyIndexNativeTypes(method);
		            if (vars_classes != null)
                    {
		                System.Object obj = GetSetPropertyModifiers(method);
		                if (obj != null)
                        {
		                    SolbevanJITNativeProperty ilxjitnativeproperty = new SolbevanJITNativeProperty(reflect, System.Convert.ToInt32(obj), var_class, str, vars_classes, null, method);
		                    return ilxjitnativeproperty;
		                }
                    }
		        }
            }
	        return null;
	    }

        /// <summary>
        /// Result order is fixed: merged getter/setter pairs first, then leftover getters, then
        /// leftover setters. Both lists are changed in place by the first step, so the two Add
        /// calls must run after it.
        /// </summary>
        ArrayList MergeProperties(System.Type var_class, ArrayList arraylist, ArrayList arraylist0)
        {
	        ArrayList arraylist1 = new ArrayList();
	        MergeDeclaredProperties(arraylist, arraylist0, arraylist1);
	        AddGetProperties(var_class, arraylist, arraylist1);
	        AddSetProperties(var_class, arraylist0, arraylist1);
	        return arraylist1;
	    }

        void MergeDeclaredProperties(ArrayList getProperties, ArrayList setProperties, ArrayList mergedProperties)
        {
	        int var_i = getProperties.Count;
	        int i0 = setProperties.Count;
	        for (int var_int0_ = 0; var_int0_ < var_i; var_int0_++)
            {
		        SolbevanJITNativeProperty ilxjitnativeproperty = (SolbevanJITNativeProperty)getProperties[var_int0_];
		        for (int i1 = 0; i1 < i0; i1++)
                {
		            SolbevanJITNativeProperty ilxjitnativeproperty0 = (SolbevanJITNativeProperty)setProperties[i1];
		            SolbevanJITNativeProperty ilxjitnativeproperty1 = MergeProperties(ilxjitnativeproperty, ilxjitnativeproperty0);
		            if (ilxjitnativeproperty1 != null)
                    {
		                mergedProperties.Add(ilxjitnativeproperty1);
		                // Removing at the current index shifts later getters down by one, so the
		                // count and the loop index are both stepped back; the next pass then reads
		                // the element that moved into this slot.
		                ILOG.J2CsMapping.Collections.Collections.RemoveAt(getProperties, var_int0_);
		                var_i--;
		                var_int0_--;
		                // The inner loop ends here, so shrinking the setter count only matters for
		                // the next getter.
		                ILOG.J2CsMapping.Collections.Collections.RemoveAt(setProperties, i1);
		                i0--;
		                break;
		            }
                }
            }
        }

        /// <summary>
        /// Each leftover getter gets a setter from a base class or interface when one merges with
        /// it. Otherwise it is kept as a read-only property.
        /// </summary>
        void AddGetProperties(System.Type var_class, ArrayList arraylist, ArrayList arraylist0)
        {
	        for (int var_i = arraylist.Count, var_int0_ = 0; var_int0_ < var_i; var_int0_++)
            {
		        SolbevanJITNativeProperty ilxjitnativeproperty = (SolbevanJITNativeProperty)arraylist[var_int0_];
		        System.Reflection.MethodInfo methodinfo = GetSuperGetPropertySetter(var_class, ilxjitnativeproperty);
		        if (methodinfo != null)
                {
		            int _var_int = ilxjitnativeproperty.GetModifiers();
		            System.Type var_class0 = ilxjitnativeproperty.GetNativeType();
		            System.String str = ilxjitnativeproperty.GetName();
		            System.Type[] vars_classes = ilxjitnativeproperty.GetIndexNativeTypes();
		            System.Reflection.MethodInfo methodinfo0 = ilxjitnativeproperty.GetNativeGetMethod();
		            SolbevanJITNativeProperty ilxjitnativeproperty0 = new SolbevanJITNativeProperty(reflect, _var_int, var_class0, str, vars_classes, methodinfo0, methodinfo);
		            arraylist0.Add(ilxjitnativeproperty0);
		        }
 else
                {
		            arraylist0.Add(ilxjitnativeproperty);
		        }
            }
        }

        /// <summary>
        /// The mirror of AddGetProperties: each leftover setter gets a matching getter from a base
        /// type when one exists, or stays write-only.
        /// </summary>
        void AddSetProperties(System.Type var_class, ArrayList arraylist, ArrayList arraylist0)
        {
	        for (int var_i = arraylist.Count, var_int0_ = 0; var_int0_ < var_i; var_int0_++)
            {
		        SolbevanJITNativeProperty ilxjitnativeproperty = (SolbevanJITNativeProperty)arraylist[var_int0_];
		        System.Reflection.MethodInfo methodinfo = GetSuperSetPropertyGetter(var_class, ilxjitnativeproperty);
		        if (methodinfo != null)
                {
		            int _var_int = ilxjitnativeproperty.GetModifiers();
		            System.Type var_class0 = ilxjitnativeproperty.GetNativeType();
		            System.String str = ilxjitnativeproperty.GetName();
		            System.Type[] vars_classes = ilxjitnativeproperty.GetIndexNativeTypes();
		            System.Reflection.MethodInfo methodinfo0 = ilxjitnativeproperty.GetNativeSetMethod();
		            SolbevanJITNativeProperty ilxjitnativeproperty0 = new SolbevanJITNativeProperty(reflect, _var_int, var_class0, str, vars_classes, methodinfo, methodinfo0);
		            arraylist0.Add(ilxjitnativeproperty0);
		        }
 else
                {
		            arraylist0.Add(ilxjitnativeproperty);
		        }
            }
        }

        /// <summary>
        /// The whole base-class chain is searched before any interface, so a class match always
        /// wins over an interface match.
        /// </summary>
        System.Reflection.MethodInfo GetSuperGetPropertySetter(System.Type var_class, SolbevanJITNativeProperty ilxjitnativeproperty)
        {
	        System.Reflection.MethodInfo methodinfo = GetSuperClassGetPropertySetter(var_class, ilxjitnativeproperty);
	        if (methodinfo == null)
            {
		        methodinfo = GetSuperInterfacesGetPropertySetter(var_class, ilxjitnativeproperty);
		    }
	        return methodinfo;
	    }

        System.Reflection.MethodInfo GetSuperSetPropertyGetter(System.Type var_class, SolbevanJITNativeProperty ilxjitnativeproperty)
        {
	        System.Reflection.MethodInfo methodinfo = GetSuperClassSetPropertyGetter(var_class, ilxjitnativeproperty);
	        if (methodinfo == null)
            {
		        methodinfo = GetSuperInterfacesSetPropertyGetter(var_class, ilxjitnativeproperty);
		    }
	        return methodinfo;
	    }

        /// <summary>
        /// Walks up BaseType one level per call until a type has no base, so the nearest ancestor
        /// with a matching setter wins.
        /// </summary>
        System.Reflection.MethodInfo GetSuperClassGetPropertySetter(System.Type var_class, SolbevanJITNativeProperty ilxjitnativeproperty)
        {
	        System.Type type = var_class.BaseType;
	        if (type == null)
            {
		        return null;
		    }
	        System.Reflection.MethodInfo methodinfo = GetDeclaredGetPropertySetter(type, ilxjitnativeproperty);
	        if (methodinfo != null)
            {
		        return methodinfo;
		    }
	        return GetSuperClassGetPropertySetter(type, ilxjitnativeproperty);
	    }

        System.Reflection.MethodInfo GetSuperClassSetPropertyGetter(System.Type var_class, SolbevanJITNativeProperty ilxjitnativeproperty)
        {
	        System.Type type = var_class.BaseType;
	        if (type == null)
            {
		        return null;
		    }
	        System.Reflection.MethodInfo methodinfo = GetDeclaredSetPropertyGetter(type, ilxjitnativeproperty);
	        if (methodinfo != null)
            {
		        return methodinfo;
		    }
	        return GetSuperClassSetPropertyGetter(type, ilxjitnativeproperty);
	    }

        /// <summary>
        /// Takes the first interface, in GetInterfaces order, that declares a matching setter.
        /// Interfaces are not searched recursively here.
        /// </summary>
        System.Reflection.MethodInfo GetSuperInterfacesGetPropertySetter(System.Type var_class, SolbevanJITNativeProperty ilxjitnativeproperty)
        {
	        System.Type[] types = var_class.GetInterfaces();
	        for (int i = types.Length, var_int0_ = 0; var_int0_ < i; var_int0_++)
            {
		        System.Type type = types[var_int0_];
		        System.Reflection.MethodInfo methodinfo = GetDeclaredGetPropertySetter(type, ilxjitnativeproperty);
		        if (methodinfo != null)
                {
		            return methodinfo;
		        }
            }
	        return null;
	    }

        System.Reflection.MethodInfo GetSuperInterfacesSetPropertyGetter(System.Type var_class, SolbevanJITNativeProperty ilxjitnativeproperty)
        {
	        System.Type[] types = var_class.GetInterfaces();
	        for (int i = types.Length, var_int0_ = 0; var_int0_ < i; var_int0_++)
            {
		        System.Type type = types[var_int0_];
		        System.Reflection.MethodInfo methodinfo = GetDeclaredSetPropertyGetter(type, ilxjitnativeproperty);
		        if (methodinfo != null)
                {
		            return methodinfo;
		        }
            }
	        return null;
	    }

        System.Reflection.MethodInfo GetDeclaredGetPropertySetter(System.Type var_class, SolbevanJITNativeProperty ilxjitnativeproperty)
        {
	        System.Reflection.MethodInfo[] methodinfos = var_class.GetMethods();
	        for (int i = methodinfos.Length, var_int0_ = 0; var_int0_ < i; var_int0_++)
            {
		        System.Reflection.MethodInfo methodinfo = methodinfos[var_int0_];
		        if (IsGetPropertySetter(ilxjitnativeproperty, methodinfo))
                {
		            return methodinfo;
		        }
            }
	        return null;
	    }

        System.Reflection.MethodInfo GetDeclaredSetPropertyGetter(System.Type var_class, SolbevanJITNativeProperty ilxjitnativeproperty)
        {
	        System.Reflection.MethodInfo[] methodinfos = var_class.GetMethods();
	        for (int i = methodinfos.Length, var_int0_ = 0; var_int0_ < i; var_int0_++)
            {
		        System.Reflection.MethodInfo methodinfo = methodinfos[var_int0_];
		        if (IsSetPropertyGetter(ilxjitnativeproperty, methodinfo))
                {
		            return methodinfo;
		        }
            }
	        return null;
	    }

        /// <summary>
        /// A method matches only if it parses as a setter and merges with the getter under the same
        /// name, type, index and static rules used for declared pairs.
        /// </summary>
        bool IsGetPropertySetter(SolbevanJITNativeProperty ilxjitnativeproperty, System.Reflection.MethodInfo method)
        {
	        SolbevanJITNativeProperty ilxjitnativeproperty0 = MakeSetProperty(method);
	        if (ilxjitnativeproperty0 == null)
            {
		        return false;
		    }
	        SolbevanJITNativeProperty ilxjitnativeproperty1 = MergeProperties(ilxjitnativeproperty, ilxjitnativeproperty0);
	        return !(ilxjitnativeproperty1 == null);
	    }

        bool IsSetPropertyGetter(SolbevanJITNativeProperty ilxjitnativeproperty, System.Reflection.MethodInfo method)
        {
	        SolbevanJITNativeProperty ilxjitnativeproperty0 = MakeGetProperty(method);
	        if (ilxjitnativeproperty0 == null)
            {
		        return false;
		    }
	        // The getter is passed first because MergeProperties takes its get method from the
	        // first argument and its set method from the second.
	        SolbevanJITNativeProperty ilxjitnativeproperty1 = MergeProperties(ilxjitnativeproperty0, ilxjitnativeproperty);
	        return !(ilxjitnativeproperty1 == null);
	    }

        /// <summary>
        /// Returns null unless names, value types, index types and static-ness all agree. The
        /// result takes its get method from getProperty and its set method from setProperty.
        /// </summary>
        SolbevanJITNativeProperty MergeProperties(SolbevanJITNativeProperty getProperty, SolbevanJITNativeProperty setProperty)
        {
	        System.String str = getProperty.GetName();
	        System.String str0 = setProperty.GetName();
	        System.String _var_str = MergePropertyNames(str, str0);
	        if (_var_str != null)
            {
		        System.Type var_class = getProperty.GetNativeType();
		        System.Type var_class0 = setProperty.GetNativeType();
		        System.Type var_class1 = MergePropertyNativeTypes(var_class, var_class0);
		        if (var_class1 != null)
                {
		            System.Type[] vars_classes = getProperty.GetIndexNativeTypes();
		            System.Type[] vars_classes0 = setProperty.GetIndexNativeTypes();
		            System.Type[] vars_classes1 = MergePropertyIndexNativeTypes(vars_classes, vars_classes0);
		            if (vars_classes1 != null)
                    {
		                int _var_int = getProperty.GetModifiers();
		                int i0 = setProperty.GetModifiers();
		                System.Object obj = MergePropertyModifiers(_var_int, i0);
		                if (obj != null)
                        {
		                    System.Reflection.MethodInfo methodinfo = getProperty.GetNativeGetMethod();
		                    System.Reflection.MethodInfo methodinfo0 = setProperty.GetNativeSetMethod();
		                    SolbevanJITNativeProperty ilxjitnativeproperty = new SolbevanJITNativeProperty(reflect, System.Convert.ToInt32(obj), var_class1, _var_str, vars_classes1, methodinfo, methodinfo0);
		                    return ilxjitnativeproperty;
		                }
                    }
		        }
            }
	        return null;
	    }

        /// <summary>
        /// A compiler-generated accessor "get_Age" and a plain method "GetAge" both give the name
        /// "Age". Any other method gives null and is not treated as a getter.
        /// </summary>
        public System.String GetGetPropertyName(System.Reflection.MethodInfo method)
        {
	        System.String str = method.Name;
	        bool flag = method.IsSpecialName;
	        if (flag && str.StartsWith("get_"))
            {
		        System.String str0 = str.Substring(4);
		        return str0;
		    }
	        if (str.StartsWith("Get"))
            {
		        System.String str0 = str.Substring(3);
		        return str0;
		    }
	        return null;
	    }

        public System.Type GetGetPropertyNativeType(System.Reflection.MethodInfo method)
        {
	        return method.ReturnType;
	    }

        public System.Type[] GetGetPropertyIndexNativeTypes(System.Reflection.MethodInfo method)
        {
	        System.Reflection.ParameterInfo[] infos = method.GetParameters();
	        return new IlrMethodInfoAdapter(infos).GetTypes();
	    }

        public System.Object GetGetPropertyModifiers(System.Reflection.MethodInfo method)
        {
	        int var_int = new IlrModifier(method).GetModifiers();
	        return var_int;
	    }

        /// <summary>
        /// The same prefix rules as for getters, using "set_" and "Set".
        /// </summary>
        public System.String GetSetPropertyName(System.Reflection.MethodInfo method)
        {
	        System.String str = method.Name;
	        bool flag = method.IsSpecialName;
	        if (flag && str.StartsWith("set_"))
            {
		        System.String str0 = str.Substring(4);
		        return str0;
		    }
	        if (str.StartsWith("Set"))
            {
		        System.String str0 = str.Substring(3);
		        return str0;
		    }
	        return null;
	    }

        /// <summary>
        /// The value being set is the last parameter. For example, Set(int, string, Foo) gives Foo.
        /// With no parameters the result is null, so such a method never becomes a setter.
        /// </summary>
        public System.Type GetSetPropertyNativeType(System.Reflection.MethodInfo method)
        {
	        System.Reflection.ParameterInfo[] infos = method.GetParameters();
	        System.Type[] vars_classes = new IlrMethodInfoAdapter(infos).GetTypes();
	        int i = vars_classes.Length;
	        if (i < 1)
            {
		        return null;
		    }
	        if (i == 1)
            {
		        return vars_classes[0];
		    }
	        return vars_classes[i - 1];
	    }

        /// <summary>
        /// Every parameter except the last is an index. For example, Set(int, string, Foo) gives
        /// {int, string}, and a one-parameter setter gives an empty array.
        /// </summary>
        public System.Type[] GetSetPropertyIndexNativeTypes(System.Reflection.MethodInfo method)
        {
	        System.Reflection.ParameterInfo[] infos = method.GetParameters();
	        System.Type[] vars_classes = new IlrMethodInfoAdapter(infos).GetTypes();
	        int i = vars_classes.Length;
	        if (i == 0)
            {
		        // A shared empty array is returned here, so callers must not write into it.
		        return NO_CLASSES;
		    }
	        int var_int = i - 1;
	        System.Type[] vars_classes0 = new System.Type[var_int];
	        for (int i0 = 0; i0 < var_int; i0++)
            {
		        vars_classes0[i0] = vars_classes[i0];
		    }
	        return vars_classes0;
	    }

        public System.Object GetSetPropertyModifiers(System.Reflection.MethodInfo method)
        {
	        int var_int = new IlrModifier(method).GetModifiers();
	        return var_int;
	    }

        public System.String MergePropertyNames(System.String str, System.String arg)
        {
	        if (str.Equals(arg))
            {
		        return str;
		    }
	        return null;
	    }

        public System.Type MergePropertyNativeTypes(System.Type var_class, System.Type var_class0)
        {
	        if (var_class.Equals(var_class0))
            {
		        return var_class;
		    }
	        return null;
	    }

        /// <summary>
        /// Index types must match in count and in order, position by position. The getter's array
        /// is returned, not a copy.
        /// </summary>
        public System.Type[] MergePropertyIndexNativeTypes(System.Type[] var_classes, System.Type[] var_classes0)
        {
	        int var_i = var_classes.Length;
	        int i0 = var_classes0.Length;
	        if (var_i == i0)
            {
		        for (int var_int0_ = 0; var_int0_ < var_i; var_int0_++)
                {
		            System.Type class0 = var_classes[var_int0_];
		            System.Type var_class = var_classes0[var_int0_];
		            if (!class0.Equals(var_class))
                    {
		                return null;
		            }
                }
		        return var_classes;
		    }
	        return null;
	    }

        /// <summary>
        /// Getter and setter must both be static or both be instance. The merged flags are the
        /// bitwise AND, so a flag is kept only if both methods carry it.
        /// </summary>
        public System.Object MergePropertyModifiers(int i, int i0)
        {
	        if (SolbevanJITModifier.IsStatic(i) && SolbevanJITModifier.IsStatic(i0) || (!SolbevanJITModifier.IsStatic(i) && !SolbevanJITModifier.IsStatic(i0)))
            {
		        int var_int = i & i0;
		        return var_int;
		    }
	        return null;
	    }
    }
}
