using System;
using System.ComponentModel;
using System.Xml;
using ILOG.Rules.Xml;
using ruleModel = ILOG.Rules.Model;

namespace ILOG.Rules.TeamServer
{
	/// <summary>
	/// Class for a ruleflow artifact.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class RuleflowArtifact : RuleArtifact
	{
		/// <summary>
		/// Root element of the ruleflow XML. Its owner document is the one that ChangeCulture
		/// refactors.
		/// </summary>
		private XmlElement _element;

		/// <summary>
		/// Initializes a new instance of the <see cref="RuleflowArtifact"/> class.
		/// Default container descriptor is set to <c>null</c>.
		/// </summary>
		/// <param name="document">Actual XmlDocument used to generate a ruleflow element.</param>
		/// <param name="ruleElement">Corresponding ruleModel_RuleflowArtifact being represented.</param>
		[CLSCompliant(false)]
		public RuleflowArtifact(XmlDocument document, ruleModel.RuleArtifact ruleElement)
			: this(document, ruleElement, null)
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="RuleflowArtifact"/> class.
		/// </summary>
		/// <param name="ruleflowElement">XmlElement representing the ruleflow.</param>
		/// <param name="ruleElement">Corresponding rule artifact being represented.</param>
		/// <param name="containerDescriptor">Container for this ruleflow artifact.</param>
		[CLSCompliant(false)]
		public RuleflowArtifact(XmlElement ruleflowElement, ruleModel.RuleArtifact ruleElement, RuleArtifactContainerDescriptor containerDescriptor)
			: base(ruleElement, containerDescriptor, ruleModel.RuleArtifactType.Ruleflow)
		{ 
			_element = ruleflowElement;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RuleflowArtifact"/> class.
		/// Sets XmlDocument for this representation.
		/// </summary>
		/// <param name="document">XmlDocument.</param>
		/// <param name="ruleElement">Corresponding ruleModel_RuleflowArtifact being represented.</param>
		/// <param name="containerDescriptor">Container for this ruleflow artifact.</param>
		[CLSCompliant(false)]
		public RuleflowArtifact(XmlDocument document, ruleModel.RuleArtifact ruleElement, RuleArtifactContainerDescriptor containerDescriptor)
			: this(document.DocumentElement, ruleElement, containerDescriptor)
		{ }


		/// <summary>
		/// Retrieves or sets the <see cref="XmlElement"/> representing this <see cref="RuleflowArtifact"/>.
		/// </summary>
		public override XmlElement Content
		{
			get { return _element; }
			set
			{
				_element = value;
				// Name and package are copied back from the model artifact, not read from the new
				// element.
				Name = RuleArtifactName;
				Package = RuleArtifactPackage;
			}
		}

		/// <summary>
		/// Creates a new <see cref="RuleArtifact"/> which is a copy of the <b>this</b> artifact.
		/// </summary>
		/// <param name="changeId">States whether a new Guid should be created for the new <see cref="RuleArtifact"/>.</param>
		/// <param name="document"> <see cref="XmlDocument"/> containing this <see cref="RuleArtifact"/>s <see cref="XmlElement"/>.</param>
		/// <returns>The copied <see cref="RuleArtifact"/> which is a copy of the <b>this</b> artifact.</returns>
		public override RuleArtifact Clone(bool changeId, XmlDocument document)
		{
			var ruleElement = RuleModelArtifact;

			// A new document shares the source name table. A caller-supplied document must not
			// already have a root element, or AppendChild throws.
			XmlDocument doc = document ?? new XmlDocument(_element.OwnerDocument.NameTable);
			var newContent = (XmlElement) doc.ImportNode(_element, true);
			doc.AppendChild(newContent);

			// Without changeId, the clone keeps the same model artifact instance and Guid, so it
			// compares equal to this artifact.
			if (changeId) //we have to create a new Rule element with different guid 
				newContent = ComputeContentWithNewId(newContent, ref ruleElement, "http://schemas.ilog.com/Rules/7.0/Ruleflow");
			return new RuleflowArtifact(newContent, ruleElement, ContainerDescriptor);
		}

		public override void ChangeCulture(ILoaderEnvironment loaderEnvironment, RunEngine apply)
		{
			// The engine works on the whole owner document under the full name. Content is
			// replaced only when the run completed and changed the document.
			var refactoringResult = apply(Content.OwnerDocument, loaderEnvironment, FullName);
			if (refactoringResult.Completed && refactoringResult.DocumentChanged)
			{
				// The root element is taken as the ruleflow element; leading declaration or
				// comment nodes are skipped.
				Content = refactoringResult.Document.DocumentElement;
			}
		}

		public override XmlElement CopyContent()
		{
			// The imported copy belongs to a new document but is not appended to it, so the copy
			// is detached.
			var newDocument = new XmlDocument();
			var newContent = (XmlElement)newDocument.ImportNode(Content, true);
			return newContent;
		}
	}
}
