/*
 * Reads and builds Open XML packages through System.IO.Packaging, centred on custom XML parts.
 * Lookups start from package-level relationships and turn each relationship into its part through
 * GetTargetPart. GetCustomXmlPart then walks the document part's customXml relationships and picks
 * one by the namespace of its root element. The creation methods first add a relationship from the
 * document part and then create the part it points to; CreateCustomXmlPart also adds a properties
 * part that lists schema namespaces under a GUID item ID. The relationship removers and
 * GetRelationships act on the main document part's own relationships, and FileCopy reports failure
 * through a message string instead of throwing.
 */
using System;
using System.IO;
using System.IO.Packaging;
using System.Xml;
using ILOG.Rules.TeamServer.Office2007;
using System.Collections.Generic;

namespace ILOG.Rules.TeamServer.Office2007
{
    /// <summary>
    /// Open XML utility methods.
    /// </summary>
    public sealed class OpenXmlUtilities 
    {
        /// <summary>
        /// Relationship namespace.
        /// </summary>
        public const string RelationshipsNs = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
        /// <summary>
        /// CustomXML relation type.
        /// </summary>
        public const string CustomXmlRelType = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/customXml";
        /// <summary>
        /// CustomXMLProps relation type.
        /// </summary>
        public const string CustomXmlPropsRelType = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/customXmlProps";
        /// <summary>
        /// Document relation type.
        /// </summary>
        public const string DocumentRelType = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument";
        /// <summary>
        /// Extended properties part relation type.
        /// </summary>
        public const string AppRelType = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/extended-properties";
        /// <summary>
        /// Extended properties part namespace.
        /// </summary>
        public const string ExtendedProperties = "http://schemas.openxmlformats.org/officeDocument/2006/extended-properties";
        /// <summary>
        /// Core properties part namespace.
        /// </summary>
        public const string CoreProperties = "http://schemas.openxmlformats.org/package/2006/metadata/core-properties";
        /// <summary>
        /// DC part namespace.
        /// </summary>
        public const string PurlDcNs = "http://purl.org/dc/elements/1.1/";
        /// <summary>
        /// DC terms part namespace.
        /// </summary>
        public const string PurlTermsNs = "http://purl.org/dc/terms/";
        /// <summary>
        /// Core part relation type.
        /// </summary>
        public const string CoreRelType = "http://schemas.openxmlformats.org/package/2006/relationships/metadata/core-properties";
        /// <summary>
        /// Props part content type.
        /// </summary>
        public const string CustomXMLPropertiesContentType = "application/vnd.openxmlformats-officedocument.customXmlProperties+xml"; 
        /// <summary>
        /// Xml part file extension.
        /// </summary>
        public const string  XmlExtension = ".xml";
        /// <summary>
        /// Props suffix.
        /// </summary>
        public const string Props = "Props";

        /// <summary>
        /// Wordprocessml application.
        /// </summary>
        public const string WordApplication = "Microsoft Office Word";
        /// <summary>
        /// Excel application.
        /// </summary>
        public const string ExcelApplication = "Microsoft Excel";

        /// <summary>
        /// Set as FileCopy's message when the target path is null or empty; that check runs before
        /// the source check.
        /// </summary>
        private const string NoFileProvided = "No File name & path provided";
        /// <summary>
        /// Set as FileCopy's message when the target path is present but the source path is null or
        /// empty.
        /// </summary>
        private const string NoTemplate = "No template provided, case not implemented !";
        /// <summary>
        /// Namespace bound to the ds prefix for every element and attribute written into the
        /// properties part by CreateCustomXmlPart.
        /// </summary>
        private const string CustomXmlPropsNs = "http://schemas.openxmlformats.org/officeDocument/2006/customXml";
        
        /// <summary>
        /// Returns the namespace declared in an open xml file.
        /// </summary>
        public static string GetCustomXmlNamespace(PackagePart customXmlPart)
        {
            // The part is opened read-only, so the part's content is never changed by this lookup.
            Stream stream = customXmlPart.GetStream(FileMode.Open, FileAccess.Read);
            using (XmlReader reader = XmlReader.Create(stream))
            {
                // MoveToContent skips the XML declaration, comments and whitespace, so the
                // namespace is that of the root element; if no element is reached the result is
                // null.
                string ns = (reader.MoveToContent() == XmlNodeType.Element) ? reader.NamespaceURI : null;
                return ns;
            }
        }

