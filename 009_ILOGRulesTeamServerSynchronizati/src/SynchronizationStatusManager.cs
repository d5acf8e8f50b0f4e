namespace ILOG.Rules.TeamServer.Synchronization
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Globalization;
  using System.IO;
  using System.Xml;
  using System.Xml.XPath;
  using System.Windows.Forms;

  /// <summary>
  /// <para>This class type manages a status file for synchronization information.
  ///       It helps to indicate if the decision artifacts are up-to-date
  ///       with the ones on the Team Server.  Thanks to this file and its content,
  ///       the synchronizer is able to determine which artifacts of a specific client are
  ///       newer on the Team Server.
  ///     </para>
  ///     <para>For each synchronized Team Server version, the status contains a list of
  ///       artifact tags.  Each artifact tag contains two signatures: one identifies the version of
  ///       the artifact on the Team Server and the other is specific to a client.  They are called,
  ///       respectively, the server-signature and the client-signature. The manager is also able to
  ///       update the content of the status file when an artifact is downloaded or published on
  ///       the Team Server.
  ///     </para>
  /// </summary>
  /// @since 7.0
  [EditorBrowsable(EditorBrowsableState.Never)]
  public static class SynchronizationStatusManager {

    #region Constants
    
    /// <summary>
    /// Backup file extension
    /// </summary>
    private const string _backupExtension = "psx.orig";

    /// <summary>
    /// String used to designate the business object model on the Team Server.
    /// </summary>
    public const string BusinessObjectModelUid = "BusinessObjectModel";

    /// <summary>
    /// Extension concatenation for old decision artifacts.
    /// </summary>
    public const string ExtensionConcatenationForOldFile = "old";

    /// <summary>
    /// String used to designate the ruleset parameters on the Team Server.
    /// </summary>
    public const string RulesetParametersUid = "RulesetParameters";

    /// <summary>
    /// String used to designate the user schemas on the Team Server.
    /// </summary>
    public const string UserSchemasUid = "UserSchemas";
    
    /// <summary>
    /// Client tag.
    /// </summary>
    private const string _clientAttributeTag = "Client";
    
    /// <summary>
    /// Properties tag.
    /// </summary>
    private const string _propertiesTag = "Properties";

    /// <summary>
    /// Property tag.
    /// </summary>
    private const string _propertyTag = "Property";
    
    /// <summary>
    /// Uid tag.
    /// </summary>
    private const string _uidAttributeTag = "Uid";
    
    /// <summary>
    /// Artifact node tag.
    /// </summary>
    private const string _artifactNodeTag = "Artifact";
    
    /// <summary>
    /// Client-signature node tag.
    /// </summary>
    private const string _clientSignatureNodeTag = "ClientSignature";
    
    /// <summary>
    /// Language node tag.
    /// </summary>
    private const string _languageNodeTag = "Language";
    
    /// <summary>
    /// Query-file node tag.
    /// </summary>
    private const string _queryFileNodeTag = "QueryFile";
    
    /// <summary>
    /// Server-signature node tag.
    /// </summary>
    private const string _serverSignatureNodeTag = "ServerSignature";
    
    /// <summary>
    /// Synchronization data node tag.
    /// </summary>
    private const string _synchronizationDataNodeTag = "SynchronizationData";
    
    /// <summary>
    /// Synchronization status node tag.
    /// </summary>
    private const string _synchronizationStatusNodeTag = "SynchronizationStatus";
    
    /// <summary>
    /// Synchronization version node tag.
    /// </summary>
    private const string _versionNodeTag = "Version";
    
    /// <summary>
    /// BOM node tag.
    /// </summary>
    private const string _bomTag = "BOM";
    
    /// <summary>
    /// Guid node tag.
    /// </summary>
    private const string _guidTag = "Guid";
    
    /// <summary>
    /// Hash node tag.
    /// </summary>
    private const string _hashTag = "Hash";
    
    /// <summary>
    /// Item node tag.
    /// </summary>
    private const string _itemTag = "Item";
    
    /// <summary>
    /// Language node tag.
    /// </summary>
    private const string _languageTag = "Language";
    
    /// <summary>
    /// Publish items node tag.
    /// </summary>
    private const string _publishItemsTag = "PublishItems";
    
    /// <summary>
    /// RuleDocLib node tag.
    /// </summary>
    private const string _ruleDocLibTag = "RuleDocLib";
    
    /// <summary>
    /// Ruleset parameters node tag.
    /// </summary>
    private const string _rulesetParamTag = "RulesetParameters";
    
    /// <summary>
    /// URL node tag.
    /// </summary>
    private const string _urlTag = "url";
    
    /// <summary>
    /// User schemas node tag.
    /// </summary>
    private const string _userSchemaTag = "UserSchemas";
    
    /// <summary>
    /// Version file node tag.
    /// </summary>
    private const string _versionTag = "version";
    
    /// <summary>
    /// The query to get a node given the client name.
    /// </summary>
    private const string _clientQuery = "/SynchronizationData/SynchronizationStatus[@Client='{0}']";
    
    /// <summary>
    /// The query to get the synchronization language node.
    /// </summary>
    private const string _languageQuery = "/SynchronizationData/SynchronizationStatus[@Client='{0}']/Language";
    
    /// <summary>
    /// The query to get the "publish items" node.
    /// </summary>
    private const string _publishItemsQuery = "//PublishItems";
    
    /// <summary>
    /// The query to get a property given the client name and the name of the property.
    /// </summary>
    private const string _propertyQuery = "/SynchronizationData/SynchronizationStatus[@Client='{0}']/Properties/Property[@Name='{1}']";
    
    /// <summary>
    /// The query to get a node given the client name.
    /// </summary>
    private const string _queryFileQuery = "/SynchronizationData/SynchronizationStatus[@Client='{0}']/QueryFile";
    
    /// <summary>
    /// The query to get the "synchronization data" node.
    /// </summary>
    private const string _synchronizationDataQuery = "//SynchronizationData";
    
    /// <summary>
    /// The query to get the artifact signatures of a specific client.
    /// </summary>
    private const string _artifactSignaturesQuery = "/SynchronizationData/SynchronizationStatus[@Client='{0}']/Artifact";
    
    #endregion

    #region Methods

    /// <summary>
    /// Loads a status file without resolving external resources.
    /// </summary>
    /// <param name="statusFile">The name of the status file.</param>
    /// <returns>The loaded document.</returns>
    private static XPathDocument LoadStatusDocument(string statusFile) {
      using (XmlTextReader reader = new XmlTextReader(statusFile)) {
        // External DTDs and entities are not fetched.
        reader.XmlResolver = null;
        // XPathDocument reads the whole file, so the reader and its file handle are closed on
        // return. MigratePsx can then copy and overwrite the file.
        return new XPathDocument(reader);
      }
    }

    /// <summary>
    /// Converts a status file to the latest format.
    /// </summary>
    /// <param name="notification">The notification to use when an error is raised.</param>
    /// <param name="statusFile">The name of the status file.</param>
    /// <returns><c>true</c> if the status file is compatible with the latest format
    /// or if the conversion worked, <c>false</c> otherwise.</returns>
    public static bool EnsurePsxVersion(Notification notification, string statusFile) {
      // A file that fails to load or parse makes this return false instead of throwing.
      try {
        // A PublishItems element anywhere marks the 7.0 format. Otherwise the file is accepted
        // only if it contains a SynchronizationData element.
        XPathDocument document = LoadStatusDocument(statusFile);
        XPathNavigator nav = document.CreateNavigator();
        XPathNavigator node = nav.SelectSingleNode(_publishItemsQuery);
        if (node == null) {
          //pss v7.1
          node = nav.SelectSingleNode(_synchronizationDataQuery);
          return node != null;
        }
        else {
          // pss v7.0
          return MigratePsx(notification, statusFile);
        }
      }
      catch {
        // Any exception (Format error in xml) means the file cannot be used.
        return false;
      }
    }

    /// <summary>
    /// Display a message.
    /// </summary>
    /// <param name="notification">The notification.</param>
    /// <param name="level">The level of the message.</param>
    /// <param name="message">The message to display.</param>
    private static void Message(Notification notification, Notification.MessageLevel level, string message) {
      // A null notification, as GetValue and IsExistingTarget pass, shows a modal message box
      // instead. Levels other than Error and Warning get the information icon.
      if (notification != null) {
        notification.Message(level, message);
      }
      else {
        MessageBoxIcon icon;
        switch (level) {
          case Notification.MessageLevel.Error:
            icon = MessageBoxIcon.Error;
            break;
          case Notification.MessageLevel.Warning:
            icon = MessageBoxIcon.Warning;
            break;
          default:
            icon = MessageBoxIcon.Information;
            break;
        }
        MessageBox.Show(message, TeamServerSynchronizationResources.GetString("SynchronizationStatusManager.MessageCaption"), MessageBoxButtons.OK, icon);
      }
    }

    /// <summary>
    /// Convert a pss version 7.0 to a pss version 7.1.
    /// </summary>
    /// <param name="notification">The notification to use when an error is raised.</param>
    /// <param name="statusFile">The name of the status file.</param>
    /// <returns><c>true</c> if the conversion has been done, <c>false</c> otherwise.</returns>
    private static bool MigratePsx(Notification notification, string statusFile) {
      Message(notification, Notification.MessageLevel.Information, string.Format(CultureInfo.CurrentUICulture, TeamServerSynchronizationResources.GetString("SynchronizationStatusManager.PsxMigrationText"), statusFile));
      bool success = true;
      // The suffix is appended without a dot, e.g. "client.psx" gives "client.psxold".
      string oldStatusfile = statusFile + ExtensionConcatenationForOldFile;
      try {
        // File.Copy overwrites a file of that name left from an earlier migration. On
        // success the copy stays on disk next to the migrated file.
        File.Copy(statusFile, oldStatusfile, true);
        TranslateXml(oldStatusfile, statusFile);
      }
      catch {
        try {
          // The partly written status file is deleted and the copy moved back into place. If that
          // fails too, the error message names the copy's path.
          if (File.Exists(oldStatusfile) && File.Exists(statusFile)) {
            File.Delete(statusFile);
          }
          File.Move(oldStatusfile, statusFile);
        }
        catch {
          Message(notification, Notification.MessageLevel.Error, string.Format(CultureInfo.CurrentUICulture, TeamServerSynchronizationResources.GetString("SynchronizationStatusManager.PsxMigrationError"), oldStatusfile));
        }
        success = false;
      }
      return success;
    }

    /// <summary>
    /// Get the value of a attribute from a reader.
    /// </summary>
    /// <param name="reader"> The reader to use.</param>
    /// <param name="attributeName">The attribute's name to read.</param>
    /// <returns>The value.</returns>
    private static string ReadAttribute(XmlReader reader, string attributeName) {
      // If the attribute is missing, MoveToAttribute returns false and the reader stays on the
      // element, whose Value is empty, so the result is "". Otherwise ReadAttributeValue moves to
      // the attribute's text node so Value holds its content.
      reader.MoveToAttribute(attributeName);
      reader.ReadAttributeValue();
      return reader.Value;
    }

    /// <summary>
    /// Translate xml file from a pss version 7.0 to a pss version 7.1.
    /// </summary>
    /// <param name="oldStatusfile">The source pss file.</param>
    /// <param name="statusFile">The target pss file.</param>
    private static void TranslateXml(string oldStatusfile, string statusFile) {
      using (XmlTextReader reader = new XmlTextReader(oldStatusfile)) {
        reader.XmlResolver = null;
        using (XmlTextWriter writer = new XmlTextWriter(statusFile, System.Text.Encoding.UTF8)) {
          TranslateXml(reader, writer);
        }
      }
    }

    /// <summary>
    /// Streams a 7.0 file into the 7.1 layout. PublishItems becomes SynchronizationData, each
    /// RuleDocLib becomes a SynchronizationStatus, and Item, BOM, RulesetParameters and UserSchemas
    /// become Artifact nodes. Other elements are dropped.
    /// </summary>
    private static void TranslateXml(XmlReader reader, XmlTextWriter writer) {
      writer.Formatting = Formatting.Indented;
      // Passing true writes standalone="yes" in the declaration.
      writer.WriteStartDocument(true);
      while (reader.Read()) {
        XmlNodeType nType = reader.NodeType;
        switch (nType) {
          case XmlNodeType.Element:
            switch (reader.LocalName) {
              case _publishItemsTag:
                writer.WriteStartElement(_synchronizationDataNodeTag);
                break;
              case _ruleDocLibTag:
                writer.WriteStartElement(_synchronizationStatusNodeTag);
                // Attributes must be written before any child element, so Client goes first.
                // Writing the Version or Language element before it would make
                // WriteAttributeString throw.
                TranslateUrlTag(reader, writer);
                TranslateVersionTag(reader, writer, _versionNodeTag);
                TranslateLanguageTag(reader, writer);
                break;
              case _itemTag:
                TranslateItemTag(reader, writer);
                break;
              case _bomTag:
                TranslateSpecialArtifactTag(reader, writer, BusinessObjectModelUid);
                break;
              case _rulesetParamTag:
                TranslateSpecialArtifactTag(reader, writer, RulesetParametersUid);
                break;
              case _userSchemaTag:
                TranslateSpecialArtifactTag(reader, writer, UserSchemasUid);
                break;
              default:
                break;
            }
            break;
          case XmlNodeType.EndElement:
            switch (reader.LocalName) {
              // Only the two container elements stay open across reads. Artifact nodes are opened
              // and closed within one call, so their end tags need nothing.
              case _publishItemsTag:
                writer.WriteEndElement();
                break;
              case _ruleDocLibTag:
                writer.WriteEndElement();
                break;
              default:
                break;
            }
            break;
          default:
            break;
        }
      }
      writer.WriteEndDocument();
    }

    /// <summary>
    /// Translate Guid tags to the DTD of version 7.1.
    /// </summary>
    /// <param name="reader">The xml reader.</param>
    /// <param name="writer">The xml writer.</param>
    private static void TranslateGuidTag(XmlReader reader, XmlWriter writer) {
      string uid = ReadAttribute(reader, _guidTag);
      writer.WriteAttributeString(_uidAttributeTag, uid);
    }

    /// <summary>
    /// Translate Hash tags to the DTD of version 7.1.
    /// </summary>
    /// <param name="reader">The xml reader.</param>
    /// <param name="writer">The xml writer.</param>
    private static void TranslateHashTag(XmlReader reader, XmlWriter writer) {
      string serverSignature = ReadAttribute(reader, _hashTag);
      writer.WriteStartElement(_serverSignatureNodeTag);
      writer.WriteString(serverSignature);
      writer.WriteEndElement();
      // The 7.0 format holds no client signature, so an empty ClientSignature element is written,
      // which ReadSignature returns as "".
      writer.WriteStartElement(_clientSignatureNodeTag);
      writer.WriteEndElement();
    }

    /// <summary>
    /// Translate Item tags to the DTD of version 7.1.
    /// </summary>
    /// <param name="reader">The xml reader.</param>
    /// <param name="writer">The xml writer.</param>
    private static void TranslateItemTag(XmlReader reader, XmlWriter writer) {
      writer.WriteStartElement(_artifactNodeTag);
      TranslateGuidTag(reader, writer);
      TranslateHashTag(reader, writer);
      writer.WriteEndElement();
    }

    /// <summary>
    /// Translate Language tags to the DTD of version 7.1.
    /// </summary>
    /// <param name="reader">The xml reader.</param>
    /// <param name="writer">The xml writer.</param>
    private static void TranslateLanguageTag(XmlReader reader, XmlWriter writer) {
      string language = ReadAttribute(reader, _languageTag);
      writer.WriteStartElement(_languageNodeTag);
      writer.WriteString(language);
      writer.WriteEndElement();
    }

    /// <summary>
    /// Translate special artifact tags (BOM tag, UserSchemas tag, RulesetParamters tag)
    /// to the DTD of version 7.1.
    /// </summary>
    /// <param name="reader">The xml reader.</param>
    /// <param name="writer">The xml writer.</param>
    /// <param name="uid">The uid of the special artifact </param>
    private static void TranslateSpecialArtifactTag(XmlReader reader, XmlWriter writer, string uid) {
      writer.WriteStartElement(_artifactNodeTag);
      // These artifacts carry no Guid attribute in 7.0, so the fixed uid constants name them
      // instead.
      writer.WriteAttributeString(_uidAttributeTag, uid);
      TranslateHashTag(reader, writer);
      writer.WriteEndElement();
    }

    /// <summary>
    /// Translate Version tags to the DTD of version 7.1.
    /// </summary>
    /// <param name="reader">The xml reader.</param>
    /// <param name="writer">The xml writer.</param>
    /// <param name="tag">Version tag.</param>
    private static void TranslateVersionTag(XmlReader reader, XmlWriter writer, string tag) {
      string version = ReadAttribute(reader, _versionTag);
      writer.WriteStartElement(tag);
      writer.WriteString(version);
      writer.WriteEndElement();
    }

    /// <summary>
    /// Translate Url tags to the DTD of version 7.1.
    /// </summary>
    /// <param name="reader">The xml reader.</param>
    /// <param name="writer">The xml writer.</param>
    private static void TranslateUrlTag(XmlReader reader, XmlWriter writer) {
      string clientName = ReadAttribute(reader, _urlTag);
      writer.WriteAttributeString(_clientAttributeTag, clientName);
    }

    /// <summary>
    /// Return the synchronization language from a status file for a given client.
    /// </summary>
    /// <param name="statusFile">The status file.</param>
    /// <param name="clientName">The name of the client.</param>
    /// <param name="factory">A synchronizer driver factory.</param>
    public static string GetLanguage(string statusFile, string clientName, TeamServerDriverFactory factory) {
      return GetValue(statusFile, clientName, factory, _languageQuery);
    }

    /// <summary>
    /// Return the value of a specified property from a status file for a given client.
    /// If the property is null or empty, returns <c>null</c>.
    /// If it exists, the function returns the value found in the status file, otherwise it returns <c>null</c>.
    /// <param name="statusFile">The status file.</param>
    /// <param name="clientName">The name of the client.</param>
    /// <param name="factory">A synchronizer driver factory.</param>
    /// <param name="propertyName">the name of the requested property.</param>
    /// <returns>The value of the requested property.</returns>
    public static string GetProperty(string statusFile, string clientName, TeamServerDriverFactory factory, string propertyName) {
      // Only the property name is formatted here, and "{0}" is put back so GetValue's second
      // format fills in the client name. Example: property "Owner" gives
      // ".../Property[@Name='Owner']" with the client placeholder still open.
      string query = string.Format(CultureInfo.InvariantCulture, _propertyQuery, "{0}", propertyName);
      return GetValue(statusFile, clientName, factory, query);
    }

    /// <summary>
    /// Return the query file from a status file for a given client.
    /// </summary>
    /// <param name="statusFile">The status file.</param>
    /// <param name="clientName">The name of the client.</param>
    /// <param name="factory">A synchronizer driver factory.</param>
    /// <returns>The name of the process query file.</returns>
    public static string GetQueryFile(string statusFile, string clientName, TeamServerDriverFactory factory) {
      string queryFile = GetValue(statusFile, clientName, factory, _queryFileQuery);
      // Never null. A missing file, client or QueryFile node gives "".
      return queryFile ?? "";
    }

    /// <summary>
    /// Return a value from a status file for a given client.
    /// </summary>
    /// <param name="statusFile">The status file.</param>
    /// <param name="clientName">The name of the client.</param>
    /// <param name="factory">A synchronizer driver factory.</param>
    /// <param name="query">the name of the requested value.</param>
    /// <returns>The value.</returns>
    private static string GetValue(string statusFile, string clientName, TeamServerDriverFactory factory, string query) {
      // A 7.0 file is migrated here as a side effect of reading. Because the notification is null,
      // the migration notice and any error appear in a message box.
      if (!string.IsNullOrEmpty(statusFile) && File.Exists(statusFile) && EnsurePsxVersion(null, statusFile)) {
        XPathDocument document = LoadStatusDocument(statusFile);
        XPathNavigator nav = document.CreateNavigator();
        string synchronizationName = factory.NormalizeSynchronizationName(clientName);
        string xPathQuery = string.Format(CultureInfo.InvariantCulture, query, synchronizationName);
        nav = nav.SelectSingleNode(xPathQuery);
        if (nav != null) {
          return nav.Value;
        }
      }
      return null;
    }

    /// <summary>
    /// Checks that a client exists in the status file.
    /// </summary>
    /// <param name="statusFile">The status file.</param>
    /// <param name="clientName">The client to check in the status file.</param>
    /// <param name="factory">A synchronizer driver factory.</param>
    public static bool IsExistingTarget(string statusFile, string clientName, TeamServerDriverFactory factory) {
      if (!string.IsNullOrEmpty(statusFile) && File.Exists(statusFile) && EnsurePsxVersion(null, statusFile)) {
        XPathDocument document = LoadStatusDocument(statusFile);
        XPathNavigator nav = document.CreateNavigator();
        string synchronizationName = factory.NormalizeSynchronizationName(clientName);
        string xPathQuery = string.Format(CultureInfo.InvariantCulture, _clientQuery, synchronizationName);
        nav = nav.SelectSingleNode(xPathQuery);
        // False also when the file is missing or can be neither read nor migrated.
        return nav != null;
      }
      return false;
    }

    /// <summary>
    /// Reads the signatures contained in the specified status file.
    /// </summary>
    /// <param name="statusFile">The status file.</param>
    /// <param name="clientName">The client to check in the status file.</param>
    /// <param name="factory">A synchronizer driver factory.</param>
    public static Dictionary<string, StatusInfo> ReadSignatures(string statusFile, string clientName, TeamServerDriverFactory factory) {
      Dictionary<string, StatusInfo> signatures = new Dictionary<string, StatusInfo>();
      // There is no format check here, unlike in GetValue. A file still in 7.0 format has no
      // SynchronizationData root, so the query matches nothing and the map stays empty.
      if (!string.IsNullOrEmpty(statusFile) && File.Exists(statusFile)) {
        XPathDocument document = LoadStatusDocument(statusFile);
        XPathNavigator nav = document.CreateNavigator();
        string synchronizationName = factory.NormalizeSynchronizationName(clientName);
        string xPathQuery = string.Format(CultureInfo.InvariantCulture, _artifactSignaturesQuery, synchronizationName);
        ReadArtifactSignature(nav, signatures, xPathQuery);
      }
      return signatures;
    }

    /// <summary>
    /// Reads the artifact signatures from a document.
    /// </summary>
    /// <param name="navigator">The navigator located at the beginning of a document.</param>
    /// <param name="signatures">The map to fill.</param>
    /// <param name="xPathQuery">The XPath query to match the artifact signature nodes.</param>
    private static void ReadArtifactSignature(XPathNavigator navigator, IDictionary<string, StatusInfo> signatures, string xPathQuery) {
      XPathNodeIterator iter = navigator.Select(xPathQuery);
      while (iter.MoveNext()) {
        XPathNavigator curNav = iter.Current;
        string uid = curNav.GetAttribute(_uidAttributeTag, "");
        StatusInfo info =
          new StatusInfo {
            ServerSignature = ReadSignature(curNav, _serverSignatureNodeTag),
            ClientSignature = ReadSignature(curNav, _clientSignatureNodeTag)
          };
        // Add throws ArgumentException when two Artifact nodes of the client share a Uid. A
        // missing Uid attribute yields the empty string as key.
        signatures.Add(uid, info);
      }
    }

    /// <summary>
    /// Reads a signature from a document.
    /// </summary>
    /// <param name="curNav">The navigator located at the beginning of a document.</param>
    /// <param name="tag">The tag of the node containing the signature.</param>
    private static string ReadSignature(XPathNavigator curNav, string tag) {
      XPathNodeIterator iterChildren = curNav.SelectChildren(tag, "");
      // Only the first matching child is used. A missing child gives null, while an empty element,
      // such as the ClientSignature written by migration, gives "".
      if (iterChildren.Count != 0) {
        iterChildren.MoveNext();
        return iterChildren.Current.Value;
      }
      return null;
    }
    
    /// <summary>
    /// Saves the informations and signatures to a status file.
    /// </summary>
    /// <param name="statusFile">The name of the file to save.</param>
    /// <param name="clientName">The name of a synchronized client (path or url).</param>
    /// <param name="signatures">The artifacts signature to save.</param>
    /// <param name="currentVersion">The current TeamServer® version to use.</param>
    /// <param name="synchronizationLanguage">The synchronization language to save.</param>
    /// <param name="synchronizationQueryFile">The query file name to save.</param>
    /// <param name="factory">A synchronizer driver factory.</param>
    /// <param name="properties">Description of the properties dictionary.</param>
    /// @since 7.1
    public static void SaveSignatures(string statusFile, string clientName, Dictionary<string, StatusInfo> signatures, int currentVersion, string synchronizationLanguage, string synchronizationQueryFile, TeamServerDriverFactory factory, Properties properties, bool isPublishing) {
      string oldStatusFile = null;
      if (File.Exists(statusFile)) {
        // ChangeExtension replaces the last extension, e.g. "client.psx" becomes
        // "client.psx.orig". An earlier backup of that name is deleted first because File.Move
        // throws when the target exists.
        oldStatusFile = Path.ChangeExtension(statusFile, _backupExtension);
        if (File.Exists(oldStatusFile)) {
          File.Delete(oldStatusFile);
        }
        File.Move(statusFile, oldStatusFile);
      }
      // FileMode.Create truncates the file. The previous content now exists only in the backup,
      // which the nested call reads as its merge input.
      using (Stream outputStream = new FileStream(statusFile, FileMode.Create, FileAccess.ReadWrite)) {
        XmlTextWriter writer = new XmlTextWriter(outputStream, System.Text.Encoding.UTF8);
        writer.Formatting = Formatting.Indented;
        // The writer is not disposed here. The nested call flushes it before the using block
        // closes the stream.
        SaveSignatures(oldStatusFile, writer, factory.NormalizeSynchronizationName(clientName), signatures, currentVersion,
          synchronizationLanguage, synchronizationQueryFile, properties, isPublishing);
      }
      // Reached only when the nested write returns, so the backup is kept when it throws.
      if (oldStatusFile != null)
      {
        File.Delete(oldStatusFile);
      }
    }

    /// <summary>
    /// Save informations and signatures to a status file.
    /// </summary>
    /// <remarks>
    /// The signatures are saved in a XML file. The file is completely recreate to
    /// avoid any problem when unknown tags are present. A potential plugin or a future
    /// version of the synchronization process could read the synchronization status.
    /// Then the synchronization status would have more information than handled
    /// by this version of the synchronizer.
    /// </remarks>
    /// <param name="inputFile">The file containing the previous synchronization status. The value can be <c>null</c> if the status file is not defined.</param>
    /// <param name="writer">
    /// The XmlWriter must be configured for the indentation. Example:
    /// <code>
    /// writer.Formatting = Formatting.Indented;
    /// </code>
    /// </param>
    /// <param name="clientName">The name of a synchronized client (path or url).</param>
    /// <param name="signatures">The artifacts signature to save.</param>
    /// <param name="currentVersion">The current TeamServer® version to use.</param>
    /// <param name="synchronizationLanguage">The synchronization language to save.</param>
    /// <param name="synchronizationQueryFile">The query file name to save.</param>
    /// <param name="properties">Description of the properties dictionary.</param>
    private static void SaveSignatures(string inputFile, XmlWriter writer, string clientName, IDictionary<string, StatusInfo> signatures, IConvertible currentVersion, string synchronizationLanguage, string synchronizationQueryFile, Properties properties, bool isPublishing) {
      // The file is rebuilt from scratch. Only the elements recognized below are carried over from
      // the old file.
      writer.WriteStartDocument(true);
      writer.WriteStartElement(_synchronizationDataNodeTag);
      bool writen = false;
      if (inputFile != null) {
        // Records that the current client's old Properties node was replaced, so the properties
        // are not written a second time at the end of its node.
        bool properties_writen = false;
        using (XmlTextReader reader = new XmlTextReader(inputFile)) {
          reader.XmlResolver = null;
          // Read elements until the tag SynchronizationData is found.
          reader.MoveToContent();
          // if the file exists, read the content.
          reader.ReadStartElement();
          // True when a client synchronization node matches the one that must be written.
          bool nodeOfTheCurrentClient = false; 
          // The root start tag was consumed above. The root's end tag matches no case, because the
          // new root is closed after the loop.
          while (reader.Read()) {
            XmlNodeType nType = reader.NodeType;
            switch (nType) {
              case XmlNodeType.Element:
                // Child elements not named in these cases are not copied, which is how unknown
                // tags are dropped.
                switch (reader.LocalName) {
                  // Every client node is written again with its Client attribute. Only the node
                  // whose attribute equals the normalized client name, compared ordinally, has its
                  // content rewritten.
                  case _synchronizationStatusNodeTag:
                    reader.MoveToAttribute(_clientAttributeTag);
                    reader.ReadAttributeValue();
                    string s = reader.Value;
                    writer.WriteStartElement(_synchronizationStatusNodeTag);
                    writer.WriteAttributeString(_clientAttributeTag, s);
                    // The synchronization must be written only for nodes defining clients.
                    nodeOfTheCurrentClient = string.CompareOrdinal(clientName, s) == 0;
                    break;
                  case _languageNodeTag:
                    // For the current client the old Language and QueryFile values are replaced.
                    // The query file is written right after the new language, so a node without a
                    // Language element gets no QueryFile either.
                    if (nodeOfTheCurrentClient) {
                      // Do not copy the old node.
                      SaveNode(writer, _languageNodeTag, synchronizationLanguage);
                      // The new query is written only if the query file name is not empty.
                      if (!string.IsNullOrEmpty(synchronizationQueryFile)) {
                        SaveNode(writer, _queryFileNodeTag, synchronizationQueryFile);
                      }
                    }
                    else {
                      // Copy the data of the Team Server client.
                      string s1 = reader.ReadString();
                      SaveNode(writer, _languageNodeTag, s1);
                    }
                    break;
                  case _queryFileNodeTag:
                    if (!nodeOfTheCurrentClient) {
                      // Copy the data of the Team Server client.
                      string s1 = reader.ReadString();
                      SaveNode(writer, _queryFileNodeTag, s1);
                    }
                    // Otherwise do not copy the old node.
                    break;
                  case _propertiesTag:
                    if (nodeOfTheCurrentClient) {
                      if (isPublishing) {
                        // Update writes the new properties and skips the old ones, leaving the
                        // reader on the Properties end tag. When not publishing, the stored
                        // properties are copied unchanged.
                        properties.Update(writer, reader);
                        properties_writen = true;
                      } else {
                        // Copy the data of the Team Server client.
                        writer.WriteNode(reader, true);
                      }
                    } else {
                          // Copy the data of the Team Server client.
                          writer.WriteNode(reader, true);
                      }
                    break;
                  case _versionNodeTag:
                    if (nodeOfTheCurrentClient) {
                      // Write the version values.
                      string s1 = currentVersion.ToString(CultureInfo.InvariantCulture);
                    SaveNode(writer, _versionNodeTag, s1);
                    } else {
                      // Copy the data of the Team Server client.
                      string s1 = reader.ReadString();
                    SaveNode(writer, _versionNodeTag, s1);
                    }
                    break;
                  case _artifactNodeTag:
                    // Only the new artifacts to synchronize may appear in the splitted status file or
                    // just the artifacts from the previous synchronization that are not reported by the driver
                    // (i.e. artifacts that do not need to be synchronized or that are no mor in the VersionBox).
                    if (!nodeOfTheCurrentClient) {
                      writer.WriteNode(reader, true);
                    }
                    break;
                } // switch
                break;
              case XmlNodeType.EndElement:
                switch (reader.LocalName) {
                  case _synchronizationStatusNodeTag:
                    if (nodeOfTheCurrentClient) {
                      writen = true;
                      // Properties are added here only when publishing and the old node had none.
                      // The signatures always come last in the node.
                      if (! properties_writen) {
                        if (isPublishing) {
                          properties.Save(writer);
                        }
                      }
                      foreach (string uid in signatures.Keys) {
                        // writes the new artifacts.
                        SaveArtifactNode(writer, uid, signatures[uid]);
                      }
                    }
                    writer.WriteEndElement();
                    break;
                }
                break;
            } // switch
          }
        }
      }
      // Reached when there was no old file or it had no node for this client, and the new node is
      // appended after all others. Properties are saved here whether or not publishing, so
      // properties must not be null on this path.
      if (!writen) {
        writer.WriteStartElement(_synchronizationStatusNodeTag);
        writer.WriteAttributeString(_clientAttributeTag, clientName);
        SaveNode(writer, _versionNodeTag, currentVersion.ToString(CultureInfo.InvariantCulture));
        // The query file name must be written to get a backward compatibility with the later versions.
        if (!string.IsNullOrEmpty(synchronizationQueryFile)) {
          SaveNode(writer, _queryFileNodeTag, synchronizationQueryFile);
        }
        SaveNode(writer, _languageNodeTag, synchronizationLanguage);
        properties.Save(writer);
        foreach (string uid in signatures.Keys) {
          // writes the new artifacts.
          SaveArtifactNode(writer, uid, signatures[uid]);
        }
        writer.WriteEndElement(); // SynchronizationStatus
      }
      writer.WriteEndElement(); // SynchronizationData
      writer.WriteEndDocument();
      writer.Flush();
    }

    /// <summary>
    /// Saves the informations of an artifact.
    /// </summary>
    /// <param name="writer">The writer.</param>
    /// <param name="uid">The uid of the artifact.</param>
    /// <param name="info">The informations.</param>
    private static void SaveArtifactNode(XmlWriter writer, string uid, StatusInfo info) {
      writer.WriteStartElement(_artifactNodeTag);
      writer.WriteAttributeString(_uidAttributeTag, uid);
      // A null signature leaves its element out, and ReadSignature reads that back as null.
      if (info.ServerSignature != null) {
        SaveNode(writer, _serverSignatureNodeTag, info.ServerSignature);
      }
      if (info.ClientSignature != null) {
        SaveNode(writer, _clientSignatureNodeTag, info.ClientSignature);
      }
      writer.WriteEndElement(); // _artifactNodeTag
    }

    /// <summary>
    /// Saves a node.
    /// </summary>
    /// <param name="writer">The writer to use.</param>
    /// <param name="tag">The tag of the node to create.</param>
    /// <param name="value">The value to write.</param>
    private static void SaveNode(XmlWriter writer, string tag, string value) {
      writer.WriteStartElement(tag);
      writer.WriteString(value);
      writer.WriteEndElement();
    }

    /// <summary>
    /// Merge result of the sequential analysis of containers.
    /// </summary>
    /// <remarks>
    /// Merge results of the sequential analysis of containers.
    /// </remarks>
    /// <param name="containers">Containers to analyze.</param>
    /// <param name="signatures">Signatures of reference.</param>
    /// <param name="addedArtifacts">The new artifacts.</param>
    /// <param name="modifiedArtifacts">The signatures of the modified artifacts.</param>
    /// <param name="unchangedArtifacts">The unchanged artifacts.</param>
    internal static void Analyze(List<string> containers, Dictionary<string, StatusInfo> signatures, Dictionary<string, string> addedArtifacts, Dictionary<string, string> modifiedArtifacts, List<string> unchangedArtifacts) {
      foreach (string file in containers) {
        string extension = Path.GetExtension(file);
        // The switch compares case-sensitively, so ".BLX" or any other extension is skipped
        // without error.
        switch (extension) {
          case ".blx":
            AnalyzeBlx(file, signatures, addedArtifacts, modifiedArtifacts, unchangedArtifacts);
            break;
          case ".dtx":
            AnalyzeDtx(file, signatures, addedArtifacts, modifiedArtifacts, unchangedArtifacts);
            break;
          case ".rfx":
            AnalyzeRfx(file, signatures, addedArtifacts, modifiedArtifacts, unchangedArtifacts);
            break;
        }
      }
    }

    /// <summary>
    /// Analyzes a RuleSet (BLX container).
    /// </summary>
    /// <param name="file">The file to analyze.</param>
    /// <param name="signatures">The reference signatures.</param>
    /// <param name="addedArtifacts">The new artifacts.</param>
    /// <param name="modifiedArtifacts">The signatures of the modified artifacts.</param>
    /// <param name="unchangedArtifacts">The unchanged artifacts.</param>
    private static void AnalyzeBlx(string file, IDictionary<string, StatusInfo> signatures, IDictionary<string, string> addedArtifacts, IDictionary<string, string> modifiedArtifacts, ICollection<string> unchangedArtifacts) {
      using (XmlTextReader reader = new XmlTextReader(file)) {
      // Whitespace is kept in the fragment read below, and GetSignature removes it again before
      // computing the signature.
      reader.WhitespaceHandling = WhitespaceHandling.All;
      reader.XmlResolver = null;
      reader.MoveToContent();
      while (reader.Read()) {
        XmlNodeType nType = reader.NodeType;
        if (nType == XmlNodeType.Element && reader.LocalName == "Rule") {
          // Rule elements in any other namespace are ignored.
          if (reader.NamespaceURI == "http://schemas.ilog.com/Rules/1.1/RuleLanguage" ||
            reader.NamespaceURI == "http://schemas.ilog.com/Rules/3.0/RuleLanguage" ||
            reader.NamespaceURI == "http://schemas.ilog.com/Rules/7.0/RuleLanguage"
           ) {
            // this element is already XML normalize
            SignatureInfo info = SignatureInfo.GetSignatureInfo(reader, reader.ReadOuterXml());
            // A uid absent from the reference map is added. A differing server signature means
            // modified, otherwise unchanged, and the client signature is never compared. A
            // repeated uid overwrites in the two maps but appears twice in the unchanged list.
            if (!signatures.ContainsKey(info.Uid)) {
              addedArtifacts[info.Uid] = info.Signature;
            }
            else if (string.CompareOrdinal(signatures[info.Uid].ServerSignature, info.Signature) != 0) {
              modifiedArtifacts[info.Uid] = info.Signature;
            }
            else {
              unchangedArtifacts.Add(info.Uid);
            }
          }
        }
      }
      }
    }

    /// <summary>
    /// Analyzes a decision table.
    /// </summary>
    /// <param name="file">The file to analyze.</param>
    /// <param name="signatures">The reference signatures.</param>
    /// <param name="addedArtifacts">The new artifacts.</param>
    /// <param name="modifiedArtifacts">The signatures of the modified artifacts.</param>
    /// <param name="unchangedArtifacts">The unchanged artifacts.</param>
    private static void AnalyzeDtx(string file, IDictionary<string, StatusInfo> signatures, IDictionary<string, string> addedArtifacts, IDictionary<string, string> modifiedArtifacts, ICollection<string> unchangedArtifacts) {
      using (XmlTextReader reader = new XmlTextReader(file)) {
      reader.WhitespaceHandling = WhitespaceHandling.All;
      reader.XmlResolver = null;
      reader.MoveToContent();
      // Only the root element is examined, so a file yields at most one decision table.
      if (reader.LocalName == "DecisionTable") {
        if (reader.NamespaceURI == "http://schemas.ilog.com/Rules/1.1/DecisionTable" ||
          reader.NamespaceURI == "http://schemas.ilog.com/Rules/3.0/DecisionTable" ||
          reader.NamespaceURI == "http://schemas.ilog.com/Rules/7.0/DecisionTable"
        ) {
          SignatureInfo info = SignatureInfo.GetSignatureInfo(reader, reader.ReadOuterXml());
          if (!signatures.ContainsKey(info.Uid)) {
            addedArtifacts[info.Uid] = info.Signature;
          }
          else if (string.CompareOrdinal(signatures[info.Uid].ServerSignature, info.Signature) != 0) {
            modifiedArtifacts[info.Uid] = info.Signature;
          }
          else {
            unchangedArtifacts.Add(info.Uid);
          }
        }
      }
      }
    }

    /// <summary>
    /// Analyzes a ruleflow (RFX container).
    /// </summary>
    /// <param name="file">The file to analyze.</param>
    /// <param name="signatures">The reference signatures.</param>
    /// <param name="addedArtifacts">The new artifacts.</param>
    /// <param name="modifiedArtifacts">The signatures of the modified artifacts.</param>
    /// <param name="unchangedArtifacts">The unchanged artifacts.</param>
    private static void AnalyzeRfx(string file, IDictionary<string, StatusInfo> signatures, IDictionary<string, string> addedArtifacts, IDictionary<string, string> modifiedArtifacts, ICollection<string> unchangedArtifacts) {
      using (XmlTextReader reader = new XmlTextReader(file)) {
      reader.WhitespaceHandling = WhitespaceHandling.All;
      reader.XmlResolver = null;
      reader.MoveToContent();
      // A Ruleflows root may hold several ruleflows. Any other root is checked as a single
      // Ruleflow.
      if (reader.LocalName == "Ruleflows") {
        while (reader.Read()) {
          AnalyzeRuleflowNode(reader, signatures, addedArtifacts, modifiedArtifacts, unchangedArtifacts);
        }
      }
      else {
        AnalyzeRuleflowNode(reader, signatures, addedArtifacts, modifiedArtifacts, unchangedArtifacts);
      }
      }
    }

    /// <summary>
    /// Analyzes a node of a Ruleflow Xml document.
    /// </summary>
    /// <param name="reader">The valid reader.</param>
    /// <param name="signatures">The reference signatures.</param>
    /// <param name="addedArtifacts">The new artifacts.</param>
    /// <param name="modifiedArtifacts">The signatures of the modified artifacts.</param>
    /// <param name="unchangedArtifacts">The unchanged artifacts.</param>
    private static void AnalyzeRuleflowNode(XmlTextReader reader, IDictionary<string, StatusInfo> signatures, IDictionary<string, string> addedArtifacts, IDictionary<string, string> modifiedArtifacts, ICollection<string> unchangedArtifacts) {
      // Called for every node under a Ruleflows root. Nodes that are not Ruleflow elements in one
      // of the three namespaces are passed over.
      if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "Ruleflow") {
        if (reader.NamespaceURI == "http://schemas.ilog.com/Rules/1.1/Ruleflow" ||
          reader.NamespaceURI == "http://schemas.ilog.com/Rules/3.0/Ruleflow" ||
          reader.NamespaceURI == "http://schemas.ilog.com/Rules/7.0/Ruleflow"
         ) {
          SignatureInfo info = SignatureInfo.GetSignatureInfo(reader, reader.ReadOuterXml());
          if (!signatures.ContainsKey(info.Uid)) {
            addedArtifacts[info.Uid] = info.Signature;
          }
          else if (string.CompareOrdinal(signatures[info.Uid].ServerSignature, info.Signature) != 0) {
            modifiedArtifacts[info.Uid] = info.Signature;
          }
          else {
            unchangedArtifacts.Add(info.Uid);
          }
        }
      }
    }

    #endregion

    #region Signature

    /// <summary>
    /// This class type defines how to read an artifact signature from a
    /// rule element
    /// </summary>
    private class SignatureInfo {

      #region Fields

      /// <summary>
      /// The uid of the artifact.
      /// </summary>
      private readonly string _uid;

      /// <summary>
      /// The signature of the artifact.
      /// </summary>
      private readonly string _signature;
      #endregion

      #region Constructors and Destructors
      
      /// <summary>
      /// Builds a signature.
      /// </summary>
      /// <param name="uid">The uid of the artifact.</param>
      /// <param name="signature">The signature of the artifact.</param>
      private SignatureInfo(string uid, string signature) {
        _uid = uid;
        _signature = signature;
      }
      #endregion

      #region Properties
      
      /// <summary>
      /// The uid of the artifact.
      /// </summary>
      public string Uid
      {
        get { return _uid; }
      }
      
      /// <summary>
      /// The signature of the artifact.
      /// </summary>
      public string Signature
      {
        get { return _signature; }
      }
      #endregion

      #region Public methods
      
      /// <summary>
      /// Returns a new signature.
      /// </summary>
      /// <param name="reader">For the namespace's context.</param>
      /// <param name="xmlRuleFragment">The node that must have a signature.</param>
      internal static SignatureInfo GetSignatureInfo(XmlTextReader reader, string xmlRuleFragment) {
        // The uid and the signature come from the same serialized fragment, each read through its
        // own reader.
        string uid = GetArtifactUid(reader, xmlRuleFragment);
        string signature = GetSignature(reader, xmlRuleFragment);
        return new SignatureInfo(uid, signature);
      }
      #endregion

      #region Private static methods
      /// <summary>
      /// Computes the signature of the rules to use.
      /// </summary>
      /// <param name="refReader">For the parser's context.</param>
      /// <param name="xmlRuleFragment">The XML rules file to analyze.</param>
      private static string GetSignature(XmlTextReader refReader, string xmlRuleFragment) {
        XmlNamespaceManager mgr = new XmlNamespaceManager(refReader.NameTable);
        // The fragment is parsed with the outer reader's name table, xml:lang, xml:space and
        // encoding, so it is read in the same context as the file it came from.
        XmlParserContext ctx = new XmlParserContext(
          refReader.NameTable,
          mgr,
          refReader.XmlLang,
          refReader.XmlSpace,
          refReader.Encoding);
        XmlTextReader textReader = new XmlTextReader(xmlRuleFragment, XmlNodeType.Element, ctx);
        // The fragment was read with all whitespace kept. Dropping whitespace nodes here makes the
        // signature ignore indentation and line breaks, so a rule that was only reformatted keeps
        // its signature and is reported unchanged.
        textReader.WhitespaceHandling = WhitespaceHandling.None;
        textReader.MoveToContent();
        return SignatureUtility.ComputeSignature(textReader.ReadOuterXml());
      }
      
      /// <summary>
      /// Returns the inner XML of the first Uuid element in the 1.1 Properties namespace anywhere
      /// in the fragment, or null when there is none. ReadInnerXml keeps markup and entity escapes
      /// as written.
      /// </summary>
      private static string GetArtifactUid(XmlTextReader refReader, string xmlRuleFragment) {
        XmlNamespaceManager mgr = new XmlNamespaceManager(refReader.NameTable);
        XmlParserContext ctx = new XmlParserContext(
          refReader.NameTable,
          mgr,
          refReader.XmlLang,
          refReader.XmlSpace,
          refReader.Encoding);
        XmlTextReader textReader = new XmlTextReader(xmlRuleFragment, XmlNodeType.Element, ctx);
        textReader.MoveToContent();

        //Search properties:Uuid to get the uuid);
        string uuid = null;
        bool stop = false;
        // The stop flag ends the scan after the first match.
        for (; textReader.Read() && ! stop; ) {
          XmlNodeType nType = textReader.NodeType;
          if (nType == XmlNodeType.Element
            && textReader.LocalName == "Uuid"
            && textReader.NamespaceURI == "http://schemas.ilog.com/Rules/1.1/Properties") {
            uuid = textReader.ReadInnerXml();
            stop = true;
          }
        }
        textReader.Close();

        return uuid;
      }

      /// <summary>
      /// Prints the uid and the signature of the artifact to a string.
      /// </summary>
      /// <returns>
      /// The artifact following the pattern:
      /// <code>Artifact Uid="uid" Signature="signature"</code>
      /// </returns>
      public override string ToString() {
        return string.Format(CultureInfo.InvariantCulture, "Artifact Uid=\"{0}\" Signature=\"{1}\"", _uid, _signature);
      }
      #endregion
    }
    #endregion

    #region Job Properties
    /// <summary>
    /// This class type defines a dictionnary to store and dislpay
    /// Decision Center Job Properties.
    /// </summary>
    public class Properties {
      #region Properties
      private readonly Dictionary<string, string> _properties;
      #endregion

      #region Constructor
      /// Builds an empty property map.
      public Properties() {
        _properties = new Dictionary<string, string>();
      }
      /// Builds a property from a Dictiorary<string, string>.
      /// <param name="properties">the properties map.</param>
      public Properties(IDictionary<string, string> properties) {
        // The entries are copied, so later changes to the source map do not reach this object.
        _properties = new Dictionary<string, string>(properties);
      }
      #endregion

      #region Operator
      /// <summary>
      /// Get or set a property value corresponding to a key.
      /// </summary>
      /// <param name="key">The key parameter is used to set or get a property value.</param>
      /// <returns>The property value corresponding to the key.</returns>
      public string this[string key] {
        get {
          // A missing key gives null rather than KeyNotFoundException. The setter adds or
          // overwrites.
          if (!_properties.ContainsKey(key)) {
            return null;
          }
          return _properties[key];
        }
        set { _properties[key] = value; }
      }
      #endregion

      #region Methods
      /// <summary>
      /// Save the property to status file.
      /// </summary>
      /// <param name="writer">the writer corresponding to the current status file.</param>
      public void Save(XmlWriter writer) {
        SaveProperties(writer);
      }
      /// <summary>
      /// Save the property to status file.
      /// </summary>
      /// <param name="writer">the writer corresponding to the current status file.</param>
      private void SaveProperties(XmlWriter writer) {
        writer.WriteStartElement(_propertiesTag);
        // Entries are written in dictionary enumeration order, not sorted.
        foreach (string key in _properties.Keys) {
          writer.WriteStartElement(_propertyTag);
          writer.WriteAttributeString("Name", key);
          writer.WriteValue(_properties[key]);
          writer.WriteEndElement();
        }
        writer.WriteEndElement();
      }
      /// <summary>
      /// Update the properties in the status file.
      /// <param name="writer">The writer corresponding to the current status file.</param>
      /// <param name="reader">The reader used to read the previous properties nodes.</param>
      /// </summary>
      public void Update(XmlWriter writer, XmlReader reader) {
        SaveProperties(writer);
        // The new set is written first, then the old children are read past up to the Properties
        // end tag, leaving the reader there for the caller's loop. An empty Properties element has
        // no end tag, so nothing is skipped.
        if (!reader.IsEmptyElement) { // we must read the input file.
          while (reader.Read()) {
            XmlNodeType nType = reader.NodeType;
            if (nType == XmlNodeType.EndElement && reader.LocalName == _propertiesTag) {
              return;
            }
          }
        }
      }
      #endregion
    }
    #endregion
  }
}
