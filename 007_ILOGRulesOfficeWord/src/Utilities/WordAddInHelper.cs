using ILOG.Rules.Office.Common;
using ILOG.Rules.Office.Word.Properties;
using ILOG.Rules.Parser;
using ILOG.Rules.Xml;
using ILOG.Views.Internal;
using Microsoft.Office.Interop.Word;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Drawing;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using ILOG.Diagrammer.GraphLayout;
using ILOG.Diagrammer;
using ILOG.Rules.Blx.Office;
using ILOG.Rules.Brl;
using ILOG.Rules.Model;

namespace ILOG.Rules.Office.Word.Utilities
{
    #region ContentControhHierarchy

    /// <summary>
    /// Represents the hierarchy of content controls.
    /// </summary>
    internal class ContentControlHierarchy : IEnumerable<ContentControlNode>
    {
        private readonly ContentControlNode _root;
        private readonly Dictionary<String, ContentControlNode> _nodes;

        private ContentControlHierarchy(ContentControlNode root, Dictionary<String, ContentControlNode> nodes)
        {
            _root = root;
            _nodes = nodes;
        }

        /// <summary>
        /// Gets the root node.
        /// </summary>
        public ContentControlNode Root
        {
            get { return _root; }
        }

        /// <summary>
        /// Gets the content control node identified by id.
        /// </summary>
        /// <param name="id">The content control id.</param>
        /// <returns>The content control node.</returns>
        public ContentControlNode this[String id]
        {
            get
            {
                ContentControlNode result;
                // An unknown id gives null rather than throwing.
                _nodes.TryGetValue(id, out result);
                return result;
            }
        }

        /// <summary>
        /// Creates the content control hierarchy for the document.
        /// </summary>
        /// <param name="document">The word document.</param>
        /// <returns>The content control hierarchy.</returns>
        public static ContentControlHierarchy CreateHierarchy(Document document)
        {
            return CreateHierarchy(document.ContentControls.Cast<ContentControl>());
        }

        /// <summary>
        /// Creates the content control hierarcht for the specified enumeration of content controls.
        /// </summary>
        /// <param name="controls"></param>
        /// <returns>The content control hierarchy.</returns>
        public static ContentControlHierarchy CreateHierarchy(IEnumerable<ContentControl> controls)
        {
            Dictionary<string, ContentControlNode> nodes = new Dictionary<string, ContentControlNode>();

            // Creates the node for each content control.
            foreach (ContentControl ctrl in controls)
            {
                // A control whose Tag, ID or parent cannot be read through COM is left out of the
                // hierarchy, so the indexer returns null for it.
                try
                {
                    ContentControlNode node = new ContentControlNode(ctrl);
                    // Duplicate IDs make Add throw an ArgumentException, which is not caught here;
                    // only COM failures while reading a control skip that control.
                    nodes.Add(node.ControlId, node);
                }
                catch(System.Runtime.InteropServices.COMException)
                {
                    // nothing
                }
            }

            // Build hierarchy.
            ContentControlNode root = new ContentControlNode(null);
            ContentControlNode parent;
            // Children attach in dictionary order, not document order, so sibling order in
            // Children is not guaranteed.
            foreach (var node in nodes.Values)
            {
                if (node.ParentControlId == null)
                {
                    root.AddChild(node);
                }
                else if (nodes.TryGetValue(node.ParentControlId, out parent))
                {
                    parent.AddChild(node);
                }
            }

            // Build the content control hierarchy.
            return new ContentControlHierarchy(root, nodes);
        }

        #region IEnumerable<ContentControlNode> Members

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>A System.Collections.Generic.IEnumerator&lt;ContentControlNode&gt; that can be used to iterate through the collection.</returns>
        public IEnumerator<ContentControlNode> GetEnumerator()
        {
            // Enumeration covers every stored node, including those not attached under Root, and
            // never yields the root itself.
            return _nodes.Values.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }

