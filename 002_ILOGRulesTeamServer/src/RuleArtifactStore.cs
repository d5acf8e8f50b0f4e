using System;
using System.ComponentModel;
using System.Xml;
using System.IO;
using ILOG.Rules.Model;
using ILOG.Rules.Xml;

namespace ILOG.Rules.TeamServer
{
	/// <summary>
	/// A BAL artifact store item.
	/// </summary>
	public abstract class RuleArtifactStore : RuleArtifactContainer
	{
        /// <summary>
        /// The name of the activation property in the artifact rule model.
        /// </summary>
        protected const string ActiveProperty = "Active";

        /// <summary>The format of the generated uuids.</summary>
        protected const string GuidFormat = "D";

        #region Properties

        /// <summary>
        /// Gets the resource string for "'{0}' (copy)".
        /// </summary>
        /// <value>
        /// The 'Duplicated' (copy) resource string.
        /// </value>
        protected static string Duplicated
		{
			get { return TeamServerResources.GetString("RuleArtifactStoreDuplicated"); }
		}	

		/// <summary>
		/// Gets the resource string for "'{0}' (copy {1})".
		/// </summary>
		/// <value>
		/// The 'Multiple duplicated' (copy) resource string.
		/// </value>
		protected static string MultipleDuplicated
		{
			get { return TeamServerResources.GetString("RuleArtifactStoreMultipleDuplicated"); }
		}

		#endregion

		#region Constructors

		/// <overloads>
		/// <summary>
		/// Builds a new BAL artifact store item.
		/// </summary>
		/// <remarks>
		/// Instances of this class may contain rule definitions in the
		/// Rule Bindings Language (RBL).
		/// RBL is an XML compliant dialect.
		/// </remarks>
		/// </overloads>

		/// <summary>
		/// Builds a new BAL artifact store item 
		/// with the specified name and containing folder.
		/// </summary>
		/// <param name="name">the name of the new BAL artifact store item</param>
		/// <param name="folder">the name of the folder the new BAL artifact store item is in</param>
        /// <param name="type">the type of the artifact.</param>
		/// <seealso cref="RuleApp.AddBalArtifactStore(String)"/>
		protected RuleArtifactStore(string name, string folder, RuleArtifactContainerType type)
            : base(name, folder, type)
		{
		}

		/// <summary>
		/// Used by TeamServerConfiguration. Don't use.
		/// </summary>
		/// <param name="descriptor">a RuleArtifactContainerDescriptor</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected RuleArtifactStore(RuleArtifactContainerDescriptor descriptor)
            : base(descriptor)
		{
		}

		#endregion

        #region Other Methods
        /// <summary>
        /// Persists the content of the artifact in the specified stream.
        /// </summary>
        /// <param name="output">The output stream.</param> 
        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract void Save(TextWriter output);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public abstract RuleArtifact Duplicate(RuleArtifactDescriptor descriptor, XmlElement newElement);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Deactivate(RuleArtifactDescriptor descriptor, int version)
        {
            ILOG.Rules.Model.RuleArtifact ruleArtifact = RuleModel.FindRuleArtifact(descriptor.FullName);
            // FindRuleArtifact's result is used without a check, so the descriptor's full name
            // must already be in the rule model.
            ruleArtifact.Properties[ActiveProperty, "http://schemas.ilog.com/Rules/1.1/Properties"] = false;
            // Deactivating also marks the artifact as synchronized at the given version.
            SetSynchronizedStatus(descriptor, version);
            return;
        }

