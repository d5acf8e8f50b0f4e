/*
 * Holds, for one cached type, its XSD type name and namespace together with the XML serializers
 * already built for it, each stored under the attribute overrides that were used to build it.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ILOG.Rules.ExecutionServer.Session.DecisionService
{
    /// <summary>
    /// Cache the serializer and the WebService for decision service execution.
    /// </summary>
    internal class RulesetExecutionTdsCacheObject
    {
        internal Type CachedType
        {
            get;
            private set;
        }

        internal string XsdTypeName
        {
            get;
            private set;
        }
        internal string XsdTypeNameSpace
        {
            get;
            private set;
        }

        internal Dictionary<XmlAttributeOverrides, XmlSerializer> Serializers
        {
            get;
            private set;
        }

        internal RulesetExecutionTdsCacheObject(Type pCachedType, String pXsdTypeName, String pXsdTypeNameSpace)
        {
            this.CachedType = pCachedType;
            this.XsdTypeName = pXsdTypeName;
            this.XsdTypeNameSpace = pXsdTypeNameSpace;
            this.Serializers = new Dictionary<XmlAttributeOverrides, XmlSerializer>();
        }

        /// <summary>
        /// A miss returns null instead of throwing. Building a serializer and adding it to
        /// Serializers is left to callers, which then find it here on later calls with the same
        /// key.
        /// </summary>
        internal XmlSerializer GetSerializer(XmlAttributeOverrides xmlRoot)
        {
            if ((this.Serializers != null) && (this.Serializers.ContainsKey(xmlRoot)))
            {
                return this.Serializers[xmlRoot];
            }
            else
            {
                return null;
            }
        }
    }
}
