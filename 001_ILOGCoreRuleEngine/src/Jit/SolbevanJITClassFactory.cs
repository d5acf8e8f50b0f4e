/*
 * Builds an in-memory description of a class, enum or annotation type that is being generated. It
 * holds the type's names, supertypes, type parameters, fields, constructors, methods, properties,
 * static initializers and referenced types, and also answers the read-only type queries of
 * SolbevanJITType. Names are kept as one parsed full name, from which the full name, package name,
 * simple name and descriptor strings are derived lazily and cached until a name or type parameter
 * change invalidates them. Kind-specific work goes to an adapter made by the reflect object: the
 * public constructors and Clear run its preparation once, and Complete runs its completion once
 * until the next Clear. Members are created through New/Add pairs, kept in ordered lists that the
 * nested comparers can sort, and walked in list order by the Visit methods, while generic
 * instances and array types are cached per factory.
 */
using System;
using System.Collections.Generic;
using ILOG.CoreRuleEngine.Jit.Lang;
using ILOG.J2CsMapping.Reflect;
using ILOG.J2CsMapping.Util;
using ILOG.J2CsMapping;
using ILOG.J2CsMapping.Collections.Generics;
namespace ILOG.CoreRuleEngine.Jit
{
	/// <summary>
	/// Serves both as the builder of the generated type and as its SolbevanJITType view, so the
	/// same object is handed to each member factory it creates and used as the type of its own enum
	/// constants.
	/// </summary>
	public class SolbevanJITClassFactory : SolbevanJITMemberFactory, SolbevanJITType
	{
		/// <summary>
		/// Starting values of the version pair returned by GetMajorVersion and GetMinorVersion;
		/// Clear restores them.
		/// </summary>
		public const int DEFAULT_MAJOR_VERSION = 45;
		public const int DEFAULT_MINOR_VERSION = 3;
		/// <summary>
		/// Kind codes stored in typeKind. Prepare, Complete and GetKind switch on these three
		/// values; any other value makes Prepare and Complete do nothing and GetKind return -1.
		/// </summary>
		public const int CLASS_TYPE = 0;
		public const int ENUM_TYPE = 1;
		public const int ANNOTATION_TYPE = 2;
		private int majorVersion = DEFAULT_MAJOR_VERSION;
		private int minorVersion = DEFAULT_MINOR_VERSION;
		/// <summary>
		/// Single source of the type's name; the four string fields below are caches derived from
		/// it and reset to null by ClearDerivedNames.
		/// </summary>
		private SolbevanJITParsedClassName parsedFullName = null;
		private string fullName = null;
		private string packageName = null;
		private string name = null;
		private string descriptor = null;
		/// <summary>
		/// Null until SetSuperClass is called; AddDefaultConstructor reads it to find the super
		/// constructor.
		/// </summary>
		private SolbevanJITType superClass = null;
		/// <summary>
		/// The public constructors create these collections once; the Clear* methods empty them in
		/// place and never replace them.
		/// </summary>
		private readonly IList<SolbevanJITType> superInterfaces;
		/// <summary>
		/// Defaults to this factory itself; SetRawType can point it elsewhere and Clear points it
		/// back.
		/// </summary>
		private SolbevanJITType rawType;
		private readonly IList<SolbevanJITType> typeParameters;
		private readonly IList<SolbevanJITFieldFactory> fields;
		private readonly IList<SolbevanJITConstructorFactory> constructors;
		private readonly IList<SolbevanJITMethodFactory> methods;
		/// <summary>
		/// Name index over methods: each key maps to the methods registered under it through
		/// AddMethodName, in registration order.
		/// </summary>
		private readonly IDictionary<string, IList<SolbevanJITMethod>> methodsByName;
		private readonly IList<SolbevanJITPropertyFactory> properties;
		private readonly IList<SolbevanJITStat> classInitializers;
		/// <summary>
		/// Duplicate-free lists; the index that AddClassReference or AddTypeReference returns for a
		/// type is its position here.
		/// </summary>
		private readonly IList<SolbevanJITType> classReferences;
		private readonly IList<SolbevanJITType> typeReferences;
		/// <summary>
		/// Lazily grown cache in which slot k holds the array type with k + 1 dimensions.
		/// </summary>
		private SolbevanJITType[] arrayTypes = null;
		/// <summary>
		/// Only the constructors set the kind; Clear keeps it.
		/// </summary>
		private int typeKind = CLASS_TYPE;
		/// <summary>
		/// Each enum constant is stored both here and in fields, and its position in this list is
		/// its ordinal.
		/// </summary>
		private readonly IList<SolbevanJITEnumFieldFactory> enumFields;
		private SolbevanJITType underlyingType = null;
		/// <summary>
		/// These guards make Prepare and Complete run their adapter step at most once between Clear
		/// calls.
		/// </summary>
		private bool prepared = false;
		private bool completed = false;
		/// <summary>
		/// The adapter getters below write the enum or annotation adapter into classAdapter as well
		/// and null out the other kind, so only one kind adapter stays cached.
		/// </summary>
		private SolbevanJITClassFactoryAdapter classAdapter = null;
		private SolbevanJITEnumFactoryAdapter enumAdapter = null;
		private SolbevanJITAnnotationFactoryAdapter annotationAdapter = null;
		/// <summary>
		/// Cache of generic instances keyed by themselves; created on first use and dropped by
		/// Clear.
		/// </summary>
		private IDictionary<SolbevanJITGenericTypeInstance, SolbevanJITGenericTypeInstance> instantiatedTypes = null;
		/// <summary>
		/// Creates no collections, reflect link or adapters, and skips Prepare; the list-based
		/// members rely on the lists that only the public constructors create.
		/// </summary>
		protected internal SolbevanJITClassFactory()
		{
			majorVersion = DEFAULT_MAJOR_VERSION;
			minorVersion = DEFAULT_MINOR_VERSION;
			parsedFullName = null;
			fullName = null;
			packageName = null;
			name = null;
			descriptor = null;
			superClass = null;
			superInterfaces = null;
			rawType = null;
			typeParameters = null;
			fields = null;
			constructors = null;
			methods = null;
			methodsByName = null;
			properties = null;
			classInitializers = null;
			classReferences = null;
			typeReferences = null;
			arrayTypes = null;
			typeKind = CLASS_TYPE;
			enumFields = null;
			underlyingType = null;
			prepared = false;
			completed = false;
			classAdapter = null;
			enumAdapter = null;
			annotationAdapter = null;
			instantiatedTypes = null;
		}
		public SolbevanJITClassFactory(SolbevanJITReflect reflect)
			: this(reflect, CLASS_TYPE)
		{
		}
		/// <summary>
		/// typeKind_0 is expected to be one of the three kind constants. Prepare runs after every
		/// field is set, so the adapter is created and prepared against the initialised lists.
		/// </summary>
		public SolbevanJITClassFactory(SolbevanJITReflect reflect, int typeKind_0)
			: base(reflect)
		{
			majorVersion = DEFAULT_MAJOR_VERSION;
			minorVersion = DEFAULT_MINOR_VERSION;
			parsedFullName = null;
			fullName = null;
			packageName = null;
			name = null;
			descriptor = null;
			superClass = null;
			superInterfaces = new List<SolbevanJITType>();
			rawType = this;
			typeParameters = new List<SolbevanJITType>();
			fields = new List<SolbevanJITFieldFactory>();
			constructors = new List<SolbevanJITConstructorFactory>();
			methods = new List<SolbevanJITMethodFactory>();
			methodsByName = new Dictionary<string, IList<SolbevanJITMethod>>();
			properties = new List<SolbevanJITPropertyFactory>();
			classInitializers = new List<SolbevanJITStat>();
			classReferences = new List<SolbevanJITType>();
			typeReferences = new List<SolbevanJITType>();
			typeKind = typeKind_0;
			enumFields = new List<SolbevanJITEnumFieldFactory>();
			underlyingType = null;
			arrayTypes = null;
			prepared = false;
			completed = false;
			classAdapter = null;
			enumAdapter = null;
			annotationAdapter = null;
			instantiatedTypes = null;
			Prepare();
		}
		/// <summary>
		/// Returns the factory to a fresh state of the same kind. Base state, names, versions,
		/// supertypes, members and caches are cleared, and properties are dropped without clearing
		/// their methods. The adapters are discarded so that Prepare builds and prepares a new one.
		/// </summary>
		public override void Clear()
		{
			base.Clear();
			majorVersion = DEFAULT_MAJOR_VERSION;
			minorVersion = DEFAULT_MINOR_VERSION;
			parsedFullName = null;
			fullName = null;
			packageName = null;
			name = null;
			descriptor = null;
			SetSuperClass(null);
			ClearSuperInterfaces();
			rawType = this;
			ClearTypeParameters();
			ClearFields();
			ClearConstructors();
			ClearMethods();
			ClearProperties(false);
			ClearClassInitializers();
			ClearClassReferences();
			ClearTypeReferences();
			arrayTypes = null;
			underlyingType = null;
			// Both flags must be reset before Prepare is called; otherwise its guard would skip
			// preparing the fresh adapter.
			prepared = false;
			completed = false;
			classAdapter = null;
			enumAdapter = null;
			annotationAdapter = null;
			instantiatedTypes = null;
			Prepare();
		}
		/// <summary>
		/// Runs the kind's preparation step once; the adapter getter creates the adapter on first
		/// use.
		/// </summary>
		private void Prepare()
		{
			if (!prepared)
			{
				prepared = true;
				switch (typeKind)
				{
					case CLASS_TYPE:
					{
						SolbevanJITClassFactoryAdapter adapter = GetClassFactoryAdapter();
						adapter.PrepareClassFactory();
						break;
					}

					case ENUM_TYPE:
					{
						SolbevanJITEnumFactoryAdapter adapter = GetEnumFactoryAdapter();
						adapter.PrepareEnumFactory();
						break;
					}

					case ANNOTATION_TYPE:
					{
						SolbevanJITAnnotationFactoryAdapter adapter = GetAnnotationFactoryAdapter();
						adapter.PrepareAnnotationFactory();
						break;
					}
				}
			}
		}
		/// <summary>
		/// Runs the kind's completion step once; later calls do nothing until Clear resets
		/// completed.
		/// </summary>
		public void Complete()
		{
			if (!completed)
			{
				completed = true;
				switch (typeKind)
				{
					case CLASS_TYPE:
					{
						SolbevanJITClassFactoryAdapter adapter = GetClassFactoryAdapter();
						adapter.CompleteClassFactory();
						break;
					}

					case ENUM_TYPE:
					{
						SolbevanJITEnumFactoryAdapter adapter = GetEnumFactoryAdapter();
						adapter.CompleteEnumFactory();
						break;
					}

					case ANNOTATION_TYPE:
					{
						SolbevanJITAnnotationFactoryAdapter adapter = GetAnnotationFactoryAdapter();
						adapter.CompleteAnnotationFactory();
						break;
					}
				}
			}
		}
		/// <summary>
		/// The first call always creates a class adapter, even for enum or annotation kinds. For
		/// those kinds the call then returns the kind's own adapter, which the delegated getter
		/// also stores in classAdapter, so later GetGetClassExpr and GetGetTypeExpr calls go
		/// through it.
		/// </summary>
		public SolbevanJITClassFactoryAdapter GetClassFactoryAdapter()
		{
			if (classAdapter == null)
			{
				SolbevanJITReflect reflect = GetReflect();
				classAdapter = reflect.NewClassFactoryAdapter(this);
			}
			if (typeKind == ENUM_TYPE)
			{
				return GetEnumFactoryAdapter();
			}
			if (typeKind == ANNOTATION_TYPE)
			{
				return GetAnnotationFactoryAdapter();
			}
			// For a plain class type, calling this drops any cached enum or annotation adapter; a
			// later enum or annotation request builds a fresh one.
			enumAdapter = null;
			annotationAdapter = null;
			return classAdapter;
		}
		/// <summary>
		/// The enum adapter is stored in classAdapter because it is returned where a class adapter
		/// is expected. The annotation adapter is discarded so that only one kind adapter stays
		/// cached.
		/// </summary>
		public SolbevanJITEnumFactoryAdapter GetEnumFactoryAdapter()
		{
			if (enumAdapter == null)
			{
				SolbevanJITReflect reflect = GetReflect();
				enumAdapter = reflect.NewEnumFactoryAdapter(this);
			}
			classAdapter = enumAdapter;
			annotationAdapter = null;
			return enumAdapter;
		}
		/// <summary>
		/// Mirrors the enum getter: it creates the annotation adapter once, makes it the class
		/// adapter and drops any enum adapter.
		/// </summary>
		public SolbevanJITAnnotationFactoryAdapter GetAnnotationFactoryAdapter()
		{
			if (annotationAdapter == null)
			{
				SolbevanJITReflect reflect = GetReflect();
				annotationAdapter = reflect.NewAnnotationFactoryAdapter(this);
			}
			classAdapter = annotationAdapter;
			enumAdapter = null;
			return annotationAdapter;
		}
		public int GetStackSize()
		{
			return 1;
		}
		/// <summary>
		/// Builds the string from parsedFullName on the first call and caches it until
		/// ClearDerivedNames resets it.
		/// </summary>
		public string GetFullName()
		{
			if (fullName == null)
			{
				fullName = SolbevanJITClassName.GetFullName(parsedFullName);
			}
			return fullName;
		}
		/// <summary>
		/// Replaces the parsed name and then appends the names of the type parameters already
		/// added, so parameters added before or after the name both end up in it. The cached
		/// strings are dropped last so that the next getter rebuilds them from the new name.
		/// </summary>
		public void SetFullName(string fullName_0)
		{
			parsedFullName = SolbevanJITClassName.ParseFullName(fullName_0);
			AddTypeParameterNames();
			ClearDerivedNames();
		}
		/// <summary>
		/// Appends the names in list order, which matches the positions RemoveTypeParameter later
		/// uses.
		/// </summary>
		private void AddTypeParameterNames()
		{
			int n = GetTypeParameterCount();
			for (int i = 0; i < n; i++)
			{
				SolbevanJITType t = GetTypeParameterAt(i);
				SolbevanJITParsedClassName name = t.GetParsedFullName();
				parsedFullName.AddParameter(name);
			}
		}
		private void ClearDerivedNames()
		{
			fullName = null;
			packageName = null;
			name = null;
			descriptor = null;
		}
		public SolbevanJITParsedClassName GetParsedFullName()
		{
			return parsedFullName;
		}
		/// <summary>
		/// Same lazy cache as GetFullName; the simple name and descriptor getters below follow the
		/// same pattern.
		/// </summary>
		public string GetPackageName()
		{
			if (packageName == null)
			{
				packageName = SolbevanJITClassName.GetPackageName(parsedFullName);
			}
			return packageName;
		}
		public string GetSimpleName()
		{
			if (name == null)
			{
				name = SolbevanJITClassName.GetSimpleName(parsedFullName);
			}
			return name;
		}
		public string GetDescriptor()
		{
			if (descriptor == null)
			{
				descriptor = SolbevanJITClassName.GetDescriptor(parsedFullName);
			}
			return descriptor;
		}
		/// <summary>
		/// Returns false for every argument.
		/// </summary>
		public bool IsClass(Type clazz)
		{
			return false;
		}
		public int GetMinorVersion()
		{
			return minorVersion;
		}
		public void SetMinorVersion(int minor)
		{
			minorVersion = minor;
		}
		public int GetMajorVersion()
		{
			return majorVersion;
		}
		public void SetMajorVersion(int major)
		{
			majorVersion = major;
		}
		/// <summary>
		/// The factory itself always reports as a non-array type with no component and zero
		/// dimensions; array forms come from GetArrayType.
		/// </summary>
		public bool IsArray()
		{
			return false;
		}
		public SolbevanJITType GetComponentType()
		{
			return null;
		}
		public int GetDimensionCount()
		{
			return 0;
		}
		public SolbevanJITType GetArrayType()
		{
			return GetArrayType(1);
		}
		/// <summary>
		/// dimensionCount must be at least 1, because it indexes slot dimensionCount - 1; values
		/// below 1 throw. The cache only grows and keeps its entries: with slots for 1 and 2
		/// dimensions, asking for 4 copies both into a length-4 array, then creates the
		/// 4-dimensional type and stores it in slot 3, leaving slot 2 empty until requested.
		/// </summary>
		public SolbevanJITType GetArrayType(int dimensionCount)
		{
			if (arrayTypes == null)
			{
				arrayTypes = new SolbevanJITType[dimensionCount];
			}
			else if (arrayTypes.Length < dimensionCount)
			{
				SolbevanJITType[] arrayNew = new SolbevanJITType[dimensionCount];
				System.Array.Copy((System.Array)arrayTypes, 0, (System.Array)arrayNew, 0, arrayTypes.Length);
				arrayTypes = arrayNew;
			}
			SolbevanJITType arrayType = arrayTypes[dimensionCount - 1];
			if (arrayType == null)
			{
				arrayType = new SolbevanJITArrayType(this, dimensionCount);
				arrayTypes[dimensionCount - 1] = arrayType;
			}
			return arrayType;
		}
		public SolbevanJITType GetSuperClass()
		{
			return superClass;
		}
		public void SetSuperClass(SolbevanJITType superClass_0)
		{
			superClass = superClass_0;
		}
		public int GetSuperInterfaceCount()
		{
			return superInterfaces.Count;
		}
		public SolbevanJITType GetSuperInterfaceAt(int index)
		{
			return superInterfaces[index];
		}
		public void AddSuperInterface(SolbevanJITType superInterface)
		{
			superInterfaces.Add(superInterface);
		}
		/// <summary>
		/// Removes only the first equal entry; an interface that is not in the list is ignored. The
		/// other Remove methods for list members behave the same way.
		/// </summary>
		public void RemoveSuperInterface(SolbevanJITType superInterface)
		{
			int i = superInterfaces.IndexOf(superInterface);
			if (i >= 0)
			{
				Collections.RemoveAt(superInterfaces, i);
			}
		}
		public void ClearSuperInterfaces()
		{
			Collections.Clear(superInterfaces);
		}
		/// <summary>
		/// A type counts as generic exactly when it has at least one type parameter.
		/// </summary>
		public bool IsGeneric()
		{
			int n = GetTypeParameterCount();
			return n > 0;
		}
		public bool IsVariable()
		{
			return false;
		}
		public bool IsWildcard()
		{
			return false;
		}
		public SolbevanJITType GetGenericType()
		{
			return null;
		}
		public SolbevanJITType GetRawType()
		{
			return rawType;
		}
		public void SetRawType(SolbevanJITType type)
		{
			rawType = type;
		}
		public int GetTypeParameterCount()
		{
			return typeParameters.Count;
		}
		public SolbevanJITType GetTypeParameterAt(int index)
		{
			return typeParameters[index];
		}
		/// <summary>
		/// The parameter's parsed name is read before the list changes. If the type already has a
		/// name, the parameter is appended to that name's parameters and the cached strings are
		/// invalidated; without a name yet, SetFullName adds it later.
		/// </summary>
		public void AddTypeParameter(SolbevanJITType parameter)
		{
			SolbevanJITParsedClassName parameterName = parameter.GetParsedFullName();
			typeParameters.Add(parameter);
			if (parsedFullName != null)
			{
				parsedFullName.AddParameter(parameterName);
				ClearDerivedNames();
			}
		}
		/// <summary>
		/// The parameter's list position is used to remove the matching entry from the parsed name,
		/// which keeps both in the same order.
		/// </summary>
		public void RemoveTypeParameter(SolbevanJITType parameter)
		{
			int i = typeParameters.IndexOf(parameter);
			if (i >= 0)
			{
				Collections.RemoveAt(typeParameters, i);
				if (parsedFullName != null)
				{
					parsedFullName.RemoveParameter(i);
					ClearDerivedNames();
				}
			}
		}
		/// <summary>
		/// Also clears the parsed name's parameters and the cached strings when a name exists.
		/// </summary>
		public void ClearTypeParameters()
		{
			Collections.Clear(typeParameters);
			if (parsedFullName != null)
			{
				parsedFullName.ClearParameters();
				ClearDerivedNames();
			}
		}
		public int GetFieldCount()
		{
			return fields.Count;
		}
		public SolbevanJITFieldFactory GetFieldAt(int index)
		{
			return fields[index];
		}
		/// <summary>
		/// NewField creates a field bound to this factory without adding it; AddField also appends
		/// it to the field list.
		/// </summary>
		public SolbevanJITFieldFactory NewField()
		{
			return new SolbevanJITFieldFactory(this);
		}
		public SolbevanJITFieldFactory AddField()
		{
			SolbevanJITFieldFactory @field = NewField();
			fields.Add(@field);
			return @field;
		}
		/// <summary>
		/// The field is also looked up in enumFields. For a non-enum field the as cast gives null,
		/// which is not found there, so only the general list changes.
		/// </summary>
		public void RemoveField(SolbevanJITFieldFactory @field)
		{
			int i = fields.IndexOf(@field);
			if (i >= 0)
			{
				Collections.RemoveAt(fields, i);
			}
			i = enumFields.IndexOf(@field as SolbevanJITEnumFieldFactory);
			if (i >= 0)
			{
				Collections.RemoveAt(enumFields, i);
			}
		}
		public void ClearFields()
		{
			Collections.Clear(fields);
			Collections.Clear(enumFields);
		}
		/// <summary>
		/// Reorders only the general field list; enumFields, and therefore the ordinals, stay as
		/// they were.
		/// </summary>
		public void SortFields(IComparer<SolbevanJITFieldFactory> comparator)
		{
			Collections.Sort(fields, comparator);
		}
		/// <summary>
		/// Default order is an ordinal comparison of field names.
		/// </summary>
		public void SortFields()
		{
			IComparer<SolbevanJITFieldFactory> comparator  = new Anonymous_C3();
			SortFields(comparator);
		}
		public int GetConstructorCount()
		{
			return constructors.Count;
		}
		public SolbevanJITConstructorFactory GetConstructorAt(int index)
		{
			return constructors[index];
		}
		public SolbevanJITConstructorFactory NewConstructor()
		{
			return new SolbevanJITConstructorFactory(this);
		}
		public SolbevanJITConstructorFactory AddConstructor()
		{
			SolbevanJITConstructorFactory ctor = NewConstructor();
			constructors.Add(ctor);
			return ctor;
		}
		public void RemoveConstructor(SolbevanJITConstructorFactory constructor)
		{
			int i = constructors.IndexOf(constructor);
			if (i >= 0)
			{
				Collections.RemoveAt(constructors, i);
			}
		}
		public void ClearConstructors()
		{
			Collections.Clear(constructors);
		}
		public void SortConstructors(IComparer<SolbevanJITConstructorFactory> comparator)
		{
			Collections.Sort(constructors, comparator);
		}
		/// <summary>
		/// Default order puts constructors with fewer parameters first.
		/// </summary>
		public void SortConstructors()
		{
			IComparer<SolbevanJITConstructorFactory> comparator  = new Anonymous_C2();
			SortConstructors(comparator);
		}
		public int GetMethodCount()
		{
			return methods.Count;
		}
		public SolbevanJITMethodFactory GetMethodAt(int index)
		{
			return methods[index];
		}
		public SolbevanJITMethodFactory NewMethod()
		{
			return new SolbevanJITMethodFactory(this);
		}
		/// <summary>
		/// Adds the method to the ordered list only; the by-name index is filled through
		/// AddMethodName.
		/// </summary>
		public SolbevanJITMethodFactory AddMethod()
		{
			SolbevanJITMethodFactory method = NewMethod();
			methods.Add(method);
			return method;
		}
		/// <summary>
		/// Files the method under the name it has at call time and creates the bucket on first use.
		/// A method registered twice appears twice in its bucket.
		/// </summary>
		internal void AddMethodName(SolbevanJITMethodFactory method)
		{
			IList<SolbevanJITMethod> methodsWithSameName = (IList<SolbevanJITMethod>)Collections.Get(methodsByName, method.GetName());
			if (methodsWithSameName == null)
			{
				methodsWithSameName = new List<SolbevanJITMethod>();
				Collections.Put(methodsByName, method.GetName(), methodsWithSameName);
			}
			methodsWithSameName.Add((SolbevanJITMethod)method);
		}
		/// <summary>
		/// The bucket is looked up by the method's current name, so that name must be the one it
		/// was registered under for Remove to find it. An emptied bucket stays in the index, and a
		/// method not in the list is ignored.
		/// </summary>
		public void RemoveMethod(SolbevanJITMethodFactory method)
		{
			int i = methods.IndexOf(method);
			if (i >= 0)
			{
				Collections.RemoveAt(methods, i);
				IList<SolbevanJITMethod> methodsWithSameName = (IList<SolbevanJITMethod>)Collections.Get(methodsByName, method.GetName());
				methodsWithSameName.Remove((SolbevanJITMethod)method);
			}
		}
		/// <summary>
		/// Empties the list and the whole name index.
		/// </summary>
		public void ClearMethods()
		{
			Collections.Clear(methods);
			methodsByName.Clear();
		}
		public void SortMethods(IComparer<SolbevanJITMethodFactory> comparator)
		{
			Collections.Sort(methods, comparator);
		}
		/// <summary>
		/// Default order is by name, then by parameter count.
		/// </summary>
		public void SortMethods()
		{
			IComparer<SolbevanJITMethodFactory> comparator  = new Anonymous_C1();
			SortMethods(comparator);
		}
		public int GetPropertyCount()
		{
			return properties.Count;
		}
		public SolbevanJITPropertyFactory GetPropertyAt(int index)
		{
			return properties[index];
		}
		public SolbevanJITPropertyFactory NewProperty()
		{
			return new SolbevanJITPropertyFactory(this);
		}
		public SolbevanJITPropertyFactory AddProperty()
		{
			SolbevanJITPropertyFactory property = NewProperty();
			properties.Add(property);
			return property;
		}
		/// <summary>
		/// clearMethods decides whether the property's own methods are cleared before it is
		/// dropped. A property that is not in the list is left untouched either way.
		/// </summary>
		public void RemoveProperty(SolbevanJITPropertyFactory property, bool clearMethods)
		{
			int i = properties.IndexOf(property);
			if (i >= 0)
			{
				if (clearMethods)
				{
					property.ClearMethods();
				}
				Collections.RemoveAt(properties, i);
			}
		}
		/// <summary>
		/// With clearMethods set, each property clears its methods before the list is emptied.
		/// </summary>
		public void ClearProperties(bool clearMethods)
		{
			if (clearMethods)
			{
				int n = GetPropertyCount();
				for (int i = 0; i < n; i++)
				{
					SolbevanJITPropertyFactory property = GetPropertyAt(i);
					property.ClearMethods();
				}
			}
			Collections.Clear(properties);
		}
		public int GetClassInitializerCount()
		{
			return classInitializers.Count;
		}
		public SolbevanJITStat GetClassInitializerAt(int index)
		{
			return classInitializers[index];
		}
		public void AddClassInitializer(SolbevanJITStat initializer)
		{
			classInitializers.Add(initializer);
		}
		/// <summary>
		/// Removes the first equal statement, if there is one.
		/// </summary>
		public void RemoveClassInitializer(SolbevanJITStat initializer)
		{
			int i = classInitializers.IndexOf(initializer);
			if (i != -1)
			{
				RemoveClassInitializerAt(i);
			}
		}
		public void RemoveClassInitializerAt(int index)
		{
			Collections.RemoveAt(classInitializers, index);
		}
		public void ClearClassInitializers()
		{
			Collections.Clear(classInitializers);
		}
		public bool IsEnum()
		{
			return typeKind == ENUM_TYPE;
		}
		public SolbevanJITType GetUnderlyingType()
		{
			return underlyingType;
		}
		public void SetUnderlyingType(SolbevanJITType type)
		{
			underlyingType = type;
		}
		public int GetEnumFieldCount()
		{
			return enumFields.Count;
		}
		public SolbevanJITEnumFieldFactory GetEnumFieldAt(int index)
		{
			return enumFields[index];
		}
		/// <summary>
		/// The ordinal is the field's position in enumFields, or -1 when it is not there; removing
		/// or sorting enum fields shifts it.
		/// </summary>
		public int GetEnumFieldOrdinal(SolbevanJITEnumFieldFactory @field)
		{
			return enumFields.IndexOf(@field);
		}
		public SolbevanJITEnumFieldFactory NewEnumField()
		{
			return new SolbevanJITEnumFieldFactory(this);
		}
		/// <summary>
		/// Appends the new constant to both enumFields and fields, so it is counted and visited as
		/// a field too.
		/// </summary>
		public SolbevanJITEnumFieldFactory AddEnumField()
		{
			SolbevanJITEnumFieldFactory @field = NewEnumField();
			// The field takes this enum type as its type, whatever underlying type is set.
			SolbevanJITType type = this;
			@field.SetType(type);
			enumFields.Add(@field);
			fields.Add(@field);
			return @field;
		}
		public SolbevanJITEnumFieldFactory AddEnumField(int modifiers, string name_0)
		{
			SolbevanJITEnumFieldFactory @field = AddEnumField();
			@field.SetModifiers(modifiers);
			@field.SetName(name_0);
			return @field;
		}
		/// <summary>
		/// A null argument array is skipped; an empty one is passed on.
		/// </summary>
		public SolbevanJITEnumFieldFactory AddEnumField(int modifiers, string name_0, params SolbevanJITExpr[] arguments)
		{
			SolbevanJITEnumFieldFactory @field = AddEnumField(modifiers, name_0);
			if (arguments != null)
			{
				@field.AddArguments(arguments);
			}
			return @field;
		}
		public void RemoveEnumField(SolbevanJITEnumFieldFactory @field)
		{
			RemoveField(@field);
		}
		/// <summary>
		/// Removes enum constants from fields by asking each field IsEnumConstant, stepping back
		/// once after each removal so that the next element is not skipped. For [a, E1, b, E2],
		/// removing E1 at index 1 moves b to index 1, which is then checked. After that, enumFields
		/// is emptied.
		/// </summary>
		public void ClearEnumFields()
		{
			int n = fields.Count;
			for (int i = 0; i < n; i++)
			{
				SolbevanJITFieldFactory member = fields[i];
				if (member.IsEnumConstant())
				{
					Collections.RemoveAt(fields, i);
					n--;
					i--;
				}
			}
			Collections.Clear(enumFields);
		}
		public void SortEnumFields(IComparer<SolbevanJITEnumFieldFactory> comparator)
		{
			Collections.Sort(enumFields, comparator);
		}
		public void SortEnumFields()
		{
			IComparer<SolbevanJITEnumFieldFactory> comparator  = new Anonymous_C0();
			SortEnumFields(comparator);
		}
		/// <summary>
		/// Both overloads hand the work to the enum adapter, creating it if needed, and return the
		/// constructor it builds; this form passes null for both parameters and body.
		/// </summary>
		public SolbevanJITConstructorFactory AddEnumConstructor()
		{
			SolbevanJITEnumFactoryAdapter adapter = GetEnumFactoryAdapter();
			return adapter.AddEnumConstructor(null, null);
		}
		public SolbevanJITConstructorFactory AddEnumConstructor(SolbevanJITStat userBody, params SolbevanJITLocal[] userParameters)
		{
			SolbevanJITEnumFactoryAdapter adapter = GetEnumFactoryAdapter();
			return adapter.AddEnumConstructor(userParameters, userBody);
		}
		public bool IsAnnotation()
		{
			return typeKind == ANNOTATION_TYPE;
		}
		public int GetClassReferenceCount()
		{
			return classReferences.Count;
		}
		public SolbevanJITType GetClassReferenceAt(int index)
		{
			return classReferences[index];
		}
		/// <summary>
		/// Returns the type's position and appends it only when no equal entry exists: with [A],
		/// adding B returns 1 and adding A again returns 0.
		/// </summary>
		public int AddClassReference(SolbevanJITType type)
		{
			int i = classReferences.IndexOf(type);
			if (i == -1)
			{
				i = classReferences.Count;
				classReferences.Add(type);
			}
			return i;
		}
		/// <summary>
		/// Delegates to the current adapter, which for enum and annotation kinds is the kind's own
		/// adapter.
		/// </summary>
		public SolbevanJITExpr GetGetClassExpr(SolbevanJITType type)
		{
			SolbevanJITClassFactoryAdapter adapter = GetClassFactoryAdapter();
			return adapter.GetGetClassExpr(type);
		}
		public void ClearClassReferences()
		{
			Collections.Clear(classReferences);
		}
		public int GetTypeReferenceCount()
		{
			return typeReferences.Count;
		}
		public SolbevanJITType GetTypeReferenceAt(int index)
		{
			return typeReferences[index];
		}
		/// <summary>
		/// Same de-duplicating indexing as AddClassReference, over a separate list.
		/// </summary>
		public int AddTypeReference(SolbevanJITType type)
		{
			int i = typeReferences.IndexOf(type);
			if (i == -1)
			{
				i = typeReferences.Count;
				typeReferences.Add(type);
			}
			return i;
		}
		public SolbevanJITExpr GetGetTypeExpr(SolbevanJITType type)
		{
			SolbevanJITClassFactoryAdapter adapter = GetClassFactoryAdapter();
			return adapter.GetGetTypeExpr(type);
		}
		public void ClearTypeReferences()
		{
			Collections.Clear(typeReferences);
		}
		/// <summary>
		/// Sealed, so subclasses keep this dispatch of the whole factory to the visitor.
		/// </summary>
		public sealed override void Accept(SolbevanJITFactoryVisitor visitor)
		{
			visitor.Visit(this);
		}
		/// <summary>
		/// The Visit helpers walk each list in its current order. Enum constants also sit in the
		/// field list, so VisitFields reaches them as well as VisitEnumFields.
		/// </summary>
		public void VisitFields(SolbevanJITFactoryVisitor visitor)
		{
			int n = GetFieldCount();
			for (int i = 0; i < n; i++)
			{
				SolbevanJITFieldFactory field = GetFieldAt(i);
				visitor.Visit(field);
			}
		}
		public void VisitConstructors(SolbevanJITFactoryVisitor visitor)
		{
			int n = GetConstructorCount();
			for (int i = 0; i < n; i++)
			{
				SolbevanJITConstructorFactory constructor = GetConstructorAt(i);
				visitor.Visit(constructor);
			}
		}
		public void VisitMethods(SolbevanJITFactoryVisitor visitor)
		{
			int n = GetMethodCount();
			for (int i = 0; i < n; i++)
			{
				SolbevanJITMethodFactory method = GetMethodAt(i);
				visitor.Visit(method);
			}
		}
		public void VisitProperties(SolbevanJITFactoryVisitor visitor)
		{
			int n = GetPropertyCount();
			for (int i = 0; i < n; i++)
			{
				SolbevanJITPropertyFactory property = GetPropertyAt(i);
				visitor.Visit(property);
			}
		}
		public void VisitEnumFields(SolbevanJITFactoryVisitor visitor)
		{
			int n = GetEnumFieldCount();
			for (int i = 0; i < n; i++)
			{
				SolbevanJITEnumFieldFactory enumField = GetEnumFieldAt(i);
				// The cast selects the visitor overload that takes a field factory.
				visitor.Visit((SolbevanJITFieldFactory)enumField);
			}
		}
		/// <summary>
		/// The GetDeclared members expose the builder's own lists through the read-only type view.
		/// </summary>
		public int GetDeclaredTypeParameterCount()
		{
			return GetTypeParameterCount();
		}
		public SolbevanJITType GetDeclaredTypeParameterAt(int index)
		{
			return GetTypeParameterAt(index);
		}
		public int GetDeclaredFieldCount()
		{
			return GetFieldCount();
		}
		public SolbevanJITField GetDeclaredFieldAt(int index)
		{
			return GetFieldAt(index);
		}
		public int GetDeclaredConstructorCount()
		{
			return GetConstructorCount();
		}
		public SolbevanJITConstructor GetDeclaredConstructorAt(int index)
		{
			return GetConstructorAt(index);
		}
		public int GetDeclaredMethodCount()
		{
			return GetMethodCount();
		}
		public SolbevanJITMethod GetDeclaredMethodAt(int index)
		{
			return GetMethodAt(index);
		}
		/// <summary>
		/// Returns the live bucket, or the shared empty list when the name was never registered;
		/// the bucket of a removed method may be empty rather than absent.
		/// </summary>
		public IList<SolbevanJITMethod> GetDeclaredMethodsByName(string name_0)
		{
			IList<SolbevanJITMethod> result = (IList<SolbevanJITMethod>)Collections.Get(methodsByName, name_0);
			if (result == null)
			{
				return SolbevanJITType_Constants.EMPTY_METHOD_LIST;
			}
			return result;
		}
		public int GetDeclaredPropertyCount()
		{
			return GetPropertyCount();
		}
		public SolbevanJITProperty GetDeclaredPropertyAt(int index)
		{
			return GetPropertyAt(index);
		}
		public int GetDeclaredEnumFieldCount()
		{
			return GetEnumFieldCount();
		}
		public SolbevanJITField GetDeclaredEnumFieldAt(int index)
		{
			return GetEnumFieldAt(index);
		}
		/// <summary>
		/// No type constraints are kept: the count is 0 and every index returns null.
		/// </summary>
		public int GetDeclaredConstraintCount()
		{
			return 0;
		}
		public SolbevanJITTypeConstraint GetDeclaredConstraintAt(int index)
		{
			return null;
		}
		/// <summary>
		/// Returns null when the reflect object rejects the arguments. Otherwise a new instance is
		/// built and looked up in the cache by that type's equality. An equal earlier instance is
		/// returned instead, so repeated requests with equal arguments give the same object, and
		/// the new one is cached only when none exists.
		/// </summary>
		public SolbevanJITType Instantiate(params SolbevanJITType[] arguments)
		{
			SolbevanJITReflect reflect = GetReflect();
			bool canInstantiate = reflect.IsInstantiation(this, arguments);
			if (!canInstantiate)
			{
				return null;
			}
			SolbevanJITGenericTypeInstance result = new SolbevanJITGenericTypeInstance(this, arguments);
			SolbevanJITGenericTypeInstance cachedResult = GetGenericTypeInstance(result);
			if (cachedResult != null)
			{
				return cachedResult;
			}
			PutGenericTypeInstance(result);
			return result;
		}
		/// <summary>
		/// Same checking and caching as the array overload, with a substitution in place of the
		/// arguments; both overloads share one cache.
		/// </summary>
		public SolbevanJITType Instantiate(SolbevanJITTypeSubstitution substitution)
		{
			SolbevanJITReflect reflect = GetReflect();
			bool canInstantiate = reflect.IsInstantiation(this, substitution);
			if (!canInstantiate)
			{
				return null;
			}
			SolbevanJITGenericTypeInstance result = new SolbevanJITGenericTypeInstance(this, substitution);
			SolbevanJITGenericTypeInstance cachedResult = GetGenericTypeInstance(result);
			if (cachedResult != null)
			{
				return cachedResult;
			}
			PutGenericTypeInstance(result);
			return result;
		}
		private SolbevanJITGenericTypeInstance GetGenericTypeInstance(SolbevanJITGenericTypeInstance key)
		{
			if (instantiatedTypes == null)
			{
				return null;
			}
			return (SolbevanJITGenericTypeInstance)Collections.Get(instantiatedTypes, key);
		}
		/// <summary>
		/// The instance serves as both key and value, which lets a later equal key fetch the stored
		/// object.
		/// </summary>
		private void PutGenericTypeInstance(SolbevanJITGenericTypeInstance key)
		{
			if (instantiatedTypes == null)
			{
				instantiatedTypes = new Dictionary<SolbevanJITGenericTypeInstance, SolbevanJITGenericTypeInstance>();
			}
			Collections.Put(instantiatedTypes, key, key);
		}
		public SolbevanJITTypeSubstitution GetTypeSubstitution()
		{
			return null;
		}
		/// <summary>
		/// Picks a code from the kind and, for classes, from the interface modifier. Interface
		/// classes and annotations both give 10, other classes give 9, enums give 12, and an
		/// unknown kind gives -1.
		/// </summary>
		public int GetKind()
		{
			switch (typeKind)
			{
				case CLASS_TYPE:
				{
					int modifiers = GetModifiers();
					if (SolbevanJITModifier.IsInterface(modifiers))
					{
						return 10;
					}
					return 9;
				}

				case ENUM_TYPE:
				{
					return 12;
				}

				case ANNOTATION_TYPE:
				{
					return 10;
				}

				default:
				{
					return -1;
				}
			}
		}
		/// <summary>
		/// The parameter gives the constructor modifiers. The body calls the superclass's default
		/// constructor with no arguments and then returns.
		/// </summary>
		public SolbevanJITConstructorFactory AddDefaultConstructor(int i)
		{
			// The constructor joins the list before its body is built.
			SolbevanJITConstructorFactory @ctor = AddConstructor();
			SolbevanJITReflect reflect = GetReflect();
			SolbevanJITNodeFactory factory = reflect.GetNodeFactory();
			// Reads the superClass field at call time, so a superclass set afterwards does not
			// change this constructor.
			SolbevanJITConstructor superConstructor = reflect.GetDefaultConstructor(this.superClass);
			SolbevanJITExpr @this = @ctor.GetThisExpr();
			SolbevanJITExpr superCall = factory.MakeConstruct(@this, superConstructor, new SolbevanJITExpr[0]);
			SolbevanJITStat superCallStat = factory.MakeStat(superCall);
			SolbevanJITReturnStat returnStat = factory.MakeReturn();
			SolbevanJITBlockStat body = factory.MakeBlock(new SolbevanJITStat[0]);
			body.AddStatement(superCallStat);
			body.AddStatement(returnStat);
			@ctor.SetModifiers(i);
			@ctor.SetBody(body);
			return @ctor;
		}
		/// <summary>
		/// Orders fields by ordinal comparison of names, so culture plays no part and case counts:
		/// B sorts before a.
		/// </summary>
		public sealed class Anonymous_C3 : IComparer<SolbevanJITFieldFactory>
		{
			public int Compare(SolbevanJITFieldFactory f1, SolbevanJITFieldFactory f2)
			{
				string name1 = f1.GetName();
				string name2 = f2.GetName();
				return string.CompareOrdinal(name1, name2);
			}
			public override bool Equals(object o)
			{
				// Equal only to the very same comparer instance.
				return o != null && GetType() == o.GetType() && (object)o == (object)this;
			}
		}
		public sealed class Anonymous_C2 : IComparer<SolbevanJITConstructorFactory>
		{
			public int Compare(SolbevanJITConstructorFactory c1, SolbevanJITConstructorFactory c2)
			{
				int args1 = c1.GetParameterCount();
				int args2 = c2.GetParameterCount();
				// Returns the difference of parameter counts: 1 and 3 parameters give -2, placing
				// the one-parameter constructor first.
				return args1 - args2;
			}
			public override bool Equals(object o)
			{
				return o != null && GetType() == o.GetType() && (object)o == (object)this;
			}
		}
		public sealed class Anonymous_C1 : IComparer<SolbevanJITMethodFactory>
		{
			/// <summary>
			/// Names decide first; only for equal names does the parameter count break the tie, for
			/// example add(x) before add(x, y).
			/// </summary>
			public int Compare(SolbevanJITMethodFactory m1, SolbevanJITMethodFactory m2)
			{
				string name1 = m1.GetName();
				string name2 = m2.GetName();
				int cmp = string.CompareOrdinal(name1, name2);
				if (cmp == 0)
				{
					int args1 = m1.GetParameterCount();
					int args2 = m2.GetParameterCount();
					cmp = args1 - args2;
				}
				return cmp;
			}
			public override bool Equals(object o)
			{
				return o != null && GetType() == o.GetType() && (object)o == (object)this;
			}
		}
		/// <summary>
		/// Same name order as the field comparer; sorting enum fields with it changes their
		/// ordinals.
		/// </summary>
		public sealed class Anonymous_C0 : IComparer<SolbevanJITEnumFieldFactory>
		{
			public int Compare(SolbevanJITEnumFieldFactory f1, SolbevanJITEnumFieldFactory f2)
			{
				string name1 = f1.GetName();
				string name2 = f2.GetName();
				return string.CompareOrdinal(name1, name2);
			}
			public override bool Equals(object o)
			{
				return o != null && GetType() == o.GetType() && (object)o == (object)this;
			}
		}
	}
}
