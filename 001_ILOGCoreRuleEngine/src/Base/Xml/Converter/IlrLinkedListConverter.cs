/*
 * Binds the mapping library's LinkedList to the `linkedList` element. Writing and reading the
 * items are left to IlrCollectionConverter; this class supplies only the type, the element name
 * and the factory for the empty list.
 */
using System;
using System.Collections;
using ILOG.CoreRuleEngine.Base.Xml.Converter;
using ILOG.CoreRuleEngine.Base.Xml;
using ILOG.J2CsMapping.Collections;
using System.Xml;

namespace ILOG.CoreRuleEngine.Base.Xml.Converter
{
    /// <summary>
    /// Converter for instances of <c>ILOG.J2CsMapping.Collections.LinkedList</c>.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrLinkedListConverter : IlrCollectionConverter
    {
        /// <summary>
        /// Shared element name that GetXmlElement returns.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private static readonly IlrQName XML_ELEMENT = new IlrQName("linkedList");

        /// <summary>
        /// <seealso cref="IlrXmlConverter.GetSupportedClasses()"/>
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override Type[] GetSupportedClasses()
        {
            return new Type[] { typeof(LinkedList) };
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
        /// <seealso cref="IlrCollectionConverter.CreateInstance(int)"/>
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected internal override ICollection CreateInstance(int initialCapacity)
        {
            // The initialCapacity argument is ignored, and each call returns a new, empty
            // LinkedList.
            return new LinkedList();
        }
    }
}
