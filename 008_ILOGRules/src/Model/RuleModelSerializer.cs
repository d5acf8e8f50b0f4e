using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using System.Xml.Schema;
using ILOG.Rules.Utilities;
using ILOG.Rules.Xml;

namespace ILOG.Rules.Model
{
  /// <summary>
  /// <para>
  /// An object that reads and writes a rule model from an <see cref="XmlReader"/>
  /// or <see cref="XmlWriter"/>.
  /// </para>
  /// 	<para>
  /// A rule model file always contains one root element, the rule model element. Its child
  /// elements hold the optional rule model definition, the optional rule packages and
  /// <see cref="RuleSetParameter"/> collection, and the <see cref="RuleArtifact"/> collection.
  /// </para>
  /// </summary>
  public class RuleModelSerializer
  {
    #region Constant fields

    /// <summary>
    /// Prefix bound to the 1.1 Properties namespace on the root element, so built-in property
    /// elements are written with a short prefix.
    /// </summary>
    private const string BuiltInPropertiesPrefix = "props";

    /// <summary>
    /// The default namespace of the rule model file.
    /// </summary>
    private const string DefaultNamespaceUri =
      "http://schemas.ilog.com/Rules/1.0/RuleModel";
    
    /// <summary>
    /// The rule model file tag that contains extended properties.
    /// They are not described by the rule model definition (RuleModelDefinition).
    /// </summary>
    public const string ExtendedPropertiesTag = "UserProperties";

    /// <summary>
    /// The rule model file tag that contains rule artifact properties.
    /// </summary>
    public const string PropertiesTag = "Properties";

    #endregion

    #region Fields

    private readonly ErrorMessageLog _messageLog;
    private readonly RuleModel _model;
    private string _namespaceUri = DefaultNamespaceUri;

    #endregion

    #region Constructor

    /// <summary>
    /// Creates a serializer for a rule model.
    /// </summary>
    /// <param name="model">The rule model to serialize.</param>
    /// <param name="messageLog">The message log to use for this serializer. Set this
    /// parameter to null to have errors thrown instead of logged.</param>
    public RuleModelSerializer(RuleModel model, ErrorMessageLog messageLog)
    {
      _model = model;
      _messageLog = messageLog;
    }
    #endregion

    #region Public properties

    /// <summary>
    /// Default property values should be serialized (true if so)
    /// </summary>
    public bool SerializeDefaultPropertyValues { get; set; }

    /// <summary>
    /// If rule packages should be serialized. When false only the artifacts
    /// are serialized.
    /// </summary>
    public bool SerializePackages { get; set; }

    /// <summary>
    /// A predicate that checks whether a rule artifact is an external
    /// reference or not. This parameter is set to null by default which ignores
    /// this check.
    /// </summary>
    public Predicate<RuleArtifact> ExternalRefPredicate { get; set; }

    /// <summary>
    /// If external references should actually be serialized (all the other
    /// rule artifact properties will be omitted, only Name, Package, and
    /// Uuid properties will be serialized). False by default.
    /// </summary>
    public bool SerializeExternalRefs { get; set; }

    /// <summary>
    /// The default namespace of the rule model file.
    /// </summary>
    public string NamespaceUri
    {
      get { return _namespaceUri; }
      set { _namespaceUri = value;}
    }

    /// <summary>
    /// With no log the exception is rethrown with throw x, which resets its stack trace.
    /// </summary>
    private void OnException(ErrorMessageSeverity severity, Exception x)
    {
      if (_messageLog != null)
        _messageLog.Add(this, new ErrorMessage(severity, string.Empty, x.Message));
      else
        throw x; // rethrow if we cannot log
    }
    #endregion

    #region Serialization

    /// <summary>
    /// Creates an XML representation of the rule model to serialize and overloads
    /// the model using the information and settings specified in the serializer object.
    /// </summary>
    /// <param name="writer">The object where to serialize</param>
    /// <param name="modelTag">The xml tag for the model</param>
    public void Serialize(XmlWriter writer, string modelTag)
    {
      Serialize(writer, modelTag, RuleSchemaWriteMode.InlineExtensions);
    }

    /// <summary>
    /// Creates an XML representation of the rule model to serialize and overloads
    /// the model using the information and settings specified in the serializer object.
    /// </summary>
    /// <param name="writer">The object where to serialize</param>
    /// <param name="modelTag">The xml tag for the model</param>
    /// <param name="schemaWriteMode">Whether to serialize the rule model definition inline or in an associated file,
    /// or whether to clear them completely.</param>
    public void Serialize(XmlWriter writer, string modelTag, RuleSchemaWriteMode schemaWriteMode)
    {
      try
      {
        // The finally block still closes the document after a logged failure, so the output can be
        // well-formed but incomplete.
        writer.WriteStartDocument(true);
        WriteModel(writer, modelTag, schemaWriteMode);
      }
      catch (Exception x)
      {
        OnException(ErrorMessageSeverity.Fatal, x);
      }
      finally
      {
        writer.WriteEndDocument();
        writer.Flush();
      }
    }

