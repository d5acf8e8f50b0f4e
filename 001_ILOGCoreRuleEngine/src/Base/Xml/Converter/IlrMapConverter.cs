/*
 * Writes any IDictionary as a sequence of `entry` child elements, each holding the key's element
 * followed by the value's element, and reads them back into a dictionary built by the subclass's
 * CreateInstance. Keys and values are marshalled through the context's WriteObject and ReadObject,
 * not by this class. Reading depends on the write order: FillMap takes the first element child of
 * an entry as the key and the second as the value. Subclasses supply only the supported types, the
 * element name and the factory.
 */
using System;
using System.Collections;
using ILOG.CoreRuleEngine.Base.Xml.Converter;
using ILOG.CoreRuleEngine.Base.Xml;
using System.Xml;
using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Base.Xml.Converter
{
    /// <summary>
    /// Base class for converters of classes implementing
    /// the interface <c>System.Collections.IDictionary</c>.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public abstract class IlrMapConverter : IlrXmlConverter, IlrXmlBaseConstants
    {
        /// <summary>
        /// Subclasses must return a new, empty, writable dictionary for FillMap to put entries
        /// into. The argument is the element's total child node count.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected internal abstract IDictionary CreateInstance(int initialCapacity);

        /// <seealso cref="IlrXmlConverter.GetSupportedClasses()"/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public abstract Type[] GetSupportedClasses();

        /// <seealso cref="IlrXmlConverter.GetXmlElement()"/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public abstract IlrQName GetXmlElement();

        /// <seealso cref="IlrXmlConverter.GetXmlType()"/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IlrQName GetXmlType()
        {
            return null;
        }

        /// <seealso cref="IlrXmlConverter.GetSchemaLocation()"/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual IlrQName GetSchemaLocation()
        {
            return null;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual bool IsReferenceWorthy()
        {
            // Dictionaries answer true here, whereas the char and null converters answer false.
            return true;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void WriteObject(object obj0, XmlElement element, IlrXmlMarshallingContext context)
        {
            IDictionary map = (IDictionary)obj0;
            // IteratorAdapter wraps the dictionary's enumerator in a HasNext/Next loop, and each
            // item is a DictionaryEntry, which is why Next is cast on each pass. The entries
            // appear in the XML in whatever order the dictionary enumerates them.
            IIterator entries = new IteratorAdapter(map.GetEnumerator());
            DictionaryEntry entry;
            while (entries.HasNext())
            {
                entry = (DictionaryEntry)entries.Next();
                XmlElement entryElement = context.CreateElement("entry");
                // The entry element is attached to the map element first, and key and value are
                // then written into it, so every entry in the dictionary yields exactly one entry
                // element.
                element.AppendChild(entryElement);
                // Key before value: for an entry whose key is "a", the key's element becomes the
                // first element child of the entry and the value's element the second, which is
                // the order FillMap reads back.
                context.WriteObject(entry.Key, entryElement);
                context.WriteObject(entry.Value, entryElement);
            }
        }


        /// <seealso cref="IlrXmlConverter.ReadObject(XmlElement, IlrXmlUnmarshallingContext)"/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual object ReadObject(XmlElement element, IlrXmlUnmarshallingContext context)
        {
            XmlNodeList nodes = element.ChildNodes;
            // nodes.Count includes whitespace text and any other non-entry child nodes, so the
            // capacity can be larger than the number of entries.
            IDictionary result = CreateInstance(nodes.Count);
            FillMap(context, nodes, result);
            return result;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected internal void FillMap(IlrXmlUnmarshallingContext context, XmlNodeList list, IDictionary c)
        {
            XmlNode node;
            XmlNodeList children;
            XmlNode n;
            object key;
            object value;
            // Walks every child node of the map element; only elements whose local name is "entry"
            // are read, and any other node is skipped.
            for (int i = 0; i < list.Count; i++)
            {
                node = list.Item(i);
                // LocalName is compared without regard to namespace, so an `entry` element in any
                // namespace is accepted.
                if ((node is XmlElement) && "entry".Equals(node.LocalName))
                {
                    // isKey records whether a key element has already been read in this entry. The
                    // next element child is then taken as the value.
                    bool isKey = false;
                    key = null;
                    value = null;
                    //look for the children of entry element
                    children = node.ChildNodes;
                    // Text nodes, such as whitespace between the key and value elements, fail the
                    // XmlElement test and are passed over.
                    for (int j = 0; j < children.Count; j++)
                    {
                        n = children.Item(j);
                        if (n is XmlElement)
                        {
                            if (isKey)
                            {
                                // this is the second node child element in the entry element : this is the value node
                                value = context.ReadObject(c, (XmlElement)n);
                                // Any third or later element child of the same entry is never
                                // read.
                                break; // ends the loop because we need only one value after the entry element
                            }
                            else
                            {
                                // this is the first node child element in the entry element : this is the key node
                                isKey = true;
                                key = context.ReadObject(c, (XmlElement)n);
                            }
                        }
                    }
                    // Put runs for every entry element, including those with fewer than two
                    // element children. An entry holding only one element passes a null value, and
                    // an entry with no element children passes both key and value as null.
                    ILOG.J2CsMapping.Collections.Collections.Put(c, key, value);
                }
            }
        }
    }
}
