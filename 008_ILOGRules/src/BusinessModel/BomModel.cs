using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Xml;
using ILOG.Rules;
using ILOG.Rules.Collections;
using ILOG.Rules.Collections.Generic;
using ILOG.Rules.ComponentModel;
using ILOG.Rules.Utilities;
using System.Text;
using PropertyChangingEventArgs = ILOG.Rules.ComponentModel.PropertyChangingEventArgs;
using PropertyChangedEventArgs = System.ComponentModel.PropertyChangedEventArgs;

namespace ILOG.Rules.BusinessModel
{
	/// <summary>
	/// Represents a business object model.
	/// <para>
	/// This class is the central entry point for defining and managing a business object model.
	/// </para>
	/// </summary>
	public class BomModel:BomNamespace
	{
		private string _modelName=string.Empty;

		private bool _localizable;

		private readonly BomTypeRefCollection _typeRefs=new BomTypeRefCollection();

		private BomTypeCollection _toplevelTypes=new BomTypeCollection();

		private BomTypeExtenderCollection _extenders=new BomTypeExtenderCollection();

		private CultureInfo _language=CultureInfo.InvariantCulture;

		private Hashtable _typeDescriptorEntries=new Hashtable();

		private readonly bool _loadBootModel;

		private static readonly TraceSwitch _traceSwitch;

		/// <summary>
		/// TraceSwitch for model debugging purpose 
		/// </summary>
		internal static TraceSwitch TraceSwitch
		{
			get
			{
				return _traceSwitch;
			}
		}

		/// <summary>
		/// Makes sure that the trace output of an enabled switch goes somewhere.
		/// </summary>
		internal static void CheckTracingEnabled(TraceSwitch traceSwitch)
		{
			if (traceSwitch.Level != TraceLevel.Off && Trace.Listeners.Count == 0)
			{
				Trace.Listeners.Add(new DefaultTraceListener());
			}
		}

		/// <summary>
		/// This event is issued when the model changes.
		/// This event is not issued while the model is being updated.
		/// To register for this event, you can use the "+=" operator,
		/// for example:
		/// <code>
		/// bomModel.ModelChanged += new BomChangedEventHandler(MyModelChangedEventHandler);
		/// </code>
		/// where <code>MyModelChangedEventHandler</code> is a method that handles the ModelChanged event.
		/// </summary>
		public event EventHandler<BomChangedEventArgs> ModelChanged;

		/// <summary>
		/// This event is issued when the value of the property of a member that belongs to the model is changing.
		/// This event is not issued while the model is being updated.
		/// To register for this event, you can use the "+=" operator,
		/// for example:
		/// <code>
		/// bomModel.ElementPropertyChanging += new BomPropertyChangingEventHandler(MyElementPropertyChangingEventHandler);
		/// </code>
		/// where <code>MyElementPropertyChangingEventHandler</code> is a method that handles the ElementPropertyChanging event.
		/// </summary>
		public event EventHandler<PropertyChangingEventArgs> ElementPropertyChanging;

		/// <summary>
		/// This event is issued when the value of a property of a member that belongs to the model has changed.
		/// This event is not issued while the model is being updated.
		/// To register for this event, you can use the "+=" operator,
		/// for example:
		/// <code>
		/// bomModel.ElementPropertyChanged += new BomPropertyChangedEventHandler(MyElementPropertyChangedEventHandler);
		/// </code>
		/// where <code>MyElementPropertyChangedEventHandler</code> is a method that handles the ElementPropertyChanged event.
		/// </summary>
		public event EventHandler<PropertyChangedEventArgs> ElementPropertyChanged;

		/// <summary>
		/// This event is issued when the value of the <see cref="Language"/> property is changing.
		/// This event is not issued while the model is being updated.
		/// To register for this event, you can use the "+=" operator,
		/// for example:
		/// <code>
		/// bomModel.ModelPropertyChanging += new BomPropertyChangingEventHandler(MyModelPropertyChangingEventHandler);
		/// </code>
		/// where <code>MyModelPropertyChangingEventHandler</code> is a method that handles the ModelPropertyChanging event.
		/// </summary>
		public event EventHandler<PropertyChangingEventArgs> ModelPropertyChanging;

		/// <summary>
		/// This event is issued when the value of the <see cref="Language"/> property has changed.
		/// This event is not issued while the model is being updated.
		/// To register for this event, you can use the "+=" operator,
		/// for example:
		/// <code>
		/// bomModel.ModelPropertyChanged += new BomPropertyChangedEventHandler(MyModelPropertyChangedEventHandler);
		/// </code>
		/// where <code>MyModelPropertyChangedEventHandler</code> is a method that handles the ModelPropertyChanged event.
		/// </summary>
		public event EventHandler<PropertyChangedEventArgs> ModelPropertyChanged;

		/// <summary>
		/// This event is issued when one or more properties of an element in this model are going to change.
		/// This event indicates a compound change involving several properties.
		/// This event is not issued while the model is being updated.
		/// To register for this event, you can use the "+=" operator,
		/// for example:
		/// <code>
		/// bomModel.ElementPropertiesChanging += new EventHandler(MyModelPropertyChangedEventHandler);
		/// </code>
		/// where <code>MyModelPropertyChangedEventHandler</code> is a method that handles the ModelPropertyChanged event.
		/// </summary>
		public event EventHandler ElementPropertiesChanging;

