/*
 * Binds Hashtable to the `hashMap` element. Writing and reading the entries is done entirely by
 * IlrMapConverter; this class only names the element, lists Hashtable as its type, and builds the
 * empty table that the reader fills.
 */
using System;
using System.Collections;
using ILOG.CoreRuleEngine.Base.Xml.Converter;
using ILOG.CoreRuleEngine.Base.Xml;
using System.Xml;

namespace ILOG.CoreRuleEngine.Base.Xml.Converter
{
    /// <summary>
    /// Converter for instances of <c>System.Collections.Hashtable</c>.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrHashMapConverter : IlrMapConverter
    {
        /// <summary>
        /// Shared element name that GetXmlElement returns.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private static readonly IlrQName XML_ELEMENT = new IlrQName("hashMap");

        /// <summary>
        /// <seealso cref="IlrXmlConverter.GetSupportedClasses()"/>
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override Type[] GetSupportedClasses()
        {
            return new Type[] { typeof(Hashtable) };
        }

        /// <summary>
        /// <seealso cref="IlrXmlConverter.GetXmlElement()"/>
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override IlrQName GetXmlElement()
        {
            return XML_ELEMENT;
        }

        /// <summary>
        /// <seealso cref="IlrMapConverter.CreateInstance(int)"/>
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected internal override IDictionary CreateInstance(int initialCapacity)
        {
            // IlrMapConverter.ReadObject passes the count of all child nodes of the element.
            // Whitespace or other non-entry nodes are counted too, so the capacity can exceed the
            // number of entries; it only sizes the table.
            return new Hashtable(initialCapacity);
        }
    }
}
