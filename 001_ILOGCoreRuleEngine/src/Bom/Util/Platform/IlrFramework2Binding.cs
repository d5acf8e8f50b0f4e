/*
 * Maps .NET runtime types, including generic types, generic methods and their type parameters,
 * into a mutable object model by turning Type, MethodInfo, FieldInfo and PropertyInfo objects into
 * model classes, members, type variables and parameters. Non-generic work such as name resolution,
 * class loading and property descriptors is passed on to a wrapped regular binding. This class
 * adds the handling of generic arguments, which goes through a static reflection helper shared by
 * all instances. Generic types are resolved through a dictionary keyed by type-parameter name:
 * class type parameters go in first, then method type parameters, and MapType looks parameter
 * names up there as it recurses. Member creation reads the members a class declares itself and,
 * unless a complete rebuild is requested, skips members the model already holds.
 */
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Reflect;
using ILOG.J2CsMapping.Text;
using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;

namespace ILOG.CoreRuleEngine.Bom.Util.Platform
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal class IlrFramework2Binding : IlrCSharpBinding
	{
		/// <summary>
		/// Shared by every instance and set by whichever constructor runs first while it is still
		/// null; every generic query in this class goes through it, so a constructor must have run
		/// before any mapping method is used.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static IFramework20Reflect genericsReflect;

		/// <summary>
		/// Receives all non-generic operations; it is set once in the constructor and never
		/// replaced afterwards.
		/// </summary>
		protected IlrCSharpBinding regularBinding;

		/// <summary>
		/// Creates its own regular binding, so this instance delegates to a fresh binding rather
		/// than sharing one.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrFramework2Binding()
		{
			this.regularBinding = new IlrCSharpBinding();
			if (IlrFramework2Binding.genericsReflect == null)
			{
				IlrFramework2Binding.genericsReflect = new Framework20Reflect();
			}
		}

		/// <summary>
		/// Wraps the given binding as is; a null argument is stored unchecked, so the delegating
		/// methods would then throw a NullReferenceException.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrFramework2Binding(IlrCSharpBinding binding)
		{
			this.regularBinding = binding;
			if (IlrFramework2Binding.genericsReflect == null)
			{
				IlrFramework2Binding.genericsReflect = new Framework20Reflect();
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string NativeLanguageToRuntimeName(string runtimeName)
		{
			return this.regularBinding.NativeLanguageToRuntimeName(runtimeName);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override Type[] GetNativeParameterClasses(IList paras)
		{
			return this.regularBinding.GetNativeParameterClasses(paras);
		}

		/// <summary>
		/// Arrays are mapped through their element type, and a null element mapping gives null; for
		/// int[][] the element int[] is mapped first, which can re-enter this method. When the
		/// helper reports generic arguments, the method creates a raw class and, as a side effect,
		/// registers a generic definition built from the same argument list. It returns the raw
		/// class. Types with no arguments become ordinary model classes.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override IlrType MapNativeType(Mutable.IlrMutableObjectModel objectModel, Type clazz)
		{
			if (clazz.IsArray)
			{
				// Goes back through the object model, not straight to this method, so an element
				// type the model already knows is reused.
				IlrType ilrType = objectModel.MapNativeType(clazz.GetElementType());
				if (ilrType == null)
				{
					return null;
				}
				return ilrType.GetArrayType();
			}
			else
			{
				Type[] genericArguments = IlrFramework2Binding.genericsReflect.GetGenericArguments(clazz);
				if (genericArguments.Length != 0)
				{
					// The raw class is created before the generic definition, and it is the raw
					// class that the caller receives.
					IlrType mapping = ((Mutable.IlrModelFactory)objectModel.GetModelFactory()).CreateRawClass(clazz);
					this.CreateGenericDefinition(genericArguments, objectModel, clazz);
					return mapping; 
				}
				return ((Mutable.IlrModelFactory)objectModel.GetModelFactory()).CreateClass(clazz);
			}
		}

		/// <summary>
		/// The name is resolved by the regular binding; an unknown name yields null and nothing is
		/// added to the model.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override IlrType MapNativeType(Mutable.IlrMutableObjectModel objectModel, string className)
		{
			Type nativeType = this.regularBinding.GetNativeType(objectModel, className);
			if (nativeType != null)
			{
				return this.MapNativeType(objectModel, nativeType);
			}
			return null;
		}

		/// <summary>
		/// Generic definitions are looked up by their runtime name, which carries a backtick and
		/// the arity. For example, "List" with 1 becomes "List`1". The method returns null when no
		/// type has that name or when the helper reports a different number of arguments.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override IlrClass MapNativeGenericDefinition(Mutable.IlrMutableObjectModel objectModel, string className, int numberOfGenericParameters)
		{
			Type nativeType = this.regularBinding.GetNativeType(objectModel, className + "`" + numberOfGenericParameters);
			if (nativeType != null)
			{
				Type[] genericArguments = IlrFramework2Binding.genericsReflect.GetGenericArguments(nativeType);
				if (genericArguments.Length == numberOfGenericParameters)
				{
					return this.CreateGenericDefinition(genericArguments, objectModel, nativeType);
				}
			}
			return null;
		}

		/// <summary>
		/// Works in two passes over a fresh bindings table. The first pass creates every type
		/// variable and records it by name. The second pass maps each variable's constraints, after
		/// the model definition has been created. Because all variables exist before any bounds are
		/// mapped, a constraint such as U : T, or T : IComparable&lt;T&gt;, resolves to the
		/// variable already in the table instead of producing a new mapping.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrClass CreateGenericDefinition(Type[] typeVariables, Mutable.IlrMutableObjectModel objectModel, Type Clazz)
		{
			Mutable.IlrMutableTypeVariable[] array = new Mutable.IlrMutableTypeVariable[typeVariables.Length];
			IDictionary bindings = new Hashtable();
			for (int i = 0; (i < typeVariables.Length); i = (i + 1))
			{
				Type typeVariable = typeVariables[i];
				array[i] = this.CreateTypeVariable(bindings, objectModel, typeVariable);
			}
			IlrClass mapping = objectModel.GetModelFactory().CreateGenericDefinition(Clazz, array);
			for (int j = 0; (j < typeVariables.Length); j = (j + 1))
			{
				this.BindTypeVariable(bindings, array[j], typeVariables[j]);
			}
			return mapping;
		}

		/// <summary>
		/// For a generic class, the parent is looked up as a generic class with the given name and
		/// the same number of type parameters as the class itself; otherwise a plain model element
		/// is looked up by name.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override IlrModelElement GetExistingParent(string parentName, Mutable.IlrMutableClass ilrMutableClass)
		{
			IlrModelElement parent;
			if (ilrMutableClass.GetGenericInfo() != null)
			{
				parent = ilrMutableClass.GetMutableObjectModel().GetGenericClass(parentName, ilrMutableClass.GetGenericInfo().GetTypeParameters().Length);
			}
			else
			{
				parent = ilrMutableClass.GetObjectModel().GetModelElement(parentName);
			}
			return parent;
		}

		/// <summary>
		/// A declaring type means the class is nested, so its parent is the mapped declaring class.
		/// Without one, the parent is a package made from the name.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override IlrModelElement GetParent(Mutable.IlrMutableClass ilrMutableClass, Type declaringClass, string parentName)
		{
			IlrModelElement result;
			if (declaringClass != null)
			{
				// For a generic nested class, the declaring class is first mapped so that it
				// exists in the model, and is then fetched as a generic class using this class's
				// own type-parameter count.
				if (ilrMutableClass.GetGenericInfo() != null)
				{
					((IlrObjectModel)ilrMutableClass.GetMutableObjectModel()).MapNativeClass(declaringClass);
					result = ilrMutableClass.GetMutableObjectModel().GetGenericClass(parentName, ilrMutableClass.GetGenericInfo().GetTypeParameters().Length);
				}
				else
				{
					result = ((IlrObjectModel)ilrMutableClass.GetMutableObjectModel()).MapNativeClass(declaringClass);
				}
			}
			else
			{
				result = ilrMutableClass.GetMutableObjectModel().MakePackage(parentName);
			}
			return result;
		}

		/// <summary>
		/// The class name is tried first. Failing that, a class with a component type is treated as
		/// an array, and its runtime name is built from the component's full name plus "[]". For
		/// example, a component of System.String gives "System.String[]". A missing component
		/// native class, or any exception while loading, gives null.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override Type GetClassFromIlrClass(IlrClass ilrMutableClass, string clazzName)
		{
			Type nativeClass = null;
			if (clazzName != null)
			{
				nativeClass = IlrCSharpBinding.GetNativeType(clazzName);
			}
			if ((nativeClass == null) && (ilrMutableClass.GetComponentType() != null))
			{
				Type componentType = ilrMutableClass.GetComponentType().GetNativeClass();
				if (componentType != null)
				{
					try
					{
						ilrMutableClass.GetObjectModel();
						String name = componentType.FullName+"[]";
						Assembly assembly = componentType.Assembly;
						// The component's own assembly is preferred; the object model's class
						// loader is used only when no assembly is available.
						if (assembly != null)
						{
							nativeClass = this.LoadClass(assembly,name);
						}
						else
						{
							assembly = ilrMutableClass.GetObjectModel().GetClassLoader();
							nativeClass = this.LoadClass(assembly,name);
						}
					}
					catch (Exception)
					{
						return null;
					}
				}
			}
			return nativeClass;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override Type LoadClass(Assembly loader, string className)
		{
			return this.regularBinding.LoadClass(loader, className);
		}

		/// <summary>
		/// Removes the arity suffix from the language name the regular binding returns, so
		/// "Dictionary`2" becomes "Dictionary". Names without a backtick pass through unchanged.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string NativeRuntimeToLanguageName(Type nativeClass)
		{
			string s = null;
			s = this.regularBinding.NativeRuntimeToLanguageName(nativeClass);
			int pos = s.IndexOf("`");
			if (pos >= 0)
			{
				return s.Substring(0, pos);
			}
			return s;
		}

		/// <summary>
		/// The three rewrites are exclusive and are checked in order. A nested name turns '+' into
		/// '.', so "Outer+Inner" becomes "Outer.Inner". A by-reference name loses '&amp;', so
		/// "Int32&amp;" becomes "Int32". Only a name with neither character has its backtick suffix
		/// cut. A name such as "Outer`1+Inner" therefore keeps its suffix and becomes
		/// "Outer`1.Inner".
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override string NativeRuntimeToLanguageName(string runtimeName)
		{
			if (runtimeName.LastIndexOf('+') != -1)
			{
				return ((string)runtimeName.Clone()).Replace("+", ".");
			}
			else if (runtimeName.LastIndexOf('&') != -1)
			{
				return ((string)runtimeName.Clone()).Replace("&", "");
			}
			int index = runtimeName.IndexOf("`");
			if (index >= 0)
			{
				return runtimeName.Substring(0,index);
			}
			return runtimeName;
		}

		/// <summary>
		/// Returns null unless the declaring class has a native type and every parameter type
		/// resolves to a native class. The lookup then needs an exact match on parameter types, and
		/// Type.GetConstructor returns null when nothing matches.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override ConstructorInfo GetNativeConstructor(IlrConstructor constructor)
		{
			IlrClass declaringClass = constructor.GetDeclaringClass();
			if ((declaringClass != null) && (declaringClass.GetNativeClass() != null))
			{
				Type[] nativeParameterClasses = this.GetNativeParameterClasses(constructor.GetParameters());
				if (nativeParameterClasses != null)
				{
					return declaringClass.GetNativeClass().GetConstructor(nativeParameterClasses);
				}
			}
			return null;
		}

		/// <summary>
		/// Same resolution as for constructors, with the model method's name added to the lookup.
		/// Overloads are told apart only by their native parameter types.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override MethodInfo GetNativeMethod(IlrMethod method)
		{
			IlrClass declaringClass = method.GetDeclaringClass();
			if ((declaringClass != null) && (declaringClass.GetNativeClass() != null))
			{
				Type[] nativeParameterClasses = this.GetNativeParameterClasses(method.GetParameters());
				if (nativeParameterClasses != null)
				{
					return declaringClass.GetNativeClass().GetMethod(method.GetName(), nativeParameterClasses);
				}
			}
			return null;
		}

		/// <summary>
		/// Fields are matched by name alone, and Type.GetField with only a name searches public
		/// fields.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override FieldInfo GetNativeField(IlrAttribute attribute)
		{
			FieldInfo field = null;
			IlrClass declaringClass = attribute.GetDeclaringClass();
			if ((declaringClass != null) && (declaringClass.GetNativeClass() != null))
			{
				field = declaringClass.GetNativeClass().GetField(attribute.GetName());
			}
			return field;
		}

		private bool IsRawClass(IlrType clazz)
		{
			return false;
		}

		/// <summary>
		/// The field type is mapped with the declaring class's type parameters bound. A field of
		/// type T in a generic class therefore maps to that class's existing variable T rather than
		/// to a newly made one.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override IlrType GetAttributeType(Mutable.IlrMutableAttribute attribute)
		{
			if (this.IsRawClass(attribute.GetDeclaringClass()))
			{
				return this.regularBinding.GetAttributeType(attribute);
			}
			Type type = attribute.GetNativeField().FieldType;
			IDictionary bindings = new Hashtable();
			this.PutClassBindings(bindings, attribute.GetDeclaringClass());
			return this.MapType(bindings, attribute.GetMutableObjectModel(), type);
		}

		/// <summary>
		/// Bindings hold both the class and the method type parameters, so a return type can use
		/// either kind.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override IlrType GetReturnType(Mutable.IlrMutableMethod method)
		{
			if (this.IsRawClass(method.GetDeclaringClass()))
			{
				return this.regularBinding.GetReturnType(method);
			}
			MethodInfo methodInfo = method.GetNativeMethod();
			Type type = methodInfo.ReturnType;
			IDictionary bindings = new Hashtable();
			this.PutMethodBindings(bindings, method);
			return this.MapType(bindings, method.GetMutableObjectModel(), type);
		}

		/// <summary>
		/// A property with no native type maps to null; otherwise its type is mapped against the
		/// declaring class's type parameters.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override IlrType GetPropertyType(Mutable.IlrMutableComponentProperty property)
		{
			if (this.IsRawClass(property.GetDeclaringClass()))
			{
				return this.regularBinding.GetPropertyType(property);
			}
			Type type = property.GetNativeDescriptor().PropertyType;
			if (type == null)
			{
				return null;
			}
			IDictionary bindings = new Hashtable();
			this.PutClassBindings(bindings, property.GetDeclaringClass());
			return this.MapType(bindings, property.GetMutableObjectModel(), type);
		}

		/// <summary>
		/// Cases are tried in a fixed order. A type with no generic arguments, that is not a
		/// generic parameter and contains none, becomes a plain type reference. Any other type not
		/// covered below gives null.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected IlrType MapType(IDictionary bindings, Mutable.IlrMutableObjectModel model, Type type)
		{
			if (!(IlrFramework2Binding.genericsReflect.HasGenericArguments(type) || IlrFramework2Binding.genericsReflect.IsGenericParameter(type) || IlrFramework2Binding.genericsReflect.ContainsGenericParameters(type)))
			{
				return model.GetTypeReference(type);
			}
			// A constructed or open generic type has each argument mapped recursively, and the
			// class is then resolved by its language name. For example, Dictionary<string,
			// List<T>> becomes "Dictionary" with a string reference and "List" over T's binding.
			if (IlrFramework2Binding.genericsReflect.HasGenericArguments(type))
			{
				if (type.IsArray)
				{
					return this.MapArrayType(bindings, model, type);
				}
				Type[] genericArguments = IlrFramework2Binding.genericsReflect.GetGenericArguments(type);
				IlrType[] typeParameters = new IlrType[genericArguments.Length];
				for (int i = 0; (i < genericArguments.Length); i = (i + 1))
				{
					typeParameters[i] = this.MapType(bindings, model, genericArguments[i]);
				}
				return model.MapNativeClass(this.NativeRuntimeToLanguageName(type), typeParameters);
			}
			else if (IlrFramework2Binding.genericsReflect.IsGenericParameter(type))
			{
				// Generic parameters are found by Type.Name, so a class T and a method T share one
				// key, and the entry put last wins.
				object res = bindings[type.Name];
				if (res != null)
				{
					return (IlrType) res;
				}
				// A parameter not found in the bindings is mapped through its first constraint
				// instead.
				return this.MapTypeVariable(bindings, model, type);
			}
			else if (type.IsArray && IlrFramework2Binding.genericsReflect.ContainsGenericParameters(type))
			{
				return this.MapArrayType(bindings, model, type);
			}
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PropertyInfo GetNativeDescriptor(IlrComponentProperty property)
		{
			return this.regularBinding.GetNativeDescriptor(property);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override Type GetNativeArrayClass(IlrType type)
		{
			return this.regularBinding.GetNativeArrayClass(type);
		}

		/// <summary>
		/// Reads every constructor the shared member reflector returns. In complete mode all of
		/// them are created; otherwise only those whose parameter list matches no constructor
		/// already in currentConstructors.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void CreateConstructors(bool complete, Mutable.IlrMutableClass clazz, IList currentConstructors, Mutable.IlrModelFactory modelFactory)
		{
			ConstructorInfo[] constructors = IlrNativeBinding.nativeMemberReflector.GetConstructors(clazz.GetNativeClass());
			for (int i = 0; (i < constructors.Length); i = (i + 1))
			{
				if ((complete || (IlrNativeBinding.GetConstructor(currentConstructors, constructors[i].GetParameters()) == null)))
				{
					this.CreateConstructor(clazz, constructors[i], modelFactory);
				}
			}
		}

		/// <summary>
		/// Holds the lazily built table from runtime operator method names to operator symbols,
		/// shared across instances.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private static Hashtable operators;

		/// <summary>
		/// Only methods declared by the native class itself are modelled; inherited ones are left
		/// to their own classes. The method decides a model name and a kind for each, then creates
		/// it only if it is not already known.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void CreateMethods(ISet existingMethodNames, Mutable.IlrMutableClass clazz, IlrMethodCollection currentMethods, Mutable.IlrModelFactory modelFactory)
		{
			MethodInfo[] methods = IlrNativeBinding.nativeMemberReflector.GetMethods(clazz.GetNativeClass());
			int num = methods.Length;
			for (int i = 0; i < num; i++)
			{
				MethodInfo methodInfo = methods[i];
				if (methodInfo.DeclaringType == clazz.GetNativeClass())
				{
					methodInfo.GetParameters();
					string name;
					bool flag = false;
					bool isExplicit = false;
					bool isImplicit = false;
					// Conversion operators are named after their target type's language name; for
					// example, an explicit conversion to System.Int32 is named "System.Int32".
					// Other operators take their symbol from the table. Special-name methods that
					// are not in the table, such as property accessors, keep their runtime name
					// and are created as ordinary methods.
					if (methodInfo.IsSpecialName)
					{
						if (methodInfo.Name.Equals("op_Explicit"))
						{
							flag = true;
							isExplicit = true;
							name = this.NativeRuntimeToLanguageName(methodInfo.ReturnType.FullName);
						}
						else if (methodInfo.Name.Equals("op_Implicit"))
						{
							flag = true;
							isImplicit = true;
							name = this.NativeRuntimeToLanguageName(methodInfo.ReturnType.FullName);
						}
						else
						{
							string specialMethodName = this.GetSpecialMethodName(methodInfo);
							if (specialMethodName != null)
							{
								name = specialMethodName;
								flag = true;
							}
							else
							{
								name = methodInfo.Name;
							} 
						}
					}
					else
					{
						name = methodInfo.Name;
					}
					// A method is created when no name set is supplied, when its name is new, or
					// when no existing method has that name with these parameters. Overloads of an
					// existing name are therefore still added.
					if (existingMethodNames == null || !existingMethodNames.Contains(name) || IlrCSharpBinding.GetMethod(currentMethods, name, methodInfo.GetParameters()) == null)
					{
						if (flag)
						{
							if (isExplicit || isImplicit)
							{
								modelFactory.CreateCastOperator(clazz, name, methodInfo, isImplicit);
							}
							else
							{
								modelFactory.CreateOperator(clazz, name, methodInfo);
							}
						}
						else
						{
							Mutable.IlrMutableMethod ilrMutableMethod = modelFactory.CreateMethod(clazz, methodInfo);
							ParameterInfo[] parameters = methodInfo.GetParameters();
							// A ParamArrayAttribute on the last parameter, as with params object[]
							// args, marks the model method as variable-argument. This check
							// applies only to ordinary methods, not to operators.
							if (parameters.Length > 0)
							{
								object[] customAttributes = parameters[parameters.Length - 1].GetCustomAttributes(true);
								foreach (object o in customAttributes)
								{
									if (o is ParamArrayAttribute)
										ilrMutableMethod.SetVarArgs(true);
								}
								
							}
						}
					}
				}
			}
		}

		protected bool AcceptMethod(IlrClass clazz, MethodInfo method)
		{
			return base.AcceptMethod(clazz, method);
		}

		/// <summary>
		/// Creates the model method directly, with none of the duplicate, operator or params
		/// handling that CreateMethods applies.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void CreateMethod(Mutable.IlrMutableClass clazz, MethodInfo method, Mutable.IlrModelFactory modelFactory)
		{
			modelFactory.CreateMethod(clazz, method);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected void CreateConstructor(Mutable.IlrMutableClass clazz, ConstructorInfo constructor, Mutable.IlrModelFactory modelFactory)
		{
			modelFactory.CreateConstructor(clazz, constructor);
		}

		/// <summary>
		/// Forwards to the shared MethodBase overload below.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void CreateTypeParameters(Mutable.IlrMutableClass clazz, Mutable.IlrMutableMethod ilrMethod, MethodInfo method)
		{
			if (!this.IsRawClass(clazz))
			{
				this.CreateTypeParameters(method, clazz, ilrMethod);
			}
		}

		/// <summary>
		/// A constructor model is accepted where the shared overload expects a method model, so
		/// constructors go through the same type-parameter logic.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void CreateTypeParameters(Mutable.IlrMutableClass clazz, Mutable.IlrMutableConstructor ilrConstructor, ConstructorInfo constructor)
		{
			if (!this.IsRawClass(clazz))
			{
				this.CreateTypeParameters(constructor, clazz, ilrConstructor);
			}
		}

		/// <summary>
		/// The bindings start with the class's type parameters, so a method constraint can refer to
		/// a class parameter. Method type variables are then created and bound in the same two
		/// passes used for generic definitions. Type parameters are set on the model method only
		/// when at least one argument exists.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected void CreateTypeParameters(MethodBase genericDeclaration, Mutable.IlrMutableClass clazz, Mutable.IlrMutableMethod ilrMethod)
		{
			if (IlrFramework2Binding.genericsReflect.HasGenericArguments(genericDeclaration))
			{
				Type[] genericArguments = IlrFramework2Binding.genericsReflect.GetGenericArguments(genericDeclaration);
				if (genericArguments.Length != 0)
				{
					IDictionary bindings = new Hashtable();
					this.PutClassBindings(bindings, clazz);
					Mutable.IlrMutableTypeVariable[] typeVariables = new Mutable.IlrMutableTypeVariable[genericArguments.Length];
					for (int i = 0; (i < genericArguments.Length); i = (i + 1))
					{
						Type typeVariable = genericArguments[i];
						Mutable.IlrMutableTypeVariable ilrTypeVariable = this.CreateTypeVariable(bindings, clazz.GetMutableObjectModel(), typeVariable);
						typeVariables[i] = ilrTypeVariable;
					}
					for (int j = 0; (j < genericArguments.Length); j = (j + 1))
					{
						this.BindTypeVariable(bindings, typeVariables[j], genericArguments[j]);
					}
					ilrMethod.SetTypeParameters(typeVariables);
				}
			}
		}

		/// <summary>
		/// Only fields declared by this class are modelled. When not in complete mode, an existing
		/// attribute with the same name blocks creation regardless of its type.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void CreateAttributes(bool complete, Mutable.IlrMutableClass clazz, IDictionary currentAttributes, Mutable.IlrModelFactory modelFactory)
		{
			FieldInfo[] fields = IlrNativeBinding.nativeMemberReflector.GetFields(clazz.GetNativeClass());
			int num = fields.Length;
			for (int i = 0; (i < num); i = (i + 1))
			{
				if (fields[i].DeclaringType == clazz.GetNativeClass())
				{
					if ((complete || (ILOG.CoreRuleEngine.Bom.Util.IlrModelUtilities.GetModelElement(currentAttributes, fields[i].Name) == null)))
					{
						modelFactory.CreateAttribute(clazz, fields[i]);
					}
				}
			}
		}

		/// <summary>
		/// Indexers are checked against existing indexed properties using a single int index. That
		/// array is built once, on the first indexer, and reused for the rest. The plain-property
		/// check that follows is separate from the indexer check, so an indexer with a type passes
		/// both and can be created both ways.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void CreateComponentProperties(bool complete, Mutable.IlrMutableClass clazz, IList currentComponentProperties, IList currentIndexedComponentProperties, Mutable.IlrModelFactory modelFactory)
		{
			PropertyInfo[] properties = this.GetPropertyDescriptors(clazz);
			IlrType[] indexingParameters = null;
			for (int i = 0; (i < properties.Length); i = (i + 1))
			{
				string propertyName = properties[i].Name;
				if ((properties[i].GetIndexParameters().Length > 0))
				{
					if ((indexingParameters == null))
					{
						indexingParameters = new IlrType[] { clazz.GetObjectModel().GetIntType() };
					}
					if ((complete || (ILOG.CoreRuleEngine.Bom.Util.IlrClassUtilities.GetIndexedComponentProperty(currentIndexedComponentProperties, propertyName, indexingParameters) == null)))
					{
						modelFactory.CreateIndexedComponentProperty(clazz, properties[i]);
					}
				}
				if (properties[i].PropertyType != null)
				{
					if ((complete || (ILOG.CoreRuleEngine.Bom.Util.IlrModelUtilities.GetModelElement(currentComponentProperties, propertyName) == null)))
					{
						modelFactory.CreateComponentProperty(clazz, properties[i]);
					}
				}
			}
		}

		/// <summary>
		/// Returns null as soon as any parameter is still a type variable, because no closed native
		/// type can be built from it. Otherwise the native classes of the parameters are collected
		/// in order and handed to the helper for binding.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override Type BindGenericClass(IlrClass clazz, Type genericClass, IlrType[] typeParameters)
		{
			Type[] classes = new Type[typeParameters.Length];
			for (int i = 0; (i < typeParameters.Length); i = (i + 1))
			{
				IlrType type = typeParameters[i];
				if (type is IlrTypeVariable)
				{
					return null;
				}
				classes[i] = type.GetNativeClass();
			}
			return IlrFramework2Binding.genericsReflect.Bind(genericClass, classes);
		}

		/// <summary>
		/// Unlike BindGenericClass, this does no type-variable check: each parameter's native class
		/// is passed to the helper as it comes.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override MethodInfo BindGenericMethod(IlrMethod method, MethodInfo genericMethod, IlrType[] typeParameters)
		{
			Type[] classes = new Type[typeParameters.Length];
			for (int i = 0; (i < typeParameters.Length); i = (i + 1))
			{
				IlrType type = typeParameters[i];
				classes[i] = type.GetNativeClass();
			}
			return IlrFramework2Binding.genericsReflect.Bind(genericMethod, classes);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override PropertyInfo[] GetPropertyDescriptors(IlrClass clazz)
		{
			return this.regularBinding.GetPropertyDescriptors(clazz);
		}

		/// <summary>
		/// Only the first index parameter is modelled, under the fixed name "Index", so this[int i,
		/// int j] produces a single int parameter.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void CreateIndexedComponentPropertyParameters(Mutable.IlrMutableIndexedComponentProperty property, Mutable.IlrModelFactory modelFactory)
		{
			PropertyInfo desc = property.GetNativeDescriptor();
			if (desc.GetIndexParameters().Length > 0)
			{
				IlrClass indexClass = (IlrClass)property.GetObjectModel().MapNativeClass(desc.GetIndexParameters()[0].ParameterType);
				modelFactory.CreateParameter(property, "Index", indexClass);
			}
		}

		/// <summary>
		/// Adds each class type parameter under its name; a class without generic info adds
		/// nothing.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected void PutClassBindings(IDictionary bindings, IlrClass clazz)
		{
			if (clazz.GetGenericInfo() != null)
			{
				IlrType[] context = clazz.GetGenericInfo().GetTypeParameters();
				for (int i = 0; (i < context.Length); i = (i + 1))
				{
					bindings[context[i].GetName()] = context[i];
				}
			}
		}

		/// <summary>
		/// Method parameters are added after the class ones, so a method's T replaces the class's T
		/// in the table.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected void PutMethodBindings(IDictionary bindings, IlrMethod method)
		{
			this.PutClassBindings(bindings, method.GetDeclaringClass());
			if (method.GetGenericInfo() != null)
			{
				IlrType[] context = method.GetGenericInfo().GetTypeParameters();
				for (int i = 0; (i < context.Length); i = (i + 1))
				{
					bindings[context[i].GetName()] = context[i];
				}
			}
		}

		/// <summary>
		/// The list holds the mapped base type first, followed by every interface GetInterfaces
		/// reports, in that order. Type.BaseType is null for interfaces and for System.Object, and
		/// in that case the list holds only interfaces, with its capacity sized to match. All
		/// entries are mapped against the class's own type parameters.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override IList CreateSuperClasses(Mutable.IlrMutableClass ilrMutableClass)
		{
			if (this.IsRawClass(ilrMutableClass))
			{
				return this.regularBinding.CreateSuperClasses(ilrMutableClass);
			}
			IDictionary bindings = new Hashtable();
			this.PutClassBindings(bindings, ilrMutableClass);
			Type nativeClass = ilrMutableClass.GetNativeClass();
			Type super = nativeClass.BaseType;
			Type[] interfaces = nativeClass.GetInterfaces();
			int interfaceLength = interfaces.Length;
			ArrayList list;
			IlrClass nativeSuperClass;
			if (super != null)
			{
				nativeSuperClass = (IlrClass)this.MapType(bindings, ilrMutableClass.GetMutableObjectModel(), super);
				list = new ArrayList((interfaceLength + 1));
				list.Add(nativeSuperClass);
			}
			else
			{
				list = new ArrayList(interfaceLength);
			}
			for (int i = 0; (i < interfaceLength); i = (i + 1))
			{
				nativeSuperClass = (IlrClass)this.MapType(bindings, ilrMutableClass.GetMutableObjectModel(), interfaces[i]);
				list.Add(nativeSuperClass);
			}
			return list;
		}

		/// <summary>
		/// Reads the native method's parameters and builds model parameters from them, with the
		/// type parameters in scope.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void GetParameters(Mutable.IlrMutableMethod method, Mutable.IlrModelFactory modelFactory)
		{
			if (this.IsRawClass(method.GetDeclaringClass()))
			{
				this.regularBinding.GetParameters(method, modelFactory);
			}
			else
			{
				ParameterInfo[] javaTypes = method.GetNativeMethod().GetParameters();
				this.CreateParameters(javaTypes, method, modelFactory);
			}
		}

		/// <summary>
		/// Same as the method overload, reading the parameters from the native constructor.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void GetParameters(Mutable.IlrMutableConstructor constructor, Mutable.IlrModelFactory modelFactory)
		{
			if (this.IsRawClass(constructor.GetDeclaringClass()))
			{
				this.regularBinding.GetParameters(constructor, modelFactory);
			}
			else
			{
				ParameterInfo[] javaTypes = constructor.GetNativeConstructor().GetParameters();
				this.CreateParameters(javaTypes, constructor, modelFactory);
			}
		}

		/// <summary>
		/// Native parameter names are not used. A single parameter is named "arg", while several
		/// are named "arg1", "arg2" and so on. An empty or null array creates nothing. Each type is
		/// mapped with the class and method type parameters bound.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void CreateParameters(ParameterInfo[] javaTypes, Mutable.IlrMutableMethod method, Mutable.IlrModelFactory modelFactory)
		{
			if ((javaTypes != null))
			{
				IDictionary bindings = new Hashtable();
				this.PutMethodBindings(bindings, method);
				int multiParams = javaTypes.Length;
				for (int i = 0; (i < multiParams); i = (i + 1))
				{
					string parameterName = (multiParams > 1 ? (("arg" + (i + 1))) : "arg");
					IlrType typeRef = this.MapType(bindings, method.GetMutableObjectModel(), javaTypes[i].ParameterType);
					modelFactory.CreateParameter(method, parameterName, typeRef);
				}
			}
		}

		/// <summary>
		/// Registers the new variable under its runtime name, replacing any earlier entry with that
		/// name, such as a class parameter shadowed by a method parameter.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private Mutable.IlrMutableTypeVariable CreateTypeVariable(IDictionary bindings, Mutable.IlrMutableObjectModel model, Type typeVariable)
		{
			Mutable.IlrMutableTypeVariable ilrTypeVariable = model.GetModelFactory().CreateTypeVariable(typeVariable.Name);
			bindings[typeVariable.Name] = ilrTypeVariable;
			return ilrTypeVariable;
		}

		/// <summary>
		/// Bounds are set only for real generic parameters. Each constraint is mapped with the
		/// shared bindings, so it can refer to sibling variables. A null constraint array leaves
		/// the bounds null, while an empty one gives an empty bound list.
		/// </summary>
		private void BindTypeVariable(IDictionary bindings, Mutable.IlrMutableTypeVariable ilrTypeVariable, Type typeVariable)
		{
			IlrType[] constraintClasses = null;
			if (IlrFramework2Binding.genericsReflect.IsGenericParameter(typeVariable))
			{
				Type[] upperBounds = IlrFramework2Binding.genericsReflect.GetGenericParameterConstraints(typeVariable);
				if (upperBounds != null)
				{
					constraintClasses = new IlrType[upperBounds.Length];
					for (int i = 0; (i < upperBounds.Length); i = (i + 1))
					{
						constraintClasses[i] = this.MapType(bindings, ilrTypeVariable.GetMutableObjectModel(), upperBounds[i]);
					}
				}
				ilrTypeVariable.SetBounds(constraintClasses);
			}
		}

		/// <summary>
		/// Expects at least one constraint and uses only the first. A generic constraint is reduced
		/// to its generic definition, so T : IList&lt;int&gt; maps to the IList definition.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrType MapTypeVariable(IDictionary bindings, Mutable.IlrMutableObjectModel model, Type typeVariable)
		{
			Type generic = IlrFramework2Binding.genericsReflect.GetGenericParameterConstraints(typeVariable)[0];
			if (IlrFramework2Binding.genericsReflect.HasGenericArguments(generic))
			{
				return model.GetClassReference(IlrFramework2Binding.genericsReflect.GetGenericTypeDefinition(generic));
			}
			return model.GetClassReference(generic);
		}

		/// <summary>
		/// Maps the element type with the same bindings and then asks the mapped element for its
		/// array type.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		private IlrType MapArrayType(IDictionary bindings, Mutable.IlrMutableObjectModel model, Type arrayType)
		{
			IlrType ilrComponentClass = this.MapType(bindings, model, arrayType.GetElementType());
			return ilrComponentClass.GetArrayType();
		}

		/// <summary>
		/// Looks up operator method names, for example "op_Addition" gives "+". A name that is not
		/// in the table returns null, which CreateMethods treats as an ordinary method name.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected string GetSpecialMethodName(MethodInfo methodInfo)
		{
			// The table is built lazily on first use, published once filled, and shared by all
			// instances. Unary and binary plus and minus share the symbols "+" and "-". Conversion operators are not listed
			// because they are handled before this lookup.
			if (operators== null)
			{
				Hashtable table = new Hashtable();
				table.Add("op_Equality", "==");
				table.Add("op_Inequality", "!=");
				table.Add("op_GreaterThan", ">");
				table.Add("op_GreaterThanOrEqual", ">=");
				table.Add("op_LessThan", "<");
				table.Add("op_LessThanOrEqual", "<=");
				table.Add("op_True", "true");
				table.Add("op_False", "false");
				table.Add("op_LogicalNot", "!");
				table.Add("op_BitwiseAnd", "&");
				table.Add("op_BitwiseOr", "|");
				table.Add("op_ExclusiveOr", "^");
				table.Add("op_OnesComplement", "~");
				table.Add("op_UnaryPlus", "+");
				table.Add("op_UnaryNegation", "-");
				table.Add("op_Increment", "++");
				table.Add("op_Decrement", "--");
				table.Add("op_Addition", "+");
				table.Add("op_Subtraction", "-");
				table.Add("op_Multiply", "*");
				table.Add("op_Division", "/");
				table.Add("op_Modulus", "%");
				table.Add("op_LeftShift", "<<");
				table.Add("op_RightShift", ">>");
				operators = table;
			}
			String methodName = (String)operators[methodInfo.Name];
			return methodName;
		}
	}
}