    private void WriteModel(XmlWriter writer, string modelTag, RuleSchemaWriteMode schemaWriteMode)
    {
      writer.WriteStartElement(null, modelTag, NamespaceUri);
      // Declares the props prefix on the root element so that nested property elements in that
      // namespace reuse it.
      writer.WriteAttributeString("xmlns", BuiltInPropertiesPrefix, null, "http://schemas.ilog.com/Rules/1.1/Properties");
      // The definition is written only when extension schemas exist. Otherwise the element is
      // omitted, and DeSerialize treats it as optional.
      if (_model.ModelDefinition.ExtensionSchemas.Count != 0)
        _model.ModelDefinition.SaveDefinition(writer, "RuleModelDefinition", NamespaceUri, schemaWriteMode);
      try
      {
        // Element order here (definition, packages, parameters, artifacts) must match the order
        // DeSerialize checks for them.
        if (SerializePackages)
          WritePackages(writer);
        WriteRuleParameters(writer);
        WriteRuleArtifacts(writer);
      }
      finally
      {
        writer.WriteEndElement();
      }
    }

    /// <summary>
    /// Writes the rule packages to the specified writer.
    /// </summary>
    /// <param name="writer">The writer to write to.</param>
    public void WritePackages(XmlWriter writer)
    {
      if (_model.Packages.Count > 0)
      {
        writer.WriteStartElement(null, "RulePackages", NamespaceUri);
        try
        {
          // Starts at the model itself, which is recursed as the root package. Packages with an
          // empty FullName, such as the root, are skipped but their children are still written.
          WritePackage(writer, _model);
        }
        finally
        {
          writer.WriteEndElement();
        }
      }
    }

    private void WritePackage(XmlWriter writer, RulePackage package)
    {
      if (!string.IsNullOrEmpty(package.FullName))
      {
        writer.WriteStartElement(null, "RulePackage", NamespaceUri);
        writer.WriteStartElement(null, PropertiesTag, NamespaceUri);
        writer.WriteElementString("Name",
          "http://schemas.ilog.com/Rules/1.1/Properties", package.FullName);
        writer.WriteEndElement();
        writer.WriteEndElement();
      }

      foreach (RulePackage p in package.Packages)
        WritePackage(writer, p);
    }

    /// <summary>
    /// Writes the rule parameters to the specified writer.
    /// </summary>
    /// <param name="writer">The writer to write to.</param>
    public void WriteRuleParameters(XmlWriter writer)
    {
      if (_model.Parameters.Count > 0)
      {
        writer.WriteStartElement(null, "RuleParameters", NamespaceUri);
        try
        {
          foreach (RuleSetParameter param in _model.Parameters)
          {
            writer.WriteStartElement(null, "RuleParameter", NamespaceUri);
            writer.WriteAttributeString("Name", param.Name);
            writer.WriteAttributeString("Type", param.Type);
            // Format "G" writes flag names, for example "In, Out". ReadParameters parses them back
            // with Enum.Parse, ignoring case.
            writer.WriteAttributeString("Modifiers",
              Enum.Format(typeof(RuleSetParameterModes), param.Mode, "G"));
            writer.WriteEndElement();
          }
        }
        finally
        {
          writer.WriteEndElement();
        }
      }
    }

    /// <summary>
    /// Writes the rule artifacts to the specified writer.
    /// </summary>
    private void WriteRuleArtifacts(XmlWriter writer)
    {
      writer.WriteStartElement(null, "RuleArtifacts", NamespaceUri);
      try
      {
        bool extRef;
        foreach (RuleArtifact artifact in _model.AllArtifacts)
        {
          // An artifact counts as a reference if it is flagged as one or if the predicate says so.
          // References are skipped unless SerializeExternalRefs is set.
          extRef = artifact.IsExternalRef ||
            (ExternalRefPredicate != null && ExternalRefPredicate(artifact));
          if (!extRef || SerializeExternalRefs)
            WriteRuleArtifact(artifact, extRef, writer);
        }
      }
      finally
      {
        writer.WriteEndElement();
      }
    }