    /// <summary>
    /// Represents a content control node.
    /// </summary>
    internal class ContentControlNode
    {
        private readonly ContentControl _control;
        private readonly string _controlTag;
        private readonly string _controlId;
        private readonly string _parentControlId;

        /// <summary>
        /// Stays null until the first AddChild, so Children is null for a leaf rather than empty.
        /// </summary>
        private List<ContentControlNode> _children;

        /// <summary>
        /// Gets the parent node.
        /// </summary>
        public ContentControlNode Parent { get; private set; }

        /// <summary>
        /// Gets the collection of children.
        /// </summary>
        public IEnumerable<ContentControlNode> Children { get { return _children; } }

        /// <summary>
        /// A null control builds the synthetic root; the tag, id and parent id are read once here,
        /// so later changes in the document are not reflected.
        /// </summary>
        public ContentControlNode(ContentControl control)
        {
            _control = control;
            if (control != null)
            {
                _controlTag = control.Tag;
                _controlId = control.ID;

                ContentControl parentCtrl = control.ParentContentControl;
                _parentControlId = parentCtrl != null ? parentCtrl.ID : null;
            }
        }

        /// <summary>
        /// Gets the content control.
        /// </summary>
        public ContentControl Control
        {
            get { return _control; }
        }

        /// <summary>
        /// Gets the content control tag.
        /// </summary>
        public string ControlTag
        {
            get { return _controlTag; }
        }

        /// <summary>
        /// Gets the content control id.
        /// </summary>
        public string ControlId
        {
            get { return _controlId; }
        }

        /// <summary>
        /// Gets the parent control node id. 
        /// </summary>
        public string ParentControlId
        {
            get { return _parentControlId; }
        }

        /// <summary>
        /// Adds a child node.
        /// </summary>
        /// <param name="childNode">The child node.</param>
        internal void AddChild(ContentControlNode childNode)
        {
            if (_children == null)
            {
                _children = new List<ContentControlNode>();
            }

            // Parent is overwritten, so adding a node under a second parent leaves it listed in
            // both child lists.
            childNode.Parent = this;
            _children.Add(childNode);
        }
    }

    #endregion

    internal static class WordAddInUtilities
    {
        #region The xml namespace prefixes.

        /// <summary>
        /// Open XML package namespace URI, prefix:pkg.
        /// </summary>
        public const String OpenXmlPackageNamespaceUri = "http://schemas.microsoft.com/office/2006/xmlPackage";
        /// <summary>
        /// Package relationship namespace URI, prefix:rel.
        /// </summary>
        public const String PackageRelNamespaceUri = "http://schemas.openxmlformats.org/package/2006/relationships";
        /// <summary>
        /// Relationship namespace URI.
        /// </summary>
        public const String RelationshipsNamespaceUri = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
        /// <summary>
        /// Picture namespace URI.
        /// </summary>
        public const String PictureNamespaceUri = "http://schemas.openxmlformats.org/drawingml/2006/picture";
        /// <summary>
        /// Drawing namespace URI.
        /// </summary>
        public const String DrawingNamespaceUri = "http://schemas.openxmlformats.org/drawingml/2006/main";
        /// <summary>
        /// WordML namespace URI.
        /// </summary>
        public const string WordMLNamespaceUri = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";

		#endregion

        #region Some useful methods to analyse/modify the Word OpenXml package.
        /// <summary>
        /// Builds the OpenXml fragment from the provided WordML fragment.
        /// </summary>
        /// <param name="wordMLFragment">The WordML fragment.</param>
        public static String CreateXmlPackageFragment(String wordMLFragment)
        {
            // The resource is a format string with a {0} placeholder; any braces in wordMLFragment
            // itself pass through unchanged because they are an argument, not the format.
            return String.Format(CultureInfo.InvariantCulture,
                                 Resources.WordXmlPackageFragment,
                                 wordMLFragment);
        }