		/// <summary>
		/// This event is issued when one or more properties of an element in this model has changed.
		/// This event indicates a compound change involving several properties.
		/// This event is not issued while the model is being updated.
		/// To register for this event, you can use the "+=" operator,
		/// for example:
		/// <code>
		/// bomModel.ElementPropertiesChanged += new EventHandler(MyModelPropertyChangedEventHandler);
		/// </code>
		/// where <code>MyModelPropertyChangedEventHandler</code> is a method that handles the ModelPropertyChanged event.
		/// </summary>
		public event EventHandler ElementPropertiesChanged;

		/// <summary>
		/// Creates an empty business object model. 
		/// By default, the model contains the basic types: bool, int, char, string, System.Object, System.Array,... etc.
		/// This default behavior is determined by the parameters of the constructor.
		/// </summary>
		public BomModel()
			: this(string.Empty, true)
		{
		}

		/// <summary>
		/// Creates a named empty business object model. 
		/// By default, the model contains the basic types: bool, int, char, string, System.Object, System.Array,... etc.
		/// This default behavior is determined by the parameters of the constructor.
		/// </summary>
		/// <param name="modelName">A symbolic name to associate with this model</param>
		public BomModel(string modelName)
			: this(modelName, true)
		{
		}

		/// <summary>
		/// Creates constructor for models
		/// </summary>
		/// <param name="modelName">The name of the model</param>
		/// <param name="loadBootModel">Indicates whether the boot model should be loaded</param>
		protected BomModel(string modelName, bool loadBootModel)
			: base(null, string.Empty)
		{
			// The model points at itself before the boot model loads, so the boot types are
			// attached to this instance. The boot model loads before the resource manager and
			// glossary are assigned, so loading must not depend on either of them.
			SetModel(this);
			_modelName=modelName;
			_loadBootModel=loadBootModel;
			if (loadBootModel)
			{
				LoadBootModel();
			}
			_resourceManager=new BomResourceManager();
			_glossary=new BomGlossary();
		}

		static BomModel()
		{
			_traceSwitch=new TraceSwitch("ModelTraceSwitch", "");
			_traceSwitch.Level=TraceLevel.Error;
		}

		/// <summary>
		/// Returns or sets the name of the model
		/// </summary>
		[RequiredAttribute, BomMemberAttribute(Browsable=true)]
		public string ModelName
		{
			get
			{
				return _modelName;
			}
			set
			{
				_modelName=value;
			}
		}

		private BomGlossary _glossary;
		
		/// <summary>
		/// Returns or sets the glossary that contains the
		/// verbalization templates and localized content associated with this model.
		/// </summary>
		public BomGlossary Glossary
		{
			get
			{
				return _glossary;
			}
			set
			{
				// The previous glossary is detached before the new one is attached, so a glossary
				// points back to at most this model.
				if (_glossary != null)
				{
					_glossary.BomModel=null;
				}
				_glossary=value;
				if (_glossary != null)
				{
					_glossary.BomModel=this;
				}
			}
		}

		private BomVerbalizer _verbalizer=null;
		
		/// <summary>
		/// Returns the default verbalizer for this BOM model.
		/// </summary>
		public BomVerbalizer Verbalizer
		{
			get
			{
				// Created on first use and kept until VerbalizerLanguage changes.
				if (_verbalizer == null)
					_verbalizer=new BomVerbalizer(this);
				return _verbalizer;
			}
		}

		internal Hashtable TypeDescriptorEntries
		{
			get
			{
				return _typeDescriptorEntries;
			}
		}

		/// <summary>
		/// Returns or sets the error message log for this BOM model.
		/// </summary>
		public ErrorMessageLog MessageLog
		{
			get;
			set;
		}

		/// <summary>
		/// Returns the collection containing all top-level types in the model.
		/// </summary>
		public BomTypeCollection ToplevelTypes
		{
			get
			{
				return _toplevelTypes;
			}
		}

		/// <summary>
		/// Returns the collection containing all type extenders in this BOM model.
		/// </summary>
		public BomTypeExtenderCollection TypeExtenders
		{
			get
			{
				return _extenders;
			}
		}

		private void LoadBootModel()
		{
			LoadBootModel("BootModel");
		}

		private void LoadBootModel(string bootModelName)
		{
			// The resource name is built from this class's namespace, giving the namespace
			// followed by ".BootModel.bmx".
			string bootModelResource=typeof(BomModel).Namespace+"."+bootModelName+".bmx";
			Stream bootModelStream=typeof(BomModel).Assembly.GetManifestResourceStream(bootModelResource);
			using (XmlReader reader=XmlReader.Create(bootModelStream))
			{
				this.LoadModel(reader);
			}
		}

		/// <summary>
		/// Returns or sets whether this BOM model is localizable.
		/// </summary>
		public bool Localizable
		{
			get
			{
				return _localizable;
			}
			set
			{
				if (_localizable != value)
				{
					if (OnModelPropertyChanging("Localizable", value))
					{
						_localizable=value;
						OnModelPropertyChanged("Localizable");
					}
				}
			}
		}
		
		/// <summary>
		/// Returns or sets the default language for this BOM model.
		/// The language settings determines the mapping between type names and verbalizations. 
		/// </summary>
		public CultureInfo Language
		{
			get
			{
				return _language;
			}
			set
			{
				// A null language is stored as the invariant culture, so Language is never null.
				if (value == null)
					value=CultureInfo.InvariantCulture;
				if (!Object.Equals(_language, value))
				{
					if (OnModelPropertyChanging("Language", value))
					{
						_language=value;
						OnModelPropertyChanged("Language");
					}
				}
			}
		}

