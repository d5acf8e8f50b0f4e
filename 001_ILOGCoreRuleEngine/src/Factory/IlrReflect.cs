using System;

using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security;
using System.Text;

using ILOG.J2CsMapping;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.IO;
using ILOG.J2CsMapping.Reflect;
using ILOG.J2CsMapping.Security;
using ILOG.J2CsMapping.Util;

using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Bom.Dynamic;
using ILOG.CoreRuleEngine.Bom.Mutable;
using ILOG.CoreRuleEngine.Bom.Serializer;
using ILOG.CoreRuleEngine.Bom.Util;
using ILOG.CoreRuleEngine.Bom.Util.Platform;
using ILOG.CoreRuleEngine.Util;
using ILOG.CoreRuleEngine.Util.Resources;
namespace ILOG.CoreRuleEngine.Factory {
	/// <summary>Object model definition read at run-time</summary>
	/// <remarks>
	/// Object model definition read at run-time
	/// This object can be constructed from existing Reflection classes.
	/// </remarks>
	[Serializable]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IlrReflect : IlrDynamicObjectModel, IlrDataAccessStrategy, IlrSerializable {

		[EditorBrowsable(EditorBrowsableState.Never)]
        public const string USE_ASSERT = "ilog.rules.engine.useAssert";

		[EditorBrowsable(EditorBrowsableState.Never)]
  public const string DRIVER_CLASS = "ilog.rules.engine.driver"; // ilog.rules.engine.driver
  [EditorBrowsable(EditorBrowsableState.Never)]
  private static readonly String CREATE_CLASS_DRIVER_METHOD = "Create"; // Create
  protected internal string BOOT_BOM = "ILOG.Rules.om.boot.bom"; // ILOG.Rules.om.boot.bom
  [EditorBrowsable(EditorBrowsableState.Never)]
  protected internal const string BOOT_BOM_PATH = "/ilog/rules/bom/boot.bom"; // /ilog/rules/bom/boot.bom
  [EditorBrowsable(EditorBrowsableState.Never)]
  protected internal const string DOTNET_BOOT_BOM_PATH = "/ilog/rules/bom/dotnetboot.bom"; // /ilog/rules/bom/dotnetboot.bom
  [EditorBrowsable(EditorBrowsableState.Never)]
  public IlrFactory factory;

  [EditorBrowsable(EditorBrowsableState.Never)]
  IList drivers;
  [EditorBrowsable(EditorBrowsableState.Never)]
  IList listeners;
  [EditorBrowsable(EditorBrowsableState.Never)]
  private IlrClassFinder classfinder = null;
  [EditorBrowsable(EditorBrowsableState.Never)]
  IlrExecXOMSupport execSupport = null;
  [EditorBrowsable(EditorBrowsableState.Never)]
  IDictionary classTable = null;// FQN->ilog.rules.engine.IlrClass
  [EditorBrowsable(EditorBrowsableState.Never)]
  private IlrGetterGenerator fieldGenerator = null;
  [EditorBrowsable(EditorBrowsableState.Never)]
  private bool autoboxing;
		/// <summary>Creates a build-in object model.</summary>
		/// <remarks>- The object model kind is {@link ilog.rules.bom.IlrObjectModel_Constants.Kind#NATIVE  NATIVE}.
		/// - No resources.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflect()
            : this(IlrObjectModel_Constants.Kind.NATIVE, (IlrResources)null) {
        }

		/// <summary>Creates a build-in object model with the specified resources.</summary>
		/// <remarks>- The object model kind is {@link ilog.rules.bom.IlrObjectModel_Constants.Kind#NATIVE  NATIVE}.</remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflect(IlrResources resources) : this(IlrObjectModel_Constants.Kind.NATIVE, resources) {
        }

		/// <summary>
		/// Creates a build-in object model
		/// with the specified kind.
		/// </summary>
		/// <param name="kind">the object model kind.</param>
		/// <remarks>- No resources.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflect(IlrObjectModel_Constants.Kind kind) : this(kind, (IlrResources)null) {
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
  public IlrReflect(IlrObjectModel_Constants.Platform platform, params TextReader[] bomPath) : this(platform, (IlrResources)null, bomPath){
}

		[EditorBrowsable(EditorBrowsableState.Never)]
  public IlrReflect(bool enableJava) : this(enableJava ? IlrObjectModel_Constants.Kind.NATIVE : IlrObjectModel_Constants.Kind.NONNATIVE, (IlrResources)null) {
  }

