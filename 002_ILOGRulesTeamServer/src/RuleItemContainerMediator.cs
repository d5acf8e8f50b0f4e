using System.IO;
using System.Xml;

namespace ILOG.Rules.TeamServer
{
  #region Private support classes

  /// <summary>
  /// The rule item mediator is used by a rule item container. It handles the XML content in charge of the 
  /// rule artifact containers, and isolates the strong dependency between the RuleArtifactContainer and
  /// RuleArtifact classes. 
  /// 
  /// It can be customized for different types of file (BRL, BAL, RFX), file extensions, namespaces used and
  /// node names.
  /// </summary>
  internal sealed class RuleItemContainerMediator 
  {
    #region Constants

    private const string _RuleTag = "Rule";
    private const string _RulesTag = "Rules";

    #endregion

    #region Fields.

    private readonly RuleArtifactContainer _actualContainer;

    // Inner content of the container
    private XmlDocument _content;

    /// <summary>
    /// Creates the rule artifact for a rule element.
    /// </summary>
    public delegate BalArtifact LoadRuleAction(XmlElement element);
    /// <summary>
    /// Action applied to the XML element of a rule artifact.
    /// </summary>
    public delegate void NodeAction(XmlElement element);

    private readonly bool _addToRuleModel;

    #endregion

    #region Constructors

    /// <summary>
    /// The rule item mediator is used by a rule item container. It handles the XML content in charge of the 
    /// rule artifact containers, and isolates the strong dependency between the RuleArtifactContainer and
    /// RuleArtifact classes. 
    /// </summary>
    /// <param name="container">The element for which this is the mediator.</param>
    /// <param name="addToRuleModel">Update the Rule model</param>
    internal RuleItemContainerMediator(RuleArtifactContainer container, bool addToRuleModel)
    {
      _actualContainer = container;
      _addToRuleModel = addToRuleModel;
    } // RuleItemContainerMediator()


    #endregion // Constructors


    #region Methods

    /// <summary>
    /// Parse the project content, initialize rule artifacts
    /// </summary>
    /// <param name="content">New content for the Team Server container</param>
    /// <param name="loadRule">The load rule action</param>
    internal void InitializeRules(XmlDocument content, LoadRuleAction loadRule)
    {
      // The document is kept by reference, so later edits through AddElement, RemoveElement and
      // UpdateElement change the caller's document too.
      _content = content;
      // Matches every element named "Rule" anywhere in the document, not only direct children of
      // the root, and builds one artifact per match in document order.
      XmlNodeList ruleNodes = _content.GetElementsByTagName(_RuleTag);
      foreach (XmlNode node in ruleNodes)
      {
        // The cast yields null only for non-element nodes, which GetElementsByTagName never
        // returns, so loadRule always receives an element.
        _actualContainer.AddRuleArtifact(loadRule(node as XmlElement));
      } // foreach
    } // InitializeRules()


    /// <summary>
    /// Gets the content of the container (XmlDocument, on which a lot of methods can be applied to
    /// modify the XML content of the file.
    /// </summary>
    public XmlDocument Content 
    {
      get 
      {
        return _content;
      }
      internal set 
      {
        _content = value;
      }
    } // Content



    /// <summary>
    /// Write the content of the container to a file.
    /// </summary>
    /// <param name="output">The TextWriter where to write the content.</param>
    /// <param name="indent">True if the text writer should insert indentation (pretty print)</param>
    internal void SaveInBlx(TextWriter output, bool indent)
    {
      XmlTextWriter textWriter = new XmlTextWriter(output);
      if (indent == true)
      {
        textWriter.Formatting = Formatting.Indented;
      }
      // Writes only the children of the document, so the XML declaration is included only if the
      // document already holds one.
      _content.WriteContentTo(textWriter);
      // Closing the XmlTextWriter also closes the TextWriter passed in, so the caller cannot write
      // to it afterwards.
      textWriter.Close();
    } // SaveInBlx()

    /// <summary>
    /// To be called when a new content for the container should be created.
    /// </summary>
    public void CreateContent() 
    {
      // Any previous content is discarded and rebuilt from the container's artifacts; non-BAL
      // artifacts are left out of the new document.
      _content = new XmlDocument();
      XmlElement rootNode = CreateRootNode(_content);
      // Rule language artifacts are serialized by BalArtifact
      if (_actualContainer.RuleArtifacts != null && _actualContainer.RuleArtifacts.Count > 0) 
      {
        foreach (RuleArtifact rule in _actualContainer.RuleArtifacts) 
        {
          if (rule is BalArtifact) 
          {
            // ImportNode copies the element into this document; the artifact keeps its own
            // element, so later edits to one do not reach the other.
            rootNode.AppendChild(_content.ImportNode(rule.Content, true));
          }
        }
      }
    } // CreateContent()

