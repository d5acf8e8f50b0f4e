using System;
using System.Xml;
using System.ComponentModel;
using ILOG.Rules.Model;
using ILOG.Rules.Xml;
using ILOG.Rules.Refactor;

namespace ILOG.Rules.TeamServer
{
    /// <summary>
    /// Represents a business action rule artifact stored as Xml content.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class BalArtifact : RuleArtifact
    {
        /// <summary>
        /// The element may belong to a shared Rules document; Clone and CopyContent import it
        /// instead of moving it.
        /// </summary>
        XmlElement _content;

        /// <summary>
        /// Initializes a new instance of <see cref="BalArtifact"/>.
        /// </summary>
        /// <param name="node">The Xml element corresponding to the BAL rule.</param>
        /// <param name="ruleElement">The rule element.</param>
        [CLSCompliant(false)]
        public BalArtifact(XmlElement node, ILOG.Rules.Model.RuleArtifact ruleElement)
            : this(node, ruleElement, null)
        {
        }
        /// <summary>
        /// Initializes a new instance of <see cref="BalArtifact"/>.
        /// </summary>
        /// <param name="node">The Xml element corresponding to the BAL rule.</param>
        /// <param name="ruleElement">The rule element.</param>
        /// <param name="containerDescriptor">The artifact container descriptor.</param>
        [CLSCompliant(false)]
        public BalArtifact(XmlElement node, ILOG.Rules.Model.RuleArtifact ruleElement, RuleArtifactContainerDescriptor containerDescriptor)
            : base(ruleElement, containerDescriptor, RuleArtifactType.BalRule)
        {
            _content = node;
        }

        /// <summary>
        /// Clones this <see cref="BalArtifact"/> with the creation of a new <see cref="Guid"/> or not.
        /// </summary>
        /// <param name="changeId">Create a new <see cref="Guid"/>.</param>
        /// <param name="document">The new xml document to store the copied content.</param>
        public override RuleArtifact Clone(bool changeId, XmlDocument document)
        {
            ILOG.Rules.Model.RuleArtifact ruleModelArtifact = RuleModelArtifact;

            XmlDocument doc = document;

            // Without a target document a new Rules root is made, sharing the source name table.
            if (doc == null)
            {
                doc = new XmlDocument(_content.OwnerDocument.NameTable);
                doc.AppendChild(doc.CreateElement("Rules", "http://schemas.ilog.com/Rules/7.0/RuleLanguage"));
            }
            XmlElement newContent = (XmlElement)doc.ImportNode(_content, true);
            // The copy is appended to the first child of the target document, so a supplied
            // document must already have its Rules root first.
            doc.FirstChild.AppendChild(newContent);

            if (changeId)
            {
                // Refactor the new content with a new Guid
                newContent = ComputeContentWithNewId(newContent, ref ruleModelArtifact, "http://schemas.ilog.com/Rules/7.0/RuleLanguage");
            }

            return new BalArtifact(newContent, ruleModelArtifact, ContainerDescriptor);
        }

        /// <summary>
        /// Changes the culture attribute of this artifact to the current artifact container's culture
        /// and updates rule program in separation mark. 
        /// </summary>
        /// <param name="loaderEnvironment">The environment to load a rule set.</param>
        /// <param name="apply">The method to launch the refactoring.</param>
        public override void ChangeCulture(ILoaderEnvironment loaderEnvironment, RunEngine apply)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement artifact = this.Content;
            XmlNode rules = doc.AppendChild(doc.CreateElement("Rules", "http://schemas.ilog.com/Rules/7.0/RuleLanguage"));
            rules.AppendChild(doc.ImportNode(artifact, true));

            string name = FullName;
            RefactoringResult refactoringResult = apply(doc, loaderEnvironment, name);

            // Content is replaced only when refactoring completed and changed the document; the
            // result's first child of its first child is taken as the rule.
            if (refactoringResult.Completed && refactoringResult.DocumentChanged)
            {
                this.Content = (XmlElement)refactoringResult.Document.FirstChild.FirstChild;
            }
        }

        /// <summary>
        /// Returns a copy of element.
        /// </summary>
        /// <returns>The copy of the element.</returns>
        public override XmlElement CopyContent()
        {
            XmlDocument doc = new XmlDocument();
            return (XmlElement)doc.ImportNode(Content, true);
        }

        /// <summary>
        /// Gets or sets Xml content that represents the rule.
        /// </summary>
        public override XmlElement Content
        {
            get { return _content; }
            set
            {
                _content = value;
                // Name and package are read again from the new content, so setting Content keeps
                // them in step with the XML.
                Name = RuleArtifactName;
                Package = RuleArtifactPackage;
            }
        }
    }
}