        /// <summary>
        /// Gets a resource part by its relationship.
        /// </summary>
        public static PackagePart GetTargetPart(PackageRelationship relationship)
        {
            // The target is resolved against the package root "/", so a target of
            // "/customXml/item1.xml" maps to that part name; a relative target is read as if it
            // came from the root rather than from the source part.
            Uri uri = PackUriHelper.ResolvePartUri(new Uri("/", UriKind.Relative), relationship.TargetUri);
            // GetPart throws if no part exists at the resolved URI, so a relationship must point
            // at an existing part.
            return relationship.Package.GetPart(uri);
        }

        /// <summary>
        /// Returns the CustomXmlPart attached to the document part.
        /// </summary>
        public static PackagePart GetCustomXmlPart(PackagePart documentPart, string namespaceUri)
        {
            // Only relationships of the customXml type on this part are checked, in the order the
            // package returns them; the first part whose root namespace equals namespaceUri is
            // returned.
            foreach (PackageRelationship relationship in documentPart.GetRelationshipsByType(CustomXmlRelType))
            {
                PackagePart part = GetTargetPart(relationship);
                try
                {
                    // The comparison is an exact ordinal string match, so a null namespaceUri
                    // matches a part whose root namespace came back as null.
                    string ns = GetCustomXmlNamespace(part);
                    if (ns == namespaceUri)
                        return part;
                }
                catch
                {
                    // Any exception while reading one part ends the whole search with null; later
                    // relationships are not tried.
                    return null;
                }
            }
            // Reached when the part has no customXml relationships or none of their targets
            // declares the requested namespace.
            return null;
        }

        /// <summary>
        /// Creates a XML part according to the specified relationId.
        /// </summary>
        /// <param name="documentPart">Document part. Can be a MainDocumentPart from WordprocessingML (docx) or WorkbookPart from Spreadsheet (xslx)</param>
        /// <param name="locationUri">XML Part location (uri)</param>
        /// <returns>Package part.</returns>
        public static PackagePart CreatePart(PackagePart documentPart, string locationUri)
        {
            // An empty relId makes the overload below let the package generate the relationship
            // id.
            return CreatePart(documentPart, locationUri, string.Empty);
        }

        /// <summary>
        /// Creates a XML part according to the specified relationId.
        /// </summary>
        /// <param name="documentPart">Document part. Can be a MainDocumentPart from WordprocessingML (docx) or WorkbookPart from Spreadsheet (xslx)</param>
        /// <param name="locationUri">XML Part location (uri)</param>
        /// <param name="relId">Optional relation Id. If not specified, the system will generate one.</param>
        /// <returns>Package part.</returns>
        public static PackagePart CreatePart(PackagePart documentPart, string locationUri, string relId)
        {
            // The extension is appended here, so locationUri is given without it, e.g.
            // "/customXml/item1" becomes "/customXml/item1.xml"; it must be a valid part name
            // starting with "/" for Package.CreatePart to accept it.
            string fullUri = locationUri + XmlExtension; 
            // Null and empty are treated alike: both let CreateRelationship assign the id; a
            // caller-supplied id must be unique among this part's relationships.
            if (relId == null || relId.Equals(string.Empty))
            {
                // The relationship is added before the part exists; the part is created on the
                // next step so the relationship then resolves.
                documentPart.CreateRelationship(new Uri(fullUri, UriKind.Relative), TargetMode.Internal, CustomXmlRelType);
            }
            else
            {
                documentPart.CreateRelationship(new Uri(fullUri, UriKind.Relative), TargetMode.Internal, CustomXmlRelType, relId);
            }
            // Created with content type "text/xml" and maximum compression; creation throws if a
            // part already exists at that URI.
            PackagePart part = documentPart.Package.CreatePart(new Uri(fullUri, UriKind.Relative), "text/xml", CompressionOption.Maximum);
            return part;
        }

