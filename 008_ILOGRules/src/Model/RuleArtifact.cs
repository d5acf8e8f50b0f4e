using System;
using System.ComponentModel;
using System.Text;
using System.Xml;
using System.Resources;
using ILOG.Rules;
using ILOG.Rules.ComponentModel;
using PropertyChangingEventArgs = ILOG.Rules.ComponentModel.PropertyChangingEventArgs;
using ILOG.Rules.Shared.Naming;
using System.Linq;

namespace ILOG.Rules.Model {
   /// <summary>
   /// A project artifact that references a rule.
   /// </summary>
   public class RuleArtifact : RuleModelElement, IWrappedTypeDescriptor {
      private RulePackage _package;
      RuleProperties _properties;
      private string _sourcePath;

      public RuleArtifact(RuleArtifactType type, RuleProperties properties) {
         ArtifactType = type;
         SetProperties(properties);
      }

      //----------------------------------------------------------------
      // Public API
      //----------------------------------------------------------------

      public RuleProperties Properties {
         get { return _properties; }
      }

      /// <summary>
      /// Unhooks the old property set before hooking the new one so change events are never handled
      /// twice; the Type property is overwritten with the artifact type's display name.
      /// </summary>
      internal void SetProperties(RuleProperties properties) {
         if (properties == null) throw new ArgumentNullException("properties");
         if (_properties != null) {
            _properties.PropertyChanging -= OnPropertyChanging;
            _properties.PropertyChanged -= OnPropertyChanged;
         }
         _properties = properties;
         _properties["Type"] = ArtifactType.DisplayName;
         properties.PropertyChanging += OnPropertyChanging;
         properties.PropertyChanged += OnPropertyChanged;
      }
      public RuleArtifactType ArtifactType { get; internal set; }

      /// <summary>
      /// Is True when the RuleArtifact has been created to reference an external target.
      /// For example, a rule and model in an xom file can have been referenced
      /// as rules and model in a Project or in a RuleApp.
      /// </summary>
      public bool IsExternalRef { get; internal set; }

      public bool IsA(RuleArtifactType artifactType) {
         // A null type always yields false rather than throwing.
         return artifactType != null && ArtifactType.IsA(artifactType);
      }

      public string SourcePath {
         get { return _sourcePath; }
         set { _sourcePath = value; }
      }

      public string Name {
         get { return Properties["Name"] as string; }
         set { Properties["Name"] = value; }
      }

      public string PackageName {
         get { return Properties["Package"] as string; }
         set { Properties["Package"] = value; }
      }

      public string FullName {
         get {
            string str = PackageName;
            // A null or empty package gives the bare name; for example package "a.b" and name "R"
            // give "a.b.R".
            if (!String.IsNullOrEmpty(str))
               return str + "." + Name;
            return Name;
         }
      }

      protected override RuleModel GetModelImpl() {
         if (_package == null) return null;
         return _package.Model;
      }

      public RulePackage Package {
         get { return _package; }
      }

      internal void SetPackage(RulePackage package) {
         _package = package;
      }

      //  --- Event management

      public Guid Guid {
         // Throws if Uuid is missing or not a GUID string.
         get { return new Guid((string)Properties["Uuid"]); }
      }

      /// <summary>
      /// The collections index artifacts by Guid, so the artifact is removed under the old Guid and
      /// re-added under the new one; writing to Table directly skips the changing and changed
      /// events.
      /// </summary>
      public void ChangeGuid(Guid newGuid) {
         if (Package != null) {
            if (Model != null) {
               Model.AllArtifacts.RemoveInternal(this);
            }
            Package.Rules.RemoveInternal(this);
         }
         Properties.Table[GetBuiltInPropertyQName("Uuid")] = newGuid.ToString();
         if (Package != null) {
            Package.Rules.AddInternal(this);
            if (Model != null) {
               Model.AllArtifacts.AddInternal(this);
            }
         }
      }

      /// <summary>
      /// Virtual method that is called when a property gets changed, so
      /// that subclasses can introduce additional checks.
      /// </summary>
      protected virtual void OnPropertyChanging(object sender, PropertyChangingEventArgs args) {
         if(Model != null) {
            // The model can veto the change by returning false.
            args.Cancel = !Model.OnElementPropertyChanging(this, args.PropertyName, args.NewValue);
         }
      }

      /// <summary>
      /// Virtual method that is called when a property has been changed, so
      /// that subclasses can introduce additional behaviors.
      /// Note: When a PackageProp propery is changed, the artifact must be
      ///       moved to its new package (AllArtifacts doesn't change).
      /// </summary>
      protected virtual void OnPropertyChanged(object sender, ExtPropertyChangedEventArgs args) {
         RuleModel model = Model;
         RulePackage oldPackage = null;

         // A package property change moves the artifact between package rule lists; with no model
         // it is detached from any package.
         if (Xml.XmlConstants.PackageProp.Equals(args.PropertyName) && Package != null) {
            Package.Rules.RemoveInternal(this);
            if (model != null) {
               RulePackage newPackage =  Model.GetOrCreatePackage(PackageName);
               newPackage.Rules.AddInternal(this);
               oldPackage = _package;
               _package = newPackage;
            } else {
               _package = null;
            }
         }

         if (model != null) {
            Model.OnElementPropertyChanged(this, args.PropertyName, args.OldValue);
            // trim empty packages.
            if (oldPackage != null) {
               model.TrimPackage(oldPackage);
            }
         }
      }