		internal CultureInfo VerbalizerLanguage
		{
			get
			{
				// When no verbalizer language is set, the model language is used.
				return _verbalizerLanguage != null ? _verbalizerLanguage : _language;
			}
			set
			{
				// Setting the language drops the cached verbalizer, so the next access builds one
				// for the new language.
				_verbalizer=null;
				_verbalizerLanguage=value;
			}
		}

		/// <summary>
		/// Returns or sets the current resource manager associated with this BOM model.
		/// A resource manager is used to retrieve and manage NLS resources.
		/// </summary>
		public IBomResourceManager ResourceManager
		{
			get
			{
				return _resourceManager;
			}
			set
			{
				// A null resource manager is rejected because Clear calls it unconditionally.
				if (value==null)
				{
					throw new System.ArgumentNullException("value");
				}
				
				
				_resourceManager=value;
			}
		}
		
		internal void AddType(BomType type)
		{
			BomNamespace ns;
			// Types without a namespace go directly under the model. Missing namespaces are
			// created on demand.
			if (!String.IsNullOrEmpty(type.Namespace))
			{
				ns=Namespaces.FindNamespace(type.Namespace);
				if (ns == null)
				{
					ns=new BomNamespace(this,type.Namespace);
					Namespaces.Add(ns);
				}
			}
			else
			{
				ns=this;
			}
			ns.AddTypeNS(type);
		}

		internal void RemoveType(BomType type)
		{
			BomNamespace ns=type.ModelNamespace;
			if (ns != null)
			{
				ns.RemoveTypeNS(type);
				// Walks upward and removes every namespace left with no types and no child
				// namespaces. For example, removing the last type of "A.B" drops "B", and then "A"
				// too if "A" is now empty. The walk stops at a namespace with no parent, so the
				// root is never removed.
				while (ns.Types.Count == 0 && ns.Namespaces.Count == 0)
				{
					if (ns.ParentNamespace != null)
					{
						BomNamespace parentNamespace=ns.ParentNamespace;
						ns.ParentNamespace.Namespaces.Remove(ns);
						ns=parentNamespace;
					}
					else
					{
						break;
					}
				}
			}
			else
			{
				_toplevelTypes.Remove(type);
			}
		}
		
		/// <summary>
		/// Removes all elements from the model, unless they are
		/// created by the system (for instance resources for helping
		/// during verbalization).
		/// The contents of the model are reinitialized to having only
		/// the default basic types.
		/// </summary>
		public void Clear()
		{
			BeginUpdate();
			try
			{
				_toplevelTypes.Clear();
				_typeRefs.Clear();
				_extenders.Clear();
				Namespaces.Clear();
				_typeDescriptorEntries.Clear();
				ClearTypesNS();
				_resourceManager.Clear();
				_glossary.Clear();
				// The boot model is reloaded inside the same update, so listeners get one
				// ModelChanged for the whole reset.
				if (_loadBootModel)
				{
					LoadBootModel();
				}
			}
			finally
			{
				EndUpdate();
			}
		}

		/// <summary>
		/// Fills the current model with the model contained in the indicated
		/// assembly.
		/// </summary>
		/// <param name="assembly">The assembly containing the model description.</param>
		public void LoadModel(Assembly assembly)
		{
			string[] resourceNames=assembly.GetManifestResourceNames();
			Stream stream=null;
			foreach (string resourceName in resourceNames)
			{
				// The first resource whose name contains "Model.bmx" is used. Which one that is
				// depends on the order GetManifestResourceNames returns.
				if (resourceName.IndexOf("Model.bmx") != -1)
				{
					stream=assembly.GetManifestResourceStream(resourceName);
					break;
				}
			}
			if (stream == null)
				throw new System.ArgumentException("Assembly does not contain a model description");
			using (XmlReader reader=XmlReader.Create(stream))
			{
				// Every type read from the resource is tagged with the assembly it came from.
				foreach (BomType type in LoadModel(reader))
				{
					type.SetModelAssembly(assembly);
				}
			}
		}


		/// <summary>
		/// Fills the current model with the model contained in the indicated xml document.
		/// </summary>
		/// <param name="document">The xml document containing the model description.</param>
		/// <returns>Returns the set of imported types.</returns>
		/// 
		public BomType[] LoadModel(XmlDocument document)
		{
			BomXmlBuilder builder=new BomXmlBuilder(this);
			return builder.DeSerialize(document);
		}
		
		/// <summary>
		/// Fills the current model with the model contained in the indicated xml reader.
		/// </summary>
		/// <param name="reader">The reader containing the xml model description.</param>
		/// <returns>Returns the set of imported types.</returns>
		public BomType[] LoadModel(XmlReader reader)
		{
			BomXmlBuilder builder=new BomXmlBuilder(this);
			return builder.DeSerialize(reader);
		}

		/// <summary>
		/// Fills the current model with the model contained in the indicated file.
		/// </summary>
		/// <param name="fileName">The xml file containing the model description.</param>
		/// <returns>Returns the set of imported types.</returns>
		public BomType[] LoadModel(string fileName)
		{
			using (XmlReader reader=XmlReader.Create(fileName))
			{
				return LoadModel(reader);
			}
		}
		