    /// <summary>
    /// Walks up to the nearest built-in type, but never stops at BalRule. A BAL rule is therefore
    /// written under its base type's namespace, matching the "Rule" tag the reader maps back to
    /// BalRule.
    /// </summary>
    private static RuleArtifactType GetBuiltInBaseType(RuleArtifactType artifactType)
    {
      while (!artifactType.IsBuiltIn || artifactType == RuleArtifactType.BalRule)
        artifactType = artifactType.BaseType;

      return artifactType;
    }

    /// <summary>
    /// Serializes a rule artifact.
    /// </summary>
    public void WriteRuleArtifact(RuleArtifact ruleArtifact, bool isExternalRef, XmlWriter writer)
    {
      // If no case matches, tagName stays null and WriteStartElement throws.
      string tagName = null;
      if (isExternalRef)
        tagName = "ArtifactRef";
      else if (ruleArtifact.IsA(RuleArtifactType.BrlRule))
        tagName = "Rule";
      else if (ruleArtifact.IsA(RuleArtifactType.Ruleflow))
        tagName = "Ruleflow";
      else if (ruleArtifact.IsA(RuleArtifactType.DecisionTable))
        tagName = "DecisionTable";

      string artifactNamespace = isExternalRef ? NamespaceUri
        : GetBuiltInBaseType(ruleArtifact.ArtifactType).Namespace;

      writer.WriteStartElement(null, tagName, artifactNamespace);
      // Custom types and references record their real type namespace, which MoveToNextRuleArtifact
      // uses to resolve the type on load.
      if (isExternalRef || !ruleArtifact.ArtifactType.IsBuiltIn)
        writer.WriteAttributeString("ArtifactType", ruleArtifact.ArtifactType.Namespace);
      WriteRuleArtifactProperties(ruleArtifact, artifactNamespace, isExternalRef, writer);
      writer.WriteEndElement();
    }

    private void WriteRuleArtifactProperties(RuleArtifact ruleArtifact,
      string artifactNamespace, bool isExternalRef, XmlWriter writer)
    {
      // Sorted by "{namespace}name", so properties are always written in a fixed order regardless
      // of descriptor order.
      IDictionary props = new SortedList(XmlQualifiedNameComparer.Instance);
      // Key = name, value = PropertyDescriptor
      IDictionary extraProps = null;

      XmlQualifiedName qname;
      bool serialize;

      foreach (PropertyDescriptor prop in
        ruleArtifact.Properties.GetPersistentProperties())
      {
        qname = XmlRuleUtilities.GetQualifiedName(prop.Name);
        if (XmlRuleUtilities.IsBuiltInSchemaURI(qname.Namespace))
        {
          if (isExternalRef)
          {
            // References keep only Name, Package and Uuid. Non-built-in properties are dropped
            // entirely.
            serialize = "Name".Equals(qname.Name) || "Package".Equals(qname.Name)
              || "Uuid".Equals(qname.Name);
          }
          else
          {
            // Without SerializeDefaultPropertyValues, only values that ShouldSerializeValue
            // reports as non-default are written.
            serialize = SerializeDefaultPropertyValues ||
              prop.ShouldSerializeValue(ruleArtifact.Properties);
          }

          if (serialize)
            props.Add(qname, prop);
        }
        else if (!isExternalRef)
        {
          if (SerializeDefaultPropertyValues ||
            prop.ShouldSerializeValue(ruleArtifact.Properties))
          {
            // Created lazily so that the UserProperties element is written only when at least one
            // extended property qualifies.
            if (extraProps == null)
              extraProps = new SortedList(XmlQualifiedNameComparer.Instance);
            // IDictionary.Add throws on a duplicate qualified name.
            extraProps.Add(qname, prop);
          }
        }
      }

      writer.WriteStartElement(null, PropertiesTag, artifactNamespace);
      WriteProperties(ruleArtifact.Properties, props, writer);
      if (extraProps != null)
      {
        writer.WriteStartElement(null, ExtendedPropertiesTag, artifactNamespace);
        WriteProperties(ruleArtifact.Properties, extraProps, writer);
        writer.WriteEndElement();
      }
      writer.WriteEndElement();
    }

    private class XmlQualifiedNameComparer : IComparer
    {
      public readonly static IComparer Instance = new XmlQualifiedNameComparer();

      public int Compare(object x, object y)
      {
        // Comparison considers first the namespace, then the name
        XmlQualifiedName xqn = (XmlQualifiedName)x;
        XmlQualifiedName yqn = (XmlQualifiedName)y;
        // Compares the "{ns}name" string form with culture-sensitive CompareTo, so the namespace
        // sorts before the name.
        return xqn.ToString().CompareTo(yqn.ToString());
      }
    }