        /// <summary>
        /// Finds the first a:blip of a picture under the control's content; null when the control
        /// holds no drawing.
        /// </summary>
        private static XmlElement GetPictupreBlipElt(XmlElement pictureControl)
        {
            XmlNamespaceManager nsManager = new XmlNamespaceManager(pictureControl.OwnerDocument.NameTable);

            // Add the namespace prefix bindings to use.
            nsManager.AddNamespace("w", WordMLNamespaceUri);
            nsManager.AddNamespace("pic", PictureNamespaceUri);
            nsManager.AddNamespace("rel", PackageRelNamespaceUri);
            nsManager.AddNamespace("a", DrawingNamespaceUri);

            // Only the first matching blip is found, so with several pictures in one control just
            // the first is read or changed.
            return pictureControl.SelectSingleNode("./w:sdtContent//w:r/w:drawing//pic:pic/pic:blipFill/a:blip",
                                                   nsManager) as XmlElement;
        }
        
        /// <summary>
        /// Sets the relationship id associated with a picture inside an images content control.
        /// </summary>
        /// <param name="pictureControl">The images content control Xml element.</param>
        /// <param name="relId">The relationship id.</param>
        public static void SetPictureRelId(this XmlElement pictureControl, String relId)
        {
            XmlElement blip = GetPictupreBlipElt(pictureControl);
            if (blip != null)
            {
                // Sets r:embed in the relationships namespace; does nothing when no blip exists.
                blip.SetAttribute("embed", RelationshipsNamespaceUri, relId);
            }
        }

        /// <summary>
        /// Gets the relationship id associated with a picture inside an images content control.
        /// </summary>
        /// <param name="pictureControl">The images content control Xml element.</param>
        /// <returns>The rel id.</returns>
        public static String GetPictureRelId(this XmlElement pictureControl)
        {
            XmlElement blip = GetPictupreBlipElt(pictureControl);
            if (blip == null)
            {
                return null;
            }

            // GetAttribute returns an empty string, not null, when the blip has no embed
            // attribute.
            return blip.GetAttribute("embed", RelationshipsNamespaceUri);
        }

        /// <summary>
        /// Gets parts within the Open Xml package.
        /// </summary>
        /// <param name="openXmlPackage">The Open Xml package.</param>
        /// <param name="partName">The part name.</param>
        /// <returns>the part.</returns>
        public static XmlElement GetPart(this XmlDocument openXmlPackage, String partName)
        {
            XmlNamespaceManager nsManager = new XmlNamespaceManager(openXmlPackage.NameTable);

            // Add the Word WordProcessingML and Windows Open Xml Package namespace prefix bindings to use.
            nsManager.AddNamespace("pkg", OpenXmlPackageNamespaceUri);
            nsManager.AddNamespace("w", WordMLNamespaceUri);
            
            // Build the full path from a partial one.
            String partPath = String.Format(CultureInfo.InvariantCulture, "pkg:part[@pkg:name='{0}']", partName);
            // Searches only direct pkg:part children of the package root; returns null when no
            // part has that name.
            return openXmlPackage.DocumentElement.SelectSingleNode(partPath, nsManager) as XmlElement;
        }

        /// <summary>
        /// Gets the relationships.
        /// </summary>
        /// <param name="part">The part</param>
        /// <returns>the relationship element.</returns>
        public static XmlElement GetRelationships(XmlElement part)
        {
            XmlNamespaceManager nsManager = new XmlNamespaceManager(part.OwnerDocument.NameTable);

            // Add the relationship namespace prefix bindings to use.
            nsManager.AddNamespace("pkg", OpenXmlPackageNamespaceUri);
            nsManager.AddNamespace("rel", PackageRelNamespaceUri);

            return part.SelectSingleNode("pkg:xmlData/rel:Relationships", nsManager) as XmlElement;
        }