		/// <summary>
		/// Saves the current model in an xml file with the specified file name.
		/// The file extension should be '.bmx'.
		/// `
		/// Examples :
		/// SaveModelXml("MyModel.bmx");
		/// 
		/// </summary>
		/// <param name="fileName">The full path and name of the xml file.</param>
		public void SaveModel(string fileName)
		{
			XmlWriterSettings settings=new XmlWriterSettings();
			settings.CloseOutput=true;
			settings.Indent=true;
			using (XmlWriter writer=XmlWriter.Create(fileName,settings))
			{
				SaveModel(writer);
			}
		}

		/// <summary>
		/// Saves the current model as xml using the specified XmlWriter.
		/// </summary>
		/// <param name="writer">A writer to save the xml result.</param>
		public void SaveModel(XmlWriter writer)
		{
			BomXmlSerializer serializer=new BomXmlSerializer();
			serializer.Serialize(this,writer);
		}

		/// <summary>
		/// Finds a BOM member with the specified unique name in the model.
		/// </summary>
		/// <param name="uniqueName">
		/// The full unique name of the BOM member.
		/// </param>
		/// <returns>        
		/// Returns null if the BOM member cannot be found.
		/// </returns>
		public BomMember FindMember(string uniqueName)
		{
			BomType declaringType=FindDeclaringType(uniqueName);
			if (declaringType != null)
				return declaringType.GetMember(uniqueName);
			return FindType(uniqueName);
		}

		/// <summary>
		/// Finds a BOM runtime member with the specified unique name in the model.
		/// </summary>
		/// <param name="uniqueName">
		/// The full unique name of the BOM runtime member.
		/// </param>
		/// <returns>        
		/// Returns null if the BOM runtime member cannot be found.
		/// </returns>
		public BomRuntimeMember FindRuntimeMember(string uniqueName)
		{
			return FindMember(uniqueName) as BomRuntimeMember;
		}
		
		/// <summary>
		/// Finds the type in the model with the specified unique name.
		/// </summary>
		/// <param name="uniqueName">
		/// The full unique name of the BOM member.
		/// </param>
		/// <returns>        
		/// Returns null if the type with the specified name cannot be found.
		/// </returns>
		public BomType FindDeclaringType(string uniqueName)
		{
			string typeName=BomUtilities.GetDeclaringTypeName(uniqueName);
			if (typeName.Length > 0)
				return FindType(typeName);
			else
				return null;
		}

		/// <summary>
		/// Finds a BOM type in the model with the specified name.
		/// </summary>
		/// <param name="fullName">
		/// The full name of the type.
		/// In the particular case of verbalization, the name might 
		/// indicate an array type; in this case the postfix '--Array' is added to
		/// the name of the element type.
		/// </param>
		/// <returns>        
		/// Returns null if the type with the specified name cannot be found.
		/// </returns>
		public BomType FindType(string fullName)
		{
			BomType bomType=_toplevelTypes[fullName];
			if (bomType == null)
			{
				// Nested types use '+' in their full names. "A+B+C" first resolves "A+B"
				// recursively, then looks up the whole name "A+B+C" in that type's NestedTypes,
				// which are keyed by full name.
				int index=fullName.LastIndexOf("+");
				if (index != -1)
				{
					BomType declType=FindType(fullName.Substring(0, index));
					if (declType != null)
						bomType=declType.NestedTypes[fullName];
				}
			}
			return bomType;
		}

		/// <summary>
		/// This method removes all un-resolved elements from the model.
		/// It also removes all elements that are "dangling" since the elements that own them is being removed.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		public virtual void ClearUnresolvedMembers()
		{
			BeginUpdate();
			// Iterates a snapshot because removing types changes ToplevelTypes.
			foreach (BomType type in ToplevelTypes.ToArray())
			{
				if (BomMemberProperties.IsUnresolved(type))
				{
					RemoveType(type);
				}
				else
				{
					type.ClearUnresolvedMembers();
				}
			}
			foreach(BomTypeExtender extender in TypeExtenders.ToArray())
			{
				if (BomMemberProperties.IsUnresolved(extender))
				{
					TypeExtenders.Remove(extender);
				}
			}
			TrimModel();
			EndUpdate();
		}

		/// <summary>
		/// Removes an unresolved BOM element from the model, including all elements that are "dangling" since the input element is removed.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		public virtual void ClearUnresolvedMember(BomMember member)
		{
			// Only members of this model can be cleared. Resolved members are left unchanged.
			if (member.Model != this)
				throw new ArgumentException(ShellResources.GetString("BomError.NotAModelElement"));
			if (BomMemberProperties.IsUnresolved(member))
			{
				RemoveMember(member);
			}
		}
		
		private void RemoveMember(BomMember member)
		{
			BeginUpdate();
			// Top-level types go through RemoveType so empty namespaces are pruned. Nested types
			// and runtime members are removed from their declaring type.
			if ((member.MemberType & BomMemberTypes.Type) != 0)
			{
				RemoveType((BomType)member);
			}
			else if (member.DeclaringType != null)
			{
				if ((member.MemberType & BomMemberTypes.NestedType) != 0)
				{
					member.DeclaringType.NestedTypes.Remove((BomType)member);
				}
				else if (member is BomRuntimeMember)
				{
					member.DeclaringType.RuntimeMembers.Remove((BomRuntimeMember)member);
				}
			}
			TrimModel();
			EndUpdate();
		}