    private void WriteProperties(RuleProperties properties, IDictionary descriptors, XmlWriter writer)
    {
      XmlQualifiedName qn;
      PropertyDescriptor pd;
      string value;

      foreach (DictionaryEntry entry in descriptors)
      {
        qn = (XmlQualifiedName)entry.Key;
        pd = (PropertyDescriptor)entry.Value;
        // The element is always closed in finally, so a conversion failure leaves an empty element
        // rather than broken XML.
        writer.WriteStartElement(qn.Name, qn.Namespace);
        try
        {
          value = pd.Converter.ConvertToInvariantString(pd.GetValue(properties));

          if (value != null)
          {
            if (qn.Name == "Uuid")
            {
              // Example: "{A1B2-...}" becomes "a1b2-..." to match the lower-case uuid form. Values
              // without braces are only lower-cased.
              if (value.StartsWith("{") && value.EndsWith("}"))
                value = value.Substring(1, value.Length - 2); // remove { }
              value = value.ToLowerInvariant(); // XSDL uuid instance is all lower-case
            }
            writer.WriteString(value);
          }
        }
        catch (Exception x)
        {
          OnException(ErrorMessageSeverity.Fatal, x);
        }
        finally
        {
          writer.WriteEndElement();
        }
      }
    }
    #endregion

    #region DeSerialization

    /// <summary>
    /// Overloads the current rule model using the information and settings specified in the serializer object.
    /// </summary>
    public void DeSerialize(XmlReader reader)
    {
      DeSerialize(reader, null);
    }

    /// <summary>
    /// Overloads the current rule model using the information and settings specified in the serializer object.
    /// </summary>
    /// <param name="reader">The object to read from</param>
    /// <param name="schemaResolver">Object that knows how to locate rule schemas, or <c>null</c> if none available.</param>
    public void DeSerialize(XmlReader reader, IRuleSchemaResolver schemaResolver)
    {
      try
      {
        _model.BeginUpdate();
        // Skips to the first child element of the root. The sections below are optional but must
        // appear in this order, or later ones are not read.
        reader.MoveToContent();
        do
        {
          // Ignore non-element nodes
        } while (reader.Read() && reader.NodeType != XmlNodeType.Element);

        if (reader.LocalName == "RuleModelDefinition")
        {
          _model.ModelDefinition.LoadDefinition(reader.ReadSubtree(), NamespaceUri, schemaResolver);
          // The subtree reader leaves the main reader on the section element, so it must move on
          // explicitly.
          XmlReaderUtilities.MoveToNextElement(reader);
        }

        if (reader.LocalName == "RulePackages")
        {
          ReadPackages(reader.ReadSubtree());
          XmlReaderUtilities.MoveToNextElement(reader);
        }

        if (reader.LocalName == "RuleParameters")
        {
          ReadParameters(reader.ReadSubtree());
          XmlReaderUtilities.MoveToNextElement(reader);
        }

        if (reader.LocalName == "RuleArtifacts")
          ReadArtifacts(reader.ReadSubtree());
        // Drains the rest of the input so the reader ends at EOF.
        do
        {
          // Ignore anything that is left.
        } while (reader.Read());
      }
      catch (Exception x)
      {
        // Without a log the original exception is rethrown with its stack trace kept. EndUpdate
        // still runs in either case.
        if (_messageLog != null)
          OnException(ErrorMessageSeverity.Fatal, x);
        else
          throw;
      }
      finally
      {
        _model.EndUpdate();
      }
    }

    private void ReadPackages(XmlReader reader)
    {
      while (XmlReaderUtilities.MoveToNextElement(reader))
      {
        if (XmlReaderUtilities.IsStartElement(reader, "RulePackage", NamespaceUri))
        {
          try
          {
            // Assumes the Properties element and then Name come in order. Any other layout throws,
            // and the error is logged or rethrown.
            XmlReaderUtilities.MoveToNextElement(reader); // RulePackageProperties or Name

            if (XmlReaderUtilities.IsStartElement(reader, PropertiesTag, NamespaceUri))
            {
              XmlReaderUtilities.MoveToNextElement(reader); // Name
              string packageName = reader.ReadElementContentAsString("Name",
                "http://schemas.ilog.com/Rules/1.1/Properties");

              // Duplicate and empty package names are ignored.
              if (!string.IsNullOrEmpty(packageName) && _model.FindPackage(packageName) == null)
                _model.Packages.Add(packageName);
            }
          }
          catch (Exception x)
          {
            if (_messageLog != null)
              OnException(ErrorMessageSeverity.Fatal, x);
            else
              throw;
          }
        }
      }
    }