        /// <summary>
        /// Gets the relationship by its id.
        /// </summary>
        /// <param name="part">The part.</param>
        /// <param name="relId">The relationship id.</param> 
        /// <returns>The relationship.</returns>
        public static XmlElement GetRelationship(XmlElement part, String relId)
        {
            XmlNamespaceManager nsManager = new XmlNamespaceManager(part.OwnerDocument.NameTable);

            // Add the relationship namespace prefix bindings to use.
            nsManager.AddNamespace("pkg", OpenXmlPackageNamespaceUri);
            nsManager.AddNamespace("rel", PackageRelNamespaceUri);

            // Build the full path from a partial one.
            String partPath = String.Format(CultureInfo.InvariantCulture, "pkg:xmlData/rel:Relationships/rel:Relationship[@Id='{0}']", relId);

            return part.SelectSingleNode(partPath, nsManager) as XmlElement;
        }

        /// <summary>
        /// Gets the main Word document part.
        /// </summary>
        /// <param name="openXmlPackage">The Open Xml package.</param>
        /// <returns>The Open Xml document part.</returns>
        public static XmlElement GetMainDocumentPart(XmlDocument openXmlPackage)
        {
            XmlNamespaceManager nsManager = new XmlNamespaceManager(openXmlPackage.NameTable);

            // Add the Word and Windows Open Xml Package namespace prefix bindings to use.
            nsManager.AddNamespace("pkg", OpenXmlPackageNamespaceUri);
            nsManager.AddNamespace("w", WordMLNamespaceUri);

            // Null when the package lacks the main document part or its w:document element.
            return openXmlPackage.DocumentElement.SelectSingleNode("./pkg:part[@pkg:name='/word/document.xml']/pkg:xmlData/w:document", nsManager) as XmlElement;
        }

        /// <summary>
        /// Gets the rule control element.
        /// </summary>
        /// <param name="openXmlPackage">The OpenXML package.</param>
        /// <returns>The rule control element.</returns>
        public static XmlElement GetRuleControlElement(this XmlDocument openXmlPackage)
        {
            XmlElement documentElt = GetMainDocumentPart(openXmlPackage);
            if (documentElt != null)
            {
                List<XmlRuleDocumentArtifact> artifacts = WordDocumentUtilities.SelectRuleArtifacts(documentElt);

                // Only the first rule artifact in document order is returned; later ones are
                // ignored.
                if (artifacts.Count > 0)
                {
                    return artifacts[0].XmlElement;
                }
            }

            return null;
        }

        /// <summary>
        /// Sets the rule control GUID
        /// </summary>
        /// <param name="ruleControlElt">The rule control element.</param>
        /// <param name="ruleGuid">The rule GUID.</param>
        public static void SetRuleControlGuid(XmlElement ruleControlElt, Guid ruleGuid)
        {
            // Replaces the whole tag, marking the control as a BAL rule regardless of its previous
            // artifact type.
            WordMLUtilities.SetContentControlTag(ruleControlElt,
                                                 WordDocumentUtilities.CreateRuleArtifactTag(ruleGuid,
                                                                                             RuleArtifactType.BalRule)); 
        }
        
        /// <summary>
        /// The control itself is excluded; toplevelFirst puts the outermost ancestor first,
        /// otherwise the nearest parent comes first.
        /// </summary>
        private static LinkedList<ContentControl> GetControlParents(ContentControl control, bool toplevelFirst)
        {
            LinkedList<ContentControl> parents = new LinkedList<ContentControl>();

            control = control.ParentContentControl;
            while (control != null)
            {
                if (toplevelFirst)
                {
                    parents.AddFirst(control);
                }
                else
                {
                    parents.AddLast(control);
                }
                control = control.ParentContentControl;
            }

            return parents;
        }
        
