using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Collections.Generics;
using ILOG.J2CsMapping.IO;
using ILOG.J2CsMapping.Reflect;
using ILOG.J2CsMapping.Text;
using ILOG.J2CsMapping.Util;
using ILOG.J2CsMapping.Util.Logging;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Bom.Util;
using ILOG.CoreRuleEngine.Util;
using ILOG.CoreRuleEngine.Util.Prefs;
using ILOG.CoreRuleEngine.Bom.Mutable;
using ILOG.CoreRuleEngine.Util.Resources;
using ILOG.CoreRuleEngine.Bom.Util.Platform;

namespace ILOG.CoreRuleEngine.Bom.Dynamic
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [Serializable]
    public partial class IlrDynamicObjectModel : IlrMutableObjectModel, IlrObjectModel, IlrProperties,
        IlrTransientProperties, IlrVisitable
    {
        /// <summary>
        /// Deferred factory for a native binding object. Run reads the "java.version" environment
        /// variable and, only when the second dotted part is at least 5, creates one of four
        /// binding classes by name. For example "1.6.0" splits into "1", "6" and "0", so 6 &gt;= 5
        /// and an instance is created.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public sealed class Anonymous_C0
        {
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            private readonly IlrDynamicObjectModel outer_IlrDynamicObjectModel;
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public Object Run()
            {
                // The split uses both characters of "\\." (backslash and dot) as separators. Index
                // 1 is therefore the segment after the first separator, and that segment must
                // parse as an integer.
                string versionStr = Environment.GetEnvironmentVariable("java.version"
                    );
                string[] parts = versionStr.Split("\\.".ToCharArray());
                int version = System.Int32.Parse(parts[1]);
                bool shouldInstantiate = version >= 5;
                if (shouldInstantiate)
                {
                    string className;
                    // The binding class depends on two switches. The generics flag picks between
                    // the generic and raw flavour, and IsBusiness picks the business variant,
                    // which gives four possible names.
                    if (outer_IlrDynamicObjectModel.useGenericImportIfPossible)
                    {
                        if (outer_IlrDynamicObjectModel.IsBusiness()) {
                            className = "ilog.rules.bom.util.platform.IlrBusinessJava5Binding";
                        }
                        else {
                            className = "ilog.rules.bom.util.platform.IlrJava5Binding";
                        }
                    }
                    else if (outer_IlrDynamicObjectModel.IsBusiness()) {
                        className = "ilog.rules.bom.util.platform.IlrBusinessJava5RawBinding";
                    }
                    else {
                        className = "ilog.rules.bom.util.platform.IlrJava5RawBinding";
                    }
                    // A load or instantiation failure is reported through the owning model's
                    // message handlers, and the method then falls through to return null. When no
                    // handler is registered the failure produces no output at all.
                    try
                    {
                        Type c = ILOG.J2CsMapping.Reflect.Helper.GetNativeType(className);
                        return System.Activator.CreateInstance(c);
                    }
                    catch (TypeLoadException excep)
                    {
                        outer_IlrDynamicObjectModel.Error(null, excep.Message);
                    }
                    catch (TargetException excep_0)
                    {
                        outer_IlrDynamicObjectModel.Error(null, excep_0.Message);
                    }
                    catch (MemberAccessException excep_1)
                    {
                        outer_IlrDynamicObjectModel.Error(null, excep_1.Message);
                    }
                }
                // Reached when the version is below 5, or when any of the caught instantiation
                // errors occurred. Callers must handle a null binding.
                return null;
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public Anonymous_C0(IlrDynamicObjectModel ilrDynamicObjectModel) :
                        base()
            {
                this.outer_IlrDynamicObjectModel = ilrDynamicObjectModel;
            }
        }

        /// <summary>
        /// Resource key that overrides the default generic-import setting in the constructor that
        /// reads resources.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected internal const string ENABLE_GENERICS = "ilog.rules.engine.enableGenerics";
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrModelVisitPath objectSystem;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private Assembly classLoader;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrBomPackage defaultPackage;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrDynamicProperties properties;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IDictionary fqn2ShortNameMap;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IDictionary shortname2FQNMap;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrCastingPolicy castingPolicy;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrNativeBinding nativeBinding;
        /// <summary>
        /// Created lazily by CreateMissingReference and reset to null once the last entry is
        /// resolved in AddClass(IlrDynamicClass). Null and empty therefore mean the same thing to
        /// readers.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IDictionary<string, IlrMissingReference> missingReferences;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected internal IlrResources resources;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrFormat format;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrObjectModel_Constants.Kind kind;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrObjectModel_Constants.Platform platform;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected internal bool supportMissingReferences;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private bool mappingComponentProperties;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected internal IlrClassLookup classLookup;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected internal IlrModelFactory modelFactory;
        /// <summary>
        /// Written by UpdateSuperclassChangeTimestamp whenever a superclass link changes, so that
        /// readers can tell a hierarchy change has happened.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private long superclassChangeTimestamp;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrInheritanceHierarchy inheritanceHierarchy;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private bool useGenericImportIfPossible;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected internal IList primitiveTypes;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected internal IDictionary<string, IlrClass> name2PrimitiveTypes;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private bool linking;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IlrDynamicObjectModel.ModelListeners modelListeners;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private IList<IlrModelMessageHandler> messageHandlerList;

        /// <summary>
        /// Receives model change notifications. Batch is used instead of the individual callbacks
        /// when notifications were collected while the model listeners were frozen.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public interface ModelListener : IEventListener
        {
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            void Creation(IlrDynamicObjectModel.ModelEvent evt0);

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            void Update(IlrDynamicObjectModel.ModelEvent evt0);

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            void Removal(IlrDynamicObjectModel.ModelEvent evt0);

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            void Batch(ICollection<IlrDynamicObjectModel.ModelEvent> events);
        }

        /// <summary>
        /// Immutable change record. The three-argument constructor is used for creation and removal
        /// events; the four-argument constructor always produces an UPDATE event carrying the
        /// property name and old and new values.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public class ModelEvent
        {
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal const int CREATION = 0;
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal const int UPDATE = 1;
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal const int REMOVAL = 2;
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            private object source;
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            private object oldValue;
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            private object value;
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            private string prop;
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            private int kind;

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public ModelEvent(object source, object value, int eventKind)
            {
                this.source = source;
                this.value = value;
                this.kind = eventKind;
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public ModelEvent(object source, string prop, object oldValue, object value)
            {
                this.source = source;
                this.prop = prop;
                this.oldValue = oldValue;
                this.value = value;
                this.kind = IlrDynamicObjectModel.ModelEvent.UPDATE;
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public object GetSource()
            {
                return this.source;
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public object GetOldValue()
            {
                return this.oldValue;
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public object GetValue()
            {
                return this.value;
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public string GetProperty()
            {
                return this.prop;
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public bool IsCreationEvent()
            {
                return this.kind == IlrDynamicObjectModel.ModelEvent.CREATION;
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public bool IsUpdateEvent()
            {
                return this.kind == IlrDynamicObjectModel.ModelEvent.UPDATE;
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public bool IsRemovalEvent()
            {
                return this.kind == IlrDynamicObjectModel.ModelEvent.REMOVAL;
            }
        }

        /// <summary>
        /// Composite dispatcher that the model notifies. It fans each event out to the registered
        /// listeners, or buffers the event while frozen so that it can later be delivered as one
        /// Batch.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal class ModelListeners : IlrDynamicObjectModel.ModelListener
        {
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal IList<IlrDynamicObjectModel.ModelEvent> events;
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal IList<IlrDynamicObjectModel.ModelListener> modelListeners;

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal void AddModelListener(IlrDynamicObjectModel.ModelListener
                 listener)
            {
                // The list is created on first add and dropped again when it becomes empty.
                // HasListeners can therefore test for null instead of counting.
                if (this.modelListeners == null)
                {
                    this.modelListeners = new List<IlrDynamicObjectModel.ModelListener>
                        ();
                }
                this.modelListeners.Add(listener);
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal void RemoveModelListener(IlrDynamicObjectModel.ModelListener
                 listener)
            {
                if (this.modelListeners != null)
                {
                    // Only the first occurrence is removed. A listener added twice stays
                    // registered after one removal and receives each event twice.
                    this.modelListeners.Remove(listener);
                    if (this.modelListeners.Count == 0)
                    {
                        this.modelListeners = null;
                    }
                }
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal bool HasListeners()
            {
                return !(this.modelListeners == null);
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal IlrDynamicObjectModel.ModelListener[] GetModelListeners()
            {
                // Returns a fresh array every time, so the dispatch loops iterate over a snapshot.
                // A listener that adds or removes listeners during a callback does not disturb the
                // current loop.
                if (this.modelListeners == null)
                {
                    return new IlrDynamicObjectModel.ModelListener[]
                            {};
                }
                IlrDynamicObjectModel.ModelListener[] arrayModelListener = new IlrDynamicObjectModel.ModelListener
                    [this.modelListeners.Count];
                ILOG.J2CsMapping.Collections.Generics.Collections.ToArray(this.modelListeners, arrayModelListener
                    );
                return arrayModelListener;
            }

            /// <summary>
            /// Starts buffering. Calling Freeze again while already frozen keeps the existing
            /// buffer, so nested freezes share one buffer and a single Unfreeze flushes all of it.
            /// </summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal void Freeze()
            {
                if (this.events == null)
                {
                    this.events = new List<IlrDynamicObjectModel.ModelEvent>();
                }
            }

            /// <summary>
            /// Must be preceded by Freeze, because the buffer it reads is created there. After it
            /// runs the dispatcher is unfrozen even if several Freeze calls were made.
            /// </summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal void Unfreeze()
            {
                // Buffered events are delivered only through Batch. The individual Creation,
                // Update and Removal callbacks are not replayed for them, and an empty buffer
                // produces no Batch call at all.
                if (this.events.Count != 0)
                {
                    IlrDynamicObjectModel.ModelListener[] modelListener = GetModelListeners();
                    // Listeners are read when Unfreeze runs, not when the events were recorded. A
                    // listener added while frozen therefore receives the whole batch.
                    foreach (ModelListener listener in modelListener)
                    {
                        listener.Batch(this.events);
                    }
                }
                this.events = null;
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal bool IsFrozen()
            {
                return !(this.events == null);
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public virtual void Creation(IlrDynamicObjectModel.ModelEvent evt0)
            {
                // While frozen the event is queued in arrival order instead of being dispatched.
                // The same rule applies in Update and Removal, so a batch keeps the mixed order of
                // all three kinds.
                if (this.IsFrozen())
                {
                    this.events.Add(evt0);
                    return;
                }
                IlrDynamicObjectModel.ModelListener[] modelListener = GetModelListeners();
                foreach (ModelListener listener in modelListener)
                {
                    listener.Creation(evt0);
                }
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public virtual void Update(IlrDynamicObjectModel.ModelEvent evt0)
            {
                if (this.IsFrozen())
                {
                    this.events.Add(evt0);
                    return;
                }
                IlrDynamicObjectModel.ModelListener[] modelListener = GetModelListeners();
                foreach (ModelListener listener in modelListener)
                {
                    listener.Update(evt0);
                }
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public virtual void Removal(IlrDynamicObjectModel.ModelEvent evt0)
            {
                if (this.IsFrozen())
                {
                    this.events.Add(evt0);
                    return;
                }
                IlrDynamicObjectModel.ModelListener[] modelListener = GetModelListeners();
                foreach (ModelListener listener in modelListener)
                {
                    listener.Removal(evt0);
                }
            }

            /// <summary>
            /// The dispatcher itself ignores incoming batches; it only produces them in Unfreeze.
            /// </summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public virtual void Batch(ICollection<IlrDynamicObjectModel.ModelEvent> events)
            {
            }

            public ModelListeners() :
                base()
            {
            }
        }

        /// <summary>
        /// Selector that matches by reference identity only, so an equal but distinct element is
        /// not accepted. RemoveClass uses it to target exactly one class.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public class ModelElementSelector : IlrSelector
        {
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal IlrModelElement element;

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            internal ModelElementSelector(IlrModelElement element)
            {
                this.element = element;
            }

            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public bool Accepts(IlrModelElement element)
            {
                return this.element == element;
            }
        }

        /// <summary>
        /// Convenience constructors. All of them delegate to the five-argument constructor with
        /// loadTypes true, so primitive types are loaded immediately, and all except the platform
        /// overload use the .NET platform.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrDynamicObjectModel(IlrObjectModel_Constants.Kind kind) :
            this
            (kind, null, true, IlrObjectModel_Constants.Platform.DOTNET)
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrDynamicObjectModel(IlrObjectModel_Constants.Kind kind, IlrObjectModel_Constants.Platform
             platform) :
            this
            (kind, null, true, platform)
        {
        }

        /// <summary>
        /// The parameterless model is NONNATIVE, so native class lookup is off and GetClassLookup
        /// yields IlrNoLookup unless the platform is JAVA.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrDynamicObjectModel() :
            this
                    (IlrObjectModel_Constants.Kind.NONNATIVE)
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrDynamicObjectModel(IlrObjectModel_Constants.Kind kind, IlrResources
             resources) :
            this
            (kind, resources, true, IlrObjectModel_Constants.Platform.DOTNET)
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected internal IlrDynamicObjectModel(IlrObjectModel_Constants.Kind kind,
             IlrResources resources, bool loadTypes, IlrObjectModel_Constants.Platform
             platform) :
            this(kind, resources, loadTypes, new IlrCSharpCastingPolicy(), platform)
        {
        }

        /// <summary>
        /// Full constructor. The order of assignments matters. Kind and resources must be set
        /// before the generics flag is read from resources, and platform and kind must be final
        /// before InitPrimitiveTypes runs, because GetClassLookup chooses its lookup from them.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected internal IlrDynamicObjectModel(IlrObjectModel_Constants.Kind kind,
            IlrResources resources, bool loadTypes, IlrCastingPolicy castingPolicy, IlrObjectModel_Constants.Platform
             platform) :
            base()
        {
            // Default values are assigned first and some are overwritten below. kind and platform
            // are first reset and then set from the parameters.
            this.modelListeners = new IlrDynamicObjectModel.ModelListeners();
            this.primitiveTypes = null;
            this.useGenericImportIfPossible = true;
            this.inheritanceHierarchy = new IlrInheritanceHierarchy();
            this.superclassChangeTimestamp = 0;
            this.modelFactory = null;
            this.classLookup = null;
            this.mappingComponentProperties = true;
            this.platform = IlrObjectModel_Constants.Platform.DOTNET;
            this.kind = IlrObjectModel_Constants.Kind.NONNATIVE;
            this.properties = null;
            this.defaultPackage = null;
            // classLoader is still null here, so if GetResources must create resources on line 470
            // they are bound to a null class loader. SetClassLoader updates them later.
            this.classLoader = null;
            this.objectSystem = IlrDefaultModelVisitPath.Instance();
            this.kind = kind;
            if (kind == IlrObjectModel_Constants.Kind.BUSINESS)
            {
                // Only BUSINESS models track missing references. For any other kind the field
                // keeps its default of false, so GetTypeReference(Type) maps native types
                // directly.
                this.supportMissingReferences = true;
            }
            // Assigned before the GetResources call below so that supplied resources are the ones
            // consulted. When null, GetResources builds and initialises default resources.
            this.resources = resources;
            // Business models default to raw imports and all other kinds to generic imports. The
            // resource key ENABLE_GENERICS then overrides this default if present.
            this.useGenericImportIfPossible = kind != IlrObjectModel_Constants.Kind.BUSINESS;
            this.useGenericImportIfPossible = GetResources().GetBoolean(IlrDynamicObjectModel.ENABLE_GENERICS,
                 this.useGenericImportIfPossible);
            this.castingPolicy = castingPolicy;
            this.platform = platform;
            // Short-name and fully qualified name tables are shared static maps chosen by
            // platform. GetFQN and GetShortname return their input unchanged when a name is not in
            // the map.
            this.shortname2FQNMap = platform == IlrObjectModel_Constants.Platform.DOTNET
                          ? IlrModelUtilities.DOTNET_SHORTNAME2FQN_MAP : IlrModelUtilities.JAVA_SHORTNAME2FQN_MAP;
            this.fqn2ShortNameMap = platform == IlrObjectModel_Constants.Platform.DOTNET
                          ? IlrModelUtilities.DOTNET_FQN2SHORTNAME_MAP : IlrModelUtilities.JAVA_FQN2SHORTNAME_MAP;
            // With loadTypes false, primitiveTypes and name2PrimitiveTypes stay null. A subclass
            // using that path must fill them itself before primitive lookups or GetModelElement
            // are used.
            if (loadTypes)
            {
                InitPrimitiveTypes();
            }
        }

        /// <summary>
        /// Variant that takes the generics flag directly instead of reading ENABLE_GENERICS from
        /// resources. Otherwise it mirrors the constructor above step by step.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected internal IlrDynamicObjectModel(IlrObjectModel_Constants.Kind kind,
             IlrResources resources, bool loadTypes, bool useGenericImportIfPossible, IlrCastingPolicy
             castingPolicy, IlrObjectModel_Constants.Platform platform) :
            base()
        {
            this.modelListeners = new IlrDynamicObjectModel.ModelListeners();
            this.primitiveTypes = null;
            this.useGenericImportIfPossible = true;
            this.inheritanceHierarchy = new IlrInheritanceHierarchy();
            this.superclassChangeTimestamp = 0;
            this.modelFactory = null;
            this.classLookup = null;
            this.mappingComponentProperties = true;
            this.platform = IlrObjectModel_Constants.Platform.DOTNET;
            this.kind = IlrObjectModel_Constants.Kind.NONNATIVE;
            this.properties = null;
            this.defaultPackage = null;
            this.classLoader = null;
            this.objectSystem = IlrDefaultModelVisitPath.Instance();
            this.kind = kind;
            if (kind == IlrObjectModel_Constants.Kind.BUSINESS)
            {
                this.supportMissingReferences = true;
            }
            this.resources = resources;
            this.useGenericImportIfPossible = useGenericImportIfPossible;
            this.castingPolicy = castingPolicy;
            this.platform = platform;
            this.shortname2FQNMap = platform == IlrObjectModel_Constants.Platform.DOTNET
                          ? IlrModelUtilities.DOTNET_SHORTNAME2FQN_MAP : IlrModelUtilities.JAVA_SHORTNAME2FQN_MAP;
            this.fqn2ShortNameMap = platform == IlrObjectModel_Constants.Platform.DOTNET
                          ? IlrModelUtilities.DOTNET_FQN2SHORTNAME_MAP : IlrModelUtilities.JAVA_FQN2SHORTNAME_MAP;
            if (loadTypes)
            {
                InitPrimitiveTypes();
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool IsUseGenericImportIfPossible()
        {
            return this.useGenericImportIfPossible;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetUseGenericImportIfPossible(bool useGenericImportIfPossible
            )
        {
            this.useGenericImportIfPossible = useGenericImportIfPossible;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrCastingPolicy GetCastingPolicy()
        {
            return this.castingPolicy;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IlrModelVisitPath GetObjectSystem()
        {
            return this.objectSystem;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetObjectSystem(IlrModelVisitPath objectSystem)
        {
            this.objectSystem = objectSystem;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual Assembly GetClassLoader()
        {
            return this.classLoader;
        }

        /// <summary>
        /// Passes the new loader on to resources that already exist. Resources created later by
        /// GetResources pick up this loader themselves.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void SetClassLoader(Assembly classLoader)
        {
            this.classLoader = classLoader;
            if (this.resources != null)
            {
                this.resources.SetClassLoader(classLoader);
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IlrObjectModel_Constants.Kind GetKind()
        {
            return this.kind;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IlrObjectModel_Constants.Platform GetPlatform()
        {
            return this.platform;
        }

        /// <summary>
        /// Both NATIVE and BUSINESS count as enabled; only NONNATIVE disables native lookup.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual bool IsNativeClassLookupEnabled()
        {
            return this.kind != IlrObjectModel_Constants.Kind.NONNATIVE;
        }

        /// <summary>
        /// Each change of kind drops the cached class lookup so that GetClassLookup rebuilds it for
        /// the new kind. Enabling turns only NONNATIVE into NATIVE, and a BUSINESS model keeps its
        /// kind. Disabling turns any kind, including BUSINESS, into NONNATIVE.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void SetNativeClassLookupEnabled(bool classLookupEnabled)
        {
            if (classLookupEnabled)
            {
                if (this.kind == IlrObjectModel_Constants.Kind.NONNATIVE)
                {
                    this.kind = IlrObjectModel_Constants.Kind.NATIVE;
                    this.classLookup = null;
                }
            }
            else if (this.kind != IlrObjectModel_Constants.Kind.NONNATIVE)
            {
                this.kind = IlrObjectModel_Constants.Kind.NONNATIVE;
                this.classLookup = null;
            }
        }

        /// <summary>
        /// Created lazily. A factory set through SetModelFactory replaces the default one for all
        /// later creations, including the default package if that has not been created yet.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IlrModelFactory GetModelFactory()
        {
            if (this.modelFactory == null)
            {
                this.modelFactory = new IlrDynamicModelFactory(this);
            }
            return this.modelFactory;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetModelFactory(IlrModelFactory factory)
        {
            this.modelFactory = factory;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void SetMappingComponentProperties(bool flag)
        {
            this.mappingComponentProperties = flag;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual bool IsMappingComponentProperties()
        {
            return this.mappingComponentProperties;
        }

        /// <summary>Creates a package with the specified name and adds it to this domain.
        /// 	</summary>
        /// <remarks>Creates a package with the specified name and adds it to this domain.
        /// 	</remarks>
        /// <param name="name">Qualified name of the package to create.</param>
        /// <returns>The package is returned.</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrDynamicPackage AddPackage(string name)
        {
            return (IlrDynamicPackage)this.MakePackage(name);
        }

        /// <summary>Creates a class with the specified name and default lookup class and adds
        /// it to this domain.</summary>
        /// <remarks>Creates a class with the specified name and default lookup class and adds
        /// it to this domain.</remarks>
        /// <param name="name">Qualified name of the class to create.</param>
        /// <returns>The class is returned.</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrDynamicClass AddClass(string name)
        {
            // Reads the modelFactory field directly rather than calling GetModelFactory, so the
            // factory must already exist when this runs. The new class goes into the default
            // mutable package.
            return (IlrDynamicClass)this.modelFactory.CreateClass(this.GetDefaultMutablePackage
                (), name);
        }

        /// <summary>Creates an enumeration with the specified name and default lookup class
        /// and adds it to this domain.</summary>
        /// <remarks>Creates an enumeration with the specified name and default lookup class
        /// and adds it to this domain.</remarks>
        /// <param name="name">Qualified name of the enumeration to create.</param>
        /// <returns>The enumeration is returned.</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrDynamicEnum AddEnum(string name)
        {
            return new IlrDynamicEnum(name, this);
        }

        /// <summary>
        /// Creates the definition of an external type from the specified native class,
        /// and adds it to this domain.
        /// </summary>
        /// <remarks>
        /// Creates the definition of an external type from the specified native class,
        /// and adds it to this domain. This method performs the following operations:
        /// <ul>
        /// <li>
        /// It gets the <code>IlrType</code> associated with the specified
        /// class by invoking the method <code>MapNativeClass()</code>.
        /// </li>
        /// <li>
        /// It removes this type from this object model,
        /// by invoking the method <code>IlrType#detach()</code>.
        /// </li>
        /// <li>
        /// It adds this type to this object model, by invoking the method
        /// <code>AddForeignClass</code>.
        /// </li>
        /// </ul>
        /// .
        /// </remarks>
        /// <param name="javaClass">The native class which is used to create type.</param>
        /// <returns>A <code>IlrType</code> associated with the specified native class.
        /// 	</returns>
        /// <since>JRules 5.0.4</since>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IlrType AddNativeClass(Type javaClass)
        {
            // The native class is mapped in a separate throwaway model so that the mapping does
            // not populate this model. The resulting type is then detached from that model and
            // re-added here as a foreign class.
            IlrDynamicObjectModel tmpModel = new IlrDynamicObjectModel();
            IlrType type = tmpModel.MapNativeClass(javaClass);
            if (type != null)
            {
                type.Detach();
                return this.AddForeignClass(type);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Finds the definition of an external type associated with the specified
        /// native class.
        /// </summary>
        /// <remarks>
        /// Finds the definition of an external type associated with the specified
        /// native class. This method performs the following operations:
        /// <ul>
        /// <li>
        /// It gets the Java raw runtime name of specified class by invoking the
        /// method
        /// getNativeBinding().NativeRuntimeToLanguageName(javaClass)</li>
        /// <li>
        /// It gets the definition of associated type in this domain by invoking the
        /// method
        /// and returns it if it found.</li>
        /// <li>Otherwise it gets the definition of associated type from the native
        /// class lookup by invoking MapType(Type) and returns it.</li>
        /// </ul>
        /// .
        /// </remarks>
        /// <param name="javaClass">The native class which we want to get the associated
        /// 	external type from.</param>
        /// <returns>An <code>IlrType</code> associated with the specified native class;
        /// 	<code>
        /// null
        /// </code>
        /// if
        /// no associated type was found.</returns>
        /// <since>JRules 5.0.4</since>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IlrType MapNativeType(Type javaClass)
        {
            // Types already in this model take precedence. The class lookup is consulted only when
            // no element of that runtime name exists here.
            string runtimeName = GetNativeBinding().NativeRuntimeToLanguageName(javaClass
                );
            IlrType type = GetType(runtimeName);
            if (type != null)
            {
                return type;
            }
            type = GetClassLookup().MapType(javaClass);
            return type;
        }

        /// <summary>
        /// Finds the definition of an external class associated with the specified
        /// native class.
        /// </summary>
        /// <remarks>
        /// Finds the definition of an external class associated with the specified
        /// native class. This method performs the following operations:
        /// <ul>
        /// <li>
        /// It gets the type associated with the specified native class
        /// by invoking the method MapNativeType(Type) .
        /// </li>
        /// <li>
        /// Return the type as an <code>IlrClass</code> if
        /// the type object is an instance of <code>IlrClass</code>.
        /// </li>
        /// </ul>
        /// .
        /// </remarks>
        /// <param name="javaClass">The native class which we want to get the associated
        /// 	external class from. The class object can be, for instance:
        /// <ul>
        /// <li>
        /// <code>int.class
        /// 	</code>
        /// .
        /// </li>
        /// <li>
        /// <code>void.class.
        /// 	</code>
        /// </li>
        /// <li>
        /// <code>ilog.jrules.testdata.ATest.class.
        /// 	</code>
        /// </li>
        /// </ul>
        /// </param>
        /// <returns>An <code>IlrClass</code> associated with the specified native class;
        /// 	<code>
        /// null
        /// </code>
        /// if
        /// no associated class was found or the type associated with the class is
        /// not an instance of <code>IlrClass</code>.
        /// </returns>
        /// <since>JRules 5.0.4</since>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IlrClass MapNativeClass(Type javaClass)
        {
            IlrType type = MapNativeType(javaClass);
            // Array and other non-class types give null rather than a cast error.
            if (type != null && type.IsClass())
            {
                return (IlrClass)type;
            }
            return null;
        }

        /// <summary>
        /// Creates the definition of an external class which references the parameterized
        /// type, or which is the generic type definition of the specified type.
        /// </summary>
        /// <remarks>
        /// Creates the definition of an external class which references the parameterized
        /// type, or which is the generic type definition of the specified type.
        /// If none,
        /// <code>
        /// null
        /// </code>
        /// is returned.
        /// </remarks>
        /// <param name="rawClassName">the name of the generic class.</param>
        /// <param name="typeParameters">the actual type parameters if the specified generic
        /// 	type has type variables.
        /// </param>
        /// <returns>
        /// An
        /// <code>IlrClass
        /// 	</code>
        /// or
        /// <code>
        /// null
        /// </code>
        /// .
        /// </returns>
        /// <since>7.0</since>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IlrClass MapNativeClass(string rawClassName, params IlrType[]
             typeParameters)
        {
            // Type parameters must be passed separately. A name such as "List<int>" is rejected
            // with an exception rather than parsed.
            int index = rawClassName.IndexOf('<');
            if (index != -1)
            {
                throw new NotSupportedException("The raw class name should not contain generic parameters"
                    );
            }
            rawClassName = GetFQN(rawClassName);
            // Array suffixes are peeled off, the element class is resolved, and the array type is
            // rebuilt on the result. For "Foo[][]" the depth is 2, so 4 characters are removed to
            // give "Foo", and two array levels are then added back.
            int arrayDepth = IlrModelUtilities.GetArrayDepth(rawClassName);
            if (arrayDepth != 0)
            {
                IlrClass t = MapNativeClass(GetComponentTypeName(arrayDepth, rawClassName), typeParameters
                    );
                if (t == null)
                {
                    return null;
                }
                return (IlrClass)GetArrayType(arrayDepth, t);
            }
            // Classes already present in the model are preferred. The native lookup supplies a
            // generic definition only when no class with this name and this number of type
            // parameters exists.
            IlrClass type = GetGenericClass(rawClassName, typeParameters.Length);
            if (type == null)
            {
                type = GetClassLookup().MapGenericDefinition(rawClassName, typeParameters.Length
                    );
            }
            if (type != null)
            {
                // Binding is done on the generic definition with the given arguments. An empty
                // argument array looks up the definition with zero type parameters.
                return type.GetGenericInfo().BindGenericParameters(typeParameters);
            }
            return null;
        }

        /// <summary>
        /// Resolves a possibly nested generic class. The qualifier is resolved first. If the class
        /// is not found and the qualifier is itself a class, the search moves outward one enclosing
        /// namespace at a time and retries there.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IlrClass GetGenericClass(string rawClassName, int numberOfTypeParameters
            )
        {
            IlrClass clazz = null;
            IlrNamespace package = GetDefaultPackage();
            string[] splitName = IlrPackageUtilities.GetSplitName(rawClassName);
            // A null qualifier means a simple name, which is looked up directly in the default
            // package.
            if (splitName[0] != null)
            {
                package = IlrModelUtilities.GetGenericClassOrPackage(package, splitName[0]);
            }
            if (package != null)
            {
                clazz = package.GetGenericClass(splitName[1], numberOfTypeParameters);
                // The loop stops as soon as a class is found or the namespace reached is no longer
                // a class, that is when it becomes a package.
                while (clazz == null && package is IlrClass)
                {
                    package = package.GetEnclosingNamespace();
                    IlrNamespace pack = IlrModelUtilities.GetClassOrPackage(package, IlrPackageUtilities
                        .GetSplitName(splitName[0])[1]);
                    if (pack != null)
                    {
                        clazz = pack.GetGenericClass(splitName[1], numberOfTypeParameters);
                    }
                }
            }
            return clazz;
        }

        /// <summary>
        /// Finds the definition of an external type associated with the specified
        /// name.
        /// </summary>
        /// <remarks>
        /// Finds the definition of an external type associated with the specified
        /// name. This method performs the following operations:
        /// <ul>
        /// <li>
        /// It gets the type with the specified name in this domain
        /// by invoking the method
        /// GetModelElement(string, bool)
        /// and checks whether it's an instance of <code>IlrType</code>.</li>
        /// <li>
        /// Otherwise it gets the definition of associated type from the native
        /// class lookup by invoking the method
        /// GetClassLookup().MapType(string)
        /// and returns it.
        /// </li>
        /// </ul>
        /// .
        /// </remarks>
        /// <param name="className">The name of which we want to get the associated external
        /// 	type from.</param>
        /// <returns>An <code>IlrType</code> associated with the specified name;
        /// 	<code>
        /// null
        /// </code>
        /// if no associate type was found.</returns>
        /// <since>JRules 5.0.4</since>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IlrType MapNativeType(string className)
        {
            // Each trailing "[]" is handled by recursion: the element type is resolved and then
            // wrapped. "int[][]" therefore resolves "int[]", then "int", and wraps twice.
            if (className.EndsWith("[]"))
            {
                IlrType elementType = MapNativeType(className.Substring(0, className
                    .Length - 2));
                if (elementType == null)
                {
                    return null;
                }
                return elementType.GetArrayType();
            }
            // Generic form "Raw<Args>". The text between the first '<' and the final character is
            // parsed as the argument list. For "List<int>" the index is 4 and the length 9, so
            // Substring(5, 3) yields "int".
            int index = className.IndexOf('<');
            if (index != -1)
            {
                // A name that contains '<' but does not end in '>' yields null instead of an
                // exception.
                if (!">".Equals(className.Substring(className.Length - 1)))
                {
                    return null;
                }
                string rawClassName = className.Substring(0, index);
                IlrType[] typeParameters = IlrModelUtilities.ParseSignature(this, className.Substring
                    (index + 1, className.Length - 1 - (index + 1)));
                // Null means one of the arguments could not be resolved. The whole lookup then
                // fails rather than binding a partial argument list.
                if (typeParameters == null)
                {
                    return null;
                }
                return MapNativeClass(rawClassName, typeParameters);
            }
            // Short names such as built-in aliases are expanded before the search, so alias and
            // full name find the same element.
            className = GetFQN(className);
            IlrModelElement element = GetModelElement(className);
            if (element is IlrType)
            {
                return (IlrType)element;
            }
            return GetClassLookup().MapType(className);
        }

        /// <summary>
        /// Finds the definition of an external class associated with the specified
        /// name if any.
        /// </summary>
        /// <remarks>
        /// Finds the definition of an external class associated with the specified
        /// name if any. This method performs the following operations:
        /// <ul>
        /// <li>
        /// It gets the type of the specified name
        /// by invoking the method
        /// MapNativeType(string)
        /// .
        /// </li>
        /// <li>
        /// Returns the type as an <code>IlrClass</code> if
        /// the type object is an instance of <code>IlrClass</code>.</li>
        /// </ul>
        /// .
        /// </remarks>
        /// <param name="className">The name of which we want to get the associated external
        /// 	class from. The name can be:
        /// <ul>
        /// <li>
        /// The full name of a class;for instance, <code>"ilog.jrules.testdata.ATest"
        /// 	</code>
        /// .
        /// </li>
        /// <li>
        /// The runtime binding name of a class;for instance, in Java
        /// <code>"ilog.rules.testdata.ATest"
        /// 	</code>
        /// and in C#
        /// <code>"ilog.jrules.testdata.ATest"
        /// 	</code>
        /// .
        /// </li>
        /// </ul>
        /// </param>
        /// <returns>An <code>IlrClass</code> associated with the specified name;
        /// 	<code>
        /// null
        /// </code>if
        /// no associated class was found or the type associated with the primitive class
        /// is not an instance of <code>IlrClass</code>.</returns>
        /// <since>JRules 5.0.4</since>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IlrClass MapNativeClass(string className)
        {
            IlrType type = MapNativeType(className);
            if (type is IlrClass)
            {
                return (IlrClass)type;
            }
            return null;
        }

        /// <summary>Removes the specified class from this domain, together with all types
        /// 	and packages in it.</summary>
        /// <remarks>
        /// Removes the specified class from this domain, together with all types
        /// and packages in it.
        /// </remarks>
        /// <param name="aClass">The class to remove.</param>
        /// <returns>
        /// <code>
        /// true
        /// </code>
        /// if the class was found in this domain.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual bool RemoveClass(IlrClass aClass)
        {
            // Removal is by identity (see ModelElementSelector). The element's own removal path is
            // expected to call ClassRemoved, which notifies listeners.
            return this.Remove(new IlrDynamicObjectModel.ModelElementSelector(aClass));
        }

        /// <summary>
        /// Trims the capacity of this object model,
        /// and all abstract syntax models in it,
        /// to be the abstract syntax model's current size.
        /// </summary>
        /// <remarks>
        /// Trims the capacity of this object model,
        /// and all abstract syntax models in it,
        /// to be the abstract syntax model's current size.
        /// An application can use this operation to minimize the
        /// storage of a domain.
        /// </remarks>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void TrimToSize()
        {
            // Only a dynamic default package supports trimming; any other package type is left
            // unchanged.
            if (this.GetDefaultPackage() is IlrDynamicPackage)
            {
                ((IlrDynamicPackage)this.GetDefaultPackage()).TrimToSize();
            }
        }

        /// <summary>
        /// Gets the default root package in this domain.
        /// </summary>
        /// <remarks>
        /// Gets the default root package in this domain.
        /// <p>
        /// This package contains any package created by the methods
        /// <code>AddPackage(string)
        /// 	</code>
        /// and
        /// All the types in this domain are contained, indirectly,
        /// by this root package.
        /// </p>
        /// </remarks>
        /// <returns>The default root package.</returns>
        /// <seealso cref="IlrDynamicObjectModel.AddPackage(string)">IlrDynamicObjectModel.AddPackage(string)
        /// 	</seealso>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IlrBomPackage GetDefaultPackage()
        {
            // Created lazily through the model factory with a null name, which makes it the root
            // package. Calling SetModelFactory before first use therefore decides the type of this
            // package.
            if (this.defaultPackage == null)
            {
                this.defaultPackage = this.GetModelFactory().CreatePackage(null);
            }
            return this.defaultPackage;
        }

        /// <summary>Gets the default root dynamic package in this domain.</summary>
        /// <remarks>
        /// Gets the default root dynamic package in this domain.
        /// <p>
        /// This package contains any package created by the methods
        /// <code>AddPackage(string)
        /// 	</code>
        /// and
        /// All the types in this domain are contained, indirectly,
        /// by this root package.
        /// </p>
        /// </remarks>
        /// <returns>The default root dynamic package,
        /// 	<code>
        /// null
        /// </code>if
        /// the default package is not an instance of
        /// <code>IlrDynamicPackage
        /// 	</code>
        /// .
        /// </returns>
        /// <seealso cref="IlrDynamicObjectModel.AddPackage(string)">IlrDynamicObjectModel.AddPackage(string)
        /// 	</seealso>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrDynamicPackage GetDynamicDefaultPackage()
        {
            if (this.GetDefaultPackage() is IlrDynamicPackage)
            {
                return (IlrDynamicPackage)this.GetDefaultPackage();
            }
            return null;
        }

        /// <summary>Gets the default root mutable package in this domain.</summary>
        /// <remarks>
        /// Gets the default root mutable package in this domain.
        /// <p>
        /// This package contains any package created by the methods
        /// <code>AddPackage(MakePackage(string)
        /// 	</code>
        /// and
        /// All the types in this domain are contained, indirectly,
        /// by this root package.
        /// </p>
        /// </remarks>
        /// <returns>The default root package,
        /// 	<code>
        /// null
        /// </code>if
        /// the default package is not an instance of
        /// <code>IlrMutablePackage</code>.</returns>
        /// <seealso cref="IlrDynamicObjectModel.AddPackage(string)">IlrDynamicObjectModel.AddPackage(string)
        /// 	</seealso>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IlrMutablePackage GetDefaultMutablePackage()
        {
            if (this.GetDefaultPackage() is IlrMutablePackage)
            {
                return (IlrMutablePackage)this.GetDefaultPackage();
            }
            return null;
        }

        /// <summary>Gets the default root mutable package in this domain.</summary>
        /// <remarks>
        /// Gets the default root mutable package in this domain.
        /// <p>
        /// This package contains any package created by the methods
        /// <code>AddPackage(MakePackage(string)
        /// 	</code>
        /// and
        /// All the types in this domain are contained, indirectly,
        /// by this root package.
        /// </p>
        /// </remarks>
        /// <returns>The default root package,
        /// 	<code>
        /// null
        /// </code>if
        /// the default package is not an instance of
        /// <code>IlrMutablePackage</code>.</returns>
        /// <seealso cref="IlrDynamicObjectModel.AddPackage(string)">IlrDynamicObjectModel.AddPackage(string)
        /// 	</seealso>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrMutablePackage GetMutableDefaultPackage()
        {
            if (this.GetDefaultPackage() is IlrMutablePackage)
            {
                return (IlrMutablePackage)this.GetDefaultPackage();
            }
            return null;
        }

        /// <summary>Sets the default root package of this object model.</summary>
        /// <remarks>Sets the default root package of this object model.</remarks>
        /// <param name="defaultPackage">The root package.</param>
        /// <seealso cref="IlrDynamicObjectModel.GetDefaultPackage()">IlrDynamicObjectModel.GetDefaultPackage()
        /// 	</seealso>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetDefaultPackage(IlrBomPackage defaultPackage)
        {
            this.defaultPackage = defaultPackage;
        }

        /// <summary>Gets an iteration over the property names in this object.</summary>
        /// <remarks>Gets an iteration over the property names in this object.</remarks>
        /// <returns>An iteration over the property names.</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IIterator PropertyNames()
        {
            // Without any stored property an empty iterator is returned rather than null, and no
            // properties object is allocated.
            if (this.properties == null)
            {
                return new IteratorAdapter(ILOG.J2CsMapping.Collections.Collections.EMPTY_LIST.GetEnumerator
                    ());
            }
            return this.properties.PropertyNames();
        }

        /// <summary>Returns the property with the specified name.</summary>
        /// <remarks>Returns the property with the specified name.</remarks>
        /// <param name="propertyName">The name of the property.</param>
        /// <returns>
        /// The value of the property if the property is not
        /// transient, in this object;
        /// 	<code>null
        /// 	</code>
        /// if the property was
        /// not found.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object GetProperty(string propertyName)
        {
            if (this.properties != null)
            {
                return this.properties.GetPropertyValue(propertyName);
            }
            return null;
        }

        /// <summary>Sets the property with the specified name.</summary>
        /// <remarks>
        /// Sets the property with the specified name.
        /// <p>If the property does not already exist, it is created.
        /// </p>
        /// </remarks>
        /// <param name="propertyName">The name of the property.</param>
        /// <param name="value">The value of the property.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetProperty(string propertyName, object value)
        {
            // The property store is created on first write. Every setter below follows the same
            // rule, and the readers treat a missing store as "no properties".
            if (this.properties == null)
            {
                this.properties = new IlrDynamicProperties();
            }
            this.properties.SetPropertyValue(propertyName, value);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual object GetPropertyValue(string propertyName)
        {
            return this.GetPropertyValue(propertyName, null);
        }

        /// <summary>Gets the property value with default value.</summary>
        /// <remarks>Gets the property value with default value.</remarks>
        /// <param name="propertyName">Property name.</param>
        /// <param name="defaultValue">Default value.</param>
        /// <returns>The value of the property if the property is not
        /// transient, in this object;
        /// 	<code>defaultValue
        /// 	</code>
        /// if the property was
        /// not found.</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual object GetPropertyValue(string propertyName, object defaultValue
            )
        {
            if (this.properties != null)
            {
                return this.properties.GetPropertyValue(propertyName, defaultValue);
            }
            return defaultValue;
        }

        /// <summary>Sets the property with the specified name.</summary>
        /// <remarks>
        /// Sets the property with the specified name.
        /// <p>
        /// If the property does not already exist, it is created.
        /// </p>
        /// </remarks>
        /// <param name="propertyName">Property name.</param>
        /// <param name="value">Property value.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void SetPropertyValue(string propertyName, object value)
        {
            if (this.properties == null)
            {
                this.properties = new IlrDynamicProperties();
            }
            this.properties.SetPropertyValue(propertyName, value);
        }

        /// <summary>Removes the specified property.</summary>
        /// <remarks>Removes the specified property.</remarks>
        /// <param name="propertyName">The name of the property to remove.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void RemoveProperty(string propertyName)
        {
            if (this.properties != null)
            {
                this.properties.RemoveProperty(propertyName);
            }
        }

        /// <summary>Sets the specified string property.</summary>
        /// <remarks>
        /// Sets the specified string property.
        /// <p>
        /// If the property does not already exist, it is created.
        /// </p>
        /// <p>
        /// If the object model is serialized with Java serialization,
        /// the property is never transient and its value is recorded
        /// and serialized.
        /// </p>
        /// </remarks>
        /// <param name="propertyName">The name of the property.</param>
        /// <param name="value">The value of the property.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void SetPersistentProperty(string propertyName, string value)
        {
            if (this.properties == null)
            {
                this.properties = new IlrDynamicProperties();
            }
            this.properties.SetPersistentProperty(propertyName, value);
        }

        /// <summary>Sets the specified string property.</summary>
        /// <remarks>
        /// Sets the specified string property.
        /// <p>
        /// If the property does not already exist, it is created.
        /// </p>
        /// <p>
        /// If the object model is serialized with Java serialization,
        /// the property is never transient and its value is recorded
        /// and serialized.
        /// </p>
        /// </remarks>
        /// <param name="propertyName">The name of the property.</param>
        /// <param name="value">The value of the property.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void SetPersistentProperty(string propertyName, IlrProperties
             value)
        {
            if (this.properties == null)
            {
                this.properties = new IlrDynamicProperties();
            }
            this.properties.SetPersistentProperty(propertyName, value);
        }

        /// <summary>
        /// Tests if the specified properly is not transient and its value is recorded and serialized
        /// 	</summary>
        /// <param name="propertyName"></param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual bool IsPropertyPersistent(string propertyName)
        {
            // False when the store was never created.
            return this.properties != null && this.properties.IsPropertyPersistent(propertyName
                );
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void AddAll(IlrProperties properties)
        {
            if (this.properties == null)
            {
                this.properties = new IlrDynamicProperties();
            }
            this.properties.AddAll(properties);
        }

        /// <summary>Gets the model element with the specified name.</summary>
        /// <remarks>Gets the model element with the specified name.</remarks>
        /// <param name="fullyQualifiedName">The fully qualified name of a model element
        /// 	,typically
        /// a class
        /// name of package name.
        /// </param>
        /// <returns>A model element, null if no element was found.</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IlrModelElement GetModelElement(string fullyQualifiedName)
        {
            // The lookup order matters: array names first, then primitive short names, then the
            // package tree. A primitive therefore wins over a class or package of the same name in
            // the default package. A null name returns null.
            if (fullyQualifiedName != null)
            {
                IlrType type = this.GetArrayType(fullyQualifiedName);
                if (type != null)
                {
                    return type;
                }
                IlrClass primitive = this.GetPrimitiveType(fullyQualifiedName);
                if (primitive != null)
                {
                    return primitive;
                }
                IlrBomPackage pkg = this.GetDefaultPackage();
                return IlrModelUtilities.GetClassOrPackage(pkg, fullyQualifiedName);
            }
            return null;
        }

        /// <summary>Gets a package with the specified name.</summary>
        /// <remarks>Gets a package with the specified name.</remarks>
        /// <param name="fullyQualifiedName">Name of the package to retrieve.</param>
        /// <returns>
        /// The package is returned or
        /// <code>null
        /// </code>
        /// if no model
        /// element was found with this fully qualified name.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IlrBomPackage GetPackage(string fullyQualifiedName)
        {
            IlrModelElement element = this.GetModelElement(fullyQualifiedName);
            if (element is IlrBomPackage)
            {
                return (IlrBomPackage)element;
            }
            return null;
        }

        /// <summary>Creates a package with the specified name and adds it to this domain.
        /// 	</summary>
        /// <remarks>Creates a package with the specified name and adds it to this domain.
        /// 	</remarks>
        /// <param name="fullyQualifiedName">Qualified name of the package to create.</param>
        /// <returns>The created package is returned.</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IlrBomPackage MakePackage(string fullyQualifiedName)
        {
            // Relies on the default package being mutable. With a non-mutable default package,
            // GetMutableDefaultPackage returns null.
            return this.GetMutableDefaultPackage().MakePackage(fullyQualifiedName);
        }

        /// <summary>
        /// Like MapNativeType(string) but restricted to this model. It never consults the native
        /// class lookup, so unknown names give null.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IlrType GetType(string fullyQualifiedName)
        {
            int index = fullyQualifiedName.IndexOf('<');
            if (index != -1)
            {
                if (!">".Equals(fullyQualifiedName.Substring(fullyQualifiedName.Length - 1
                    )))
                {
                    return null;
                }
                string className = fullyQualifiedName.Substring(0, index);
                IlrType[] typeParameters = IlrModelUtilities.ParseSignature(this, fullyQualifiedName.Substring
                    (index + 1, fullyQualifiedName.Length - 1 - (index + 1)));
                if (typeParameters == null)
                {
                    return null;
                }
                return this.GetClass(className, typeParameters);
            }
            // Arrays are tried before the FQN conversion, and the element name is converted inside
            // GetArrayType through its recursive GetType call.
            IlrType type = this.GetArrayType(fullyQualifiedName);
            if (type != null)
            {
                return type;
            }
            fullyQualifiedName = GetFQN(fullyQualifiedName);
            IlrModelElement element = GetModelElement(fullyQualifiedName);
            if (element is IlrType)
            {
                return (IlrType)element;
            }
            return null;
        }

        /// <summary>
        /// Finds the definition of an external type associated with the specified
        /// native class.
        /// </summary>
        /// <remarks>
        /// Finds the definition of an external type associated with the specified
        /// native class. This method performs the following operations:
        /// <ul>
        /// <li>
        /// It gets the Java raw runtime name of specified class by invoking the method
        /// <code>getNativeBinding().GetFullyQualifiedClassName(javaClass)
        /// 	</code>
        /// .
        /// </li>
        /// <li>
        /// It gets the definition of associated type in this domain
        /// by invoking the method
        /// GetModelElement(string, bool)
        /// and returns it if it found.
        /// </li>
        /// <li>
        /// Otherwise it gets the definition of associated type
        /// from the native class lookup by invoking the method
        /// MapType(Type)
        /// and returns it.
        /// </li>
        /// </ul>
        /// .
        /// </remarks>
        /// <param name="javaClass">The native class which we want to get the associated external
        /// 	type from.</param>
        /// <returns>An <code>IlrType</code> associated with the specified native class;
        /// 	<code>
        /// null
        /// </code>
        /// if no
        /// associated type was found.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IlrType GetTypeReference(Type javaClass)
        {
            // In a model that supports missing references an unknown class becomes a placeholder
            // instead of null. Other models map through the native lookup, which may return null.
            if (this.supportMissingReferences)
            {
                string fullyQualifiedName = GetNativeBinding().GetFullyQualifiedClassName(javaClass
                    );
                return this.GetTypeReference(fullyQualifiedName);
            }
            return MapNativeType(javaClass);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IlrClass GetClass(string fullyQualifiedName)
        {
            IlrType type = this.GetType(fullyQualifiedName);
            if (type != null && type.IsClass())
            {
                return (IlrClass)type;
            }
            return null;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IlrClass GetClass(string rawClassName, IlrType[] typeParameters)
        {
            int index = rawClassName.IndexOf('<');
            if (index != -1)
            {
                throw new NotSupportedException("The raw class name should not contain generic parameters"
                    );
            }
            rawClassName = GetFQN(rawClassName);
            if (rawClassName.EndsWith("[]"))
            {
                IlrClass t = this.GetClass(rawClassName.Substring(0, rawClassName
                    .Length - 2), typeParameters);
                if (t == null)
                {
                    return null;
                }
                return t.GetArrayClass();
            }
            IlrClass type = this.GetGenericClass(rawClassName, typeParameters.Length);
            if (type != null)
            {
                return type.GetGenericInfo().BindGenericParameters(typeParameters);
            }
            return null;
        }

        /// <summary>
        /// Finds the definition of an external type associated with the specified
        /// native class.
        /// </summary>
        /// <remarks>
        /// Finds the definition of an external type associated with the specified
        /// native class. This method performs the following operations:
        /// <ul>
        /// <li>It gets the type associated with the specified native class by invoking
        /// the method
        /// getTypeReference(string)
        /// . The native class can be, for instance:
        /// <ul>
        /// <li>ilog.jrules.testdata.ATest.class</li>
        /// </ul>
        /// </li>
        /// <li>Then it checks if the type object is an instance of
        /// <code>IlrClass
        /// 	</code>
        /// . If not, it returns null.</li>
        /// </ul>
        /// .
        /// </remarks>
        /// <param name="javaClass">The native class which we want to get the associated external
        /// 	class from.</param>
        /// <returns>An <code>IlrClass</code> associated with the specified binding name;
        /// 	<code>
        /// null
        /// </code>
        /// if no
        /// associated class was found or the type associated with the
        /// class is not an instance of <code>IlrClass</code>.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IlrClass GetClassReference(Type javaClass)
        {
            // In the missing-reference path the result of GetTypeReference is used without a null
            // check, so this path relies on GetTypeReference producing a type.
            if (this.supportMissingReferences)
            {
                IlrType type = GetTypeReference(javaClass);
                if (type.IsClass())
                {
                    return (IlrClass)type;
                }
                return null;
            }
            return MapNativeClass(javaClass);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IlrClass GetClassReference(string fqn)
        {
            IlrType type = this.GetTypeReference(fqn);
            if (type.IsClass())
            {
                return (IlrClass)type;
            }
            return null;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IlrClass GetClassReference(string fqn, IlrType[] typeParameters)
        {
            // A bound generic class that resolves here is returned. Otherwise the arguments are
            // written in generic signature form and appended to the name, so the placeholder is
            // named, for example, "Map<K,V>" and is shared by later lookups of the same text.
            IlrClass cls = this.GetClass(fqn, typeParameters);
            if (cls != null)
            {
                return cls;
            }
            IlrClassUtilities.GenericSignatureWriter writer = new IlrClassUtilities.GenericSignatureWriter
                                ((IlrModelElement)null);
            writer.Write(typeParameters);
            return this.GetClassReference(fqn + writer.ToString());
        }

        /// <summary>
        /// Resolution order: array suffix, alias expansion, real type, existing placeholder, and
        /// finally a new placeholder. Repeated calls with the same unknown name therefore return
        /// the same placeholder instead of creating a duplicate.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IlrType GetTypeReference(string fqn)
        {
            int arrayDepth = IlrModelUtilities.GetArrayDepth(fqn);
            if (arrayDepth != 0)
            {
                // Placeholders are created only for the element name. "foo.Foo[]" records
                // "foo.Foo" as missing and wraps it in an array type.
                IlrType elementType = this.GetTypeReference(GetComponentTypeName(arrayDepth, fqn));
                if (elementType == null)
                {
                    return null;
                }
                return GetArrayType(arrayDepth, elementType);
            }
            fqn = GetFQN(fqn);
            IlrType type = this.GetType(fqn);
            if (type != null)
            {
                return type;
            }
            type = GetMissingReference(fqn);
            if (type != null)
            {
                return type;
            }
            return CreateMissingReference(fqn);
        }

        /// <summary>
        /// Gets the missing reference associated with the specified
        /// fully qualified name.
        /// </summary>
        /// <remarks>Gets the missing reference associated with the specified
        /// fully qualified name.</remarks>
        /// <param name="fullyQualifiedName">The fully qualified name.</param>
        /// <returns>An <code>IlrMissingReference</code> object.</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IlrMissingReference GetMissingReference(string fullyQualifiedName
            )
        {
            // Returns null both when the map was never created and when it holds no entry for the
            // name.
            if (missingReferences != null)
            {
                return ILOG.J2CsMapping.Collections.Generics.Collections.Get(missingReferences, fullyQualifiedName
                    );
            }
            return null;
        }

        /// <summary>
        /// Gets an iterator on all missing references in
        /// this object model.
        /// </summary>
        /// <remarks>
        /// Gets an iterator on all missing references in
        /// this object model.
        /// Each element of the iterator is a <code>IlrMissingReference</code> object.
        /// </remarks>
        /// <returns>An iterator.</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IIterator GetMissingReferences()
        {
            // An empty iterator is returned when there are no missing references, never null.
            if (missingReferences != null)
            {
                return new IteratorAdapter(missingReferences.Values.GetEnumerator());
            }
            return new IteratorAdapter(ILOG.J2CsMapping.Collections.Collections.EMPTY_LIST.GetEnumerator
                ());
        }

        /// <summary>
        /// Tests if this object model supports missing references.
        /// </summary>
        /// <remarks>
        /// Tests if this object model supports missing references.
        /// </remarks>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual bool IsSupportingMissingReferences()
        {
            return this.supportMissingReferences;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrMissingReference CreateMissingReference(string fullyQualifiedName
            )
        {
            // Put replaces any earlier entry under the same name. GetTypeReference checks for an
            // existing entry first so that one name keeps a single placeholder.
            IlrMissingReference missingReference = this.GetModelFactory().CreateMissingReference
                (fullyQualifiedName);
            if (this.missingReferences == null)
            {
                this.missingReferences = new Dictionary<string, IlrMissingReference>
                    ();
            }
            ILOG.J2CsMapping.Collections.Generics.Collections.Put(this.missingReferences, fullyQualifiedName
                , missingReference);
            return missingReference;
        }

        /// <summary>Visits this object model with the specified visitor.</summary>
        /// <remarks>Visits this object model with the specified visitor.</remarks>
        /// <param name="visitor">The visitor.</param>
        /// <returns>
        /// <code>true
        /// </code>
        /// if it was accepted by the visitor.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual bool Visit(IlrObjectModel_Constants.Visitor visitor)
        {
            return this.GetObjectSystem().VisitObjectModel(visitor, this);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Accept(IlrVisitor visitor)
        {
            visitor.Visit(GetDefaultPackage());
        }

        /// <summary>Gets the qualified name of the mutable class associated with
        /// 	<code>
        /// java.lang.Object
        /// </code>
        /// .
        /// </summary>
        /// <remarks>
        /// Gets the qualified name of the mutable class associated with
        /// 	<code>
        /// java.lang.Object
        /// </code>
        /// .
        /// </remarks>
        /// <returns>A
        /// 	<code>String
        /// 	</code>
        /// .
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual string GetObjectClassname()
        {
            return this.GetClassLookup().GetObjectClassname();
        }

        /// <summary>Tests whether the specified type is
        /// 	<code>
        /// java.lang.Object
        /// </code>
        /// .
        /// </summary>
        /// <remarks>Tests whether the specified type is
        /// 	<code>
        /// java.lang.Object
        /// </code>
        /// .
        /// </remarks>
        /// <param name="aClass">The type to test.</param>
        /// <returns>
        /// <code>true
        /// </code>
        /// if it's
        /// 	<code>
        /// java.lang.Object
        /// </code>
        /// .
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual bool IsObjectClass(IlrType aClass)
        {
            return this.GetClassLookup().IsObjectClass(aClass);
        }

        /// <summary>Gets the class associated with
        /// 	<code>
        /// java.lang.Object
        /// </code>
        /// .
        /// </summary>
        /// <remarks>Gets the class associated with
        /// 	<code>
        /// java.lang.Object
        /// </code>
        /// .
        /// </remarks>
        /// <returns>An
        /// 	<code>IlrClass</code>
        /// representing the class with class
        /// 	<code>
        /// java.lang.Object
        /// </code>
        /// .
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IlrClass GetObjectClass()
        {
            return this.GetClassLookup().GetObjectClass();
        }

        /// <summary>Tests whether the specified class is
        /// 	<code>
        /// java.lang.String
        /// </code>
        /// .
        /// </summary>
        /// <remarks>Tests whether the specified class is
        /// 	<code>
        /// java.lang.String
        /// </code>
        /// .
        /// </remarks>
        /// <param name="aClass">The class to test.</param>
        /// <returns>
        /// <code>true
        /// </code>
        /// if it's
        /// 	<code>
        /// java.lang.String
        /// </code>
        /// .
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual bool IsStringClass(IlrType aClass)
        {
            return this.GetClassLookup().IsStringClass(aClass);
        }

        /// <summary>Gets the class associated with
        /// 	<code>
        /// java.lang.String
        /// </code>
        /// .
        /// </summary>
        /// <remarks>Gets the class associated with
        /// 	<code>
        /// java.lang.String
        /// </code>
        /// .
        /// </remarks>
        /// <returns>An
        /// 	<code>IlrClass</code>
        /// representing the class with class
        /// 	<code>
        /// java.lang.String
        /// </code>
        /// .
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IlrClass GetStringClass()
        {
            return this.GetClassLookup().GetStringClass();
        }

        /// <summary>Tests whether the specified class is
        /// 	<code>
        /// java.lang.Cloneable
        /// </code>
        /// .
        /// </summary>
        /// <remarks>Tests whether the specified class is
        /// 	<code>
        /// java.lang.Cloneable
        /// </code>
        /// .
        /// </remarks>
        /// <param name="aClass">The class to test.</param>
        /// <returns>
        /// <code>true
        /// </code>
        /// if it's
        /// 	<code>
        /// java.lang.Cloneable
        /// </code>
        /// .
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual bool IsCloneableInterface(IlrType aClass)
        {
            return this.GetClassLookup().IsCloneableInterface(aClass);
        }

        /// <summary>Gets the class associated with
        /// 	<code>
        /// java.lang.Cloneable
        /// </code>
        /// .
        /// </summary>
        /// <remarks>Gets the class associated with
        /// 	<code>
        /// java.lang.Cloneable
        /// </code>
        /// .
        /// </remarks>
        /// <returns>An
        /// 	<code>IlrClass</code>
        /// representing the class with class
        /// 	<code>
        /// java.lang.Cloneable
        /// </code>
        /// .
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IlrClass GetCloneableInterface()
        {
            return this.GetClassLookup().GetCloneableInterface();
        }

        /// <summary>Tests whether the specified class is
        /// 	<code>
        /// java.lang.Serializable
        /// </code>
        /// .
        /// </summary>
        /// <remarks>Tests whether the specified class is
        /// 	<code>
        /// java.lang.Serializable
        /// </code>
        /// .
        /// </remarks>
        /// <param name="aClass">The class to test.</param>
        /// <returns>
        /// <code>true
        /// </code>
        /// if it's
        /// 	<code>
        /// java.lang.Serializable
        /// </code>
        /// .
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual bool IsSerializableInterface(IlrType aClass)
        {
            return this.GetClassLookup().IsSerializableInterface(aClass);
        }

        /// <summary>Gets the class associated with
        /// 	<code>
        /// java.lang.Serializable
        /// </code>
        /// .
        /// </summary>
        /// <remarks>Gets the class associated with
        /// 	<code>
        /// java.lang.Serializable
        /// </code>
        /// .
        /// </remarks>
        /// <returns>An
        /// 	<code>IlrClass</code>
        /// representing the class with class
        /// 	<code>
        /// java.lang.Serializable
        /// </code>
        /// .
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IlrClass GetSerializableInterface()
        {
            return this.GetClassLookup().GetSerializableInterface();
        }

        /// <summary>Gets an iteration over primitive types in this object model.</summary>
        /// <remarks>Gets an iteration over primitive types in this object model.</remarks>
        /// <returns>A collection of
        /// 	<code>IlrClass.</code>
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IList GetPrimitiveTypes()
        {
            return this.primitiveTypes;
        }

        /// <summary>Gets the primitive type associated with the given name.</summary>
        /// <remarks>Gets the primitive type associated with the given name.</remarks>
        /// <param name="name">The name</param>
        /// <returns>An
        /// 	<code>IlrClass</code>
        /// representing the class associated with the given name
        /// 	<code>
        /// or null if the name is not a valid primitive type name.
        /// </code>
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IlrClass GetPrimitiveType(string name)
        {
            return ILOG.J2CsMapping.Collections.Generics.Collections.Get(this.name2PrimitiveTypes, name
                );
        }

        /// <summary>Gets the primitive type associated with the given tag.</summary>
        /// <remarks>Gets the primitive type associated with the given tag.</remarks>
        /// <param name="tag"></param>
        /// <returns>An
        /// 	<code>IlrClass</code>
        /// representing the class associated with the given tag.
        /// </returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected internal IlrClass GetPrimitiveType(int tag)
        {
            return (IlrClass)this.primitiveTypes[tag];
        }

        /// <summary>Gets an iteration over packages in this object model.</summary>
        /// <remarks>Gets an iteration over packages in this object model.</remarks>
        /// <returns>An iteration over
        /// 	<code>IlrBomPackage</code>
        /// .
        /// </returns>
        /// <since>7.0</since>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IIterator AllPackages()
        {
            return IlrModelUtilities.AllPackages(this);
        }

        /// <summary>Gets an iteration over enumerations in this object model.</summary>
        /// <remarks>Gets an iteration over enumerations in this object model.</remarks>
        /// <returns>An iteration over
        /// 	<code>IlrEnum</code>
        /// .
        /// </returns>
        /// <since>7.0</since>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IIterator AllEnums()
        {
            return IlrModelUtilities.AllEnums(this);
        }

        /// <summary>Gets an iteration over classes in this object model.</summary>
        /// <remarks>Gets an iteration over classes in this object model.</remarks>
        /// <returns>An iteration over
        /// 	<code>IlrClass</code>
        /// .
        /// </returns>
        /// <since>7.0</since>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IIterator AllClasses()
        {
            return IlrModelUtilities.AllClasses(this);
        }

        /// <summary>Invoked when a package has been removed from this object model.</summary>
        /// <remarks>Invoked when a package has been removed from this object model.</remarks>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void PackageRemoved(IlrBomPackage pkg)
        {
            // The cached class lookup is dropped so that it is rebuilt against the changed model
            // before notifying listeners.
            this.classLookup = null;
            this.FireRemoval(this, pkg);
        }

        /// <summary>Invoked when a class has been removed from this object model.</summary>
        /// <remarks>Invoked when a class has been removed from this object model.</remarks>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void ClassRemoved(IlrClass aClass)
        {
            // The cast requires the removed class to be an IlrDynamicClass. The inheritance
            // hierarchy is updated before the lookup cache is cleared and listeners are notified,
            // so listeners see the hierarchy without the class.
            this.inheritanceHierarchy.RemoveClass((IlrDynamicClass)aClass);
            this.classLookup = null;
            this.FireRemoval(this, aClass);
        }

        /// <summary>Gets the resource associated with this object model.</summary>
        /// <remarks>Gets the resource associated with this object model.</remarks>
        /// <returns>The resource.</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrResources GetResources()
        {
            // Default resources are created on first use and bound to the current class loader
            // before initialisation. The constructor relies on this when no resources are passed.
            if (this.resources == null)
            {
                this.resources = new IlrResources(false);
                this.resources.SetClassLoader(this.GetClassLoader());
                this.resources.InitResources();
            }
            return this.resources;
        }

        /// <summary>Sets the resource associated with this object model.</summary>
        /// <remarks>Sets the resource associated with this object model.</remarks>
        /// <param name="resources">The resource.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetResources(IlrResources resources)
        {
            // Null is rejected explicitly. The lazy default in GetResources would otherwise hide
            // an accidental reset.
            if (resources == null)
            {
                throw new System.NullReferenceException();
            }
            this.resources = resources;
            resources.SetClassLoader(this.GetClassLoader());
        }

        /// <summary>
        /// Tests whether numeric literals should be converted to Double
        /// 	or Long.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool GetDoubleModeForLiterals()
        {
            return this.GetResources().GetBoolean("ilog.rules.engine.doubleModeForLiterals", false);
        }

        /// <summary>
        /// Sets whether the numeric literals should be converted to Double or
        /// 	Long.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void SetDoubleModeForLiterals(bool flag)
        {
            this.GetResources().PutBoolean("ilog.rules.engine.doubleModeForLiterals", flag);
        }

        /// <summary>Gets the locale of this model.</summary>
        /// <remarks>Gets the locale of this model.</remarks>
        /// <returns>The locale.</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual CultureInfo GetLocale()
        {
            // The "ilog.rules.engine.locale" value is matched against every known culture by its
            // ToString text. When the value is absent or nothing matches, the invariant culture is
            // returned.
            string localeStr = GetResources().GetString("ilog.rules.engine.locale", null);
            if (localeStr != null)
            {
                CultureInfo[] locales = CultureInfo.GetCultures(CultureTypes.AllCultures
                    );
                int count = locales.Length;
                // A value starting with '_' names a locale without a language, and only cultures
                // with an empty two-letter language name are then tried. Otherwise a culture is
                // tried only when the value starts with its two-letter language, for example "fr"
                // for "fr-FR", before the exact comparison.
                bool acceptLocaleWithNoLanguage = localeStr[0] != '_';
                for (int i = 0; i < count; i++)
                {
                    CultureInfo loc = locales[i];
                    string language = loc.TwoLetterISOLanguageName;
                    int language_length = language.Length;
                    if ((!acceptLocaleWithNoLanguage && language_length == 0) || (acceptLocaleWithNoLanguage
                         && language_length > 0 && localeStr.StartsWith(language)))
                    {
                        if (localeStr.Equals(loc.ToString()))
                        {
                            return loc;
                        }
                    }
                }
            }
            return CultureInfo.InvariantCulture;
        }

        /// <summary>
        /// Gets the display format of this object model associated with its
        /// 	<code>
        /// Locale
        /// </code>
        /// .
        /// </summary>
        /// <remarks>
        /// Gets the display format of this object model associated with its
        /// 	<code>
        /// Locale
        /// </code>
        /// .
        /// </remarks>
        /// <returns>
        /// A format object is used to convert a Java object into a string,
        /// or convert a string into a Java object.
        /// </returns>
        /// <since>5.6.1</since>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IlrFormat GetFormat()
        {
            // Created once and cached; IlrFormat receives this model.
            if (this.format == null)
            {
                this.format = new IlrFormat(this);
            }
            return this.format;
        }

        /// <summary>Gets the text for the specified object.</summary>
        /// <remarks>Gets the text for the specified object.</remarks>
        /// <param name="value">The value.</param>
        /// <returns>
        /// The formatted text of the value
        /// 	<code>
        /// value
        /// </code>
        /// .
        /// </returns>
        /// <since>5.6.1</since>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public string FormatObject(object value)
        {
            // Null is rendered as the literal text "null". Values whose type has a registered
            // format are wrapped with the type name, for example "System.Int32(42)". All other
            // values fall back to ToString.
            if (value == null)
            {
                return "null";
            }
            Type clazz = value.GetType();
            IlFormat format = GetFormat().GetFormat(clazz);
            if (format != null)
            {
                StringBuilder sb = new StringBuilder(100);
                sb.Append(clazz.FullName);
                sb.Append('(');
                sb.Append(format.Format(value));
                sb.Append(')');
                return sb.ToString();
            }
            else
            {
                return value.ToString();
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void UpdateSuperclassChangeTimestamp(IlrDynamicClass clazz)
        {
            this.superclassChangeTimestamp = Math.Max(DateTime.Now.Ticks, this.superclassChangeTimestamp + 1);
            // The hierarchy is told which class changed after the change marker has been updated.
            this.inheritanceHierarchy.UpdateSuperClasses(clazz);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal long GetSuperclassChangeTimestamp()
        {
            return this.superclassChangeTimestamp;
        }

        /// <summary>
        /// Registers a class in the inheritance hierarchy and returns the value produced by the
        /// hierarchy. Before that, a placeholder waiting under the same fully qualified name is
        /// connected to the real class and removed from the map.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual int AddClass(IlrDynamicClass clazz)
        {
            // Corrects missing model elements with real instances. For instance, when
            // TypeReference("foo.Foo") is added to a class hierarchy, a MissingReference
            // object is created for "foo.Foo" but there is no way to know there will
            // be a real foo.Foo class later, so we add a feature in the object model
            // to "connect" missing references when real instances are created.
            if (this.missingReferences != null)
            {
                IlrDynamicMissingReference missingReference = (IlrDynamicMissingReference
                    )ILOG.J2CsMapping.Collections.Generics.Collections.Get(this.missingReferences, clazz.GetFullyQualifiedName());
                if (missingReference != null)
                {
                    missingReference.SetRealType(clazz);
                    ILOG.J2CsMapping.Collections.Generics.Collections.Remove(this.missingReferences, missingReference
                        .GetFullyQualifiedName());
                    // An empty map is released so that the null checks elsewhere keep treating "no
                    // missing references" uniformly.
                    if (this.missingReferences.Count == 0)
                    {
                        this.missingReferences = null;
                    }
                }
            }
            return this.inheritanceHierarchy.AddClass(clazz);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected internal virtual void InitPrimitiveTypes()
        {
            // The class lookup supplies the primitive list in tag order. The name map is rebuilt
            // from it each time this runs.
            this.primitiveTypes = this.GetClassLookup().InitPrimitiveTypes();
            InitPrimitiveTypeMap();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected internal void InitPrimitiveTypeMap()
        {
            this.name2PrimitiveTypes = new Dictionary<string, IlrClass>(this.primitiveTypes
                .Count);
            foreach (object primitive in this.primitiveTypes)
            {
                IlrClass primitive_0 = (IlrClass)primitive;
                // Keys are short names, so on the .NET platform a type whose full name has an
                // alias in the short-name table is stored under that alias.
                string name = GetShortname(primitive_0.GetFullyQualifiedName(  ));
                ILOG.J2CsMapping.Collections.Generics.Collections.Put(this.name2PrimitiveTypes, name,
                     primitive_0);
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static bool IsNumeric(int tag)
        {
            TypeCode code = Type.GetTypeCode(IlrNativeBinding.GetWrapperClass(tag));
            return code >= TypeCode.SByte && code <= TypeCode.Decimal;
        }

        /// <summary>
        /// Provides a default way to decide whether some checks
        /// may be made or not.
        /// </summary>
        /// <remarks>
        /// Provides a default way to decide whether some checks
        /// may be made or not.
        /// </remarks>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual bool IsBusiness()
        {
            // BUSINESS kind also turns on missing references, business bindings and linking mode.
            return this.kind == IlrObjectModel_Constants.Kind.BUSINESS;
        }

        /// <summary>Tests whether the object model is externally defined.</summary>
        /// <remarks>Tests whether the object model is externally defined.</remarks>
        /// <returns>true if the object model is externally defined.</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual bool IsLinking()
        {
            // Business models always report linking, whatever SetLinking stored.
            return this.linking || IsBusiness();
        }

        /// <summary>Specifies whether the object model if externally defined.</summary>
        /// <remarks>Specifies whether the object model if externally defined.</remarks>
        /// <param name="linking">true if the object model is externally defined.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void SetLinking(bool linking)
        {
            this.linking = linking;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void AddModelListener(IlrDynamicObjectModel.ModelListener listener
            )
        {
            this.modelListeners.AddModelListener(listener);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void RemoveModelListener(IlrDynamicObjectModel.ModelListener listener
            )
        {
            this.modelListeners.RemoveModelListener(listener);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool HasListeners()
        {
            return this.modelListeners.HasListeners();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrDynamicObjectModel.ModelListener[] GetModelListeners()
        {
            return this.modelListeners.GetModelListeners();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void FreezeModelListeners()
        {
            this.modelListeners.Freeze();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void UnfreezeModelListeners()
        {
            this.modelListeners.Unfreeze();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void FireCreation(object source, object value)
        {
            // No event object is created without listeners. This also means nothing is buffered
            // while frozen if there are no listeners at that moment, so a listener added later
            // during the freeze does not see earlier changes.
            if (HasListeners())
            {
                this.modelListeners.Creation(new IlrDynamicObjectModel.ModelEvent(source, value,
                     IlrDynamicObjectModel.ModelEvent.CREATION));
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void FireUpdate(object source, string prop, object oldValue, object
             value)
        {
            if (HasListeners())
            {
                this.modelListeners.Update(new IlrDynamicObjectModel.ModelEvent(source, prop, oldValue
                    , value));
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void FireRemoval(object source, object value)
        {
            if (HasListeners())
            {
                this.modelListeners.Removal(new IlrDynamicObjectModel.ModelEvent(source, value,
                     IlrDynamicObjectModel.ModelEvent.REMOVAL));
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void AddMessageHandler(IlrModelMessageHandler handler)
        {
            // Same lazy list pattern as the model listeners: created on first add and dropped when
            // empty, so HasMessageHandler is a null test.
            if (this.messageHandlerList == null)
            {
                this.messageHandlerList = new List<IlrModelMessageHandler>();
            }
            this.messageHandlerList.Add(handler);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void RemoveMessageHandler(IlrModelMessageHandler handler)
        {
            if (this.messageHandlerList != null)
            {
                this.messageHandlerList.Remove(handler);
                if (this.messageHandlerList.Count == 0)
                {
                    this.messageHandlerList = null;
                }
            }
        }

        /// <summary>Tests whether this object model has a message handler.</summary>
        /// <remarks>Tests whether this object model has a message handler.</remarks>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual bool HasMessageHandler()
        {
            return !(this.messageHandlerList == null);
        }

        /// <summary>Adds an error message to this object model.</summary>
        /// <remarks>Adds an error message to this object model.</remarks>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Error(IlrModelElement element, string message)
        {
            // Without a handler the message is discarded and no message object is built. With
            // several handlers each handler receives the same message object in registration
            // order.
            if (HasMessageHandler())
            {
                IlrModelMessage emessage = new IlrModelMessage(true, element, message);
                this.Error(emessage);
            }
        }

        /// <summary>Adds a warning message to this object model.</summary>
        /// <remarks>Adds a warning message to this object model.</remarks>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Warning(IlrModelElement element, string message)
        {
            if (HasMessageHandler())
            {
                IlrModelMessage wmessage = new IlrModelMessage(false, element, message);
                this.Warning(wmessage);
            }
        }

        /// <summary>Adds an error message to this object model.</summary>
        /// <remarks>Adds an error message to this object model.</remarks>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Error(IlrModelMessage message)
        {
            if (HasMessageHandler())
            {
                foreach (IlrModelMessageHandler handler in this.messageHandlerList)
                {
                    handler.Error(message);
                }
            }
        }

        /// <summary>Adds a warning message to this object model.</summary>
        /// <remarks>Adds a warning message to this object model.</remarks>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void Warning(IlrModelMessage message)
        {
            if (HasMessageHandler())
            {
                foreach (IlrModelMessageHandler handler in this.messageHandlerList)
                {
                    handler.Warning(message);
                }
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrInheritanceHierarchy GetInheritanceHierarchy()
        {
            return this.inheritanceHierarchy;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal bool IsSubclassOf(int subClassIndex, int classIndex)
        {
            return this.inheritanceHierarchy.IsSubclassOf(subClassIndex, classIndex);
        }

        /// <summary>Gets the type associated with the specified qualified name.</summary>
        /// <remarks>Gets the type associated with the specified qualified name.</remarks>
        /// <param name="fullyQualifiedName">The qualified name of the type.</param>
        /// <returns>The type.</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected internal IlrType GetArrayType(string fullyQualifiedName)
        {
            // Returns null for non-array names and for arrays whose element name does not resolve
            // in this model. Element resolution uses GetType, so the native lookup is not
            // consulted.
            int arrayDepth = IlrModelUtilities.GetArrayDepth(fullyQualifiedName);
            if (arrayDepth != 0)
            {
                fullyQualifiedName = GetComponentTypeName(arrayDepth, fullyQualifiedName);
                IlrType elementType = GetType(fullyQualifiedName);
                if (elementType != null)
                {
                    return GetArrayType(arrayDepth, elementType);
                }
            }
            return null;
        }

        /// <summary>
        /// Converts the specified name in this object model with
        /// its fully qualified name.
        /// </summary>
        /// <remarks>
        /// Converts the specified name in this object model with
        /// its fully qualified name.
        /// </remarks>
        /// <param name="name">The name to convert.</param>
        /// <returns>The fully qualified name.</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual string GetFQN(string name)
        {
            string fqn = (string)ILOG.J2CsMapping.Collections.Collections.Get(this.shortname2FQNMap, name);
            if (fqn == null)
            {
                return name;
            }
            return fqn;
        }

        /// <summary>
        /// Converts the specified name in this object model with
        /// its short name.
        /// </summary>
        /// <remarks>
        /// Converts the specified name in this object model with
        /// its short name.
        /// </remarks>
        /// <param name="name">The name to convert.</param>
        /// <returns>The short name.</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual string GetShortname(string name)
        {
            string shortname = (string)ILOG.J2CsMapping.Collections.Collections.Get(this.fqn2ShortNameMap, name
                );
            if (shortname == null)
            {
                return name;
            }
            return shortname;
        }

        /// <summary>
        /// Removes two characters per array level. For depth 2 and "a.B[][]" the result is "a.B".
        /// The caller must pass the depth measured on the same name.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private static string GetComponentTypeName(int depth, string fullyQualifiedName)
        {
            return fullyQualifiedName.Substring(0, fullyQualifiedName.Length -
                 depth * 2);
        }

        /// <summary>Gets the array type whose element type is the specified type.</summary>
        /// <remarks>Gets the array type whose element type is the specified type.</remarks>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private static IlrType GetArrayType(int depth, IlrType elementType)
        {
            // Wraps the element type depth times. A null at any level stops the loop and null is
            // returned. Depth 0 returns the element unchanged.
            for (; elementType != null && depth > 0; elementType = elementType.GetArrayType(
                ), depth--)
            {
            }
            return elementType;
        }

        /// <summary>
        /// Created lazily and cached. The JAVA platform always gets the Java lookup whatever the
        /// kind. On .NET the kind decides between native lookup and IlrNoLookup. Code that changes
        /// kind or removes types resets the cache so that it is rebuilt.
        /// </summary>
        public virtual IlrClassLookup GetClassLookup()
        {
            if (this.classLookup == null)
            {
                if (GetPlatform() == IlrObjectModel_Constants.Platform.JAVA)
                {
                    this.classLookup = new IlrJavaLookup(this);
                }
                else
                {
                    if (IsNativeClassLookupEnabled())
                    {
                        this.classLookup = new IlrCSharpLookup(this);
                    }
                    else
                    {
                        this.classLookup = new IlrNoLookup(this);
                    }
                }
            }
            return this.classLookup;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void ReadObject(IlObjectInputStream stream)
        {
            // Listeners are not restored from the stream, so a fresh empty dispatcher is installed
            // after the default fields are read.
            stream.DefaultReadObject();
            this.modelListeners = new IlrDynamicObjectModel.ModelListeners();
        }

        /// <summary>Provides a default way to get the binding for native code.</summary>
        /// <remarks>Provides a default way to get the binding for native code.</remarks>
        public IlrNativeBinding GetNativeBinding()
        {
            if (this.nativeBinding == null)
            {
                // The Framework 2 bindings are preferred when the runtime major version is at
                // least 2. If constructing them throws, a warning goes to the console and the
                // plain binding for the same kind is used instead.
                if (Environment.Version.Major >= 2)
                {
                    try
                    {
                        if (IsBusiness())
                        {
                            this.nativeBinding = new IlrBusinessFramework2Binding();
                        }
                        else
                        {
                            this.nativeBinding = new IlrFramework2Binding();
                        }
                        // Returns directly, leaving the cached binding set. Later calls take the
                        // cached path.
                        return this.nativeBinding;
                    }
                    catch (Exception)
                    {
                        System.Console.WriteLine("Warning: " + IlrMessages.Format("messages.Framework2Missing"
                            ));
                    }
                }
                if (IsBusiness())
                {
                    this.nativeBinding = new IlrBusinessNativeBinding();
                }
                else
                {
                    this.nativeBinding = new IlrCSharpBinding();
                }
            }
            return this.nativeBinding;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrType GetVoidType()
        {
            // The fixed tags index primitiveTypes in the order produced by the class lookup: 0
            // void, 1 boolean, 2 char, 3 byte, 5 float, 6 double, 7 short, 8 int and 9 long. Tag 4
            // is not used by these accessors.
            return GetPrimitiveType(0);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrType GetBooleanType()
        {
            return GetPrimitiveType(1);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrType GetByteType()
        {
            return GetPrimitiveType(3);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrType GetCharType()
        {
            return GetPrimitiveType(2);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrType GetFloatType()
        {
            return GetPrimitiveType(5);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrType GetDoubleType()
        {
            return GetPrimitiveType(6);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrType GetShortType()
        {
            return GetPrimitiveType(7);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrType GetIntType()
        {
            return GetPrimitiveType(8);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrType GetLongType()
        {
            return GetPrimitiveType(9);
        }

        /// <summary>
        /// Returns its argument unchanged; no boxing type is substituted.
        /// </summary>
        public IlrType GetWrapperType(IlrType type)
        {
            return type;
        }

        /// <summary>
        /// Copies into this model the elements of another model that the selector picks (all of
        /// them for a null selector), with the elements they need, starting from the given types
        /// when there are some. Returns false when references remain unresolved in this model.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual bool Merge(IlrObjectModel objectModel, IlrSelector selector, IIterator initialTypes)
        {
            ILOG.CoreRuleEngine.Bom.Serializer.IlrJavaSerializer serializer = new ILOG.CoreRuleEngine.Bom.Serializer.IlrJavaSerializer();
            System.IO.StringWriter writer = new System.IO.StringWriter();
            serializer.WriteObjectModel(objectModel, writer, selector, initialTypes);
            return serializer.ReadPartialObjectModel(this, new System.IO.StringReader(writer.ToString())).Count == 0;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual bool Merge(IlrObjectModel objectModel, IlrSelector selector)
        {
            return Merge(objectModel, selector, null);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual bool Merge(IlrObjectModel objectModel)
        {
            return Merge(objectModel, null, null);
        }

        /// <summary>
        /// Copies a type of another model, with what it needs, into this model and returns the copy.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IlrType AddForeignClass(IlrType type)
        {
            Merge(type.GetObjectModel(), null, new IteratorAdapter(new object[] { type }.GetEnumerator()));
            return GetType(type.GetFullyQualifiedName());
        }

        /// <summary>
        /// Removes from this model the classes, enums and packages that the selector accepts.
        /// Returns true when something was removed.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual bool Remove(IlrSelector selector)
        {
            bool removed = false;
            foreach (object element in IlrCollections.Vector(new IlrConcatenationIterator(AllClasses(), AllEnums(), AllPackages())))
            {
                if (!selector.IsAccepted(element))
                {
                    continue;
                }
                IlrNamespace ns = ((IlrModelElement)element).GetEnclosingNamespace();
                if (element is IlrClass && ns is IlrMutableClass)
                {
                    removed |= ((IlrMutableClass)ns).RemoveNestedClass((IlrClass)element);
                }
                else if (element is IlrClass && ns is IlrMutablePackage)
                {
                    removed |= ((IlrMutablePackage)ns).RemoveClass((IlrClass)element);
                }
                else if (element is IlrEnum && ns is IlrMutablePackage)
                {
                    removed |= ((IlrMutablePackage)ns).RemoveEnum((IlrEnum)element);
                }
                else if (element is IlrBomPackage && ns is IlrMutablePackage)
                {
                    removed |= ((IlrMutablePackage)ns).RemovePackage((IlrBomPackage)element);
                }
            }
            return removed;
        }
    }
}