    /// <summary>
    /// Reads the rule parameters from the specified reader.
    /// </summary>
    /// <param name="reader">The reader to read from.</param>
    public void ReadParameters(XmlReader reader)
    {
      while (XmlReaderUtilities.MoveToNextElement(reader))
      {
        // Matched in any namespace, because null is passed.
        if (XmlReaderUtilities.IsStartElement(reader, "RuleParameter", null))
        {
          try
          {
            string name = reader.GetAttribute("Name");
            string type = reader.GetAttribute("Type");
            // A missing Modifiers attribute makes Enum.Parse throw. The parameter is then skipped,
            // with the error logged or rethrown.
            RuleSetParameterModes param = (RuleSetParameterModes)Enum.Parse(
              typeof(RuleSetParameterModes), reader.GetAttribute("Modifiers"), true);

            _model.Parameters.Add(new RuleSetParameter(name, type, param));
          }
          catch (Exception x)
          {
            if (_messageLog != null)
              OnException(ErrorMessageSeverity.Fatal, x);
            else
              throw;
          }
        }
      }
    }
    
    /// <summary>
    /// Reads the rule artifacts from the specified reader.
    /// </summary>
    /// <param name="reader">The reader to read from.</param>
    public void ReadArtifacts(XmlReader reader)
    {
      bool isExternalRef;
      RuleArtifactType artifactType = MoveToNextRuleArtifact(reader, out isExternalRef);
      while (artifactType != null)
      {
        RuleArtifact artifact = _model.CreateNewRuleArtifact(artifactType, true);
        artifact.IsExternalRef = isExternalRef;
        ReadProperties(artifact.Properties, reader);
        // Artifacts without a Uuid are created but never added to the model.
        if (artifact.Guid != Guid.Empty)
        {
          RuleArtifact existing = _model.AllArtifacts[artifact.Guid];
          if (existing != null)
          {
            // Should be an external ref to another ruleset.
            // (set on the existing one as this should be the
            // first occurrence).
            // So reset external ref and overwrite all properties.
            if (!artifact.IsExternalRef && existing.IsExternalRef)
            {
              existing.IsExternalRef = false;
              existing.SetProperties(artifact.Properties);
            }
          }
          else
            _model.AddRuleArtifact(artifact);
        }

        artifactType = MoveToNextRuleArtifact(reader, out isExternalRef);
      }
    }

    private void ReadProperties(RuleProperties properties, XmlReader reader)
    {
      // Looks in the artifact element's own namespace, so it must run while the reader is still on
      // that element.
      if (reader.ReadToDescendant(PropertiesTag, reader.NamespaceURI))
        XmlRuleReaderUtilities.ReadChildProperties(reader, properties,
         _messageLog);
    }

    private RuleArtifactType MoveToNextRuleArtifact(
      XmlReader reader, out bool isArtifactRef)
    {
      isArtifactRef = false;
      RuleArtifactType artifactType = null;

      do
      {
        // Both "Rule" and "ArtifactRef" map to BalRule, and the ArtifactType attribute below may
        // override either.
        if (XmlReaderUtilities.IsStartElement(reader, "Rule", RuleArtifactType.BrlRule.Namespace))
          artifactType = RuleArtifactType.BalRule;
        else if (XmlReaderUtilities.IsStartElement(reader, "Ruleflow", RuleArtifactType.Ruleflow.Namespace))
          artifactType = RuleArtifactType.Ruleflow;
        else if (XmlReaderUtilities.IsStartElement(reader, "DecisionTable", RuleArtifactType.DecisionTable.Namespace))
          artifactType = RuleArtifactType.DecisionTable;
        else if (XmlReaderUtilities.IsStartElement(reader, "ArtifactRef", NamespaceUri))
        {
          isArtifactRef = true;
          artifactType = RuleArtifactType.BalRule;
        }
      } while (artifactType == null && reader.Read());

      // Try to apply artifactType model property if any
      string typeAttr = null;
      // ReadAttributeValue leaves the reader inside the attribute, so it returns to the element
      // before the properties are read.
      if (reader.MoveToAttribute("ArtifactType") && reader.ReadAttributeValue())
      {
        typeAttr = reader.Value;
        reader.MoveToElement();
      }
      if (!string.IsNullOrEmpty(typeAttr))
      {
        // An unknown type name leaves the tag's built-in type in place.
        RuleArtifactType pat = _model.ModelDefinition.GetArtifactType(typeAttr);
        if (pat != null)
          artifactType = pat;
      }
      return artifactType;
    }

    #endregion
  }
}