		[EditorBrowsable(EditorBrowsableState.Never)]
  public IlrReflect(bool enableJava, IlrResources res) : this(enableJava ? IlrObjectModel_Constants.Kind.NATIVE : IlrObjectModel_Constants.Kind.NONNATIVE, res) {
  }
		/// <summary>
		/// Create a build-in object model
		/// with the specified kind and the specified resources.
		/// </summary>
		/// <param name="kind">the object model kind.</param>
		/// <param name="res">the resources known by that object model.</param> 
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflect(IlrObjectModel_Constants.Kind kind, IlrResources res) : base(kind, res, false, IlrObjectModel_Constants.Platform.DOTNET) {
            // The four public kind-based constructors share this sequence. Primitive types must
            // exist before autoboxing support runs, and the factory is created last so it sees a
            // fully set up model.
            autoboxing = true;
            classTable = new System.Collections.Hashtable();
			this.listeners = new ArrayList();
			this.drivers = new ArrayList();
			this.classTable = new System.Collections.Hashtable();
			InitPrimitiveTypes();
			InitAutoboxingSupport();
			// Only the NONNATIVE kind loads the core classes; NATIVE and BUSINESS kinds skip this
			// step.
			if (kind == IlrObjectModel_Constants.Kind.NONNATIVE) {
				LoadCppCoreClasses();
			}
			factory = new IlrFactory(this);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
  public IlrReflect(IlrObjectModel_Constants.Platform platform, IlrResources res, params TextReader[] bomPath)
    : base(IlrObjectModel_Constants.Kind.BUSINESS, res, false, platform) {
  // The kind here is always BUSINESS, whatever the platform. The bom readers are loaded before the
  // factory is built, so the factory starts with the loaded classes.
  autoboxing = true;
  classTable = new System.Collections.Hashtable();
			this.listeners = new ArrayList();
			this.drivers = new ArrayList();
			this.classTable = new System.Collections.Hashtable();
			InitPrimitiveTypes();
			InitAutoboxingSupport();
			LoadPath(bomPath);
			factory = new IlrFactory(this);
		}
		/// <summary>
		/// Create a build-in object model
		/// with the specified kind, the specified resources.
		/// </summary>
		/// <param name="kind">the object model kind.</param>
		/// <param name="res">the resources known by that object model.</param>
		/// <param name="enableGenerics">If and only if <see langword="true" />, the object model uses Generics.</param> 
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflect(IlrObjectModel_Constants.Kind kind, IlrResources res, bool enableGenerics)
            : base(kind, res, false, enableGenerics,
                 new ILOG.CoreRuleEngine.Bom.Util.Platform.IlrCSharpCastingPolicy(), ILOG.CoreRuleEngine.Bom.IlrObjectModel_Constants.Platform.DOTNET) {
            autoboxing = true;
            classTable = new System.Collections.Hashtable();
			this.listeners = new ArrayList();
			this.drivers = new ArrayList();
			this.classTable = new System.Collections.Hashtable();
			InitPrimitiveTypes();
			InitAutoboxingSupport();
			if (kind == IlrObjectModel_Constants.Kind.NONNATIVE) {
				LoadCppCoreClasses();
			}
			factory = new IlrFactory(this);
		}
		/// <summary>
		/// Create a build-in object model
		/// with the specified kind, the specified resources, and the castingPolicy.
		/// </summary>
		/// <param name="kind">the object model kind.</param>
		/// <param name="res">the resources known by that object model.</param> 
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflect(IlrObjectModel_Constants.Kind kind, IlrResources res, IlrCastingPolicy castingPolicy)
            : base(kind, res, false, castingPolicy, ILOG.CoreRuleEngine.Bom.IlrObjectModel_Constants.Platform.DOTNET) {
            autoboxing = true;
            classTable = new System.Collections.Hashtable();
			this.listeners = new ArrayList();
			this.drivers = new ArrayList();
			this.classTable = new System.Collections.Hashtable();
			InitPrimitiveTypes();
			InitAutoboxingSupport();
			if (kind == IlrObjectModel_Constants.Kind.NONNATIVE) {
				LoadCppCoreClasses();
			}
			factory = new IlrFactory(this);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
  protected internal IlrReflect(IlrObjectModel_Constants.Kind kind, IlrObjectModel_Constants.Platform platform, IlrObjectModel_Constants.Kind uselessKind, int uselessint)
			: base(kind, (IlrResources)null, false, platform) {
            // This constructor skips primitive type setup and never creates the factory. A
            // subclass using it must call CreateFactory itself; until then factory stays null.
            autoboxing = true;
            classTable = new System.Collections.Hashtable();
			this.listeners = new ArrayList();
			this.drivers = new ArrayList();
			this.classTable = new System.Collections.Hashtable();
			InitAutoboxingSupport();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
  void InitAutoboxingSupport() {
			// Autoboxing defaults to on for every kind except NONNATIVE, unless the resources set
			// "ilog.rules.engine.autoboxing". When it is on, each boxed type in the primitive
			// table gets "<FullName>.useEquals" = true, and GetAllClassesUsingEquals later reads
			// those keys back.
			if (GetResources().GetBoolean("ilog.rules.engine.autoboxing", (GetKind() != IlrObjectModel_Constants.Kind.NONNATIVE))) {
				autoboxing = true;
				// Each row of the primitive table is indexed at 1 for the type whose name is used
				// in the key.
				foreach (System.Type[] pt in IlrNativeBinding.primitiveTypesTable) {
					System.Type c = pt[1];
					GetResources().PutBoolean(c.FullName + ".useEquals", true);
				}
			}
			else {
				autoboxing = false;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal void CreateFactory() {
			factory = new IlrFactory(this);
		}

		/// <summary>
		/// Returns the IlrModelFactory that must be used to create mutable XOM
		/// that are <B>not</B> compatible with this class (and
		/// instances of subclasses of this class).
		/// </summary>
		/// <returns>
		/// the IlrModelFactory that must be used to create mutable XOM
		/// that are <B>not</B> compatible with this class (and
		/// instances of subclasses of this class).
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override IlrModelFactory GetModelFactory() {
			if (modelFactory == null) {
				modelFactory = new IlrReflectFactory(this);
			}
			return modelFactory;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public string ToLanguage() {
			return Serialize();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private string Serialize() {
			StringWriter sw = new StringWriter(System.Globalization.NumberFormatInfo.InvariantInfo);
			WriteModel(sw);
			return sw.ToString();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static void LinkClassLoader(IlObjectInputStream str, Assembly loader) {
			// Nothing is stored for a null loader or for the stream's own assembly. All other
			// pairs go into the shared static map, which is keyed by stream and replaces any
			// earlier entry.
			if (loader == null || str.GetType().Assembly == loader)
				return;
			ILOG.J2CsMapping.Collections.Generics.Collections.Put(classLoaderMap, str, loader);
		}

		/// <summary>
		/// Returns the void type.
		/// </summary>
		/// <returns>the void type.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectClass VoidType() {
			return (IlrReflectClass)GetVoidType();
		}

		/// <summary>
		/// Returns the boolean type.
		/// </summary>
		/// <returns>the boolean type.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectClass BooleanType() {
			return (IlrReflectClass)GetBooleanType();
		}

		/// <summary>
		/// Returns the primitive type corresponding to char.
		/// </summary>
		/// <returns>the primitive type corresponding to char.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectClass CharType() {
			return (IlrReflectClass)GetCharType();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectClass ByteType()
        {
            return (IlrReflectClass)GetByteType();
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectClass ShortType()
        {
            return (IlrReflectClass)GetShortType();
		}

		/// <summary>
		/// Returns the primitive type corresponding to int.</summary>
		/// <returns>the primitive type corresponding to int.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectClass IntType() {
			return (IlrReflectClass)GetIntType();
		}

		/// <summary>
		/// Returns the primitive type corresponding to long.
		/// </summary>
		/// <returns>the primitive type corresponding to long.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectClass LongType() {
			return (IlrReflectClass)GetLongType();
		}

		/// <summary>
		/// Returns the primitive type corresponding to float.
		/// </summary>
		/// <returns>the primitive type corresponding to float.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectClass FloatType() {
			return (IlrReflectClass)GetFloatType();
		}

		/// <summary>
		/// Returns the primitive type corresponding to double.
		/// </summary>
		/// <returns>the primitive type corresponding to double.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectClass DoubleType() {
			return (IlrReflectClass)GetDoubleType();
		}

		/// <summary>
		/// Returns the Object class.
		/// </summary>
		/// <returns>the Object class.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectClass ObjectClass() {
			return (IlrReflectClass)GetObjectClass();
		}

		/// <summary>
		/// Returns the String class.
		/// </summary>
		/// <returns>the String class.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectClass StringClass() {
			return (IlrReflectClass)GetStringClass();
		}

		/// <summary>
		/// Returns the base rule class.
		/// </summary>
		/// <returns>the base rule class.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectClass BaseContextClass() {
			return FindClassByName(GetPlatform() == IlrObjectModel_Constants.Platform.DOTNET ? "ILOG.Rules.RuleEngineBase" : "ilog.rules.engine.IlrContext");
		}