		private const string ArrayTypeName="System.Array";

		/// <summary>
		/// Gets the array type in the current model.
		/// </summary>
		public BomType GetArrayType()
		{
			// If System.Array is missing, it is imported from reflection and then looked up again.
			BomType arrayType=FindType(ArrayTypeName);
			if (arrayType == null)
			{
				BomReflectionBuilder builder=new BomReflectionBuilder(this);
				builder.ImportBootTypes(new Type[]{typeof(System.Array)});
				arrayType=FindType(ArrayTypeName);
			}
			return arrayType;
		}
		
		/// <summary>
		/// Gets the collection containing the type references used in this model.
		/// </summary>
		public BomTypeRefCollection TypeRefs
		{
			get
			{
				return _typeRefs;
			}
		}

		internal void ResolveTypeRefs()
		{
			// Resolves from a copy because resolving may add to or remove from TypeRefs while it
			// is being iterated.
			BomTypeRefCollection typeRefsCopy=new BomTypeRefCollection();
			typeRefsCopy.AddRange(TypeRefs);
			foreach (BomTypeRef typeRef in typeRefsCopy)
			{
				typeRef.Resolve();
			}
		}

		internal BomTypeRef GetTypeRef(string typeFullName)
		{
			// An empty name stands for System.Void, so every void reference shares one BomTypeRef.
			if (typeFullName.Length == 0)
				typeFullName="System.Void";
			BomTypeRef typeRef=_typeRefs[typeFullName];
			if (typeRef == null)
			{
				typeRef=new BomTypeRef(this,typeFullName);
				_typeRefs.Add(typeRef);
			}
			return typeRef;
		}
		
		/// <summary>
		/// Checks the current model against a reference model.
		/// The resulting model type tree is the union of both.
		/// </summary>
		/// <param name="referenceModel">The reference model.</param>
		public void CheckModel(BomModel referenceModel)
		{
			BeginUpdate();
			BomTypeImporter importer=new BomTypeImporter(this,BomTypeImporter.Mode.Check);
			foreach (BomType type in referenceModel.ToplevelTypes)
			{
				importer.ImportType(type,type.IsExternal);
			}
			TrimModel();
			EndUpdate();
		}

		/// <summary>
		/// Merges the specified model into the current model.
		/// The resulting model type tree is the union of both, and conflicts are resolved
		/// in favor of the current model
		/// </summary>
		/// <param name="model">The model to be merged with this model.</param>
		public void MergeModel(BomModel model)
		{
			BeginUpdate();
			BomTypeImporter importer=new BomTypeImporter(this,BomTypeImporter.Mode.Merge);
			foreach (BomType type in model.ToplevelTypes)
			{
				importer.ImportType(type,type.IsExternal);
			}
			EndUpdate();
		}

		/// <summary>
		/// Updates the model using two lists of types: One for types that should be part of the
		/// model if it is not already present. The other list represents types
		/// that can be excluded from the model.
		/// </summary>
		/// <param name="addedList">A list of potentially new types that can be added to the model.</param>
		/// <param name="removedList">A list of types to be excluded from the model.</param>
		public void UpdateModel(BomTypeCollection addedList, BomTypeCollection removedList)
		{
			BeginUpdate();
			if (removedList != null)
			{
				foreach (BomType removedType in removedList)
				{
					BomType type=FindType(removedType.FullName);
					// Types that are already external are left alone.
					if (type != null && !type.IsExternal)
					{
						ExcludeType(type);
					}
				}
			}
			if (addedList != null)
			{
				BomTypeImporter importer=new BomTypeImporter(this,BomTypeImporter.Mode.Merge);
				foreach (BomType type in addedList)
				{
					importer.ImportType(type,type.IsExternal);
				}
			}
			TrimModel();
			EndUpdate();
		}
		
		/// <summary>
		/// Removes all "dangling" elements that are not referenced or linked to form a valid BOM model.
		/// </summary>
		public void TrimModel()
		{
			if (TraceSwitch.TraceVerbose)
			{
				Trace.WriteLine("Start trimming model");
			}
			// The referenced-type set is computed once, before anything is removed, and is used
			// for both external types and type refs.
			Dictionary<string, object> model_referenced_types=BomUtilities.GetReferencedTypes(this, true);

			// External toplevel types
			foreach (BomType tlType in ToplevelTypes.ToArray())
			{
				if (tlType.IsExternal && !BomUtilities.IsTypeReferenced(tlType, model_referenced_types))
				{
					if (TraceSwitch.TraceVerbose)
					{
						Trace.WriteLine("Excluding external toplevel type " + tlType);
					}
					RemoveType(tlType);
				}
			}

			//Type extenders
			foreach (BomTypeExtender extender in TypeExtenders.ToArray())
			{
				// This runs after external types are removed, so extenders for types dropped above
				// are removed as well.
				BomType deftype=FindType(extender.ExtendedTypeName);
				if (deftype == null)
				{
					if (TraceSwitch.TraceVerbose)
					{
						Trace.WriteLine("Excluding type extender for " + extender.ExtendedType);
					}
					TypeExtenders.Remove(extender);
				}
			}
			
			//TypeRefs
			foreach (BomTypeRef typeRef in _typeRefs.ToArray())
			{
				if (!model_referenced_types.ContainsKey(typeRef.FullName))
				{
					if (TraceSwitch.TraceVerbose)
					{
						Trace.WriteLine("Excluding type ref for " + typeRef);
					}
					_typeRefs.Remove(typeRef);
				}
			}
			
			if (TraceSwitch.TraceVerbose)
			{
				Trace.WriteLine("End trimming model");
			}
		}

