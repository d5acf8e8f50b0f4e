/*
 * Reads and edits parts of an Excel Open XML package through System.IO.Packaging. It finds the
 * workbook, style and calc-chain parts by following relationships, loads and saves styles, lists
 * sheets, deletes a sheet, writes a cell and adds custom XML parts. The editing methods load a
 * part's XML into an XmlDocument with XmlResolver set to null, change it, and write it back by
 * reopening the part stream with FileMode.Create, which replaces the old content. Most lookups
 * swallow exceptions and return null, 0, false or partial results. Sheet deletion and cell writing
 * let exceptions propagate. Deleting a sheet touches the workbook part, its relationships, the
 * worksheet part and the extended-properties part together, so they stay consistent.
 */
namespace ILOG.Rules.TeamServer.Office2007.Excel
{
    using System;
    using System.IO;
    using System.IO.Packaging;
    using System.Windows.Forms;
    using System.Xml;
    using ILOG.Rules.Dtx.Office2007;
    using System.Collections.Generic;
    using System.Text.RegularExpressions;
    using System.Text;

    /// <summary>
    /// The XL utilities.
    /// </summary>
    internal class XLUtilities
    {
        #region Fields

        /// <summary>
        /// The _document relationship type.
        /// </summary>
        private const string _documentRelationshipType = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument";

        /// <summary>
        /// The _style relationship type.
        /// </summary>
        private const string _styleRelationshipType = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/styles";

        /// <summary>
        /// The _calc chain relationship type
        /// </summary>
        private const string _calcChainRelationshipType = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/calcChain";

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="XLUtilities"/> class.
        /// </summary>
        private XLUtilities()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// The get workbook part.
        /// </summary>
        /// <param name="package">
        /// The package.
        /// </param>
        /// <returns>
        /// The <see cref="PackagePart"/>.
        /// </returns>
        internal static PackagePart GetWorkbookPart(Package package)
        {
            // The main document part of a spreadsheet package is the workbook part, so the
            // sheet-listing methods below read their sheet elements from this helper's result.
            PackagePart ret = OpenXmlUtilities.GetMainDocumentPart(package);
            return ret;
        }

        /// <summary>
        /// The get calc chain part.
        /// </summary>
        /// <param name="xlPackage">
        /// The xl package.
        /// </param>
        /// <returns>
        /// The <see cref="PackagePart"/>.
        /// </returns>
        internal static PackagePart GetCalcChainPart(Package xlPackage)
        {
            // The calc chain relationship belongs to the workbook part, not to the package, so the
            // search starts from that part.
            PackagePart mainDocumentPart = OpenXmlUtilities.GetMainDocumentPart(xlPackage);
            PackagePart ret = null;
            try
            {
                // Only the first relationship of this type is used. Relationship targets are
                // relative to their source part, so the target is resolved against the workbook
                // part's URI; for example, "calcChain.xml" from "/xl/workbook.xml" becomes
                // "/xl/calcChain.xml".
                foreach (PackageRelationship relationship in mainDocumentPart.GetRelationshipsByType(_calcChainRelationshipType))
                {
                    var relativePath = PackUriHelper.ResolvePartUri(relationship.SourceUri, relationship.TargetUri);
                    ret = xlPackage.GetPart(relativePath);
                    break;
                }
            }
            catch (Exception)
            {
                // Any failure while reading the relationships or fetching the part gives null, the
                // same result as a workbook with no calc chain, so callers cannot tell the two
                // cases apart.
                return null;
            }
            return ret;
        }

        /// <summary>
        /// The get style part.
        /// </summary>
        /// <param name="xlPackage">
        /// The xl package.
        /// </param>
        /// <returns>
        /// The <see cref="PackagePart"/>.
        /// </returns>
        internal static PackagePart GetStylePart(Package xlPackage)
        {
            PackagePart mainDocumentPart = OpenXmlUtilities.GetMainDocumentPart(xlPackage);
            PackagePart ret = null;
            try
            {
                // This is the same lookup as GetCalcChainPart, but for the styles relationship:
                // the first match wins, and null comes back if there is no match or the lookup
                // fails.
                foreach (PackageRelationship relationship in mainDocumentPart.GetRelationshipsByType(_styleRelationshipType))
                {
                    var relativePath = PackUriHelper.ResolvePartUri(relationship.SourceUri, relationship.TargetUri);
                    ret = xlPackage.GetPart(relativePath);
                    break;
                }

            }
            catch (Exception)
            {
                return null;
            }
            return ret;
        }

