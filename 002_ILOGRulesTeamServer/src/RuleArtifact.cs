/*
 * Provides the base for artifacts that pair a rule-model artifact with its XML Content and a
 * descriptor that holds Guid, name, package and container. Each Update method sets one property on
 * the model artifact and then serializes only that property into Content, so the two stay in step.
 * Subclasses supply Content, cloning and culture change. The protected helpers give them copies of
 * Content, either with a fresh Guid or rebuilt as a new model artifact. Equality and hashing
 * depend only on the Uuid read from Descriptor.
 */
using System;
using System.ComponentModel;
using System.Xml;
using ILOG.Rules.Model;
using ILOG.Rules.Refactor;
using ILOG.Rules.Xml;
using ruleModel = ILOG.Rules.Model;

namespace ILOG.Rules.TeamServer
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class RuleArtifact
	{
		/// <summary>
		/// The Update methods write to this shared model artifact first and then serialize the
		/// changed property into Content.
		/// </summary>
		private readonly ruleModel.RuleArtifact _ruleArtifact;

		/// <summary>
		/// ChangeCulture implementations pass their owner document, environment and full name to
		/// this callback and act on the RefactoringResult it returns.
		/// </summary>
		public delegate RefactoringResult RunEngine(XmlDocument document, ILoaderEnvironment loaderEnvironment, string name);

		public abstract XmlElement Content { get; set; }

		public abstract RuleArtifact Clone(bool changeId, XmlDocument document);

		public abstract void ChangeCulture(ILoaderEnvironment loaderEnvironment, RunEngine apply);

		public abstract XmlElement CopyContent();

		[CLSCompliant(false)]
		protected RuleArtifact(ruleModel.RuleArtifact ruleElement, RuleArtifactContainerDescriptor containerDescriptor, ruleModel.RuleArtifactType type)
		{
			// Descriptor starts as a copy of the model's Guid, Name and PackageName. Afterwards
			// only UpdateName and UpdatePackage update both sides.
			_ruleArtifact = ruleElement;
			Descriptor = new RuleArtifactDescriptor(_ruleArtifact.Guid, _ruleArtifact.Name, 
				_ruleArtifact.PackageName, containerDescriptor, type);
		}

		public Guid Uuid
		{
			// Descriptor has a public setter, so replacing it changes Uuid and therefore Equals
			// and GetHashCode.
			get { return Descriptor.Uuid; }
		}

		public string Name
		{
			get
			{
				return Descriptor.Name;
			}
			protected set { Descriptor.Name = value; }
		}

		public string Package
		{
			get
			{
				return Descriptor.Package;
			}
			protected set { Descriptor.Package = value; }
		}


		public string FullName
		{
			get { return Descriptor.FullName; }
		}


		public RuleArtifactContainerDescriptor ContainerDescriptor
		{
			get { return Descriptor.ContainerDescriptor; }
			set
			{
				Descriptor.ContainerDescriptor = value;
			}
		}



		public RuleArtifactDescriptor Descriptor { get; set; }

		public void UpdateAuthor(string name)
		{
			// Properties are addressed by name and namespace. Serialize then writes that single
			// property into Content, which must already be set.
			_ruleArtifact.Properties["Author", "http://schemas.ilog.com/Rules/1.1/Properties"] = name;
			_ruleArtifact.Properties.Serialize(ComputePropertySerializeName("Author"), Content);
		}

		public void UpdateLastModificationAuthor(string author)
		{
			_ruleArtifact.Properties["LastModificationAuthor", "http://schemas.ilog.com/Rules/1.1/Properties"] = author;
			_ruleArtifact.Properties.Serialize(ComputePropertySerializeName("LastModificationAuthor"), Content);
		}

		public void UpdateLastModificationDate(DateTime date)
		{
			_ruleArtifact.Properties["LastModificationDate", "http://schemas.ilog.com/Rules/1.1/Properties"] = date;
			_ruleArtifact.Properties.Serialize(ComputePropertySerializeName("LastModificationDate"), Content);
		}

		public void UpdateName(string name)
		{
			// A null or empty name is ignored, and nothing is changed or serialized.
			if (!string.IsNullOrEmpty(name))
			{
				Name = name;
				_ruleArtifact.Name = name;
				_ruleArtifact.Properties.Serialize(ComputePropertySerializeName("Name"), Content);
			}
		}

		public void UpdatePackage(string package)
		{
			Package = package;
			_ruleArtifact.PackageName = package;
			_ruleArtifact.Properties.Serialize(ComputePropertySerializeName("Package"), Content);
		}

		[CLSCompliant(false)]
		public ruleModel.RuleArtifact RuleModelArtifact
		{
			get { return _ruleArtifact; }
		}

		protected string RuleArtifactName
		{
			get { return _ruleArtifact.Name; }
		}

		protected string RuleArtifactPackage
		{
			get { return _ruleArtifact.PackageName; }
		}

		[CLSCompliant(false)]
		public RuleProperties RuleProperties
		{
			get
			{
				return _ruleArtifact.Properties;
			}
		}

		protected static string ComputePropertySerializeName(string propName)
		{
			// "Author" becomes the properties namespace followed by ":Author".
			return "http://schemas.ilog.com/Rules/1.1/Properties:" + propName;
		}

		public static string ComputeFullName(string name, string package)
		{
			// ("R1", "pkg") gives "pkg.R1". A null or empty package gives just "R1".
			return !string.IsNullOrEmpty(package) ? package + "." + name : name;
		}

		protected XmlElement CopyContent(bool changeGuid)
		{
			var element = (XmlElement)Content.Clone();
			if (changeGuid)
			{
				// The lookup uses the first elements whose tag names are "Properties" and
				// "brprop:Uuid", so it relies on that prefix appearing literally in the cloned
				// XML.
				var newTopXmlElement = (XmlElement)element.GetElementsByTagName("Properties")[0];
				var newUuidElement = (XmlElement)newTopXmlElement.GetElementsByTagName("brprop:Uuid")[0];
				newUuidElement.InnerText = Guid.NewGuid().ToString();
			}

			return element;
		}

		protected ruleModel.RuleArtifact GetRuleElement(ruleModel.RuleArtifactType type, XmlElement content)
		{
			// Properties are rebuilt from the given content with the current model's definition.
			// The new artifact is returned and not attached to this instance.
			var propertiesBuilder = new RulePropertiesBuilder(RuleModelArtifact.Model.ModelDefinition);
			RuleProperties newProperties = propertiesBuilder.CreateProperties(content);
			var artifact = new ruleModel.RuleArtifact(type, newProperties);
			return artifact;
		}

		public RuleArtifact Clone()
		{
			// Both short overloads pass a null document, so the subclass decides which document
			// the copy belongs to.
			return Clone(false,null);
		}

		public RuleArtifact Clone(bool changeId)
		{
			return Clone(changeId, null);
		}

		[CLSCompliant(false)]
		protected internal static XmlElement ComputeContentWithNewId(XmlElement content, ref ruleModel.RuleArtifact ruleElement, string uri)
		{
			// The content is edited in place. The uri is bound to "r" to find the Properties
			// element under content.
			var document = content.OwnerDocument;
			var nsmgr = new XmlNamespaceManager(document.NameTable);
			nsmgr.AddNamespace("brprop", "http://schemas.ilog.com/Rules/1.1/Properties");
			nsmgr.AddNamespace("r", uri);
			var uuidNode = content.SelectSingleNode("r:Properties/brprop:Uuid", nsmgr);
			var uuid = Guid.NewGuid().ToString("D");
			uuidNode.InnerText = uuid;
			var model = ruleElement.Model;
			// The ref argument is replaced by a new BalRule artifact from the same model. Its
			// properties are then loaded from the edited content, so it carries the new Guid.
			ruleElement = model.CreateNewRuleArtifact(ruleModel.RuleArtifactType.BalRule);
			ruleElement.Properties.Deserialize(content);
			return content;
		}
		#region System.Object overrides
		/// <summary>
		/// Called to know if two rule artifacts are equal.
		/// Returns true if both artifacts are of the same type and have the same Guid.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public override bool Equals(object obj)
		{
			bool equals = (obj != null && (GetType() == obj.GetType()));
			if (equals)
			{
				var ruleArtifact = (RuleArtifact)obj;
				equals = (Uuid == ruleArtifact.Uuid);
			}
			return equals;
		}

		/// <summary>
		/// Retrieves the rule artifact hascode.
		/// The hashcode is based on the Guid value.
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			return Uuid.GetHashCode();
		}
		#endregion
	}
}
