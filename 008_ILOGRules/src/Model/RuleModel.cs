using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.IO;

using ILOG.Rules;
using ILOG.Rules.Collections.Generic;
using ILOG.Rules.ComponentModel;
using ILOG.Rules.Query;
using ILOG.Rules.Vocabulary;
using ILOG.Rules.Vocabulary.Model;
using ILOG.Rules.Xml;

namespace ILOG.Rules.Model
{
	/// <summary>
	/// Represents a Rule application.
	/// </summary>
	/// <see cref="IRulePackage"/>
	public class RuleModel : RulePackage
	{
		/// <summary>
		/// If true, empty packages are removed from the model when the last artifact of this 
		/// package is removed.
		/// Default value is <c>true</c>.
		/// </summary>
		public bool AutoTrimEmptyPackages
		{
			get { return _autoTrimEmptyPackages; }
			set { _autoTrimEmptyPackages = value; }
		}

		/// <summary>
		/// Name of the model.
		/// </summary>
		public virtual string ModelName
		{
			get { return "Model"; }
		}

		/// <summary>
		/// Rule model container.
		/// </summary>
		/// <returns>An instance of RuleModel.</returns>
		protected override RuleModel GetModelImpl()
		{
			return this;
		}

		/// <summary>
		/// Determines if the given PropertyDescriptor represents a unique rule property.
		/// Unique properties are not copied/pasted between artifacts.
		/// </summary>
		/// <param name="pd">A PropertyDescriptor.</param>
		/// <returns>True if the given PropertyDescriptor represents a unique rule property.</returns>
		public static bool IsUniqueProperty(PropertyDescriptor pd)
		{
			foreach(string name in _uniqueProperties)
			{
				// Property names are compared in their qualified form, built from the local name
				// and the properties namespace, so a descriptor named with only the local name
				// never counts as unique.
				if(pd.Name == XmlQualifiedName.ToString(name, "http://schemas.ilog.com/Rules/1.1/Properties"))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Clears all the sub elements of this <code>RulePackage</code>.
		/// </summary>
		public override void Clear()
		{
			try
			{
				// Raising the update count first holds back the per-element events fired while
				// packages and artifacts are cleared; EndUpdate in the finally block then raises
				// one ModelChanged, even when a step throws.
				BeginUpdate();
				base.Clear();
				Parameters.Clear();
				// Clearing the flat artifact list here keeps it empty even where base.Clear
				// removes packages without reporting each artifact through OnElementRemoved.
				_allArtifacts.Clear();
			}
			finally
			{
				EndUpdate();
			}
		}

		/// <summary>
		/// Gets the model definition associated to this <code>RuleModel</code>.
		/// </summary>
		public RuleModelDefinition ModelDefinition
		{
			get { return _definition; }
		}

		/// <summary>
		/// Gets the builder used to create and update rule properties.
		/// </summary>
		public RulePropertiesBuilder PropertiesBuilder
		{
			get { return _propertiesBuilder; }
		}

		/// <summary>
		/// Gets the collection of all rule artifacts of this <code>RuleModel</code> regardless of their packages.
		/// </summary>
		public RuleArtifactCollection AllArtifacts
		{
			get { return _allArtifacts; }
		}

		/// <summary>
		/// Gets the collection of run-time parameters of this <code>RuleModel</code>.
		/// </summary>
		public RuleSetParameterCollection Parameters
		{
			get { return _parameters; }
		}

		/// <summary>
		/// Gets the service provider strategy.
		/// </summary>
		public IServiceProvider ServiceProvider
		{
			get { return _serviceProvider; }
		}

		/// <summary>
		/// Finds a rule artifact given its fully qualified name.
		/// </summary>
		/// <param name="fullName">The fully qualified name of the rule artifact to find.</param>
		/// <returns>The rule artifact or <code>null</code>.</returns>
		public RuleArtifact FindRuleArtifact(string fullName)
		{
			string name = fullName;
			RulePackage package;
			// Only the last dot splits package from name, so "a.b.Rule" looks for "Rule" in
			// package "a.b". A name without a dot is looked up in the model's own package.
			int index = fullName.LastIndexOf(".");
			if (index == -1)
			{
				package = this;
			}
			else
			{
				package = this.Packages.FindPackage(fullName.Substring(0, index));
				// An unknown package leaves package null, and the method returns null without
				// searching anywhere.
				name = fullName.Substring(index + 1);
			}
			if (package != null)
			{
				foreach (RuleArtifact ra in package.Rules)
				{
					// Names are matched with ordinal, case-sensitive Equals, and the first
					// artifact with the name wins.
					if (ra.Name.Equals(name))
					{
						return ra;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Adds the given artifact to this <code>RuleModel</code>.
		/// If the name space of the artifact doesn't exist, it is created.
		/// </summary>
		/// <param name="ruleArtifact">The artifact to add.</param>
		public void AddRuleArtifact(RuleArtifact ruleArtifact)
		{
			// A null or empty package name puts the artifact in the model itself.
			RulePackage package = GetOrCreatePackage(ruleArtifact.PackageName);
			package.Rules.Add(ruleArtifact);
		}

		/// <summary>
		/// Finds the rule package with the given name relative to this model.
		/// </summary>
		/// <param name="packageName">The dot separated path of the package to find. An empty string matches this model.</param>
		/// <returns>A rule package or <c>null</c>.</returns>
		/// <see cref="ILOG.Rules.Model.RulePackageCollection.FindPackage"/>
		public RulePackage FindPackage(string packageName)
		{
			RulePackage package;
			if (!String.IsNullOrEmpty(packageName))
			{
				package = Packages.FindPackage(packageName);
			}
			else
			{
				package = this;
			}
			return package;
		}

		/// <summary>
		/// Returns the <code>RulePackage</code> with the specified <code>packageName</code>.
		/// If no package matches this path, new packages are created.
		/// </summary>
		/// <param name="packageName">The <code>RulePackage</code> name space.</param>
		/// <returns>The <code>RulePackage</code> matching the specified <code>packageName</code>.</returns>
		internal RulePackage GetOrCreatePackage(string packageName)
		{
			RulePackage package;
			if (!String.IsNullOrEmpty(packageName))
			{
				package = Packages.FindPackage(packageName);
				if (package == null)
				{
					package = Packages.Add(packageName);
				}
			}
			else
			{
				package = this;
			}
			return package;
		}

		/// <summary>
		/// Removes the given artifact from this <code>RuleModel</code>.
		/// </summary>
		/// <param name="ruleArtifact">The artifact to remove.</param>
		public void RemoveRuleArtifact(RuleArtifact ruleArtifact)
		{
			RulePackage package = ruleArtifact.Package;
			if (package != null)
			{
				package.Rules.Remove(ruleArtifact);
				// Trimming runs after every removal, so removing the last artifact of a nested
				// package can also remove the empty packages above it.
				TrimPackage(package);
			}
		}

		public void RemoveAllRuleArtifacts(string path)
		{
			BeginUpdate();
			// The artifacts are copied to an array first because each removal changes
			// _allArtifacts through OnElementRemoved, and changing a collection while enumerating
			// it would break the loop.
			RuleArtifact[] artifacts = new RuleArtifact[_allArtifacts.Count];
			_allArtifacts.CopyTo(artifacts, 0);
			foreach (RuleArtifact artifact in artifacts)
			{
				// Paths are compared ignoring case. An artifact with a null SourcePath never
				// matches and is kept.
				if (artifact.SourcePath != null && artifact.SourcePath.Equals(path, StringComparison.InvariantCultureIgnoreCase))
				{
					this.RemoveRuleArtifact(artifact);
				}
			}
			EndUpdate();
		}

		/// <summary>
		/// Removes the given package from its parent
		/// if it is empty and <see cref="AutoTrimEmptyPackages"/> is <c>true</c>.
		/// </summary>
		/// <param name="package">The package to trim.</param>
		internal void TrimPackage(RulePackage package)
		{
			if (AutoTrimEmptyPackages &&
				package.Rules.Count == 0 &&
				package.Packages.Count == 0)
			{
				RulePackage parent = package.Parent;
				// The model is the root and has no parent, so recursion stops there and the model
				// itself is never removed.
				if (parent != null)
				{
					parent.Packages.Remove(package);
					// The parent is checked next, since it may have become empty once this package
					// was removed.
					TrimPackage(parent);
				}
			}
		}

		/// <summary>
		/// Gets the counter of begin/end update calls.
		/// It allows to suspend notification of changes on a Rule Model.
		/// </summary>
		protected int UpdateCount
		{
			get { return _updateCount; }
		}

		/// <summary>
		/// Call this method before any complex update  on this model for
		/// optimizing notification of changes in the model.
		/// Don't forget to call the <code>EndUpdate()</code> at the
		/// end of the update.
		/// </summary>
		public void BeginUpdate()
		{
			_updateCount++;
		}

		/// <summary>
		/// Call this method at the end of a complex update operation
		/// on this model to enable notification again.
		/// </summary>
		public void EndUpdate()
		{
			// An EndUpdate without a matching BeginUpdate is ignored, so the count never goes
			// below zero and no event is raised.
			if (_updateCount > 0)
			{
				_updateCount--;
				if (_updateCount == 0)
				{
					// Only the outermost EndUpdate raises the event. Nested Begin and End pairs,
					// as in ReloadRuleArtifacts calling RemoveAllRuleArtifacts, give a single
					// ModelChanged at the end.
					OnModelChanged(new RuleModelChangedEventArgs());
				}
			}
			else
			{
				_updateCount = 0;
			}
		}

		/// <summary>
		/// Event raised when the model has changed.
		/// </summary>
		public event RuleModelChangedEventHandler ModelChanged;

		/// <summary>
		/// Event raised when the value of a property of an element in the model is about to change.
		/// </summary>
		public event ILOG.Rules.ComponentModel.PropertyChangingEventHandler ElementPropertyChanging;

		/// <summary>
		/// Event raised after the value of a property of an element in the model has changed.
		/// </summary>
		public event ILOG.Rules.ComponentModel.ExtPropertyChangedEventHandler ElementPropertyChanged;

		/// <summary>
		/// Fires a <code>ModelChanged</code> event to notify a model addition of the specified
		/// <code>RuleModelElement</code>.
		/// This method is called by the <code>RulePackage.OnModelElementAdded</code> method.
		/// In this method, the given <code>ruleModelElement</code> is added to the list <code>_allArtifacts</code>
		/// if it is a rule artifact.
		/// It should not be needed to override these methods.
		/// </summary>
		/// <param name="element">The <code>RuleModelElement</code> that is added to the model.</param>
		protected internal virtual void OnElementAdded(RuleModelElement element)
		{
			RuleArtifact ruleArtifact = element as RuleArtifact;
			if (ruleArtifact != null)
			{
				// The flat list is updated even while updates are held back. Only the event is
				// held back, so AllArtifacts and queries stay accurate during a batch.
				_allArtifacts.Add(ruleArtifact);
			}
			if (_updateCount == 0)
			{
				OnModelChanged(new RuleModelChangedEventArgs(RuleModelChangeAction.ElementAdded, element));
			}
		}

		/// <summary>
		/// Fires a <code>ModelChanged</code> event to notify a model removal of the specified
		/// <code>RuleModelElement</code>.
		/// This method is called by the <code>RulePackage.OnModelElementRemoved</code> method.
		/// In this method, the given <code>ruleModelElement</code> is removed from the list
		/// <code>_allArtifacts</code> if it is a rule artifact.
		/// It should not be needed to override these methods.
		/// </summary>
		/// <param name="element">The <code>RuleModelElement</code> that is removed from the model.</param>
		protected internal virtual void OnElementRemoved(RuleModelElement element)
		{
			RuleArtifact ruleArtifact = element as RuleArtifact;
			if (ruleArtifact != null)
			{
				_allArtifacts.Remove(ruleArtifact);
			}
			if (_updateCount == 0)
			{
				OnModelChanged(new RuleModelChangedEventArgs(RuleModelChangeAction.ElementRemoved, element));
			}
		}

		/// <summary>
		/// Fires a <code>ModelChange</code> property changing event if the value of a property is about to
		/// change. This method is called by the <code>RuleModelElement.OnPropertyChanging(null, propertyName, value)</code> method.
		/// In this method, input value is checked and thrown an exception if value is invalid.
		/// It should not be needed to override this method.
		/// Note: this method DO NOT PERFORM the value update in the model, this has to be done by the calling code.
		/// </summary>
		/// <param name="element">The <code>RuleModelElement</code> whose property value is changing.</param>
		/// <param name="propertyName">The name of the property whose value is changing.</param>
		/// <param name="newValue">The new value of the property.</param>
		protected internal virtual bool OnElementPropertyChanging(RuleModelElement element, string propertyName, object newValue)
		{
			// Validation runs before the update count is checked, so invalid values are rejected
			// even during a batch update.
			ValidateElementPropertyValue(element, propertyName, newValue);

			// While updates are held back, listeners are not asked and the change is always
			// allowed.
			if ((ElementPropertyChanging != null) && (_updateCount == 0))
			{
				ILOG.Rules.ComponentModel.PropertyChangingEventArgs e = new ILOG.Rules.ComponentModel.PropertyChangingEventArgs(propertyName, newValue);
				ElementPropertyChanging(element, e);
				// A listener that sets Cancel vetoes the change. The caller is expected to skip
				// the assignment when false is returned.
				return ! e.Cancel;
			}
			return true;
		}

		/// <summary>
		/// Fires a property changed event is the value of a property has been changed.
		/// This method is called by the <code>RuleModelElement.OnPropertyChanged(null, prop)</code> method.
		/// It should not be needed to override this method.
		/// </summary>
		/// <param name="element">The <code>RuleModelElement</code> whose property value has been changed.</param>
		/// <param name="propertyName">The name of the property whose value has been changed.</param>
		/// <param name="oldValue">The old value of the property.</param>
		protected internal virtual void OnElementPropertyChanged(RuleModelElement element, string propertyName, object oldValue)
		{
			if ((ElementPropertyChanged != null) && (_updateCount == 0))
			{
				ExtPropertyChangedEventArgs e = new ExtPropertyChangedEventArgs(propertyName, oldValue);
				ElementPropertyChanged(element, e);
			}
		}

		/// <summary>
		/// Raise the ModelChanged event.
		/// </summary>
		/// <param name="e">The associated <code>RuleModelChangedEventArgs</code>.</param>
		protected virtual void OnModelChanged(RuleModelChangedEventArgs e)
		{
			if (ModelChanged != null)
			{
				ModelChanged(this, e);
			}
		}

		/// <summary>
		/// Creates a new <code>RuleArtifact</code> with the given namespace.
		/// The namespace is used to retrieve the associated <code>RuleArtifactType</code>.
		/// </summary>
		/// <param name="artifactNamespace">The namespace of the <code>RuleArtifact</code> to create.</param>
		/// <returns>The created <code>RuleArtifact</code>.</returns>
		public RuleArtifact CreateNewRuleArtifact(string artifactNamespace)
		{
			RuleArtifactType artifactType = ModelDefinition.GetArtifactType(artifactNamespace);
			if (artifactType == null)
			{
				return null;
			}
			return CreateNewRuleArtifact(artifactType);
		}

		/// <summary>
		/// Creates a new <code>RuleArtifact</code> with default properties
		/// </summary>
		/// <param name="type">The type of the <code>RuleArtifact</code> to create.</param>
		/// <returns>The created <code>RuleArtifact</code>.</returns>
		public RuleArtifact CreateNewRuleArtifact(RuleArtifactType type)
		{
			return CreateNewRuleArtifact(type, false);
		}

		/// <summary>
		/// Creates a new <code>RuleArtifact</code> with default or empty properties
		/// </summary>
		/// <param name="type">The type of the <code>RuleArtifact</code> to create.</param>
		/// <param name="empty">True to have empty properties instead of default properties.</param>
		/// <returns>The created <code>RuleArtifact</code>.</returns>
		public RuleArtifact CreateNewRuleArtifact(RuleArtifactType type, bool empty)
		{
			string artifactNamespace = type.Namespace;
			RuleProperties properties = empty ? CreateEmptyProperties(artifactNamespace) : CreateDefaultProperties(artifactNamespace);
			return CreateRuleArtifact(type, properties);
		}

		/// <summary>
		/// Creates a rule artifact with the given type and properties.
		/// </summary>
		/// <param name="type">The artifact type.</param>
		/// <param name="properties">The artifact properties.</param>
		/// <returns>The created rule artifact.</returns>
		protected virtual RuleArtifact CreateRuleArtifact(RuleArtifactType type, RuleProperties properties)
		{
			return new RuleArtifact(type, properties);
		}

		/// <summary>
		/// Creates a <code>RuleProperties</code> with the given namespace and filled with default values.
		/// </summary>
		/// <param name="namespaceURI">The unique identifier of the rule artifact type.</param>
		/// <returns>A new rule properties.</returns>
		public RuleProperties CreateDefaultProperties(string namespaceURI)
		{
			return CreateDefaultProperties(namespaceURI, null);
		}

		/// <summary>
		/// Creates a <code>RuleProperties</code> with the given namespace and filled with empty value.
		/// </summary>
		/// <param name="namespaceURI">The unique identifier of the rule artifact type.</param>
		/// <returns>A new rule properties.</returns>
		public RuleProperties CreateEmptyProperties(string namespaceURI)
		{
			return _propertiesBuilder.CreateProperties(namespaceURI);
		}

		/// <summary>
		/// Creates a <code>RuleProperties</code> with the given name space and filled with default values.
		/// </summary>
		/// <param name="namespaceURI">The unique identifier of the rule artifact type.</param>
		/// <param name="sourcePath">The optional name, without its extension, to set for a new RuleArtifact.</param>
		/// <returns>A new rule properties.</returns>
		public virtual RuleProperties CreateDefaultProperties(string namespaceURI, string sourcePath)
		{
			RuleProperties properties = CreateEmptyProperties(namespaceURI);
			// Each new artifact gets a fresh GUID, and Uuid is one of the unique properties that
			// are not copied between artifacts.
			properties["Uuid"] = System.Guid.NewGuid().ToString();

			// try to set a default name for the rule artifact
			string name = "NewRule";
			// A source path gives the file name without its extension, so "rules/Check.blx" gives
			// "Check". Otherwise the type's display name is used, and "NewRule" only when the
			// namespace has no registered type.
			if (sourcePath != null)
			{
				name = System.IO.Path.GetFileNameWithoutExtension(sourcePath);
			}
			else
			{
				RuleArtifactType type = ModelDefinition.GetArtifactType(namespaceURI);
				if (type != null)
				{
					name = type.DisplayName;
				}
			}

			properties["Name"] = name;
			return properties;
		}

		/// <summary>
		/// Finds all of the <code>RuleArtifact</code> in this <code>RuleModel</code> that match
		/// the specified <code>RuleQuery</code>.
		/// </summary>
		/// <param name="query">The <code>RuleQuery</code> object containing the search criteria for rule artifacts.</param>
		/// <returns>A <code>RuleArtifactCollection</code> containing all the <code>RuleArtifact</code>s that match the specified query.</returns>
		public RuleArtifactCollection FindRuleArtifacts(RuleQuery query)
		{
			return RuleQueryUtilities.FindRuleArtifacts(this.AllArtifacts,
				query.CriteriaList, query.MatchAnyCriteria);
		}

		/// <summary>
		/// Retrieves <code>RuleArtifact</code> objects from the model.
		/// </summary>
		/// <param name="artifactType">The artifact type to match.</param>
		/// <param name="selectSubTypes">If <code>true</code>, select all artifacts
		/// which types are a sub type of the given artifact type.
		/// If <code>false</code>, select all artifacts with the exact given type.</param>
		/// <returns>The collection of selected artifacts.</returns>
		public IEnumerable<RuleArtifact> SelectArtifacts(RuleArtifactType artifactType, bool selectSubTypes)
		{
			// Exact matching compares type references, so only the very same RuleArtifactType
			// instance matches. Both queries are deferred and run against AllArtifacts as it is at
			// enumeration time.
			if (! selectSubTypes)
			{
				return from artifact in this.AllArtifacts
					where artifact.ArtifactType == artifactType
					select artifact;
			}

			return from artifact in this.AllArtifacts
				where artifact.IsA(artifactType)
				select artifact;
		}

		#region Locals

		IServiceProvider _serviceProvider;
		readonly RulePropertiesBuilder _propertiesBuilder;
		readonly RuleArtifactCollection _allArtifacts;
		readonly RuleSetParameterCollection _parameters;
		readonly RuleModelDefinition _definition;
		int _updateCount;
		bool _autoTrimEmptyPackages = true;

		/// <summary>
		/// Constructs a rule model.
		/// </summary>
		public RuleModel()
			: this (null, new RuleModelDefinition())
		{}

		/// <summary>
		/// Constructs a rule model with the given service provider.
		/// The default model definition is used.
		/// </summary>
		public RuleModel(IServiceProvider serviceProvider)
			: this (serviceProvider, new RuleModelDefinition())
		{ }

		/// <summary>
		/// Constructs a rule model with the given model definition.
		/// </summary>
		/// <param name="definition">The model definition.</param>
		public RuleModel(RuleModelDefinition definition)
			: this (null, definition)
		{ }

		/// <summary>
		/// Constructs a rule model
		/// with the given service provider and model definition.
		/// </summary>
		/// <param name="serviceProvider">The service provider.</param>
		/// <param name="definition">The model definition.</param>
		public RuleModel(IServiceProvider serviceProvider, RuleModelDefinition definition)
			: base(String.Empty)
		{
			if (definition == null)
			{
				throw new ArgumentNullException("definition");
			}
			_serviceProvider = serviceProvider;
			// The flat list gets no owner, so adding to it does not call back into the package
			// events.
			this._allArtifacts = new RuleArtifactCollection(null);
			this._parameters = new RuleSetParameterCollection(this);
			this._definition = definition;
			_propertiesBuilder = new RulePropertiesBuilder(_definition);
		}

		/// <summary>
		/// Validate the new value for a <code>RuleModelElement</code> property.
		/// </summary>
		/// <param name="element">The <code>RuleModelElement</code> whose property value is going to be changed.</param>
		/// <param name="propertyName">The name of the property whose value is going to be changed.</param>
		/// <param name="value">The new value for the property.</param>
		public void ValidateElementPropertyValue(RuleModelElement element, string propertyName, object value)
		{
			// Only Categories, Name and Package are validated. Other properties pass through
			// unchecked.
			if (propertyName == RuleArtifact.GetBuiltInPropertyQName("Categories"))
			{
				// Without a service provider or a vocabulary service, any Categories value is
				// accepted.
				if (_serviceProvider != null)
				{
					IVocabularyProviderService vocabularyProvider = (IVocabularyProviderService) _serviceProvider.GetService(typeof(IVocabularyProviderService));

					if (vocabularyProvider != null)
					{
						if (! CheckCategoriesValue(vocabularyProvider.GetVocabulary(element), value))
						{
							string[] availableCategories = VocabularyUtilities.GetAvailableCategories(vocabularyProvider.GetVocabulary(element));
							string message = ShellResources.GetString("RuleModel.InvalidCategories.Error",
																	  (new StringArrayConverter(true)).ConvertToInvariantString(availableCategories));
							throw new ArgumentException(message);
						}
					}
				}
			}
			else if (propertyName == RuleArtifact.GetBuiltInPropertyQName("Name"))
			{
				string message;
				// The value is cast to string, so a non-string value for Name or Package throws
				// InvalidCastException instead of ArgumentException.
				if (! RuleArtifact.IsArtifactNameValid((string) value, out message))
				{
					throw new ArgumentException(message);
				}
			}
			else if (propertyName == RuleArtifact.GetBuiltInPropertyQName("Package"))
			{
				string message;
				if (! RuleArtifact.IsArtifactPackageValid((string) value, out message))
				{
					throw new ArgumentException(message);
				}
			}
		}

		private static bool CheckCategoriesValue(IlrVocabulary vocabulary, object value)
		{
			// A value that is not a string array, including null, is accepted as valid.
			string[] categories = value as string[];

			if (categories != null)
			{
				string[] availableCategories = VocabularyUtilities.GetAvailableCategories(vocabulary);

				foreach (string category in categories)
				{
					// BinarySearch needs availableCategories to be sorted with the default
					// comparer, or it may report a valid category as missing. Empty entries are
					// skipped.
					if (category.Length > 0 && Array.BinarySearch(availableCategories, category) < 0)
					{
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Loads rule artifacts instances from the specified file name in the model.
		/// </summary>
		/// <param name="fileName">The file name from which to load the XML document.</param>
		public void LoadRuleArtifacts(string fileName)
		{
			RuleModelBuilder builder = new RuleModelBuilder(this);
			builder.ImportFileContents(fileName);
		}

		/// <summary>
		/// Loads rule artifacts instances from the specified file name in the model.
		/// Rule artifacts already in the model and loaded from the same file name are replaced
		/// by those loaded from the file name if exist.
		/// </summary>
		/// <param name="fileName">The file name from which to load the XML document.</param>
		public void ReloadRuleArtifacts(string fileName)
		{
			// Holding updates across remove and reload gives a single ModelChanged for the whole
			// reload instead of one per artifact.
			try
			{
				BeginUpdate();
				this.RemoveAllRuleArtifacts(fileName);
				this.LoadRuleArtifacts(fileName);
			}
			finally
			{
				EndUpdate();
			}
		}

		/// <summary>
		/// Loads rule artifacts instances from the specified XmlDocument in the model.
		/// </summary>
		/// <param name="document">The XML document to parse to search for rule artifacts.</param>
		public void LoadRuleArtifactProperties(XmlDocument document)
		{
			RuleModelBuilder builder = new RuleModelBuilder(this);
			builder.UpdateRuleArtifacts(document);
		}

		protected void UpdateRuleArtifact(RuleArtifact artifact)
		{
			RuleArtifactType type = ModelDefinition.GetArtifactType(artifact.ArtifactType.Namespace);
			if (type == null)
			{
				// When the namespace is unknown, the type is guessed from the file extension. Any
				// other extension falls back to BalRule. With no source path, the artifact keeps
				// its current type.
				RuleArtifactType artifactType = RuleArtifactType.BalRule;
				if (!String.IsNullOrEmpty(artifact.SourcePath))
				{
					switch (Path.GetExtension(artifact.SourcePath))
					{
						case ".blx":
							artifactType = RuleArtifactType.BalRule;
							break;
						case ".rfx":
							artifactType = RuleArtifactType.Ruleflow;
							break;
						case ".dtx":
							artifactType = RuleArtifactType.DecisionTable;
							break;
					}
					artifact.ArtifactType = artifactType;
				}
			}
			else
			{
				artifact.ArtifactType = type;
			}

			// Properties are brought up to date against the artifact's type after that type has
			// been settled, so a fallback type drives the update.
			this.PropertiesBuilder.UpdateProperties(artifact.Properties, artifact.ArtifactType.Namespace);
		}
		#endregion
		
		#region Data

		private static readonly string[] _uniqueProperties = new string[] {
														"Uuid", "Name", "Author", "CreationDate", "LastModificationAuthor", "LastModificationDate"};

		#endregion
	}
}