        /// <summary>
        /// Gets the rule model artifact matching the uuid of the specified element.
        /// </summary>
        /// <param name="element">the rule element</param>
        /// <returns>the rule model artifact</returns>
        [CLSCompliant(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected ILOG.Rules.Model.RuleArtifact GetRuleElement(XmlElement element)
        {
            Guid guid = XmlRuleUtilities.GetRuleArtifactGuid(element);
            // The artifact is looked up by the uuid stored in the element, so the element must
            // carry a uuid known to the rule model.
            return RuleModel.AllArtifacts[guid];
        }

        /// <summary>
        /// Checks that the specified element uses the expected namespace.
        /// </summary>
        /// <param name="element">the rule element</param>
        /// <param name="refUri">the expected namespace</param>
        protected void CheckVersionCompatibility(XmlElement element, string refUri)
        {
            // A namespace mismatch means another version of the format, and the whole container is
            // rejected with an exception.
            if (element.NamespaceURI != refUri)
            {
                string message = string.Format(TeamServerResources.GetString("RuleArtifactVersionError"), Descriptor.FullName);
                throw new TeamServerException(message);
            }
        }
		#endregion

        /// <summary>
        /// The name is tried with the Duplicated format first. If that full name is taken,
        /// MultipleDuplicated is tried with 1, 2 and so on until a free name is found. With the
        /// formats "'{0}' (copy)" and "'{0}' (copy {1})" and the name R, if R (copy) and R (copy 1)
        /// exist, the result is R (copy 2).
        /// </summary>
        protected string ComputeDuplicatedName(RuleArtifactDescriptor descriptor)
        {
            string name = string.Format(System.Globalization.CultureInfo.CurrentUICulture, Duplicated, descriptor.Name);
            if (RuleModel.FindRuleArtifact(ComputeFullName(descriptor, name)) != null)
            {
                int index = 0;
                do
                {
                    index++;
                    name = string.Format(System.Globalization.CultureInfo.CurrentUICulture, MultipleDuplicated, descriptor.Name, index);
                } while (RuleModel.FindRuleArtifact(ComputeFullName(descriptor, name)) != null);
            }
            return name;
        }

        private static string ComputeFullName(RuleArtifactDescriptor descriptor, string name)
        {
            // Names are unique within the package, so the check is on package plus name.
            return descriptor.Package + "." + name;
        }

        #region Artifact Management
        // To overide to set the new synchronization status
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SetNewSynchronizationStatus(RuleArtifactDescriptor artifactDescriptor)
        {
        }

        // To overide to set the modified synchronization status
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SetModifiedSynchronizationStatus(RuleArtifactDescriptor artifactDescriptor)
        {
        }


        // To overide to set the synchroznied synchronization status
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SetSynchronizedStatus(RuleArtifactDescriptor artifactDescriptor, int version)
        {
        }

        // To overide to remove the information on the synchronization status
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void RemoveSynchronizationStatus(RuleArtifactDescriptor artifactDescriptor)
        {
        }
        #endregion
    }
    #region BalArtifactFile
    /// <summary>
    /// <para>
    /// <b>Rule artifact store (.blx) manipulation item class.</b>
    /// </para>
    /// <para>
    /// This class handles .blx files.
    /// </para>
    /// </summary>
    /// <remarks>
    /// A Bal artifact store may correspond to a project in RES client application.<br/>
    /// The order of content is :
    /// - The parameters,
    /// - The ruleset navigation,
    /// - The natural navigation,
    /// - The navigation overview,
    /// - The synchronization status,
    /// - And finally the Rules.
    /// A Bal artifact store file is a XML file, its extension is ".blx" like "BusinessRuleAuthoring.blx"
    /// </remarks>
    /// <seealso cref="ILOG.Rules.TeamServer.RuleArtifactContainer"/>
    /// <seealso cref="RuleApp"/>
	[EditorBrowsable(EditorBrowsableState.Never)]
    public class BalArtifactFile : RuleArtifactStore
	{
        public const string Extension = ".blx"; 
	
		private readonly RuleItemContainerMediator _ruleItemContainerMediator;

		/// <overloads>
		/// <summary>
		/// Builds a new BAL artifact store item.
		/// </summary>
		/// <remarks>
		/// Instances of this class may contain rule definitions in the
		/// Rule Bindings Language (RBL).
		/// RBL is an XML compliant dialect.
		/// </remarks>
		/// </overloads>
		/// 


	    /// <summary>
		/// Builds a new BAL artifact store item with 
		/// the specified name and containing folder.
		/// </summary>
		/// <param name="name">the name of the new BAL artifact store item</param>
		/// <param name="folder">the name of the folder the new BAL artifact store item is in</param>
		/// <param name="ruleModel">the BOM model</param>
		/// <param name="content">the content of the new BAL artifact store item</param>
        /// <param name="addToRuleModel">adds Rules to ruleset</param>
		/// <seealso cref="RuleApp.AddBalArtifactStore(String)"/>
		[CLSCompliant(false)]
        public BalArtifactFile(string name, string folder, RuleModel ruleModel, XmlDocument content, bool addToRuleModel)
			: base(name, folder, RuleArtifactContainerType.BalArtifactStore)
		{
			// The mediator is created before the rule model is set, and the model before the rules
			// load, since LoadRule looks up each rule there.
			_ruleItemContainerMediator = new RuleItemContainerMediator(this, addToRuleModel);			
			ChangeRuleModel(ruleModel);
			// Missing fragment markers are removed from the whole tree before the rules are
			// loaded.
			_ruleItemContainerMediator.InitializeRules(
				RemoveMissingFragments(content.DocumentElement),
				LoadRule);
		}

        /// <summary>
        /// Builds a new BAL artifact store item with
        /// the specified name and containing folder.
        /// </summary>
        /// <param name="name">the name of the new BAL artifact store item</param>
        /// <param name="folder">the name of the folder the new BAL artifact store item is in</param>
        /// <param name="ruleModel">the RuleModel</param>
        /// <param name="addToRuleModel">adds Rules to ruleset</param>
        [CLSCompliant(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public BalArtifactFile(string name, string folder, RuleModel ruleModel, bool addToRuleModel)
            : base(name, folder, RuleArtifactContainerType.BalArtifactStore)
        {
            _ruleItemContainerMediator = new RuleItemContainerMediator(this, addToRuleModel);
            ChangeRuleModel(ruleModel);
        }

		/// <summary>
		/// Builds a new BAL artifact store item from a descriptor.
		/// </summary>
		/// <param name="descriptor">the BAL artifact store descriptor</param>
		/// <param name="addToRuleModel">Adds Rules to Ruleset</param>
		[CLSCompliant(false)]
		public BalArtifactFile(RuleArtifactContainerDescriptor descriptor, bool addToRuleModel)
			: base(descriptor)
		{
			_ruleItemContainerMediator = new RuleItemContainerMediator(this, addToRuleModel);
			// No rule model is set, so one must be given before rules are loaded or looked up.
			ChangeRuleModel(null);
		}

		// The 'Rule' element inside 'blx' is TeamServer BAL Artifact.
		private BalArtifact LoadRule(XmlElement node)
		{		
			// Each Rule element must use the 7.0 rule language namespace, or loading stops with a
			// TeamServerException.
			CheckVersionCompatibility(node, "http://schemas.ilog.com/Rules/7.0/RuleLanguage");
			
			ILOG.Rules.Model.RuleArtifact ruleElement = GetRuleElement(node);
			
			return new BalArtifact(node, ruleElement, Descriptor);
		}

	    private static void ReplaceNode(XmlElement newElement)
        {
        }

        private static void AddNode(XmlElement newNode)
        {
        }

		// "OnAddingElement" implementation: update the rule file element.
		[EditorBrowsable(EditorBrowsableState.Never)]
        public override void OnAddingElement(RuleArtifact artifact)
		{
			_ruleItemContainerMediator.AddElement(artifact, AddNode);
			AddRuleArtifact(artifact);
		}

		// "OnRemovingElement" implementation: update the rule file element.
		[EditorBrowsable(EditorBrowsableState.Never)]
        public override void OnRemovingElement(RuleArtifactDescriptor artifactDescriptor)
		{
			RuleArtifact ruleArtifact = Find(artifactDescriptor.Uuid);
			if (ruleArtifact != null) 
			{
				BalArtifact BalArtifact = (BalArtifact) ruleArtifact;
				XmlElement element = BalArtifact.Content;
				// Only the XML element is removed; the rule model entry and the artifact list are
				// left as they are.
				element.ParentNode.RemoveChild(element);
			}
		}

		// "OnUpdatingElement" implementation: update the rule file element.
		[EditorBrowsable(EditorBrowsableState.Never)]
        public override void OnUpdatingElement(RuleArtifact artifact)
		{
			_ruleItemContainerMediator.UpdateElement(artifact, ReplaceNode);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
        public override RuleArtifact Duplicate(RuleArtifactDescriptor descriptor, XmlElement newElement)
        {
            // The copy starts inactive with a new uuid, so it cannot clash with the source in the
            // rule model or be used before it is activated.
            Model.RuleArtifact ruleArtifact = RuleModel.CreateNewRuleArtifact(Model.RuleArtifactType.BalRule);
            ruleArtifact.Properties.Deserialize(newElement);
            ruleArtifact.Properties[ActiveProperty, "http://schemas.ilog.com/Rules/1.1/Properties"] = false;
            ruleArtifact.Properties["Uuid", "http://schemas.ilog.com/Rules/1.1/Properties"] = Guid.NewGuid().ToString(GuidFormat);
            ruleArtifact.Name = ComputeDuplicatedName(descriptor);
            ruleArtifact.SourcePath = descriptor.ContainerDescriptor.FullName;

            // Copy Rule element in blx document
            XmlDocument document = _ruleItemContainerMediator.Content;
            // The import goes under the document's last child. The properties are written after
            // the import, so the stored element gets the new uuid, name and inactive flag.
            XmlElement artifactElement = (XmlElement)document.LastChild.AppendChild(document.ImportNode(newElement, true));
            ruleArtifact.Properties.Serialize(artifactElement);

            BalArtifact artifact = new BalArtifact(artifactElement, ruleArtifact, Descriptor);
            // The copy is added to the rule model only when this file was created to add rules
            // there.
            if (_ruleItemContainerMediator.AddToRuleModel) { RuleModel.AddRuleArtifact(ruleArtifact); }
            AddRuleArtifact(artifact);
            return artifact;
        }

		/// <summary>
		/// Do not use.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void CreateContent()
		{
			_ruleItemContainerMediator.CreateContent();
		}

		/// <summary>
		/// Do not use.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Save(TextWriter output)
		{
			_ruleItemContainerMediator.SaveInBlx(output, true);
		}
		
		/// <summary>
		/// Works by recursion: at each level one MissingFragment child is removed, then every
		/// remaining child element is visited. The element's owner document is returned.
		/// </summary>
		private static XmlDocument RemoveMissingFragments(XmlElement element)
		{
			XmlElement missingFragmentElement = XmlUtilities.GetChildElement(element, "MissingFragment");
			if (missingFragmentElement != null)
			{
				element.RemoveChild(missingFragmentElement);
			}
			for (XmlElement child = XmlUtilities.GetFirstChildElement(element); child != null; child = XmlUtilities.GetNextSiblingElement(child))
			{
				RemoveMissingFragments(child);
			}
			return element.OwnerDocument;
		}
		
	}
	#endregion
}
