using Microsoft.Office.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using ILOG.Rules.Xml;

namespace ILOG.Rules.Office.Common.Data
{
    /// <summary>
    /// Extension methods to facility work with xml custom parts
    /// </summary>    
    public static class CustomXmlExtensions
    {
        /// <summary>
        /// Finds an attribute with the given name on the node.
        /// </summary>
        public static CustomXMLNode Attribute(this CustomXMLNode node, string attrName)
        {
            // Matching is on BaseName only, so the namespace prefix is ignored. The first match
            // wins, and the result is null when none is found.
            return (from CustomXMLNode n in node.Attributes
                    where n.BaseName == attrName
                    select n).FirstOrDefault();
        }
        /// <summary>
        /// Sets an attribute of the node. creates the attribute if it does not exist, or modifies it if exists.
        /// </summary>
        public static void SetAttribute(this CustomXMLNode node, string attrName, string value)
        {
            CustomXMLNode nValue = node.Attribute(attrName);
            if (nValue == null)
            {
                // A missing attribute is appended with a null namespace, so it is created
                // unqualified.
                node.AppendChildNode(attrName, null, MsoCustomXMLNodeType.msoCustomXMLNodeAttribute, value);
            }
            else
            {
                // An existing attribute is updated in place. No duplicate is created.
                nValue.Text = value;
            }
        }
        /// <summary>
        /// Returns the attribute value as a string.
        /// </summary>
        public static string GetAttribute(this CustomXMLNode node, string attrName)
        {
            CustomXMLNode nValue = node.Attribute(attrName);
            if (nValue != null)
            {
                // Null means the attribute is absent, which keeps it distinct from an attribute
                // present with empty text.
                return nValue.Text;
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Retrieve the value of an attribute, converts it to the given type.
        /// </summary>
        /// <typeparam name="T">the type of the attribute</typeparam>
        /// <param name="node">the containing node</param>
        /// <param name="attrName">the name of the attribute to get</param>
        /// <param name="defaultValue">the value to return if no attribute found.</param>
        /// <returns>the value of the attribute</returns>
        public static T GetAttribute<T>(this CustomXMLNode node, string attrName, T defaultValue)
        {
            CustomXMLNode nva = node.Attribute(attrName);
            if (nva != null)
            {
                // The default applies only when the attribute is absent. Present text, even empty,
                // is always handed to FromXmlString and cast to T.
                return (T)XmlSchemaUtilities.FromXmlString(nva.Text, typeof(T));
            }
            else
            {
                return defaultValue;
            }
        }
        /// <summary>
        /// Returns the value of an element in the parent node, and converts it into the given type
        /// </summary>
        /// <typeparam name="T">The type of the element</typeparam>
        /// <param name="node">the containing node</param>
        /// <param name="eltName">the name of the element</param>
        /// <param name="defaultValue">the value to return if the element does not exist</param>        
        /// <returns>A new object with the converted value</returns>
        public static T GetElementValue<T>(this CustomXMLNode node, string eltName, T defaultValue)
        {
            CustomXMLNode nva = node.Element(eltName);
            if (nva != null)
            {
                // As with attributes, the default covers only a missing element. The first element
                // with that name is the one converted.
                return (T)XmlSchemaUtilities.FromXmlString(nva.Text, typeof(T));
            }
            else
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Returns the custom parts targeting the given namespace
        /// </summary>
        public static IEnumerable<CustomXMLPart> SelectParts(this CustomXMLParts parts, string namespaceUri)
        {
            // Cast is lazy, so the parts are converted to CustomXMLPart only as the caller
            // enumerates them.
            return parts.SelectByNamespace(namespaceUri).Cast<CustomXMLPart>();
        }

        /// <summary>
        /// Returns the first custom part targeting the given namespace
        /// </summary>
        public static CustomXMLPart SelectSinglePart(this CustomXMLParts parts, string namespaceUri)
        {
            // Returns null when no part uses the namespace.
            return parts.SelectParts(namespaceUri).FirstOrDefault();
        }

        /// <summary>
        /// Returns only the child element nodes matching the given name.
        /// </summary>
        public static CustomXMLNode Element(this CustomXMLNode parent, string childName)
        {
            // Only element nodes count. Text, comment and attribute children with the same name
            // are skipped, and the first match wins.
            return (from CustomXMLNode node in parent.ChildNodes
                    where node.NodeType == MsoCustomXMLNodeType.msoCustomXMLNodeElement && node.BaseName == childName
                    select node).FirstOrDefault();
        }

        /// <summary>
        /// Returns only the child element nodes.
        /// </summary>
        public static IEnumerable<CustomXMLNode> Elements(this CustomXMLNode parent)
        {
            // Lazy. The child collection is read when the result is enumerated, not when this is
            // called.
            return from CustomXMLNode node in parent.ChildNodes
                   where node.NodeType == MsoCustomXMLNodeType.msoCustomXMLNodeElement
                   select node;
        }
    }
}