    /// <summary>
    /// Creates the XML declaration and the root node of a new document.
    /// </summary>
    /// <param name="doc">The document where to add the XML declaration and the root node</param>
    /// <returns>The root node of the document.</returns>
    private static XmlElement CreateRootNode(XmlDocument doc)
    {
      // The declaration must be appended before the root, since an XML declaration is only allowed
      // as the first node.
      doc.AppendChild(doc.CreateXmlDeclaration("1.0", null, null));
      // The root element has no prefix but carries the rule language namespace, so imported rule
      // elements in that namespace need no redeclaration.
      XmlElement rootNode = doc.CreateElement("", _RulesTag, "http://schemas.ilog.com/Rules/7.0/RuleLanguage");
      doc.AppendChild(rootNode);
      return rootNode;
    } // CreateRootNode()

    /// <summary>
    /// Adds the specified rule to the list of rules.
    /// </summary>
    /// <param name="artifact">The artifact to add to the container.</param>
    /// <param name="addNode">The add node method that differs for different kinds of RuleItemContainer subclasses.</param>
    public void AddElement(RuleArtifact artifact, NodeAction addNode) 
    {
      BalArtifact ba = (BalArtifact)artifact;
      XmlElement element = (XmlElement)_content.ImportNode(ba.Content, true);
      // Appends to the last child of the document, which is the root element only when the
      // document was built by CreateContent or has nothing after the root.
      _content.LastChild.AppendChild(element);
      // The artifact is repointed to the imported copy so that a later RemoveElement or
      // UpdateElement finds a node that is attached to the content document.
      ba.Content = element;

      // addNode receives the element now held by both the artifact and the content document.
      addNode(element);
      if (_addToRuleModel)
      {
        // The model entry is created only when the mediator was built with addToRuleModel, while
        // RemoveElement removes model entries regardless of that flag.
        ILOG.Rules.Model.RuleArtifact modelResource = RuleModel.CreateNewRuleArtifact(ILOG.Rules.Model.RuleArtifactType.BalRule);
        modelResource.Properties.Deserialize(element);
        if (artifact.ContainerDescriptor != null)
        {
          modelResource.SourcePath = artifact.ContainerDescriptor.FullName;
        }
        RuleModel.AddRuleArtifact(modelResource);
       }
    } // AddElement


    /// <summary>
    /// Removes an element from the content string the specified rule from the list of rules.
    /// </summary>
    /// <param name="artifact">The artifact to remove.</param>
    /// <param name="removeNode">The remove node method that differs for different kinds of RuleItemContainer subclasses.</param>
    public void RemoveElement(RuleArtifact artifact, NodeAction removeNode) 
    {
      // An artifact not held by the container is ignored, leaving both the XML and the rule model
      // unchanged.
      int index = _actualContainer.Find(artifact);
      if (index != -1) 
      {
        BalArtifact ba = (BalArtifact)_actualContainer.GetRuleArtifact(index);
        XmlElement element = ba.Content;
        // The model entry is looked up by the full name of the artifact passed in, which may
        // differ from the stored artifact that Find matched.
        ILOG.Rules.Model.RuleArtifact ra = RuleModel.FindRuleArtifact(artifact.FullName);
        if (ra != null)
        { 
          RuleModel.RemoveRuleArtifact(ra);
        }
        removeNode(element);
        // Removal goes through the parent of the stored artifact's element, so that element must
        // still be attached to a parent.
        element.ParentNode.RemoveChild(element);
      }
    } // RemoveElement()

    /// <summary>
    /// Modifies the XML representation of a rule artifact in the TeamServer container.
    /// </summary>
    /// <remarks>
    /// To be called by an underlying {@link ILOG.Rules.TeamServer.RuleArtifact.SaveContent} method.
    /// </remarks>
    /// <param name="artifact">The TeamServer artifact to be updated</param>
    /// <param name="replaceNode">Tells how to replace the content of the TeamServer artifact associated with this model artifact.</param>
    public void UpdateElement(RuleArtifact artifact, NodeAction replaceNode)
    {
      int index = _actualContainer.Find(artifact);
      if (index != -1)
      {
        BalArtifact ba = (BalArtifact)artifact;
        // The new content is imported first so that ReplaceChild receives a node owned by the same
        // document as the node it replaces.
        XmlElement element = (XmlElement)_content.ImportNode(ba.Content, true);
        BalArtifact artifactReplace = (BalArtifact)_actualContainer.GetRuleArtifact(index);
        XmlElement elementReplace = artifactReplace.Content;

        // replaceNode sees the imported copy, so its changes reach both the content document and
        // the stored artifact.
        replaceNode(element);

        elementReplace.ParentNode.ReplaceChild(element, elementReplace);
        // The stored artifact is repointed to the new element so that a later RemoveElement or
        // UpdateElement finds a node that is still attached.
        artifactReplace.Content = element;
      }
    } // UpdateElement()


    #endregion // Methods


    #region Properties

    public bool AddToRuleModel
    {
      get
      {
        return _addToRuleModel;
      }
    } // AddToRuleModel


    #endregion // Properties


    #region Utilities

    /// <summary>
    /// RuleModel accessor
    /// </summary>
    private ILOG.Rules.Model.RuleModel RuleModel
    {
      get
      {
        return _actualContainer.RuleModel;
      }
    } // RuleModel

    #endregion // Utilities

  } // class RuleItemContainerMediator

  #endregion // Private support classes

} // namespace ILOG.Rules.TeamServer
