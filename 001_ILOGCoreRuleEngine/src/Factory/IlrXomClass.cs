/*
 * Answers reflection queries for one class of an object model and keeps per-class settings for it.
 * Member lookups go to a per-instance member cache. Class flags, primary key and finder strings
 * are stored in the owning model's resources under keys made from the fully qualified name plus a
 * suffix. A driver and an instance tester are chosen lazily on the first synchronized call to
 * GetDriver or GetTester, from the model kind, whether the class has a native type and whether it
 * is an array. After deserialization, the member cache is built again.
 */
namespace ILOG.CoreRuleEngine.Factory
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Text;

    using ILOG.CoreRuleEngine.Bom;
    using ILOG.CoreRuleEngine.Bom.Dynamic;
    using ILOG.CoreRuleEngine.Bom.Mutable;
    using ILOG.CoreRuleEngine.Util.Resources;
    using ILOG.J2CsMapping.IO;

    [Serializable]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public partial class IlrXomClass : IlrDynamicClass, IlrReflectClass
    {
        /// <summary>
        /// Null when the computed name is empty, and also when the model/wrapper constructor runs
        /// on a platform other than DOTNET.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private string packageName;

        /// <summary>
        /// Built once per instance by every constructor and again in ReadObject; every field,
        /// property, method, operator and constructor lookup below goes through it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrXomMemberCache memberCache;

        /// <summary>
        /// Set at the very start of InitializeDriver, so a branch that returns early still counts
        /// as initialized and is never retried.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool driverInitialized;
        
        /// <summary>
        /// Null means ParseFinders has not run yet; after it runs this holds either the parsed
        /// finders or NO_FINDERS.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrReflectFinder[] finders;
        
        /// <summary>
        /// Assigned only by AssignDriver, which InitializeDriver calls only for dynamic, non-array
        /// classes of a native model; in the other cases GetDriver returns null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrClassDriver driver;
        
        /// <summary>
        /// Stays null when the model kind is NONNATIVE, because InitializeDriver returns before
        /// assigning it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrClassDriver_Constants.ClassTester tester;

        /// <summary>
        /// Shared empty result, so one array serves every class that has no finders or has a finder
        /// string that fails to parse.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly IlrReflectFinder[] NO_FINDERS = new IlrReflectFinder[0];

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrXomClass(IlrMutablePackage parentPackage, string className)
            : base(className, parentPackage)
        {
            memberCache = new IlrXomMemberCache(this);
            ComputePackageName();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrXomClass(IlrMutableClass parentClass, string className)
            : base(className, parentClass)
        {
            memberCache = new IlrXomMemberCache(this);
            ComputePackageName();
        }

        /// <summary>
        /// Unlike the other constructors, this one computes the package name only for a DOTNET
        /// model and leaves it null otherwise.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrXomClass(IlrObjectModel objectModel, string className, string wrapperClassName, int tag)
            : base(objectModel, className, wrapperClassName, tag)
        {
            memberCache = new IlrXomMemberCache(this);
            if (objectModel.GetPlatform() == IlrObjectModel_Constants.Platform.DOTNET)
            {
                ComputePackageName();
            }
            else
            {
                packageName = null;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrXomClass(IlrMutablePackage pck, string className, int tag) : base(pck, className, tag)
        {
            memberCache = new IlrXomMemberCache(this);
            ComputePackageName();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrXomClass(IlrType componentType) : base(componentType)
        {
            memberCache = new IlrXomMemberCache(this);
            ComputePackageName();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrXomClass(IlrObjectModel objectModel, Type clazz) : base(objectModel, clazz)
        {
            memberCache = new IlrXomMemberCache(this);
            ComputePackageName();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrXomClass(IlrClass genericType, IlrType[] typeParameters) : base(genericType, typeParameters)
        {
            memberCache = new IlrXomMemberCache(this);
            ComputePackageName();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflect GetReflect()
        {
            // The cast requires the object model to be an IlrReflect; any other model makes it
            // throw InvalidCastException.
            return (IlrReflect) GetObjectModel();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ComputePackageName()
        {
            // An empty name is turned into null, so callers of GetPackageName only need to test
            // for null.
            packageName = IlrXomUtilities.ComputePackageName(this);
            if (packageName != null && packageName.Length == 0)
            {
                packageName = null;
            }
        }

        /// <summary>
        /// Synchronized on this instance, so the first caller runs InitializeDriver and concurrent
        /// callers wait and then see the same cached driver.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrClassDriver GetDriver()
        {
            if (!driverInitialized)
            {
                InitializeDriver();
            }

            return driver;
        }

        /// <summary>
        /// Shares the lazy initialization and lock with GetDriver, so whichever getter runs first
        /// sets both driver and tester.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrClassDriver_Constants.ClassTester GetTester()
        {
            if (!driverInitialized)
            {
                InitializeDriver();
            }

            return tester;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrClassDriver AssignDriver()
        {
            // An array takes the driver of its component class and stores it on itself, recursing
            // through each level; for example, X[][] uses the driver of X[], which uses the driver
            // of X. The cast requires the component to be an IlrXomClass.
            if (IsArray())
            {
                return driver = ((IlrXomClass) GetComponentClass()).AssignDriver();
            }

            IlrReflect xom = GetReflect();
            // A business model gets a no-op driver and no named lookup.
            if (xom.IsBusiness())
            {
                driver = new IlrNoopDriver();
            }
            else
            {
                // The driver name comes from the class property "ilog.rules.engine.driver" and
                // falls back to "IlrDriver"; a driver the model already holds under that name is
                // reused before a new one is created.
                string driverName = (string) GetPropertyValue("ilog.rules.engine.driver");
                if (driverName == null)
                {
                    driverName = (string) GetPropertyValue("IlrDriver");
                }

                driver = xom.GetDriver(driverName);
                if (driver == null)
                {
                    driver = xom.CreateDriver(driverName);
                }
            }

            return driver;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void InitializeDriver()
        {
            driverInitialized = true;
            IlrReflect xom = GetReflect();
            // Classes of a NONNATIVE model get no tester and no driver.
            if (xom.GetKind() == IlrObjectModel_Constants.Kind.NONNATIVE)
            {
                return;
            }

            // A class that is not dynamic has a runtime Type, directly or through its array
            // components, so membership is tested against that Type.
            if (!IsDynamic())
            {
                tester = new JavaTester(this);
                return;
            }

            // Dynamic arrays are tested by shape and component, not by a driver.
            if (IsArray())
            {
                tester = new DynamicArrayTester(this);
                return;
            }

            // Only the remaining dynamic, non-array classes reach the driver, which supplies the
            // tester for this class.
            tester = AssignDriver().GetTester(this);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private class JavaTester : IlrClassDriver_Constants.ClassTester
        {
            /// <summary>
            /// Instance test backed by the native runtime Type, taken once at construction.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal IlrClass clazz;
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal Type javaClass;

            [EditorBrowsable(EditorBrowsableState.Never)]
            internal JavaTester(IlrClass clazz)
            {
                this.clazz = clazz;
                javaClass = clazz.GetNativeClass();
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public virtual bool IsInstance(object obj0)
            {
                // Type.IsInstanceOfType returns false for a null object.
                return javaClass.IsInstanceOfType(obj0);
            }
        }

        /// <summary>
        /// Instance test for dynamic arrays, matching on nesting depth and innermost component
        /// class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private class DynamicArrayTester : IlrClassDriver_Constants.ClassTester
        {
            [EditorBrowsable(EditorBrowsableState.Never)]
            private IlrClass componentClass;
            [EditorBrowsable(EditorBrowsableState.Never)]
            private int dimension;

            [EditorBrowsable(EditorBrowsableState.Never)]
            internal DynamicArrayTester(IlrClass clazz)
            {
                // This local shadows the field until it is copied at the end; peeling X[][] gives
                // component X and dimension 2.
                int dimension = 0;

                while (clazz.IsArray())
                {
                    clazz = (IlrClass) clazz.GetComponentType();
                    dimension++;
                }

                this.componentClass = clazz;
                this.dimension = dimension;
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public virtual bool IsInstance(object obj0)
            {
                // Null and any value that is not an IlrDynamicArray are rejected.
                if (!(obj0 is IlrDynamicArray))
                {
                    return false;
                }

                IlrDynamicArray value = (IlrDynamicArray) obj0;
                // A value with exactly as many levels as this class is accepted, provided its
                // component class is assignable to this one.
                return dimension == value.GetDimension() && componentClass.IsAssignableFrom(value.GetComponentClass());
            }
        }

        /// <summary>
        /// Primitives are never dynamic, and an array is dynamic exactly when its component is; any
        /// other class is dynamic when it has no native runtime Type.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsDynamic()
        {
            if (IsPrimitive())
            {
                return false;
            }

            IlrReflectClass component = GetComponentClass();
            if (component != null)
            {
                return component.IsDynamic();
            }

            return GetNativeClass() == null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrType GetXOMClass()
        {
            return this;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string GetPackageName()
        {
            return packageName;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string GetClassName()
        {
            return IlrXomUtilities.GetClassName(this);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string GetShortClassName()
        {
            return IlrXomUtilities.GetShortClassName(this);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool MatchShortClassName(string shortName)
        {
            return IlrXomUtilities.MatchShortClassName(this, shortName);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectClass GetSuperClass()
        {
            // Primitives report no superclass; for other classes only the first entry of the
            // superclass list is returned.
            if (IsPrimitive())
            {
                return null;
            }

            IlrClass superClass = GetFirstSuperclass();
            IlrReflectClass rcl = (IlrReflectClass) superClass;
            return rcl;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectClass GetReflectArrayClass()
        {
            IlrReflectClass arrayClass = (IlrReflectClass) (GetArrayType());
            return arrayClass;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectClass GetComponentClass()
        {
            IlrType component = GetComponentType();
            return (IlrReflectClass) component;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrType GetPrimitiveType()
        {
            return IlrXomUtilities.GetPrimitiveType(this);
        }

        /// <summary>
        /// Walks up the first-superclass chain until a public class is found; a public class must
        /// exist in the chain, because the loop does not stop on a null superclass.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectClass GetPublicSuperClass()
        {
            IlrReflectClass publicClass = this;
            while (!publicClass.IsPublic())
            {
                publicClass = publicClass.GetSuperClass();
            }

            return publicClass;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsCastableFrom(IlrReflectClass initialType)
        {
            return IlrXomUtilities.IsCastableFrom(this, initialType);
        }

        /// <summary>
        /// Maps the runtime Type into this model's class, then uses the IlrType overload of
        /// IsApplicable.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsApplicable(Type argument)
        {
            return IsApplicable(GetReflect().MapClass(argument));
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectClass_Constants.Applicable IsApplicableExtended(IlrType arg)
        {
            return IlrXomUtilities.IsApplicableExtended(this, arg);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsAssignableFrom(IlrReflectClass rightType, object rightValue)
        {
            return IlrXomUtilities.IsAssignableFrom(this, rightType, rightValue);
        }

        /// <summary>
        /// The list getters below lock this instance around the member cache, while the
        /// single-member lookups further down do not.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectField[] GetAllFields()
        {
            return memberCache.GetAllFields();
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectComponentProperty[] GetAllProperties()
        {
            return memberCache.GetAllProperties();
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectIndexedComponentProperty[] GetAllIndexedProperties()
        {
            return memberCache.GetAllIndexedProperties();
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectMethod[] GetAllMethods(string name)
        {
            return memberCache.GetAllMethods(name);
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectMethod[] GetAllOperators(string name)
        {
            return memberCache.GetAllOperators(name);
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectConstructor[] GetAllConstructors()
        {
            return memberCache.GetAllConstructors();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectComponentProperty GetReflectComponentProperty(string propName)
        {
            return memberCache.GetReflectComponentProperty(propName);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectIndexedComponentProperty GetIndexedComponentProperty(string name,
                                                                              params IlrReflectClass[] args)
        {
            return memberCache.GetIndexedComponentProperty(name, args);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectField GetField(string fieldName)
        {
            return memberCache.GetField(fieldName);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectConstructor GetDefaultConstructor()
        {
            return memberCache.GetDefaultConstructor();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectConstructor GetConstructor(params IlrReflectClass[] args)
        {
            // REGULAR matches the arguments as given, and GetVarargsConstructor below asks the
            // same cache for VARARGS matching.
            return memberCache.GetConstructor(args, IlrReflectArgument.MatchKind.REGULAR);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectConstructor GetVarargsConstructor(params IlrReflectClass[] args)
        {
            return memberCache.GetConstructor(args, IlrReflectArgument.MatchKind.VARARGS);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectConstructor GetConstructor(string signature)
        {
            return memberCache.GetConstructor(signature);
        }

        /// <summary>
        /// The GetMethod and GetVarArgsMethod overloads all lead to one of the two cache calls,
        /// with REGULAR as the default match kind.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectMethod GetMethod(string name, params IlrReflectClass[] args)
        {
            return GetMethod(name, args, IlrReflectArgument.MatchKind.REGULAR);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectMethod GetMethod(string name, IlrReflectClass[] args,
                                          IlrReflectArgument.MatchKind matchKind)
        {
            return memberCache.GetMethod(name, args, matchKind);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectMethod GetMethod(string name, IlrReflectClass[] args, IlrReflectClass[] typeArgs,
                                          IlrReflectArgument.MatchKind matchKind)
        {
            return memberCache.GetMethod(name, args, typeArgs, matchKind);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectMethod GetMethod(string name, IlrReflectClass[] args, IlrReflectClass[] typeArgs)
        {
            return GetMethod(name, args, typeArgs, IlrReflectArgument.MatchKind.REGULAR);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectMethod GetVarArgsMethod(string name, params IlrReflectClass[] args)
        {
            return GetMethod(name, args, IlrReflectArgument.MatchKind.VARARGS);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectMethod GetVarArgsMethod(string name, IlrReflectClass[] args, IlrReflectClass[] typeArgs)
        {
            return GetMethod(name, args, typeArgs, IlrReflectArgument.MatchKind.VARARGS);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectMethod GetOperator(string name, params IlrReflectClass[] args)
        {
            return memberCache.GetOperator(name, args, IlrReflectArgument.MatchKind.REGULAR);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectMethod GetMethod(string name, string signature)
        {
            return memberCache.GetMethod(name, signature);
        }

        /// <summary>
        /// Looks up the resource key "&lt;fully qualified name&gt;.&lt;basename&gt;" and then
        /// searches each superclass depth first in list order; the first non-null value wins. For
        /// class p.B with superclass p.A, it tries "p.B.arrivalDelay" and then "p.A.arrivalDelay".
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static object InheritedProperty(IlrResources res, StringBuilder buffer, IlrClass c, string basename)
        {
            // The buffer is shared across the recursion; clearing it first is enough because each
            // key is turned into a string before the recursive call.
            buffer.Length = 0;
            buffer.Append(c.GetFullyQualifiedName());
            buffer.Append('.');
            buffer.Append(basename);
            object value = res.Get(buffer.ToString(), null);
            if (value != null)
            {
                return value;
            }

            IList superclasses = c.GetSuperclasses();
            for (int i = superclasses.Count, j = 0; j < i; j++)
            {
                // A superclass's own ancestors are searched before the next direct superclass.
                value = InheritedProperty(res, buffer, (IlrClass) superclasses[j], basename);
                if (value != null)
                {
                    return value;
                }
            }

            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private object GetInheritedProperty(string basename)
        {
            IlrResources res = GetReflect().GetResources();
            // A new buffer for each call keeps concurrent lookups from sharing state.
            StringBuilder buffer = new StringBuilder(100);
            return InheritedProperty(res, buffer, this, basename);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsUsingEquals()
        {
            // Reads the per-class flag "<fully qualified name>.useEquals", which is false when it
            // is not set; the setter below writes the same key.
            string name = GetFullyQualifiedName() + ".useEquals";
            return GetReflect().GetResources().GetBoolean(name, false);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetUsingEquals(bool value_Renamed)
        {
            string name = GetFullyQualifiedName() + ".useEquals";
            GetReflect().GetResources().PutBoolean(name, value_Renamed);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsUsingHashers()
        {
            // Same key scheme as useEquals, with suffix ".useHashers" and a default of false.
            string name = GetFullyQualifiedName() + ".useHashers";
            return GetReflect().GetResources().GetBoolean(name, false);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetUsingHashers(bool value_Renamed)
        {
            string name = GetFullyQualifiedName() + ".useHashers";
            GetReflect().GetResources().PutBoolean(name, value_Renamed);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsUsingFinders()
        {
            // Same key scheme, with suffix ".useFinders" and a default of false.
            string name = GetFullyQualifiedName() + ".useFinders";
            return GetReflect().GetResources().GetBoolean(name, false);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetUsingFinders(bool value_Renamed)
        {
            string name = GetFullyQualifiedName() + ".useFinders";
            GetReflect().GetResources().PutBoolean(name, value_Renamed);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetPrimaryKey(string value_Renamed)
        {
            // Stores the field name that ParsePrimaryKey later reads and resolves.
            string name = GetFullyQualifiedName() + ".primaryKey";
            GetReflect().GetResources().PutString(name, value_Renamed);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetFinders(string[] value_Renamed)
        {
            // Stores the strings that ParseFinders parses; once ParseFinders has cached a result
            // on this instance, later changes here do not affect what it returns.
            string name = GetFullyQualifiedName() + ".finders";
            GetReflect().GetResources().Put(name, value_Renamed);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectField ParsePrimaryKey(TextWriter writer)
        {
            string name = GetFullyQualifiedName() + ".primaryKey";
            string fieldName = GetReflect().GetResources().GetString(name, null);
            // Returns null without writing anything when no primary key is set, so the writer is
            // used only when the name fails to resolve.
            if (fieldName == null)
            {
                return null;
            }

            IlrReflectField field = GetField(fieldName);
            if (field != null)
            {
                return field;
            }

            // A name that matches no field is reported on the writer, and null is returned.
            writer.WriteLine("bad field name for primary key: " + fieldName);
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectFinder[] ParseFinders(TextWriter writer)
        {
            // Parsing happens once; the result, including an error result, is cached in the
            // finders field.
            if (finders == null)
            {
                string name = GetFullyQualifiedName() + ".finders";
                string[] strings = GetReflect().GetResources().GetStringArray(name, null);
                if (strings == null)
                {
                    finders = NO_FINDERS;
                }
                else
                {
                    int size = strings.Length;
                    IlrReflectFinder[] newFinders = new IlrReflectFinder[size];
                    bool error = false;
                    // Every string is parsed and every failure is reported before the result is
                    // decided; for three strings with the second one bad, one message is written.
                    for (int i = 0; i < size; i++)
                    {
                        newFinders[i] = IlrReflectFinder.Parse(this, strings[i]);
                        if (newFinders[i] == null)
                        {
                            writer.WriteLine("bad finder: " + strings[i]);
                            error = true;
                        }
                    }

                    // All or nothing: a single bad finder makes the whole result empty rather than
                    // partial.
                    finders = error ? NO_FINDERS : newFinders;
                }
            }

            return finders;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object GetArrivalDelay()
        {
            // Resolved through the superclass chain, so a value set on an ancestor applies unless
            // the class sets its own.
            return GetInheritedProperty("arrivalDelay");
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object GetMatchingHorizon()
        {
            return GetInheritedProperty("matchingHorizon");
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ReadObject(IlObjectInputStream stream)
        {
            // The member cache is rebuilt after the default field restore, so it always refers to
            // this deserialized instance.
            stream.DefaultReadObject();
            memberCache = new IlrXomMemberCache(this);
        }

        internal IlrXomClass(IlrObjectModel objectModel, Type clazz, int typeTag) : this(objectModel, clazz)
        {
            // The tag is set after the chained constructor has run, so it replaces any tag that
            // construction set.
            this.typeTag = typeTag;
        }
    }
}
