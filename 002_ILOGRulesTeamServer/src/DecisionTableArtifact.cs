/*
 * Wraps a decision table DTDocument as a Team Server rule artifact and exposes the document's root
 * element as its content. The Content setter, Clone, ChangeCulture and CopyContent all read or
 * replace this one held document. Clone and CopyContent build a DTDocument on the same object and
 * rule models and import a deep copy of the root, so the copy does not share nodes with the
 * original.
 */
using System;
using System.Xml;
using ILOG.Rules.Dtx;
using System.ComponentModel;

namespace ILOG.Rules.TeamServer
{
  /// <summary>
  /// A decision table artifact.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public sealed class DecisionTableArtifact : RuleArtifact
  {
    #region Fields.

    private DTDocument _dtDocument;

    #endregion // Fields.

    #region Constructors.

    /// <summary>
    ///  Creates a RuleArtifact for a given decision table document.
    /// </summary>
    [CLSCompliant(false)]
    public DecisionTableArtifact(DTDocument dtDocument, ILOG.Rules.Model.RuleArtifact ruleElement)
      : this(dtDocument, ruleElement, null)
    {
    }

    /// <summary>
    ///  Creates a RuleArtifact for a given decision table document.
    /// </summary>
    [CLSCompliant(false)]
    public DecisionTableArtifact(DTDocument dtDocument, ILOG.Rules.Model.RuleArtifact ruleElement, RuleArtifactContainerDescriptor containerDescriptor)
      : base(ruleElement, containerDescriptor, ILOG.Rules.Model.RuleArtifactType.DecisionTable)
    {
      _dtDocument = dtDocument;
    }

    #endregion Constructors.


    #region Methods.

    public override XmlElement Content
    {
      get
      {
        return _dtDocument.DocumentElement;
      }
      set
      {
        // Keeps the owner document of the given element, not the element itself; if that owner is
        // not a DTDocument, the field becomes null.
        _dtDocument = (value.OwnerDocument as DTDocument);
        Name = RuleArtifactName;
        Package = RuleArtifactPackage;
      }
    }

    public override RuleArtifact Clone(bool changeId, XmlDocument document)
    {
      ILOG.Rules.Model.RuleArtifact clonedModelArtifact = RuleModelArtifact;

      DTDocument doc = (document as DTDocument);
      // When the caller passes null or a plain XmlDocument, a fresh DTDocument is built that
      // shares this table's object and rule models.
      if (doc == null)
      { //We do not necessarily need to clone the object model
        DTEnvironment env = new DTEnvironment(_dtDocument.ObjectModel, _dtDocument.RuleModel);
        doc = new DTDocument(env);
      }
      doc.AppendChild(doc.ImportNode(_dtDocument.DocumentElement, true));
      // ComputeContentWithNewId may replace clonedModelArtifact through the ref argument; without
      // changeId the clone shares the original model artifact.
      if (changeId)
      {
        ComputeContentWithNewId(doc.DocumentElement, ref clonedModelArtifact, "http://schemas.ilog.com/Rules/7.0/DecisionTable");
      }

      return new DecisionTableArtifact(doc, clonedModelArtifact, ContainerDescriptor);
    }

    public override void ChangeCulture(ILOG.Rules.Xml.ILoaderEnvironment loaderEnvironment, RunEngine apply)
    {
      ILOG.Rules.Refactor.RefactoringResult result = apply(DTDocument, loaderEnvironment, this.FullName);
      // The document is swapped only when refactoring completed and reported a change, so a
      // partial or unchanged result leaves the current document in place.
      if (result.Completed && result.DocumentChanged)
      {
        DTDocument = (DTDocument)result.Document;
      }
    }

    public override XmlElement CopyContent()
    {
      DTEnvironment dtEnv = new DTEnvironment(_dtDocument.ObjectModel, _dtDocument.RuleModel);
      DTDocument doc = new DTDocument(dtEnv);
      // Returns the imported element, which is now the root of a separate document, so edits to it
      // do not reach this artifact.
      return (XmlElement)doc.AppendChild(doc.ImportNode(Content, true));
    }
    #endregion Methods.


    #region Properties.
    [CLSCompliant(false)]
    public DTDocument DTDocument
    {
      get { return _dtDocument; }
      set { _dtDocument = value; }
    }

    #endregion Properties.
  }
}