        /// <summary>
        /// Creates a CustomXML part.
        /// </summary>
        public static PackagePart CreateCustomXmlPart(PackagePart documentPart, string locationUri, string[] xmlns)
        {
            // A fresh GUID per call gives each new custom XML part a distinct item ID in its
            // properties part.
            Guid gid = Guid.NewGuid();
            return CreateCustomXmlPart(documentPart, locationUri, xmlns, gid);
        }
        
        /// <summary>
        /// Creates a CustomXML part.
        /// </summary>
        public static PackagePart CreateCustomXmlPart(PackagePart documentPart, string locationUri, string[] xmlns, Guid gid)
        {
            string customUri = locationUri + XmlExtension;
            // Example: "/customXml/item1" gives a data part "/customXml/item1.xml" and a
            // properties part "/customXml/item1Props.xml".
            string propUri = locationUri + Props + XmlExtension;

            // The link chain is document part to data part (customXml type), then data part to
            // properties part (customXmlProps type).
            documentPart.CreateRelationship(new Uri(customUri, UriKind.Relative), TargetMode.Internal, CustomXmlRelType);

            // The data part gets content type "application/xml" and the default compression; it is
            // returned empty, for the caller to fill.
            PackagePart customXmlPart = documentPart.Package.CreatePart(new Uri(customUri, UriKind.Relative), "application/xml");
            customXmlPart.CreateRelationship(new Uri(propUri, UriKind.Relative), TargetMode.Internal, CustomXmlPropsRelType);
           
            // The properties part is created from the data part's package, which is the same
            // package as the document part's.
            PackagePart propXmlPart = customXmlPart.Package.CreatePart(new Uri(propUri, UriKind.Relative), CustomXMLPropertiesContentType, CompressionOption.Maximum);

            XmlWriterSettings settings = new XmlWriterSettings {Indent = true};

            // Disposing the writer at the end of the using block flushes the properties XML into
            // the part stream.
            using (XmlWriter writer = XmlWriter.Create(propXmlPart.GetStream(FileMode.Create), settings))
            {
                writer.WriteStartDocument();
                // The ds prefix is bound to CustomXmlPropsNs; every element and attribute of the
                // properties part is written in that namespace.
                writer.WriteStartElement("ds","datastoreItem", CustomXmlPropsNs);
                // The item ID is the GUID in upper case inside braces, e.g. {0A1B...} in the usual
                // 8-4-4-4-12 grouping.
                writer.WriteAttributeString("ds", "itemID", CustomXmlPropsNs, "{" + gid.ToString().ToUpper() + "}");
                writer.WriteStartElement("ds", "schemaRefs", CustomXmlPropsNs);
                // Each entry of xmlns becomes one schemaRef element in order; an empty array
                // leaves schemaRefs empty, while a null array throws here after the parts were
                // already created.
                foreach (string ns in xmlns)
                {
                    writer.WriteStartElement("ds", "schemaRef", CustomXmlPropsNs);
                    writer.WriteAttributeString("ds", "uri", CustomXmlPropsNs, ns);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            return customXmlPart;
        }

        /// <summary>
        /// Only relationships owned by the main document part are searched, not package-level ones.
        /// </summary>
        internal static void RemoveRelationship(Package package, Uri uri)
        {
            PackagePart mainDoc = GetMainDocumentPart(package);
            PackageRelationshipCollection relationShips = mainDoc.GetRelationships();
            foreach (PackageRelationship relationship in relationShips)
            {
                // Uri equality decides the match, so the uri passed must equal the stored target,
                // e.g. relative versus absolute forms differ.
                if (relationship.TargetUri == uri)
                {
                    // Only the first matching relationship is deleted; returning at once also
                    // stops enumerating the collection just changed.
                    mainDoc.DeleteRelationship(relationship.Id);
                    return;
                }
            }
        }

        /// <summary>
        /// The ns argument is compared with the relationship type, not an XML namespace; e.g.
        /// passing CustomXmlRelType yields each customXml relationship id mapped to its target URI.
        /// </summary>
        public static Dictionary<string, Uri> GetRelationships(Package package, string ns)
        {
            Dictionary<string, Uri> relations = new Dictionary<string, Uri>();
            PackagePart mainDoc = GetMainDocumentPart(package);
            PackageRelationshipCollection relationShips = mainDoc.GetRelationships();
            foreach (PackageRelationship relationship in relationShips)
            {
                if (relationship.RelationshipType == ns)
                {
                    // Relationship ids are unique within one part, so Add never meets a duplicate
                    // key here.
                    relations.Add(relationship.Id, relationship.TargetUri);
                }
            }
            return relations;
        }

        /// <summary>
        /// Returns the target URI of the deleted relationship, or null when the main document part
        /// has no relationship with that id.
        /// </summary>
        internal static Uri RemoveRelationship(Package package, string relationshipId)
        {
            PackagePart mainDoc = GetMainDocumentPart(package);
            PackageRelationshipCollection relationShips = mainDoc.GetRelationships();
            foreach (PackageRelationship relationship in relationShips)
            {
                if (relationship.Id == relationshipId)
                {
                    mainDoc.DeleteRelationship(relationshipId);
                    return relationship.TargetUri;
                }
            }
            return null;
        }

        public static void AddXmlns(PackagePart part, string xmlns)
        {
            string dataStoreUri = part.Uri.OriginalString.Replace(OpenXmlUtilities.XmlExtension, OpenXmlUtilities.Props + OpenXmlUtilities.XmlExtension);
            
            PackageRelationshipCollection relationShips = part.GetRelationships();
            
            Uri uri = null;
            foreach (PackageRelationship relationShip in relationShips)
            {
                string fileUri = relationShip.TargetUri.OriginalString;
                if (dataStoreUri.Equals(fileUri))
                {
                    uri = relationShip.TargetUri;
                    break;
                }
            }
            if (uri != null)
            {
                PackagePart dataSource = part.Package.GetPart(uri);
            }
        }

        /// <summary>
        /// Returns the MainDocumentPart of the package.
        /// </summary>
        public static PackagePart GetMainDocumentPart(Package package)
        {
            // Only the first officeDocument relationship at package level is used; null means the
            // package has none.
            foreach (PackageRelationship relationship in package.GetRelationshipsByType(DocumentRelType))
            {
                PackagePart part = GetTargetPart(relationship);
                return part;
            }
            return null;
        }

        /// <summary>
        /// Returns the extended properties part of the document.
        /// </summary>
        public static PackagePart GetAppPart(Package package)
        {
            // Same pattern as GetMainDocumentPart, following the extended-properties relationship
            // type.
            foreach (PackageRelationship relationship in package.GetRelationshipsByType(AppRelType))
            {
                PackagePart part = GetTargetPart(relationship);
                return part;
            }
            return null;
        }

        /// <summary>
        /// Returns the core properties part via the package-level core-properties relationship, or
        /// null when the package has none.
        /// </summary>
        public static PackagePart GetCorePart(Package package)
        {
            foreach (PackageRelationship relationship in package.GetRelationshipsByType(CoreRelType))
            {
                PackagePart part = GetTargetPart(relationship);
                return part;
            }
            return null;
        }

        /// <summary>
        /// Returns true only after a successful copy, leaving message unchanged; on false, message
        /// holds the reason.
        /// </summary>
        internal static bool FileCopy(string sourceFile, string targetFile, ref string message)
        {
            if (!string.IsNullOrEmpty(targetFile))
            {
                if (!string.IsNullOrEmpty(sourceFile))
                {
                    try
                    {
                        // An existing target file is overwritten.
                        File.Copy(sourceFile, targetFile, overwrite:true);
                        return true;
                        
                    }
                    catch (Exception ex)
                    {
                        // Any copy failure (missing source, denied access, bad path) is turned
                        // into its exception message and a false return.
                        message = ex.Message;
                    }
                }
                else
                {
                    message = NoTemplate;
                }
            }
            else
            {
                message = NoFileProvided;
            }            
            return false;
        }
    }
}