		/// <summary>
		/// Returns the rule instance class.
		/// </summary>
		/// <returns>the rule instance class.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectClass IlrRuleInstanceClass() {
			return FindClassByName(GetPlatform() == IlrObjectModel_Constants.Platform.DOTNET ? "ILOG.Rules.RuleInstance" : "ilog.rules.engine.IlrRuleInstance");
		}

		/// <summary>
		/// Returns the class associated with the rules.
		/// </summary>
		/// <returns>the class associated with the rules.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectClass IlrRuleClass() {
			return FindClassByName(GetPlatform() == IlrObjectModel_Constants.Platform.DOTNET ? "ILOG.Rules.RuleBase" : "ilog.rules.engine.IlrRule");
		}

		/// <summary>
		/// Returns the agenda filter class.
		/// </summary>
		/// <returns>the agenda filter class.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectClass IlrAgendaFilterClass() {
			return FindClassByName(GetPlatform() == IlrObjectModel_Constants.Platform.DOTNET ? IlrMeta.RulesNS + ".Engine.IlrAgendaFilter" : "ilog.rules.engine.IlrAgendaFilter");
		}

#pragma warning disable 0612
		

		/// <summary>
		/// Returns the default collector class.
		/// </summary>
		/// <returns>the default collector class.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectClass IlrDefaultCollectorClass() {
			return FindClassByName(GetPlatform() == IlrObjectModel_Constants.Platform.DOTNET ? IlrMeta.RulesNS + ".Engine.IlrDefaultCollector" : "ilog.rules.engine.IlrDefaultCollector");
		}