		private static void ExcludeType(BomType type)
		{
			// The type and its nested types are marked external and stripped of members rather
			// than deleted. TrimModel later removes them if nothing references them.
			type.SetIsExternal(true);
			foreach (BomType nestedType in type.NestedTypes)
			{
				ExcludeType(nestedType);
			}
			type.SetRuntimeMembers(BomRuntimeMemberCollection.EmptyRuntimeMembers);
		}

		private int _updateCount;

		/// <summary>
		/// This property is used to indicate that the model is being updated.
		/// For example, when the model is being imported from a file,
		/// </summary>
		protected int UpdateCount
		{
			get
			{
				return _updateCount;
			}
		}
		
		/// <summary>
		/// This method is used to indicate that the model is being updated.
		/// You should call EndUpdate when you are done, to re-enable events.
		/// <b>Note: Not all operations performed during an update will be correct until EndUpdate is called,
		/// for instance type lookup might not work during an update since type references are not necessarily resolved until the update is done.</b>
		/// </summary>
		public void BeginUpdate()
		{
			_updateCount++;
		}
		/// <summary>
		/// This method is used to indicate that the model update is done.
		/// </summary>
		public void EndUpdate()
		{
			// An unmatched EndUpdate is ignored rather than letting the count go negative. Type
			// refs are resolved, and one ModelChanged with default arguments is raised, only when
			// the outermost update closes.
			if (_updateCount > 0)
			{
				_updateCount--;
				if (_updateCount == 0)
				{
					ResolveTypeRefs();
					if (ModelChanged != null)
						ModelChanged(this,new BomChangedEventArgs());
				}
			}
			else
			{
				_updateCount=0;
			}
		}
		
		internal protected virtual void OnTypeAdded(BomType type)
		{
			_toplevelTypes.Add(type);
			// The check keeps a type ref from being listed twice when it was already created
			// through GetTypeRef.
			if (!_typeRefs.Contains(type.TypeRef))
				_typeRefs.Add(type.TypeRef);
			if (_updateCount == 0)
			{
				if (ModelChanged != null)
					ModelChanged(this,new BomChangedEventArgs(BomChangeAction.TypeAdded,type));
			}
		}

		private int _propertiesUpdateCount;

		/// <summary>
		/// This property is used to indicate that elements properties are being updated.
		/// For example, when the model is being imported from a file,
		/// </summary>
		protected int PropertiesUpdateCount
		{
			get
			{
				return _propertiesUpdateCount;
			}
		}

		/// <summary>
		/// This method is used to indicate that the model elements properties are being updated.
		/// You should call EndPropertiesUpdate when you are done, to re-enable events.
		/// </summary>
		public void BeginPropertiesUpdate()
		{
			// ElementPropertiesChanging is raised only by the outermost call, and never during a
			// model update.
			if (_propertiesUpdateCount == 0 && _updateCount == 0)
			{
				OnElementPropertiesChanging();
			}
			_propertiesUpdateCount++;
		}
		/// <summary>
		/// This method is used to indicate that the model elements properties update is done.
		/// </summary>
		public void EndPropertiesUpdate()
		{
			if (_propertiesUpdateCount > 0)
			{
				_propertiesUpdateCount--;
				// The matching ElementPropertiesChanged fires only when the outermost properties
				// update closes outside a model update. Unmatched calls are ignored.
				if (_propertiesUpdateCount == 0 && _updateCount == 0)
				{
					OnElementPropertiesChanged();
				}
			}
			else
			{
				_propertiesUpdateCount=0;
			}
		}

		internal protected virtual void OnTypeRemoved(BomType type)
		{
			_toplevelTypes.Remove(type);
			// The type's ref is dropped together with the type. A ref still in use elsewhere is
			// recreated by GetTypeRef on demand.
			_typeRefs.Remove(type.TypeRef);
			if (_updateCount == 0)
			{
				if (ModelChanged != null)
					ModelChanged(this,new BomChangedEventArgs(BomChangeAction.TypeRemoved,type));
			}
		}

		/// <summary>
		/// The business model may be capable of vetoing a pending
		/// property change.
		/// </summary>
		/// <param name="propertyName">The name of the property that changed.</param>
		/// <param name="newValue">The new value.</param>
		/// <returns>
		/// true if the property can be changed,
		/// false if the change was vetoed.
		/// </returns>
		protected virtual bool OnModelPropertyChanging(string propertyName, object newValue)
		{
			// Vetoing is possible only outside an update. During an update, every change is
			// accepted without raising the event.
			if (_updateCount == 0 && ModelPropertyChanging != null)
			{
				PropertyChangingEventArgs args=new PropertyChangingEventArgs(propertyName, newValue);
				ModelPropertyChanging(this, args);
				return !args.Cancel;
			}
			return true;
		}
		