        /// <summary>
        /// Gets the rule artifact owning this control
        /// </summary>
        /// <param name="control">The content control</param>
        /// <returns>The rule artifact.</returns>
        public static RuleDocumentArtifact GetOwnerRuleArtifact(RuleDocumentManager documentManager, ContentControl control)
        {
            Guid guid;
            // Searches from the control outward, so the nearest rule or ruleflow ancestor (or the
            // control itself) is found first.
            ContentControl parent = GetParentRuleControl(documentManager, control, false, out guid);
            // Returns an artifact only when that nearest rule control has no rule ancestor; a
            // nested one yields null rather than its outer owner.
            if (parent != null && IsTopLevelRuleControl(parent, out guid))
            {
                return documentManager.GetRuleArtifact(guid);
            }
            return null;
        }

        /// <summary>
        /// Gets the first parent rule control element.
        /// </summary>
        /// <param name="documentManager">The rule document manager.</param>
        /// <param name="control">The content control.</param>
        /// <param name="toplevel">true if only the top level parent is to be returned.</param>
        /// <param name="guid">the rule guid</param>
        /// <returns>The parent rule control; null if none.</returns>
        public static ContentControl GetParentRuleControl(RuleDocumentManager documentManager, ContentControl control, bool toplevel, out Guid guid)
        {
            guid = Guid.Empty;
            
            LinkedList<ContentControl> parents;
            // Top-level mode orders outermost first and appends the control last; otherwise the
            // control is checked first, then parents nearest first.
            if (toplevel)
            {
                parents = GetControlParents(control, true);
                parents.AddLast(control);
            }
            else
            {
                parents = GetControlParents(control, false);
                parents.AddFirst(control);
            }
            
            // Always true, since the control itself was added to the list.
            if (parents.Count > 0)
            {
                foreach (ContentControl parent in parents)
                {
                    // guid is overwritten by each test, so on a null return it holds whatever the
                    // last check wrote.
                    if (IsRuleControl(parent, out guid) || IsRuleflowControl(parent, out guid))
                    {
						return parent;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the top level rule artifact controls.
        /// </summary>
        /// <param name="document"></param>
        /// <returns>The top level rule artifact controls.</returns>
        public static Dictionary<Guid, ContentControl> GetTopLevelRuleArtifactControls(this Document document)
        {
            Dictionary<Guid, ContentControl> topLevelRuleArtifacts = new Dictionary<Guid, ContentControl>();
            Guid guid;
            foreach (ContentControl ctrl in document.ContentControls)
            {
                if (IsTopLevelRuleControl(ctrl, out guid) || IsTopLevelRuleflowControl(ctrl, out guid))
                {
                    // When several top-level controls share a GUID, the first in document order
                    // wins.
                    if (!topLevelRuleArtifacts.ContainsKey(guid))
                    {
                        topLevelRuleArtifacts.Add(guid, ctrl);
                    }
                }
            }
            return topLevelRuleArtifacts;
        }

        /// <summary>
        /// Returns true if the specified content control is a rule artifact container.
        /// </summary>
        /// <param name="control">The content control.</param>
        /// <param name="guid">the rule guid</param>
        /// <returns>true if the specified content control is a rule artifact container.</returns>
        public static bool IsTopLevelRuleControl(ContentControl control, out Guid guid)
        {
            if (IsRuleControl(control, out guid) || IsRuleflowControl(control, out guid))
            {
                // Any rule or ruleflow ancestor makes this control nested, so only the outermost
                // rule-like control counts as top level.
                for (ContentControl parent = control.ParentContentControl;
                     parent != null;
                     parent = parent.ParentContentControl)
                {
                    Guid parentGuid;
                    if (IsRuleControl(parent, out parentGuid) || IsRuleflowControl(parent, out parentGuid))
                    {
                        return false;
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true if the specified content control is a rule artifact container.
        /// </summary>
        /// <param name="control">The content control.</param>
        /// <param name="guid">the rule guid</param>
        /// <returns>True if the specified content control is a rule artifact container.</returns>
        public static bool IsRuleControl(this ContentControl control, out Guid guid)
        {
            return WordDocumentUtilities.IsRuleTag(control.Tag, out guid);
        }

        /// <summary>
        /// Returns true if the specified content control is a top level ruleflow artifact container.
        /// </summary>
        /// <param name="control">The content control.</param>
        /// <param name="guid">the ruleflow guid</param>
        /// <returns>True if the specified content control is a ruleflow artifact container.</returns>
        public static bool IsTopLevelRuleflowControl(ContentControl control, out Guid guid)
        {
            if (IsRuleflowControl(control, out guid))
            {
                // check parenticity
                for (control = control.ParentContentControl; control != null; control = control.ParentContentControl)
                {
                    Guid tmp;
                    if (IsRuleControl(control, out tmp) || IsRuleflowControl(control, out tmp))
                    {
                        // found a parent
                        return false;
                    }
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true if the specified content control is a ruleflow artifact container.
        /// </summary>
        /// <param name="control">The content control.</param>
        /// <param name="guid">the ruleflow guid</param>
        /// <returns>True if the specified content control is a ruleflow artifact container.</returns>
        public static bool IsRuleflowControl(this ContentControl control, out Guid guid)
        {
            return WordDocumentUtilities.IsRuleflowTag(control.Tag, out guid);
        }

        /// <summary>
        /// Returns true if the specified content control is a ruleflow diagram container.
        /// </summary>
        /// <param name="control">The content control.</param>
        /// <returns>True if the specified content control is a ruleflow diagram container.</returns>
        public static bool IsRuleflowDiagramControl(ContentControl control)
        {
            return WordDocumentUtilities.IsRuleflowDiagramTag(control.Tag);
        }

        /// <summary>
        /// Returns true if the specified content control is a rule body container.
        /// </summary>
        /// <param name="control">The content control.</param>
        /// <returns>true if the specified content control is a rule body container.</returns>
        public static bool IsRuleBodyControl(ContentControl control)
        {
            return WordDocumentUtilities.IsRuleBodyTag(control.Tag);
        }

        /// <summary>
        /// Returns true if the specified content control is a rule property container.
        /// </summary>
        /// <param name="control">The content control.</param>
        /// <returns>true if the specified content control is a rule property container.</returns>
        public static bool IsRulePropertyControl(this ContentControl control)
        {
            return WordDocumentUtilities.IsRulePropertyTag(control.Tag);
        }

        /// <summary>
        /// Gets the content control name.
        /// </summary>
        /// <param name="ctrl">the content control.</param>
        /// <returns>The content control name.</returns>
        public static XmlQualifiedName GetControlQName(ContentControl ctrl)
        {
            String name = ctrl.Tag;
            // A control without a tag maps to an empty qualified name instead of failing in the
            // parser.
            if (name == null)
            {
                return new XmlQualifiedName(String.Empty);
            }

            return XmlRuleUtilities.GetQualifiedName(name);
        }

        /// <summary>
        /// Finds the rule artifact content control corresponding to the specified guid.
        /// </summary>
        /// <param name="documentManager"></param>
        /// <param name="guid">The guid.</param>
        /// <returns>The rule artifact content control.</returns>
        public static ContentControl FindRuleArtifactControl(RuleDocumentManager documentManager, Guid guid)
        {
            Guid g;
            // Scans every control in the document, so cost grows with the document's control
            // count; nested and top-level artifacts both match.
            foreach (ContentControl ctrl in documentManager.Document.ContentControls)
            {
                if (IsRuleControl(ctrl, out g) || IsRuleflowControl(ctrl, out g))
                { 
					if (guid == g)
                    {
                        return ctrl;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Finds the rule body content control corresponding to specified rule artifact.
        /// </summary>
        /// <param name="rule">The rule artifact.</param>
        /// <returns>The rule body content control.</returns>
        public static ContentControl FindRuleBodyControl(RuleDocumentArtifact rule)
        {
            ContentControl ctrl = rule.Control;
            if (ctrl != null)
            {
                // Returns the first child control that has a rule body tag.
                foreach (ContentControl child in WordUtilities.GetChildControls(ctrl))
                {
                    if (IsRuleBodyControl(child))
                    {
                        return child;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Finds the ruleflow diagram content control corresponding to specified ruleflow artifact.
        /// </summary>
        /// <param name="ruleflow">The ruleflow artifact.</param>
        /// <returns>The ruleflow body content control.</returns>
        public static ContentControl FindRuleflowDiagramControl(RuleDocumentArtifact ruleflow)
        {
            ContentControl ctrl = ruleflow.Control;
            if (ctrl != null)
            {
                // Scans all document controls and filters by ancestry, so a diagram at any depth
                // under the ruleflow control is found.
                foreach (ContentControl child in ruleflow.DocumentManager.Document.ContentControls)
                {
                    if (IsRuleflowDiagramControl(child) && WordUtilities.IsParentControl(ctrl, child))
                    {
                        return child;
                    }
                }
            }

            return null;
        }
    	#endregion

        /// <summary>
        /// Computes the popup location.
        /// </summary>
        /// <param name="selectedArea">The selected area.</param>
        /// <param name="popupSize">The size of the popup.</param>
        /// <returns></returns>
        public static Point ComputePopupLocation(Rectangle selectedArea, Size popupSize)
        {
            // Uses the working area of the screen holding the selection's top-left corner.
            var screen = UnsafeNativeMethods.GetWorkingArea(new Point(selectedArea.Left, selectedArea.Top));

            // position x 
            int x = Math.Min(screen.Right - popupSize.Width, Math.Max(screen.X, selectedArea.X));

            // position y 
            int y = screen.Bottom < popupSize.Height + selectedArea.Bottom ?
                            Math.Max(screen.Y,
                                     selectedArea.Top - popupSize.Height) : selectedArea.Bottom;

            return new Point(x, y);
        }

        #region Location/size constraints

        /// <summary>
        /// Computes the screen location for the location and  size.
        /// </summary>
        /// <param name="location"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        public static Point ComputeScreenLocation(Point location, Size size)
        {
            return ScreenClamp(new Rectangle(location, size)).Location;
        }

        /// <summary>
        /// Returns rect intersected with the working area of the screen containing its upper left corner.
        /// </summary>
        /// <param name="rect">The rect.</param>
        /// <returns>rect intersected with the working area of the screen containing its upper left corner</returns>
        public static Rectangle ScreenClamp(Rectangle rect)
        {
            Rectangle screen = UnsafeNativeMethods.GetWorkingArea(rect.Location);
            Rectangle result = new Rectangle(rect.Location, rect.Size);
            // A rectangle already inside the working area is returned unchanged.
            if (!screen.Contains(result))
            {
                if (result.Right > screen.Right)
                {
                    // Shifts left to fit, but never past the left edge when the rectangle is wider
                    // than the screen.
                    result.X = Math.Max(screen.Left, screen.Right - result.Width);
                }

                if (result.Left < screen.Left)
                {
                    result.X = screen.Left;
                }

                if (result.Top < screen.Top)
                {
                    result.Y = screen.Top;
                }

                if (result.Bottom > screen.Bottom)
                {
                    // When taller than the screen, the top edge wins and the bottom stays off
                    // screen; the size is never reduced.
                    result.Y = Math.Max(screen.Top, screen.Bottom - result.Height);
                }
            }

            return result;
        }

        #endregion

        #region Translation

        /// <summary>
        /// A parsing error is a template error only when its marker descriptor is a BRL extension
        /// whose category is exactly "template"; errors without a marker never are.
        /// </summary>
        public static bool IsTemplateError(this RuleParsingError error)
        {
            if (error.Marker == null)
                return false;
            else
            {
                var extension = error.Marker.GetDescriptor() as IlrBRLMarkerDescriptorExtension;
                return extension != null && "template".Equals(
                        extension.GetCategory()
                        );
            }

        }
        #endregion
    }
}