        /// <summary>
        /// The initialize styles.
        /// </summary>
        /// <param name="package">
        /// The package.
        /// </param>
        /// <returns>
        /// The <see cref="Styles"/>.
        /// </returns>
        internal static Styles InitializeStyles(Package package)
        {
            Styles ret = new Styles();

            // Existing styles are loaded only when a style part can be read. When GetStylePart
            // returns null, the stream access throws, and the empty catch leaves ret as a fresh
            // Styles.
            try
            {
                PackagePart stylePackage = GetStylePart(package);
                XmlDocument styleDocument = new XmlDocument { XmlResolver = null };
                styleDocument.Load(stylePackage.GetStream());
                ret.Load(styleDocument);
            }
            catch (Exception)
            { }

            // This runs whether or not loading succeeded, so every caller gets the defaults
            // applied on top of whatever was read.
            ret.CreateDefaultStyles();

            return ret;
        }

        /// <summary>
        /// The update style part.
        /// </summary>
        /// <param name="package">
        /// The package.
        /// </param>
        /// <param name="styles">
        /// The styles.
        /// </param>
        /// <returns>
        /// </returns>
        internal static bool UpdateStylePart(Package package, Styles styles)
        {
            PackagePart stylePackage = GetStylePart(package);
            bool ret = true;
            // A package without a style part cannot be updated, so false is returned before any
            // XML is touched.
            if (stylePackage == null) return false;
            try
            {
                XmlDocument styleDocument = new XmlDocument { XmlResolver = null };
                // The current style XML is loaded first, so that Styles.Save writes into the
                // existing document rather than into a blank one.
                styleDocument.Load(stylePackage.GetStream());
                styles.Save(styleDocument);
                // Opening the part stream with FileMode.Create truncates it, so the serialized
                // document replaces the old bytes instead of being written over them.
                styleDocument.Save(stylePackage.GetStream(FileMode.Create, FileAccess.Write));
            }
            catch (Exception)
            {
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// The get excel sheet id.
        /// </summary>
        /// <param name="xlPackage">
        /// The xl package.
        /// </param>
        /// <returns>
        /// </returns>
        internal static Dictionary<int, int> GetExcelSheetId(Package xlPackage)
        {
            // Keys are the 1-based positions of the sheet elements in workbook order, and values
            // are their sheetId attributes; for example, sheets with ids 3 and 1, in that order,
            // give {1:3, 2:1}.
            Dictionary<int, int>  ret = new Dictionary<int, int>();
            try
            {
                PackagePart workbookPart = GetWorkbookPart(xlPackage);
                XmlDocument workbookDocument = new XmlDocument { XmlResolver = null };
                workbookDocument.Load(workbookPart.GetStream());
                XmlNamespaceManager nsmgr = new XmlNamespaceManager(workbookDocument.NameTable);
                nsmgr.AddNamespace("xl", "http://schemas.openxmlformats.org/spreadsheetml/2006/main");
                // If the sheets element is missing, sheets is null, the loop throws, and the catch
                // returns the dictionary empty.
                XmlElement sheets = workbookDocument.SelectSingleNode("//xl:workbook/xl:sheets", nsmgr) as XmlElement;
                int i = 1;
                foreach (XmlNode sheet in sheets.ChildNodes)
                {
                    XmlElement worksheet = (XmlElement) sheet;
                    // GetAttribute returns an empty string for an absent attribute, and
                    // Convert.ToInt32 throws FormatException on it; entries gathered before that
                    // point stay in the returned dictionary.
                    ret[i++] = Convert.ToInt32(worksheet.GetAttribute("sheetId"));
                }
            }
            catch(Exception)
            {
                return ret;
            }
            return ret;
        }

        /// <summary>
        /// Returns the number of child nodes of the workbook's sheets element, or 0 when that
        /// element is missing or reading the workbook fails.
        /// </summary>
        internal static int GetWorksheetNumber(Package xlPackage)
        {
            int ret = 0;
            try
            {
                PackagePart workbookPart = GetWorkbookPart(xlPackage);
                XmlDocument workbookDocument = new XmlDocument { XmlResolver = null };
                workbookDocument.Load(workbookPart.GetStream());
                XmlNamespaceManager nsmgr = new XmlNamespaceManager(workbookDocument.NameTable);
                nsmgr.AddNamespace("xl", "http://schemas.openxmlformats.org/spreadsheetml/2006/main");
                XmlElement sheets = workbookDocument.SelectSingleNode("//xl:workbook/xl:sheets", nsmgr) as XmlElement;
                if (sheets != null)
                {
                    ret = sheets.ChildNodes.Count;
                }
            }
            catch (Exception)
            {
                return 0;
            }
            return ret;
        }

        /// <summary>
        /// Deletes the sheet.
        /// </summary>
        /// <param name="xlPackage">The xl package.</param>
        /// <param name="sheetToDelete">The sheet to delete.</param>
        /// <returns></returns>
        public static bool XLDeleteSheet(Package xlPackage, string sheetToDelete)
        {
            // Becomes true only when the sheet is found, its worksheet part and relationship are
            // removed, and the app part has been updated.
            bool ret = false;
            PackagePart workbookPart = null;

            Uri uriWorkBookPartContent = null;

            // Iterate document parts for the relationship to WorkbookPart part   

            foreach (PackageRelationship relationship in xlPackage.GetRelationshipsByType(_documentRelationshipType))
            {
                // The officeDocument relationship belongs to the package itself, so its target is
                // resolved against the root URI "/". Only the first such relationship is used.
                uriWorkBookPartContent = PackUriHelper.ResolvePartUri(new Uri("/", UriKind.Relative),
                    relationship.TargetUri);
                workbookPart = xlPackage.GetPart(uriWorkBookPartContent);
                break;
            }



            XmlDocument bookDoc = new XmlDocument { XmlResolver = null };
            bookDoc.Load(workbookPart.GetStream());

            XmlNamespaceManager nsmgr = new XmlNamespaceManager(bookDoc.NameTable);
            // The prefix d is bound to whatever namespace the workbook root element uses, so the
            // sheet search does not depend on a fixed SpreadsheetML URI.
            nsmgr.AddNamespace("d", bookDoc.DocumentElement.NamespaceURI);

            XmlNode node = null;
            foreach (XmlElement sheet in bookDoc.SelectNodes("//d:sheet", nsmgr))
            {
                // Names are compared with ordinal, case-sensitive equality, and the first sheet
                // with a matching name is the one removed.
                if (sheet.HasAttribute("name") && sheet.GetAttribute("name") == sheetToDelete)
                {
                    node = sheet;
                    break;
                }
            }
            if (node != null)
            {
                // The attribute is looked up by its qualified name, so it is found only when the
                // workbook XML binds the relationships namespace to the prefix r.
                XmlAttribute worksheetidAttribute = node.Attributes["r:id"];
                if (worksheetidAttribute != null)
                {
                    string wkshtRelId = worksheetidAttribute.Value;

                    PackageRelationship partRelationship = workbookPart.GetRelationship(wkshtRelId);

                    // The relationship target is relative to the workbook part, so it is resolved
                    // against the workbook part's URI to get the worksheet part's absolute URI.
                    Uri partUriWorkSheetPart = PackUriHelper.ResolvePartUri(uriWorkBookPartContent,
                        partRelationship.TargetUri);

                    // The worksheet part is removed first, then the workbook's relationship to it,
                    // then the sheet element, so the saved workbook keeps no reference to the
                    // deleted part.
                    xlPackage.DeletePart(partUriWorkSheetPart);

                    workbookPart.DeleteRelationship(wkshtRelId);

                    node.ParentNode.RemoveChild(node);
                    // The workbook XML is written back only after all three removals, and it
                    // replaces the part's old content.
                    bookDoc.Save(workbookPart.GetStream(FileMode.Create, FileAccess.Write));
                    ret = true;
                }
            }

            // edit app
            if(ret)
                ret = RemoveSheetInAppPart(xlPackage, sheetToDelete);
            
            // The extended-properties part is edited only after a successful deletion, and the
            // result of that edit becomes the method's result.
            return ret;
        }

        /// <summary>
        /// Converts the leading letters of a cell address to a 1-based column number in base 26,
        /// stopping at the first non-letter. For example, "AB12" gives A → 1, then B → 1 × 26 + 2 =
        /// 28. An address that starts with a digit gives 0.
        /// </summary>
        private static int ColumnIndex(string address)
        {
            int n = 0;
            foreach (char ch in address)
            {
                if (!char.IsLetter(ch))
                    break;
                n = n * 26 + (char.ToUpperInvariant(ch) - 'A' + 1);
            }
            return n;
        }

        /// <summary>
        /// Keeps the extended-properties part in step with the workbook after a sheet is removed.
        /// It returns true once the part is saved, whether or not the name was found.
        /// </summary>
        private static bool RemoveSheetInAppPart(Package xlPackage, string sheetToDelete)
        {
            PackagePart appPart = OpenXmlUtilities.GetAppPart(xlPackage);
            XmlDocument appDoc = new XmlDocument { XmlResolver = null };
            appDoc.Load(appPart.GetStream());

            XmlNamespaceManager nsmgr = new XmlNamespaceManager(appDoc.NameTable);
            nsmgr.AddNamespace("xlExtProps", "http://schemas.openxmlformats.org/officeDocument/2006/extended-properties");
            nsmgr.AddNamespace("vt", "http://schemas.openxmlformats.org/officeDocument/2006/docPropsVTypes");

            // The TitlesOfParts vector carries a size attribute beside its entries, so the size is
            // lowered together with the removal of the matching entry.
            XmlElement elem1 = appDoc.DocumentElement.SelectSingleNode("/xlExtProps:Properties/xlExtProps:TitlesOfParts/vt:vector", nsmgr) as XmlElement;
            if (elem1 != null)
            {
                // The new size is the old one minus one, clamped at 0; for example, size "3"
                // becomes "2", and size "0" stays "0".
                int n = Convert.ToInt32(elem1.GetAttribute("size")) - 1;
                if (n < 0)
                    n = 0;

                // search for sheet name
                XmlElement child = null;
                foreach (XmlElement element in elem1.ChildNodes)
                {
                    // Entries are matched by comparing their inner XML with the sheet name. Only
                    // the first match is removed, and nothing in the vector changes when none
                    // matches.
                    if (element.InnerXml.Equals(sheetToDelete))
                    {
                        child = element;
                        break;
                    }
                }
                if (child != null)
                {
                    elem1.SetAttribute("size", n.ToString());
                    elem1.RemoveChild(child);

                    // same thing for heading pairs
                    XmlElement elem2 = appDoc.DocumentElement.SelectSingleNode("/xlExtProps:Properties/xlExtProps:HeadingPairs/vt:vector/vt:variant/vt:i4", nsmgr) as XmlElement;
                    // Only the first vt:i4 count under HeadingPairs is decremented, clamped at 0;
                    // any later count in the pairs is left unchanged.
                    if (elem2 != null)
                    {
                        n = Convert.ToInt32(elem2.InnerText) - 1;
                        if (n < 0)
                            n = 0;
                        elem2.InnerText = n.ToString();
                    }
                }
            }

            // The part is rewritten even when no matching title was found; in that case its
            // content is saved unchanged.
            appDoc.Save(appPart.GetStream(FileMode.Create, FileAccess.Write));

            return true;
        }

        /// <summary>
        /// Opens the workbook file for reading and writing and writes a value element into one
        /// cell, named by sheet and by an A1-style address such as "C5". The cell and its row are
        /// created if they are missing, and the changes reach the file when the using block
        /// disposes the package.
        /// </summary>
        public static void XLGetToCellForWriting(string fileName, string sheetName, string addressName)
        {
            using (Package package = Package.Open(fileName, FileMode.Open, FileAccess.ReadWrite))
            {
                // Unlike XLDeleteSheet, this loop has no break, so every officeDocument
                // relationship of the package is processed.
                foreach (PackageRelationship relationship in package.GetRelationshipsByType(_documentRelationshipType))
                {
                    Uri uriWorkBookPartContent = PackUriHelper.ResolvePartUri(new Uri("/", UriKind.Relative), relationship.TargetUri);
                    PackagePart workbookPart = package.GetPart(uriWorkBookPartContent);

                    XmlDocument bookDoc = new XmlDocument { XmlResolver = null };
                    bookDoc.Load(workbookPart.GetStream());

                    XmlNamespaceManager nsmgr = new XmlNamespaceManager(bookDoc.NameTable);
                    nsmgr.AddNamespace("d", bookDoc.DocumentElement.NamespaceURI);
                    // The prefix w is bound to the SpreadsheetML main namespace for the worksheet
                    // queries. The manager built on the workbook's name table still works there,
                    // because XPath matches by namespace URI.
                    nsmgr.AddNamespace("w", "http://schemas.openxmlformats.org/spreadsheetml/2006/main");

                    XmlNode node = null;
                    foreach (XmlElement sheet in bookDoc.SelectNodes("//d:sheet", nsmgr))
                    {
                        if (sheet.HasAttribute("name") && sheet.GetAttribute("name") == sheetName)
                        {
                            node = sheet;
                            break;
                        }
                    }
                    if (node != null)
                    {
                        XmlAttribute worksheetidAttribute = node.Attributes["r:id"];
                        if (worksheetidAttribute != null)
                        {
                            string wkshtRelId = worksheetidAttribute.Value;

                            PackageRelationship partRelationship = workbookPart.GetRelationship(wkshtRelId);

                            Uri partUriWorkSheetPart = PackUriHelper.ResolvePartUri(uriWorkBookPartContent, partRelationship.TargetUri);

                            PackagePart worksheetPart = package.GetPart(partUriWorkSheetPart);


                            XmlDocument worksheetDoc = new XmlDocument { XmlResolver = null };
                            worksheetDoc.Load(worksheetPart.GetStream());

                            // The cell is found by its r attribute, so the address must match the
                            // stored form exactly, for example "C5" and not "c5".
                            XmlNode cell_node = worksheetDoc.SelectSingleNode(string.Format("//w:sheetData/w:row/w:c[@r='{0}']", addressName), nsmgr);



                            // find the cell
                            if (cell_node == null)
                            {
                                cell_node = worksheetDoc.CreateElement("c", "http://schemas.openxmlformats.org/spreadsheetml/2006/main");

                                cell_node.Attributes.Append(worksheetDoc.CreateAttribute("r"));
                                cell_node.Attributes["r"].Value = addressName;
                                // The regex splits the address into its leading non-digits and the
                                // digits after them, so "C5" yields row "5", which is used to find
                                // or create the row element.
                                Regex cellNameRE = new Regex("^(?<col>\\D+)(?<row>\\d+)");
                                string rowName = cellNameRE.Match(addressName).Result("${row}");

                                cell_node.Attributes.Append(worksheetDoc.CreateAttribute("s"));
                                // The style "0" is the starting value; it is replaced by the row's
                                // own s attribute when the row exists and has one.
                                cell_node.Attributes["s"].Value = "0";//dummy

                                XmlNode row_node = worksheetDoc.SelectSingleNode(string.Format("//w:sheetData/w:row[@r='{0}']", rowName), nsmgr);
                                if (row_node == null)
                                {
                                    // A missing row is created with the parsed row number and
                                    // appended at the end of sheetData, with the new cell inside
                                    // it.
                                    XmlNode sheetDataNode = worksheetDoc.SelectSingleNode("//w:sheetData", nsmgr);
                                    if (sheetDataNode != null)
                                    {
                                        row_node = worksheetDoc.CreateElement("row", "http://schemas.openxmlformats.org/spreadsheetml/2006/main");
                                        row_node.Attributes.Append(worksheetDoc.CreateAttribute("r"));
                                        row_node.Attributes["r"].Value = rowName;
                                        row_node.AppendChild(cell_node);
                                        sheetDataNode.AppendChild(row_node);
                                    }
                                }
                                else
                                {
                                    XmlAttribute styleAtt = (XmlAttribute)row_node.Attributes["s"];
                                    if (styleAtt != null)
                                    {
                                        cell_node.Attributes["s"].Value = styleAtt.Value;
                                    }

                                    XmlNode next_cell = null;
                                    // The new cell goes before the first existing cell with a
                                    // higher column index, or at the end of the row. For example,
                                    // adding "C5" to a row holding B5 and E5 compares 3 with 2 and
                                    // with 5, and inserts before E5.
                                    foreach (XmlNode c in row_node.ChildNodes)
                                    {
                                        if (ColumnIndex(c.Attributes["r"].Value) > ColumnIndex(addressName))
                                        {
                                            next_cell = c;
                                            break;
                                        }
                                    }

                                    if (next_cell == null)
                                    {
                                        row_node.AppendChild(cell_node);
                                    }
                                    else
                                    {
                                        row_node.InsertBefore(cell_node, next_cell);
                                    }
                                }

                            }

                            // An existing value element is reused, and one is appended only when
                            // the cell has none, so an existing value is overwritten rather than
                            // duplicated.
                            XmlNode value_node = cell_node.SelectSingleNode(".//w:v", nsmgr);
                            if (value_node == null)
                            {
                                value_node = worksheetDoc.CreateElement("v", "http://schemas.openxmlformats.org/spreadsheetml/2006/main");
                                cell_node.AppendChild(value_node);
                            }

                            value_node.InnerText = "12345";
                            MessageBox.Show("Value = " + value_node.InnerText);
                            // FileMode.Create truncates the worksheet part before the edited XML
                            // is written to it.
                            worksheetDoc.Save(worksheetPart.GetStream(FileMode.Create, FileAccess.Write));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The xl insert custom xml.
        /// </summary>
        /// <param name="xlPackage">
        /// The xl package.
        /// </param>
        /// <param name="customXML">
        /// The custom xml.
        /// </param>
        public static void XLInsertCustomXml(Package xlPackage, string customXML)
        {
            // Parses the string into a document with external resolution turned off, then passes
            // it to the XmlDocument overload.
            XmlDocument doc = new XmlDocument { XmlResolver = null };
            doc.LoadXml(customXML);
            XLInsertCustomXml(xlPackage, doc);
        }

        /// <summary>
        /// The xl insert custom xml.
        /// </summary>
        /// <param name="xlPackage">
        /// The xl package.
        /// </param>
        /// <param name="xmlDocument">
        /// The xml document.
        /// </param>
        /// <exception cref="InvalidOperationException">
        /// </exception>
        public static void XLInsertCustomXml(Package xlPackage, XmlDocument xmlDocument)
        {
            string partNameString;

            // Probes /customXML/item1, item2 and so on, and takes the first name not already in
            // the package; for example, with item1 and item2 present, the new part is item3.
            int number = 0;
            do
            {
                number++;
                partNameString = string.Format("/customXML/item{0}", number);
                if (xlPackage.PartExists(new Uri(partNameString, UriKind.Relative)))
                {
                    // The search stops once item1000 is also taken, and throws instead of probing
                    // further.
                    if (number == 1000)
                    {
                        throw new InvalidOperationException(TeamServerResources.GetString("UnableToCreateXMLPart"));
                    }
                    continue;
                }

                break;
            } while (true);


            // The new part is created as a custom XML part of the workbook part and tagged with
            // the WorkbookData schema namespace. The document is then written to its stream as
            // UTF-8.
            PackagePart mappingPart = OpenXmlUtilities.CreateCustomXmlPart(OpenXmlUtilities.GetMainDocumentPart(xlPackage),
                                                                           partNameString, new[] { "http://schemas.ilog.com/Rules/3.0/WorkbookData" });
            var writer = new XmlTextWriter(mappingPart.GetStream(), Encoding.UTF8);
            try
            {
                xmlDocument.Save(writer);
                writer.Close();
            }
            finally
            {
                // The writer is disposed even when saving the document throws.
                if (writer != null)
                {
                    writer.Dispose();
                }
            }
        }
        #endregion

    }
}