      /// Artifacts are considered as equal if they
      /// have the same Guid.
      public override bool Equals(object obj) {
         if(obj is RuleArtifact) {
            RuleArtifact other = (RuleArtifact) obj;
            return Guid.Equals(other.Guid);
         }
         return false;
      }

      /// <summary>
      ///   Gets the hash code for this instance.
      /// </summary>
      public override int GetHashCode() {
         return Guid.GetHashCode();
      }


      //----------------------------------------------------------------------
      #region Misc Static Methods
      //----------------------------------------------------------------------
      public static string GetBuiltInPropertyQName(string propertyName) {
         // Qualifies a built-in property name with the fixed properties namespace, as used to key
         // Properties.Table.
         return XmlQualifiedName.ToString(propertyName, "http://schemas.ilog.com/Rules/1.1/Properties");
      }

      #endregion Misc Static Methods
      //----------------------------------------------------------------------
      #region Interface ICustomTypeDescriptor
      //----------------------------------------------------------------------

      AttributeCollection ICustomTypeDescriptor.GetAttributes() {
         return TypeDescriptor.GetAttributes(Properties, false);
      }

      string ICustomTypeDescriptor.GetClassName() {
         return PackageName;
      }

      string ICustomTypeDescriptor.GetComponentName() {
         return Name;
      }

      TypeConverter ICustomTypeDescriptor.GetConverter() {
         return TypeDescriptor.GetConverter(Properties, false);
      }

      EventDescriptor ICustomTypeDescriptor.GetDefaultEvent() {
         return TypeDescriptor.GetDefaultEvent(Properties, false);
      }

      PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty() {
         PropertyDescriptor result = null;
         PropertyDescriptor prop = TypeDescriptor.GetDefaultProperty(Properties, false);
         if(prop != null) {
            result = new PropertyDescriptorWrapper(prop);
         }
         return result;
      }

      object ICustomTypeDescriptor.GetEditor(Type editorBaseType) {
         return TypeDescriptor.GetEditor(Properties, editorBaseType, false);
      }

      EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes) {
         return TypeDescriptor.GetEvents(Properties, attributes, false);
      }

      EventDescriptorCollection ICustomTypeDescriptor.GetEvents() {
         return TypeDescriptor.GetEvents(Properties, false);
      }

      PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes) {
         return GetProperties(attributes);
      }

      PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties() {
         return ((ICustomTypeDescriptor) this).GetProperties(null);
      }

      object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd) {
         return this;
      }

      /// <summary>
      /// Internal helper method that returns the properties for this artifact, each wrapped in
      /// an IWrappedProperty.
      /// </summary>
      protected virtual PropertyDescriptorCollection GetProperties(Attribute[] attributes) {
         PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(Properties, attributes);
         PropertyDescriptor[] result = new PropertyDescriptor[properties.Count];
         for(int i = 0; i < properties.Count; i++) {
            result[i] = new PropertyDescriptorWrapper(properties[i]);
         }
         return new PropertyDescriptorCollection(result, false);
      }

      #endregion

      /// <summary>
      /// Implements IWrappedTypeDescriptor:
      /// the properties are the object owner.
      /// </summary>
      public object OwnerObject { get { return Properties;} }

      #region Static method

      /// <summary>
      ///   <para>
      ///     Check the validity of the artifact's name <paramref name="name"/>.
      ///   </para>
      /// </summary>
      /// <param name="name">The name to check validity on</param>
      ///
      public static bool IsArtifactNameValid(string name) {
         string error;
         return IsArtifactNameValid(name, out error);
       }

      /// <summary>
      ///   <para>
      ///     Check the validity of the artifact's package name <paramref name="name"/>.
      ///   </para>
      /// </summary>
      /// <param name="name">The package name to check validity on</param>
      ///
      public static bool IsArtifactPackageValid(string name) {
         string error;
         return IsArtifactPackageValid(name, out error);
      }

	    /// <summary>
	    ///   <para>
	    ///     Check the validity of a Qualified Name.
	    ///   </para>
	    /// </summary>
	    /// <param name="name">The name to check validity on</param>
	    ///
	    public static bool IsArtifactQNameValid(string name) {
		    string error;
		    return IsArtifactQNameValid(name, out error);
	    }

	    /// <summary>
      /// Check the validity of the artifact's name <paramref name="name"/>, if it is not valid
      /// it sould be :<ul>
      /// <li>Different from Empty</li>
      /// <li>Without invalid character</li>
	    /// <li>Size lower or equals than 255 characters</li></ul>
      ///</summary>
      /// <param name="name">The name to check validity on</param>
      /// <param name="error">string containing the error to display if name is not valid</param>
      /// <returns>True if the name is valid (no error), False otherwise</returns>
      public static bool IsArtifactNameValid(string name, out string error) {
		    // error stays empty when the name is valid.
		    error = String.Empty;
		    IlrRuleArtifactName.ValidationStatus nameStatus = IlrRuleArtifactName.GetNameStatus(name);
		    if (nameStatus == IlrRuleArtifactName.ValidationStatus.NameEmpty ||
			    nameStatus == IlrRuleArtifactName.ValidationStatus.NameNull) {
			    error = ShellResources.GetString("RuleModel.ArtifactName.Empty.Error");
			    return false;
		    } else if (nameStatus == IlrRuleArtifactName.ValidationStatus.InvalidCharacters) {
			    // The invalid characters listed here are the same set that
			    // CreateValidNameOrPackage replaces.
			    error = ShellResources.GetString("RuleModel.ArtifactName.InvalidCharacters.Error", "\".:*/<>?\\|");
			    return false;
		    } else if (nameStatus == IlrRuleArtifactName.ValidationStatus.SizeExceeded) {
			    error = ShellResources.GetString("RuleModel.ArtifactName.MaxLength.Error", 255);
			    return false;
		    }
		    return true;
	    }

      /// <summary>
      /// Check the validity of the artifact's package name Qulified Name,
      /// if it is not valid it sould be : <ul>
      /// <li>Different from Empty (only in this method, in the other one, empty is allowed)</li>
      /// <li>Without invalid character</li>
	    /// <li>Size for each item (package, then subpackage, etc) lower or equals than 255 characters</li>
      /// <li>Without heading nor trailing blanks</li></ul>
      ///</summary>
      /// <param name="qname">The qualified name to check validity on</param>
      /// <param name="error">string containing the error to display if name is not valid</param>
      /// <returns>True if the name is valid (no error), False otherwise</returns>
	    public static bool IsArtifactQNameValid(string qname, out string error) {
		    error = String.Empty;
		    // Each dot-separated segment is checked, and leading or trailing spaces are rejected,
		    // unlike IsArtifactNameValid.
		    IlrRuleArtifactName.ValidationStatus nameStatus = IlrRuleArtifactName.GetQualifiedNameStatus(qname, '.');
		    if (nameStatus == IlrRuleArtifactName.ValidationStatus.NameEmpty ||
			    nameStatus == IlrRuleArtifactName.ValidationStatus.NameNull) {
			    error = ShellResources.GetString("RuleModel.ArtifactName.Empty.Error");
			    return false;
		    } else if (nameStatus == IlrRuleArtifactName.ValidationStatus.InvalidCharacters) {
			    error = ShellResources.GetString("RuleModel.ArtifactName.InvalidCharacters.Error", "\".:*/<>?\\|");
			    return false;
		    } else if (nameStatus == IlrRuleArtifactName.ValidationStatus.SizeExceeded) {
			    error = ShellResources.GetString("RuleModel.ArtifactName.MaxLength.Error", 255);
			    return false;
		    } else if (nameStatus == IlrRuleArtifactName.ValidationStatus.SurroundingSpaces) {
			    error = ShellResources.GetString("RuleModel.ArtifactName.SurroundingSpaces.Error");
			    return false;
		    }
		    return true;
	    }
      /// <summary>
      /// Check the validity of the artifact's package name <paramref name="packageName"/>, if it is not valid
      /// it sould be : <ul>
      /// <li>Different from Empty (only in this method, in the other one, empty is allowed)</li>
      /// <li>Without invalid character</li>
	    /// <li>Size for each item lower or equals than 255 characters (packages, model, include folders, etc.</li>
      /// <li>Without heading nor trailing blanks</li></ul>
      ///</summary>
      /// <param name="packageName">The package name to check validity on</param>
      /// <param name="error">string containing the error to display if name is not valid</param>
      /// <returns>True if the name is valid (no error), False otherwise</returns>
      public static bool IsArtifactPackageValid(string packageName, out string error) {
        error = String.Empty;
        // A null or empty package name counts as valid, meaning the default package, and leaves
        // error empty.
        return String.IsNullOrEmpty(packageName) || IsArtifactQNameValid(packageName, out error);
      }

      /// <summary>
      /// Create a qualified name valid (or package name in fact) from a base name :
      /// replace invalid characters by underscores.
      /// </summary>
      /// <param name="baseName">The base name (or package name) to modify.</param>
      /// <returns>The valid name or package name</returns>
      public static string CreateValidNameOrPackage(string baseName) {
         if (String.IsNullOrEmpty(baseName)) throw new ArgumentException("baseName");
         StringBuilder buf = new StringBuilder(baseName.Length + 1);
         foreach (string item in baseName.Split('.')) {
            foreach (char c in item) {
               buf.Append("\".:*/<>?\\|".Contains(c) ? '_' : c);
            }
            buf.Append('.');
         }
         // Removes the dot appended after the last segment.
         return buf.ToString(0, buf.Length - 1);
      }

      #endregion
   }
}