#pragma warning restore 0612

		/// <summary>
		/// Returns the class of the addFact and addEvent methods.
		/// </summary>
		/// <returns>the class of the addFact and addEvent methods.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectClass IoFacilityClass() {
			return FindClassByName(GetPlatform() == IlrObjectModel_Constants.Platform.DOTNET ? "System.Console" : "java.lang.System");
		}

		/// <summary>
		/// Returns the interface containing the rule properties.
		/// </summary>
		/// <returns>the interface containing the rule properties.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectClass PriorityClass() {
			return FindClassByName(GetPlatform() == IlrObjectModel_Constants.Platform.DOTNET ? "ILOG.CoreRuleEngine.Engine.IlrPriorityValues_Constants" : "ilog.rules.engine.IlrPriorityValues");
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IlrReflectClass CollectionClass()
        {
            return FindClassByName(GetPlatform()==IlrObjectModel_Constants.Platform.DOTNET
                ? "System.Collections.IEnumerable"
                : "java.util.Collection");
        }


		[EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IlrReflectClass SetClass()
        {
            return FindClassByName(GetPlatform() == IlrObjectModel_Constants.Platform.DOTNET
                ? IlrMeta.RulesNS + ".Collections.ISet"
                : "java.util.Set");
        }


		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectClass ListClass()
        {
            return FindClassByName(GetPlatform() == IlrObjectModel_Constants.Platform.DOTNET
                ? "System.Collections.IList"
                : "java.util.List");
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectClass ArrayListClass()
        {
            return FindClassByName(GetPlatform() == IlrObjectModel_Constants.Platform.DOTNET
                ? "System.Collections.ArrayList"
                : "java.util.ArrayList");
        }


		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectClass MapClass()
        {
            return FindClassByName(GetPlatform() == IlrObjectModel_Constants.Platform.DOTNET
                ? "System.Collections.IDictionary"
                : "java.util.Map");
        }


		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectClass IlrCollectionClass() {
			return FindClassByName(GetPlatform() == IlrObjectModel_Constants.Platform.DOTNET ? IlrMeta.RulesNS + ".Engine.IlrCollection" : "ilog.rules.engine.IlrCollection");
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectClass IlrEventClass()
        {
            return FindClassByName(GetPlatform() == IlrObjectModel_Constants.Platform.DOTNET ? IlrMeta.RulesNS + ".Engine.IlrEvent" : "ilog.rules.engine.IlrEvent");
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectClass IlrDefaultEventClass()
        {
            return FindClassByName(GetPlatform() == IlrObjectModel_Constants.Platform.DOTNET ? IlrMeta.RulesNS + ".Engine.IlrDefaultEvent" : "ilog.rules.engine.IlrDefaultEvent");
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectClass IlrIntervalClass() {
			return FindClassByName(GetPlatform() == IlrObjectModel_Constants.Platform.DOTNET ? IlrMeta.RulesNS + ".Util.IlrInterval" : "ilog.rules.util.IlrInterval");
		}



		[EditorBrowsable(EditorBrowsableState.Never)]
        public bool ImplementsIlrEvent(IlrReflectClass clazz)
        {
            if (clazz == null)
                return false;
            IlrReflectClass eventClass = IlrEventClass();
            return eventClass != null && eventClass.IsAssignableFrom(clazz);
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
        public ArrayList GetDynamicClasses()
        {
            ArrayList result = new ArrayList();
            IIterator iter = AllClasses();
            while (iter.HasNext())
            {
                IlrClass cls = (IlrClass)iter.Next();
                if (cls.GetNativeClass() == null)
                {
                    result.Add(cls);
                }
            }
            return result;
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrDynamicPackage AddPackagePath(string pathname)
        {
            return (IlrDynamicPackage)MakePackage(pathname);
        }


		/// <summary>
		/// Registers a class driver.
		/// </summary>
		/// <param name="driver">the class driver to register.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public void RegisterDriver(IlrClassDriver driver) {
			// There is at most one driver per runtime type name. Registering a driver of the same
			// type replaces the old one and moves it to the end of the lookup order.
			IlrClassDriver curDriver = GetDriver(driver.GetType().FullName);
			if (curDriver != null) {
				drivers.Remove(curDriver);
			}
			AddDriver(driver);
		}

		/// <summary>
		/// The driver class must be native and must have a static Create(IlrReflect). The new
		/// driver is appended, not put in place of an existing driver of the same type, so a
		/// duplicate is possible here. A null name returns null with no error.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
  internal IlrClassDriver CreateDriver(String name) {
			if (name == null) {
				return null;
			}
			IlrReflectClass c = FindClassByName(name);
			if (c == null) {
				throw new RuntimeException("bad driver class name " + name);
			}
			if (c.IsDynamic()) {
				throw new RuntimeException("class " + name + " must be a " + (GetPlatform() == IlrObjectModel_Constants.Platform.DOTNET ? "Native" : "Java") + " class");
			}
			try {
				Type loadClass = c.GetNativeClass();
				Type[] param = new Type[] { typeof(IlrReflect) };
				// Each reflection failure is rethrown as a RuntimeException whose message names
				// the class and the Create method.
				MethodInfo method = Helper.GetMethod(loadClass, CREATE_CLASS_DRIVER_METHOD, param);
				Object[] rs = new Object[] { this };
				IlrClassDriver driver = (IlrClassDriver)Helper.Invoke(method, null, rs);
				AddDriver(driver);
				return driver;
			}
			catch (AmbiguousMatchException) {
				throw new RuntimeException("No such class driver creation method: " + name + "." + CREATE_CLASS_DRIVER_METHOD);
			}
			catch (SecurityException) {
				throw new RuntimeException("Security exception with " + name + "." + CREATE_CLASS_DRIVER_METHOD);
			}
			catch (ArgumentException) {
				throw new RuntimeException("illegal argument while invoking " + name + "." + CREATE_CLASS_DRIVER_METHOD);
			}
			catch (TargetInvocationException) {
				throw new RuntimeException("illegal exception while invoking " + name + "." + CREATE_CLASS_DRIVER_METHOD);
			}
			catch (MemberAccessException) {
				throw new RuntimeException("illegal access while invoking " + name + "." + CREATE_CLASS_DRIVER_METHOD);
			}
		}

		/// <summary>
		/// The match is an exact, case-sensitive compare with the driver's runtime FullName, not
		/// the name that was passed to CreateDriver.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
  public IlrClassDriver GetDriver(String name) {
			for (int i = 0, l = drivers.Count; i < l; i++) {
				IlrClassDriver driver = (IlrClassDriver)drivers[i];
				if (driver.GetType().FullName.Equals(name)) {
					return driver;
				}
			}
			return null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
        internal void AddDriver(IlrClassDriver driver)
        {
            drivers.Add(driver);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectClass GetClassByName(String name)
        {
			return (IlrReflectClass) GetClass(name);
		}

		/// <summary>
		/// The lookup checks already known classes first and falls back to mapping a native class,
		/// so an unknown name can add a class to the model. It holds the instance lock.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        [MethodImpl(MethodImplOptions.Synchronized)]
        public IlrReflectClass FindClassByName(String name)
        {
			IlrReflectClass result = GetClassByName(name);
            if (result != null) return result;
            return (IlrReflectClass) MapNativeClass(name);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
  [MethodImpl(MethodImplOptions.Synchronized)]
  public IlrReflectClass FindClassByName(String name, IlrType[] typeParameters) {
			return (IlrReflectClass) MapNativeClass(name, typeParameters);
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
        [MethodImpl(MethodImplOptions.Synchronized)]
#pragma warning disable 0419
        public IlrReflectClass MapClass(Type arg) {
			return (IlrReflectClass)MapNativeClass(arg);
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectClass MapClass(IlrType arg)
        {
			return (IlrReflectClass) arg;
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectField  MapField(FieldInfo arg)
        {
			IlrReflectClass c = MapClass(arg.DeclaringType);
            return c.GetField(arg.Name);
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectField MapField(IlrAttribute arg)
        {
			return (IlrReflectField) arg;
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectMethod MapMethod(MethodInfo arg)
        {
			IlrReflectClass c = MapClass(arg.DeclaringType);
			// Parameter types are mapped one by one to model classes, and the method is then
			// matched by name and those classes. Overloads can be told apart only when their types
			// map to different classes.
			Type[] tp = new IlrMethodInfoAdapter(arg.GetParameters()).GetTypes();
            int l = tp.Length;
			IlrReflectClass[] params_ren = new IlrReflectClass[l];
            for (int i = 0; i < l; ++i)
            {
                params_ren[i] = MapClass(tp[i]);
            }
            return c.GetMethod(arg.Name, params_ren);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
  [MethodImpl(MethodImplOptions.Synchronized)]
  public IlrReflectConstructor MapConstructor(ConstructorInfo arg) {
			IlrReflectClass c = MapClass(arg.DeclaringType);
			Type[] tp = new IlrMethodInfoAdapter(arg.GetParameters()).GetTypes();
			int l = tp.Length;
			IlrReflectClass[] params_ren = new IlrReflectClass[l];
			for (int i = 0; i < l; i++) {
				params_ren[i] = MapClass(tp[i]);
			}
			return c.GetConstructor(params_ren);
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectConstructor MapConstructor(IlrConstructor arg)
        {
			return (IlrReflectConstructor) arg;
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectClass Map(IlrReflectClass clazz)
        {
			// A member that already belongs to this model is returned as is. Otherwise it is
			// looked up here by declaring-class name and by its name and signature, so the result
			// can be null if this model lacks it.
			if (this == clazz.GetReflect()) {
				return clazz;
			}
			return FindClassByName(clazz.GetFullyQualifiedName());
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectConstructor Map(IlrReflectConstructor cons)
        {
			if (this == cons.GetReflect()) {
				return (cons);
			} 
			IlrReflectClass c = Map(cons.GetDeclaringReflectClass());
			return c.GetConstructor(cons.GetSignature());
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectMethod Map(IlrReflectMethod method)
        {
			if (this == method.GetReflect()) {
				return (method);
			}
			IlrReflectClass oc = Map(method.GetDeclaringReflectClass());
			return oc.GetMethod(method.GetName(), method.GetSignature());
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectField Map(IlrReflectField field)
        {
			if (this == field.GetReflect()) {
				return (field);
			}
            IlrReflectClass oc = Map(field.GetDeclaringReflectClass());
            return oc.GetField(field.GetName());
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
        public void MergeDynamicClasses(IlrReflect arg)
        {
			ArrayList classes = arg.GetDynamicClasses();
			if (classes.Count > 0) {
				Merge(arg, null, new IteratorAdapter(classes.GetEnumerator()));
			}
		}

		/// <summary>
		/// Adds a new listener to this object model.
		/// </summary>
		/// <param name="listener">the new listener to be notified when the model updates.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public void AddListener(IlrReflectListener listener)
        {
			// The listener list is locked for every add, remove, clear and notify. A duplicate add
			// is ignored.
			lock (listeners)
            {
				if (!listeners.Contains(listener))
                {
					listeners.Add(listener);
				}
			}
		}

		/// <summary>Removes the specified listener from this object model.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public void RemoveListener(IlrReflectListener listener)
        {
            lock (listeners)
            {
				listeners.Remove(listener);
			}
		}

		/// <summary>Removes all listeners from this object model.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetListeners()
        {
            lock (listeners)
            {
				listeners.Clear();
			}
		}

		/// <summary>
		/// Notifies the listeners that this object model has been updated.
		/// It should not be called by the user.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public void NotifyUpdated()
        {
            // Listeners are called while the lock is held, so a listener that adds or removes
            // listeners from another thread will block until notifying ends.
            lock (listeners)
            {
				for (int i = 0, l = listeners.Count; i < l; i++) {
					((IlrReflectListener)listeners[i]).NotifyUpdateReflect();
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
        private String MismatchField(Object o, IlrReflectField f)
        {
			StringBuilder sb = new StringBuilder(100);
			sb.Append("field ");
			sb.Append("'");
			sb.Append(f);
			sb.Append("'");
			sb.Append(" does not belong to ");
			sb.Append(o);
			return sb.ToString();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
        private String MismatchMethod(Object o, IlrReflectMethod f)
        {
			StringBuilder sb = new StringBuilder(100);
			sb.Append("method ");
			sb.Append("'");
			sb.Append(f);
			sb.Append("'");
			sb.Append(" does not belong to ");
			sb.Append(o);
			return sb.ToString();
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool IsInstance(IlrClass clazz, Object obj0) {
			IlrReflectClass c = (IlrReflectClass)MapClass(clazz);
			return c.GetTester().IsInstance(obj0);
		}


		/// <summary>
		/// Drivers are asked in registration order and the first non-null answer wins. Native type
		/// mapping is used only when no driver claims the object.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
  public virtual IlrClass GetXOMClass(Object obj0) {
			if (obj0 == null) {
				return (null);
			}
			if (obj0 is IlrDynamicArray) {
				return ((IlrDynamicArray)obj0).GetXOMClass();
			}
			int length = drivers.Count;
			for (int i = 0; i < length; i++) {
				IlrClassDriver driver = (IlrClassDriver)drivers[i];
				IlrClass result = driver.GetXOMClass(obj0);
				if (result != null) {
					return result;
				}
			}
			return (IlrClass)MapClass(obj0.GetType()).GetXOMClass();
		}

		/// <summary>
		/// Like the one-argument form, but a driver result that isn't assignable to superClass is
		/// ignored and the next driver is tried. This returns null rather than throwing when
		/// nothing fits. Dynamic arrays get no special handling here.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
  public virtual IlrClass GetXOMClass(IlrClass superClass, Object obj0) {
			if (obj0 == null) {
				return null;
			}
			int length = drivers.Count;
			for (int i = 0; i < length; i++) {
				IlrClassDriver driver = (IlrClassDriver)drivers[i];
				IlrClass result = driver.GetXOMClass(obj0);
				if (result != null && superClass.IsAssignableFrom(result)) {
					return result;
				}
			}
			IlrClass resultInBom = (IlrClass)MapClass(obj0.GetType()).GetXOMClass();
			if (resultInBom != null && superClass.IsAssignableFrom(resultInBom))
				return resultInBom;
			return null;
		}
		/// <summary>Returns the Attribute of the specified object.</summary>
		/// <param name="obj0">the object to get the attribute value from
		/// (can be <code>null</code> if the attributes is static).</param>
		/// <param name="attribute">the attribute to get from the object.</param>
		/// <returns>the Attribute of the specified object.</returns>
		/// <exception cref="ArgumentException">
		/// `obj0` is not an instance of this class,
		/// or `attribute` is not a field of this object model
		/// or the underlying field is inaccessible
		/// </exception>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public virtual Object Get(Object obj0, IlrAttribute attribute) {
            // A native field is read directly by .NET reflection, so the instance and static
            // checks below are skipped.
            FieldInfo field = attribute.GetNativeField();
            if (field != null)
            {
                return field.GetValue(obj0);
            }
            IlrReflectField fld = MapField(attribute);
            IlrReflectClass c = fld.GetDeclaringReflectClass();
            // A null target is allowed only for static fields. A null with an instance field, or
            // an object of the wrong class, falls through to the ArgumentException.
            if (obj0 == null)
            {
                if (attribute.IsStatic())
                {
                    return fld.GetReader().Get(null);
                }
            } else if (c.GetTester().IsInstance(obj0))
            {
                return fld.GetReader().Get(obj0);
            }
            throw new ArgumentException(MismatchField(obj0, fld));
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
        public bool GetBoolean(Object obj, IlrAttribute field)
        {
            // Each typed getter unboxes, so the stored value must be exactly that type. An int
            // field read with GetLong throws InvalidCastException.
            return ((bool) Get(obj, field));
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
        public char GetChar(Object obj, IlrAttribute field)
        {
            return ((char) Get(obj, field));
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
        public byte GetByte(Object obj, IlrAttribute field)
        {
            return ((byte) Get(obj, field));
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
        public short GetShort(Object obj, IlrAttribute field)
        {
            return ((short) Get(obj, field));
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
        public int GetInt(Object obj, IlrAttribute field)
        {
            return ((int) Get(obj, field));
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
        public long GetLong(Object obj, IlrAttribute field)
        {
            return ((long) Get(obj, field));
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
        public float GetFloat(Object obj, IlrAttribute field)
        {
            return ((float) Get(obj, field));
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
        public double GetDouble(Object obj, IlrAttribute field)
        {
            return ((double) Get(obj, field));
		}

		/// <summary>Sets the specified attribute of the specified object to the specified value.</summary>
		/// <param name="obj0">the object to set the attribute value
		/// (can be <code>null</code> if the attributes is static).</param>
		/// <param name="attribute">the attribute to set on the object.</param>
		/// <param name="value">the new attribute value.</param>
		/// <exception cref="ArgumentException">
		/// `attribute` is not an attribute of this object model
		/// or `obj0` is not an instance of this class
		/// or the underlying field is inaccessible
		/// </exception>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void Set(Object obj0, IlrAttribute attribute, Object value)
        {
            // The native path bypasses the mismatch checks. Errors there come straight from
            // FieldInfo.SetValue.
            FieldInfo field = attribute.GetNativeField();
            if (field != null)
            {
                field.SetValue(obj0, value);
                return;
            }
            IlrReflectField fld = MapField(attribute);
            if (obj0 == null)
            {
                if (fld.IsStatic())
                {
                    fld.GetWriter().Set(null, value);
                    return;
                }
            } else
            {
                IlrReflectClass c = fld.GetDeclaringReflectClass();
                if (c.GetTester().IsInstance(obj0))
                {
                    fld.GetWriter().Set(obj0, value);
                    return;
                }
            }
            throw new ArgumentException(MismatchField(obj0, fld));
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
        public void SetBoolean(Object obj, IlrAttribute field, bool value)
        {
            Set(obj, field, value);
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
        public void SetChar(Object obj, IlrAttribute field, char value)
        {
            Set(obj, field, value);
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
        public void SetByte(Object obj, IlrAttribute field, byte value)
        {
            Set(obj, field, value);
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
        public void SetShort(Object obj, IlrAttribute field, short value)
        {
            Set(obj, field, value);
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
        public void SetInt(Object obj, IlrAttribute field, int value)
        {
            Set(obj, field, (value));
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
        public void SetLong(Object obj, IlrAttribute field, long value)
        {
            Set(obj, field, (value));
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
        public void SetFloat(Object obj, IlrAttribute field, float value)
        {
            // The cast keeps the value boxed as float; the field's writer must accept that boxed
            // type.
            Set(obj, field, (float) (value));
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
        public void SetDouble(Object obj, IlrAttribute field, double value)
        {
            Set(obj, field, (double) (value));
		}

		/// <summary>Invokes the specified method on the specified object with the specified arguments.</summary>
		/// <param name="obj0">the object to invoke the method on
		/// (can be <code>null</code> if the method is static).</param>
		/// <param name="meth">the method to invoke on the object</param>
		/// <param name="arguments">the arguments for the method invocation.</param>
		/// <returns>the Attribute of the specified object.</returns>
		/// <exception cref="TargetInvocationException">
		/// invocation exception raised by the called method.
		/// </exception>        
		/// <exception cref="TargetException">
		/// the class is abstract or an interface </exception>         
		/// <exception cref="ArgumentException">
		/// `meth` is not a method of this object model
		/// or `obj0` is not an instance of this class
		/// or wrong number of arguments reported by the Reflection API
		/// or some arguments in `arguments` are null
		/// and the corresponding parameters are primitive
		/// or some arguments cannot be unwrapped
		/// or the underlying method is inaccessible
		/// </exception>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual Object Invoke(Object obj0, IlrMethod meth, params object[] arguments)
        {
            // Native methods go straight to reflection. For dynamic methods, an instance method
            // needs an object of the declaring class, but static methods skip the check, so obj0
            // is ignored for them.
            MethodInfo method = meth.GetNativeMethod();
            if (method != null)
            {
                return Helper.Invoke(method, obj0, arguments);
            }
            IlrReflectMethod m = (IlrReflectMethod)meth;
            if (!meth.IsStatic())
            {
                IlrReflectClass c = m.GetDeclaringReflectClass();
                if (!c.GetTester().IsInstance(obj0))
                {
                    throw new ArgumentException(MismatchMethod(obj0, m));
                }
            }   
            try
            {
                // Any exception from a dynamic invoker is wrapped, so callers see
                // TargetInvocationException and can read the cause from its inner exception.
                return m.GetInvoker().Invoke(obj0, arguments);
            }
            catch (Exception ex)
            {
                throw new TargetInvocationException(ex);
            }
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
        public virtual Object NewInstance(IlrClass c)
        {
            // Native classes use their public parameterless constructor. For dynamic classes, any
            // failure, including a failure thrown by the constructor itself, is reported as a bare
            // TargetException with no inner cause.
            Type native = c.GetNativeClass();
            if (native != null)
                return Activator.CreateInstance(native);
            IlrReflectClass clz = MapClass(c);
            IlrReflectConstructor cons = clz.GetDefaultConstructor();
            try {
                return cons.GetCreator().NewInstance(null);
            } catch (Exception) {
                throw new TargetException();
            }
		}

		/// <summary>Creates a new instance using specified constructor and arguments.</summary>
		/// <param name="cons">the constructor used to create the new instance.</param>
		/// <param name="args">the arguments passed to the constructor.</param>
		/// <returns>a new instance using specified constructor and arguments.</returns>
		/// <exception cref="TargetInvocationException">exception raised by the constructor</exception>
		/// <exception cref="TargetException">the class is abstract or an interface</exception>
		/// <exception cref="ArgumentException">
		/// constructor is not a constructor of this object model
		/// or the underlying constructor cannot be used to create objects
		/// or the underlying constructor is inaccessible
		/// or the number of arguments doesn't match the constructor parameters,
		/// or the arguments values don't match the constructor parameters.</exception>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public virtual Object NewInstance(IlrConstructor cons, params object[] args)
        {
            ConstructorInfo cs = cons.GetNativeConstructor();
            if (cs != null)
            {
                return Helper.Invoke(cs, args);
            }
            IlrReflectConstructor ctor = (IlrReflectConstructor) cons;
            IlrClassDriver_Constants.Constructor driver = ctor.GetCreator();
            // A dynamic constructor without a creator can't build objects. Exceptions thrown by
            // the creator come back wrapped, unlike in NewInstance(IlrClass).
            if (driver == null)
                throw new TargetException();
            try
            {
                return driver.NewInstance(args);
            } catch (Exception ex)
            {
                throw new TargetInvocationException(ex); 
            }
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
        public virtual object NewArrayInstance(IlrType componentType, int length)
        {
			// A length becomes a one-element dimensions array; for example, length 4 gives { 4 }.
			int[] length_ren = new int[] { length };
            return NewArrayInstance(componentType, length_ren);
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
        public virtual object NewArrayInstance(IlrType componentType, int[] dimensions)
        {
            // A native component type gives a real .NET array. A dynamic class gives an
            // IlrDynamicArray tied to its driver's root class and tester. Any other type is
            // rejected.
            Type native = componentType.GetNativeClass();
            if (native != null)
            {
                return Arrays.NewInstance(native, dimensions);
            }
            if (componentType.IsClass())
            {
                IlrReflectClass c = MapClass(componentType);
                Type root = c.GetDriver().GetRootClass();
                IlrClassDriver_Constants.ClassTester tester = c.GetTester();
                return IlrDynamicArray.Create(tester, root, (IlrClass) componentType, dimensions);
            }
            throw new ArgumentException("Cannot create array of type" + componentType.GetFullyQualifiedName());
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrClassFinder GetClassFinder()
        {
			if (classfinder == null) {
				classfinder = new IlrDefaultClassFinder(this);
			}
			return classfinder;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
        public void SetClassFinder(IlrClassFinder finder)
        {
			// The finder can't be set to null. A lazily created default finder is used only until
			// a finder is set.
			if (finder == null) {
				throw new ArgumentException();
			}
			classfinder = finder;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
        [MethodImpl(MethodImplOptions.Synchronized)]
        public IlrExecXOMSupport GetExecSupport()
        {
			if (execSupport == null) {
				execSupport = new IlrExecXOMSupport();
			}
			return execSupport;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrGetterGenerator GetFieldGenerator()
        {
            // This goes through the nested helper class to get the lazily built getter generator.
            return (IlrGetterGenerator)new IlrReflect.Anonymous_C0(this).Run();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
        [MethodImpl(MethodImplOptions.Synchronized)]
        public override IlrType MapNativeType(Type javaClass)
        {
			return base.MapNativeType(javaClass);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
        [MethodImpl(MethodImplOptions.Synchronized)]
        public override IlrType MapNativeType(string className)
        {
			return base.MapNativeType(className);
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
        public override int AddClass(IlrDynamicClass clazz)
        {
			// Only IlrReflectClass instances are indexed by fully qualified name for
			// GetResolvedType. Other dynamic classes are still added to the base model.
			if (clazz is IlrReflectClass) {
				ILOG.J2CsMapping.Collections.Collections.Put(classTable, clazz.GetFullyQualifiedName(), clazz);
			}
			return base.AddClass(clazz);
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
        public override IlrType GetType(String fullyQualifiedName)
        {
			// Array type names are resolved before name normalization. Other names are normalized
			// and then looked up only in classTable, so classes not added through AddClass return
			// null here.
			IlrType at = GetArrayType(fullyQualifiedName);
			if (at != null) {
				return at;
			}
			fullyQualifiedName = GetFQN(fullyQualifiedName);
			return GetResolvedType(fullyQualifiedName);
		}

		/// <summary>
		/// Indicates if the object model supports auto boxing
		/// of primitive types int, float, boolean...
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsAutoboxing() {
			return autoboxing;
		}

		/// <summary>
		/// Returns the method used to compute the length of an array
		/// in IRL conditions and actions.
		/// </summary>
		/// <returns>the method for computing lengths.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual String GetLengthTerm()
        {
            // Every platform other than DOTNET uses the lowercase "length".
            if (GetPlatform() != IlrObjectModel_Constants.Platform.DOTNET)
                return "length";
            return "Length";
        }

		/// <summary>
		/// Return the list of packages, which must be explicitly 
		/// imported by the compilation unit.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void AddDefaultIncludes(IList imports)
        {
            string JavaLangImportPath = GetPlatform() == IlrObjectModel_Constants.Platform.DOTNET ? "System" : "java.lang";
            imports.Add(JavaLangImportPath);
            string ruleImportPath = GetPlatform() == IlrObjectModel_Constants.Platform.DOTNET ? "ILOG.CoreRuleEngine.Engine" : "ilog.rules.engine";
			imports.Add(ruleImportPath);
		}
		/// <summary>
		/// Checks if one of the two argument is an enumeration of the other, i.e.
		/// if one of the type parameter is a collection whose type arguments
		/// is the other type.
		/// </summary>
		/// <param name="thisType">a type to check</param>
		/// <param name="enumType">the other type type to check</param>
		/// <returns>the kind of applicability between thisType and enumType.</returns>
		/// <seealso cref="IlrReflectClass.IsApplicable(IlrReflectClass)" />
		[EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectClass_Constants.Applicable IsFromEnumerator(IlrReflectClass thisType, IlrReflectClass enumType)
		{
			// This checks in both directions: thisType against enumType first, and the reverse
			// only when the first check is NOT_APPLICABLE.
			IlrReflectClass_Constants.Applicable a = thisType.IsApplicableExtended(enumType);
			if (a == IlrReflectClass_Constants.Applicable.NOT_APPLICABLE)
			{
				a = enumType.IsApplicableExtended(thisType);
			}
			return a;
		}


		/// <summary>
		/// Checks if one of the two argument is contained in the other.
		/// Matching rules:
		/// 1st solution: reverse of fromEnumerator. The first argument is a collection
		/// and contains the second argument.
		/// 2nd solution: the second argument is a collection or an iterator with an E<sub>iterator</sub>
		/// type argument.
		/// 3rd solution: the second argument is an array
		/// </summary>
		/// <param name="thisType">a type to check</param>
		/// <param name="enumType">the other type type to check</param>
		/// <returns>the kind of applicability between thisType and enumType.</returns>
		/// <seealso cref="IlrReflectClass.IsApplicable(IlrReflectClass)" />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectClass_Constants.Applicable IsInEnumerator(IlrReflectClass thisType, IlrReflectClass enumType)
		{
			if (thisType == null || enumType == null)
			{
				return IlrReflectClass_Constants.Applicable.NOT_APPLICABLE;
			}
			// Any collection, iterator or enumerator type counts as APPLICABLE without looking at
			// element types. Only arrays compare their component type with thisType in both
			// directions.
			IlrReflectClass collectionClass = CollectionClass();
			if (collectionClass.IsAssignableFrom(enumType))
			{
				return IlrReflectClass_Constants.Applicable.APPLICABLE;
			}
			else
			{
				IlrReflectClass iteratorClass = MapClass(typeof(IIterator));
				if (iteratorClass.IsAssignableFrom(enumType))
				{
					return IlrReflectClass_Constants.Applicable.APPLICABLE;
				}
				IlrReflectClass enumeratorClass = MapClass(typeof(System.Collections.IEnumerator));
				if (enumeratorClass.IsAssignableFrom(enumType))
				{
					return IlrReflectClass_Constants.Applicable.APPLICABLE;
				}
				else if (enumType.IsArray())
				{
					IlrReflectClass enumCompo = enumType.GetComponentClass();
					IlrReflectClass_Constants.Applicable a = thisType.IsApplicableExtended(enumCompo);
					if (a == IlrReflectClass_Constants.Applicable.NOT_APPLICABLE)
					{
						a = enumCompo.IsApplicableExtended(thisType);
					}
					return a;
				}
			}
			return IlrReflectClass_Constants.Applicable.NOT_APPLICABLE;
		}

#pragma warning restore 0419

		[EditorBrowsable(EditorBrowsableState.Never)]
        private IlrType GetResolvedType(String resolvedFQN) {
			object type = ILOG.J2CsMapping.Collections.Collections.Get(classTable, resolvedFQN);
			return ((IlrType)type);
		}
		/* Storing the class loaders for readObject. */

		/// <summary>
		/// Stores the class loader for XOMs. 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public static IDictionary<IlObjectInputStream, Assembly> classLoaderMap = ILOG.J2CsMapping.Collections.Generics.Collections.SynchronizedMap<IlObjectInputStream, Assembly>(new Dictionary<IlObjectInputStream, Assembly>(10));
		/// <summary>
		/// These cached types aren't serialized, so after deserialization they are looked up again
		/// by .NET type name on first use.
		/// </summary>
		[NonSerialized]
        private IlrReflectClass sbyteType;
		[NonSerialized]
        private IlrReflectClass ushortType;
		[NonSerialized]
        private IlrReflectClass uintType;
		[NonSerialized]
        private IlrReflectClass ulongType;
		[NonSerialized]
 private IlrReflectClass decimalType;

		/// <summary>
		/// The evaluators and tester are set up once per process, before any object model is built.
		/// </summary>
		static IlrReflect() {
			IlrBinaryEvaluator.Init();
			IlrUnaryEvaluator.Init();
			IlrTester.Init();
		}

        public override IlrClass GetPrimitiveType(String name)
        {
			return GetClass(name);
		}

		/// <summary>
		/// Loads Cpp (non-native) core classes.
		/// </summary>
		public void LoadCppCoreClasses()
		{

		}

		/// <summary>
		/// Loads an object from an accumulation of text readers. 
		/// </summary>
		/// <param name="readers">The text readers loaded into the object model.</param>
		public virtual void LoadPath(TextReader[] readers) {
			IlrJavaSerializer ser = new IlrJavaSerializer();
			for (int i = 0; i < readers.Length; i++) {
				ser.ReadPartialObjectModel(this, readers[i]);
				readers[i].Close();
			}
			// After the caller's readers, the boot model named by BOOT_BOM is always read on top
			// of them. Each caller reader is closed right after its partial read, so a reader
			// can't be passed in twice.
			Stream binStr = this.GetResources().GetResourceAsStream(BOOT_BOM);
			ser.ReadObjectModel(this, new StreamReader(binStr));
			// Missing references are turned off before being collected, and the list is copied
			// first because MapNativeType below may change the set being iterated.
			supportMissingReferences = false;
			IList missingReferences = new ArrayList();
			IIterator itMissingReferences = GetMissingReferences();
			while (itMissingReferences.HasNext()) {
				IlrMissingReference missingReference = (IlrMissingReference)itMissingReferences.Next();
				missingReferences.Add(missingReference);
			}
			// Each reference still missing after all readers and the boot model are read is
			// resolved against the native types by its fully qualified name.
			for (int size = missingReferences.Count, i = 0; i < size; i++) {
				IlrMissingReference missingReference = (IlrMissingReference)missingReferences[i];
				MapNativeType(missingReference.GetFullyQualifiedName());

			}
		}

		private IlrGetterGenerator GetFieldGeneratorPortected()
        {
			// If the assembly-creation check throws SecurityException, the generator stays null
			// and the check runs again on the next call. Callers must handle null.
			if (fieldGenerator == null) {
				try
                {
					IlrSecurityManager sm = new IlrSecurityManager();
					if (sm != null) {
						sm.CheckCreateAssembly();
					}
					fieldGenerator = new IlrGetterGenerator();
				} catch (SecurityException) {
				}
			}
			return fieldGenerator;
		}
		/// <summary>
		/// writes this object model to a textWriter.
		/// 
		/// </summary>
		/// <param name="writer"> the writer</param>
        public void WriteModel(TextWriter writer)
        {
        }

        public IlrReflectClass[] GetAllClassesUsingEquals(int extra)
        {
            // Any resource key ending in ".useEquals" with a non-null value counts, whatever the
            // value is. For example, "System.Int32.useEquals" maps to the class "System.Int32".
            // Keys whose class can't be found are skipped.
            ICollection keys = GetResources().KeySet();
            ArrayList pair = new ArrayList(8);
            foreach (string key in keys)
            {
                if (key.EndsWith(".useEquals"))
                {
                    if (GetResources().Get(key, null) != null)
                    {
                        int lastdot = key.LastIndexOf('.');
                        string cname = key.Substring(0, lastdot);
                        IlrReflectClass c = FindClassByName(cname);
                        if (c != null)
                        {
                            pair.Add(c);
                        }
                    }
                }
            }
            int total = pair.Count;
            {
                // The array has `extra` trailing null slots after the found classes. With 3
                // matches and extra = 2, it has length 5 and indexes 3 and 4 are null. A negative
                // extra that goes past the count throws.
                IlrReflectClass[] pairArray = new IlrReflectClass[total + extra];
                pair.CopyTo(pairArray);
                return pairArray;
            }
        }

		
		public IlrReflectClass SByteType()
		{
			if (sbyteType == null)
			{
				sbyteType = (IlrReflectClass)GetClass(typeof(sbyte).FullName);
			}
			return sbyteType;
		}
		public IlrReflectClass UShortType()
		{
			if (ushortType == null)
			{
				ushortType = (IlrReflectClass)GetClass(typeof(ushort).FullName);
			}
			return ushortType;
		}
		public IlrReflectClass UIntType()
		{
			if (uintType == null)
			{
				uintType = (IlrReflectClass)GetClass(typeof(uint).FullName);
			}
			return uintType;
		}

        public IlrReflectClass ULongType()
        {
            if (ulongType == null)
            {
                ulongType = (IlrReflectClass)GetClass(typeof(ulong).FullName);
            }
            return ulongType;
        }
        
        public IlrReflectClass DecimalType()
        {
            if (decimalType == null)
            {
                decimalType = (IlrReflectClass)GetClass(typeof(decimal).FullName);
            }
            return decimalType;
        }

    [EditorBrowsable(EditorBrowsableState.Never)]
  public sealed class Anonymous_C0 {
			[EditorBrowsable(EditorBrowsableState.Never)]
            private readonly IlrReflect outer_IlrReflect;

			[EditorBrowsable(EditorBrowsableState.Never)]
			public object Run() {
				return outer_IlrReflect.GetFieldGeneratorPortected();
			}

			[EditorBrowsable(EditorBrowsableState.Never)]
            public Anonymous_C0(IlrReflect ilrReflect) {
				outer_IlrReflect = ilrReflect;
			}
		}
	}
}