		/// <summary>
		/// The business model may be notified that a property 
		/// changed here.
		/// </summary>
		/// <param name="propertyName">The name of the property that changed.</param>
		protected virtual void OnModelPropertyChanged(string propertyName)
		{
			if (_updateCount == 0 && ModelPropertyChanged != null)
			{
				ModelPropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Raises the earliest possible event that indicates a series of
		/// changes. The business model is notified that a series of
		/// pending changes to the value of one or more properties
		/// of an element in this model must occur.
		/// </summary>
		protected virtual void OnElementPropertiesChanging()
		{
			if (ElementPropertiesChanging != null)
			{
				ElementPropertiesChanging(this, EventArgs.Empty);
			}
		}
		
		/// <summary>
		/// Raises the final possible event that indicates that a series of
		/// changes has been made. The element that sent the
		/// notification is notified that a series of changes have been made to the
		/// properties of an element in this business object model.
		/// </summary>
		protected virtual void OnElementPropertiesChanged()
		{
			if (ElementPropertiesChanged != null)
			{
				ElementPropertiesChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// The business model may be capable of vetoing a pending
		/// property change in an element belonging to this model.
		/// </summary>
		/// <param name="element">The element that changed.</param>
		/// <param name="propertyName">The name of the property that changed.</param>
		/// <param name="newValue">The new value.</param>
		/// <returns>
		/// true if the property can be changed,
		/// false if the change was vetoed.
		/// </returns>
		protected internal virtual bool OnElementPropertyChanging(object element, string propertyName, object newValue)
		{
			// The same rule applies to elements: no event and no veto while an update is open.
			if (_updateCount == 0 && ElementPropertyChanging != null)
			{
				PropertyChangingEventArgs args=new PropertyChangingEventArgs(propertyName, newValue);
				ElementPropertyChanging(element, args);
				return !args.Cancel;
			}
			return true;
		}

		/// <summary>
		/// The business model may be notified that a property 
		/// changed in an element belonging to this model,
		/// The element that sent the notification is included in the event itself.
		/// </summary>
		/// <param name="element">The element that changed.</param>
		/// <param name="propertyName">The name of the property that changed.</param>
		protected internal virtual void OnElementPropertyChanged(BomElement element, string propertyName)
		{
			if (_updateCount == 0 && ElementPropertyChanged != null)
			{
				PropertyChangedEventArgs args=new PropertyChangedEventArgs(propertyName);
				ElementPropertyChanged(element, args);
				
				// After the element itself is notified, a property marked as inherited also fires
				// ElementPropertyChanged on every descendant that inherits it. These notifications
				// are wrapped in one properties update, so listeners see a single compound change.
				BomPropertyDescriptor propertyDescriptor=(BomPropertyDescriptor)element.PropertyHolder.Descriptors[propertyName];
				//check if a change in this property can have an impact on other properties
				if (propertyDescriptor == null || !propertyDescriptor.IsInherited)
				{
					return;
				}
				//fire an event for all elements which depend upon this property
				BeginPropertiesUpdate();
				try
				{
					IEnumerator enumerator = new DependentPropertyEnumerator(element, propertyDescriptor);
					while(enumerator.MoveNext())
					{
						BomElement dependentElement = enumerator.Current as BomElement;
						// The root is skipped because it was already notified above.
						if (dependentElement != null && dependentElement != element)
						{
							ElementPropertyChanged(dependentElement, args);
						}
					}
				}
				finally
				{
					EndPropertiesUpdate();
				}
			}
		}
		
		/// <summary>
		/// Creates a depth-first enumerator of the nodes in a BOM model hierarchy, starting from the specified root.
		/// </summary>
		public IEnumerator SelectHierarchy(object root)
		{
			// The root must be a namespace or member of this model, otherwise an ArgumentException
			// is thrown.
			bool isModel=root is BomNamespace && ((BomNamespace)root).Model == this;
			if (!isModel)
				isModel=root is BomMember && ((BomMember)root).Model == this;
			if (!isModel)
				throw new ArgumentException(ShellResources.GetString("BomError.NotAModelElement"));
			return new HierarchyEnumerator(root);
		}

		private class HierarchyEnumerator : TreeEnumerator
		{
			public HierarchyEnumerator(object root)
				:base(root, false)
			{
			}
			
			protected override IEnumerator GetChildren(object parent)
			{
				BomNamespace ns=parent as BomNamespace;
				if (ns != null)
				{
					return new CompositeEnumerator(ns.Namespaces.GetEnumerator(),ns.Types.GetEnumerator());
				}
				
				BomType type=parent as BomType;
				if (type != null)
				{
					return type.GetAllMembersEnumerator();
				}
				
				BomProperty property=parent as BomProperty;
				if (property != null)
				{
					return new BomMember[] { property.GetMethod, property.SetMethod }.GetEnumerator();
				}
				return null;
			}
		}

		private class DependentPropertyEnumerator: HierarchyEnumerator
		{
			private readonly BomPropertyDescriptor _property;
			private readonly BomElement _root;

			public DependentPropertyEnumerator(BomElement root, BomPropertyDescriptor property)
				: base(root)
			{
				_root = root;
				_property = property;
			}

			protected override IEnumerator GetChildren(object parent)
			{
				IEnumerator children = base.GetChildren(parent);
				if (children == null)
				{
					return null;
				}
				// Only children that inherit the property are returned, so a subtree whose top
				// member does not inherit it is never visited.
				IEnumerable<object> generic = children.AsEnumerable<IEnumerator, object>(e => e.Cast<object>());
				return generic.Where(o => o is BomMember && ((BomMember)o).IsPropertyInherited(_property)).GetEnumerator();
			}
		}
		
		/// <summary>
		/// Returns an enumerator of all members of the model.
		/// </summary>
		public IEnumerator SelectAllRuntimeMembers()
		{
			return SelectAllRuntimeMembers(true);
		}

		/// <summary>
		/// Returns an enumerator of all members of the model.
		/// </summary>
		public IEnumerator SelectAllRuntimeMembers(bool showPropertyMethods)
		{
			// leafOnly true yields only the tree leaves, which are the type members rather than
			// the types themselves.
			return new AllMembersEnumerator(this,true);
		}
		
		/// <summary> 
		/// Returns an enumerator of all members of the model.
		/// </summary>
		public IEnumerable<BomMember> SelectMembers()
		{
			// With leafOnly false the enumerator yields the model itself first, so Skip(1) leaves
			// only members.
			return this.AsEnumerable(model => new AllMembersEnumerator(model, false).Skip(1).Cast<BomMember>());
		}

		/// <summary>
		/// Returns an enumerator of all types of the model 
		/// </summary>
		public IEnumerable<BomType> SelectTypes()
		{
			foreach (BomType type in _toplevelTypes)
			{
				yield return type;
				// Only one level of nesting is listed, so types nested inside nested types are not
				// yielded.
				foreach (BomType nestedType in type.NestedTypes)
				{
					yield return nestedType;
				}
			}
		}

		/// <summary> 
		/// Returns an enumerator of all members of the model 
		/// which are of the indicated type.
		/// </summary>
		public IEnumerable<BomMember> SelectMembers(BomMemberTypes memberType)
		{
			return SelectMembers().Where(member => ((member.MemberType & memberType) != 0));
		}

		/// <summary>
		/// Returns an enumerator of all members that can be assigned
		/// on objects of the specified type.
		/// </summary>
		/// <param name="typeRef">
		/// The type for which settable members are returned.
		/// </param>
		public IEnumerator SelectAssignableRuntimeMembers(BomTypeRef typeRef)
		{
			return new SelectiveEnumerator(SelectAllRuntimeMembers(),
										   AssignableMemberFilter,
										   typeRef);
		}
		
		private static readonly SelectiveEnumerator.Filter AssignableMemberFilter=new SelectiveEnumerator.Filter(IsAssignableTo);

		/// <summary>
		/// Returns an enumerator of all namespaces.
		/// </summary>
		public IEnumerator SelectNamespaces()
		{
			return new NamespaceEnumerator(this);
		}
		
		class NamespaceEnumerator:TreeEnumerator
		{
			public NamespaceEnumerator(BomModel model)
			:base(model,false)
			{
			}
			protected override IEnumerator GetChildren(object parent)
			{
				BomNamespace model=parent as BomNamespace;
				if (model == null)
					return null;
				return model.Namespaces.GetEnumerator();
			}
		}
		
		class AllMembersEnumerator:TreeEnumerator
		{
			public AllMembersEnumerator(BomModel model, bool leafOnly)
			:base(model,leafOnly)
			{
			}
			protected override IEnumerator GetChildren(object parent)
			{
				BomModel model=parent as BomModel;
				if (model != null)
					return model.ToplevelTypes.GetEnumerator();
				BomType type=parent as BomType;
				if (type != null)
					return type.GetAllMembersEnumerator();
				return null;
			}
		}
		
		private static bool IsAssignableTo(object member, object typeRef)
		{
			return ((BomTypeRef)typeRef).IsAssignableFrom(((BomRuntimeMember)member).DeclaredType);
		}

		/// <summary>
		/// Compares for equality.
		/// </summary>
		public override bool Equals(object obj)
		{
			// Equality is identity. Two models with the same name are still different objects.
			return ReferenceEquals(this, obj);
		}

		/// <summary>
		/// This method returns a hash code for the object.
		/// </summary>
		public override int GetHashCode()
		{
			return ModelName.GetHashCode();
		}
		
		private CultureInfo _verbalizerLanguage;

		private IBomResourceManager _resourceManager;
		
		/// <summary>
		/// Returns the collection of parameter types of the given member.
		/// </summary>
		/// <param name="member">The runtime member</param>
		/// <returns>The collection of member parameter types</returns>
		public static BomTypeRef[] GetParameterTypes(BomRuntimeMember member)
		{
			if (member.MemberType==BomMemberTypes.Field)
			{
				// A writable field takes one value of its declared type. A read-only field matches
				// no later branch and returns null.
				if(member.CanWrite)
				{
					return new BomTypeRef[]{member.DeclaredType};
				}
			}
			if ((member.MemberType & BomMemberTypes.Property) !=0)
			{
				if(member.CanWrite)
				{
					BomParameterCollection parameters=member.Parameters;
					// For a writable property, the index parameters come first and the value type
					// last. For example, a settable indexer taking an int and holding a string
					// gives [int, string].
					BomTypeRef[] parameterTypes=new BomTypeRef[parameters.Count+1];
					for (int i=0;i < parameters.Count; i++)
					{
						parameterTypes[i]=parameters[i].TypeRef;
					}
					parameterTypes[parameters.Count]=member.DeclaredType;
					return parameterTypes;
				}
				return null;
			}
			if ((member.MemberType & BomMemberTypes.Method) !=0)
			{
				BomParameterCollection parameters=member.Parameters;
				BomTypeRef[] parameterTypes=new BomTypeRef[parameters.Count];
				for (int i=0;i < parameterTypes.Length; i++)
				{
					parameterTypes[i]=parameters[i].TypeRef;
				}
				return parameterTypes;
			}
			return null;
		}
	}
}
