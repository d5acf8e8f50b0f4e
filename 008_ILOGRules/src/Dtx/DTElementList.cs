/*
 * Lists the child elements of one name under an XML parent as typed decision table elements,
 * moving between them by relative offsets.
 */
using System;
using System.Xml;

using ILOG.Rules.Xml;

namespace ILOG.Rules.Dtx
{
    public class DTElementList<T> : XmlElementListBase<T> where T : DTElement
    {
        private readonly String _childName;

        public DTElementList(XmlElement parentElement, String childName) : base(parentElement)
        {
            // The name is taken from the document's name table, where it is added if it was never
            // read there.
            _childName = parentElement.OwnerDocument.NameTable.Add(childName);
        }

        /// <summary>
        /// Moves count matching siblings from currentElement, forward when positive and backward
        /// when negative; with no current element, count 1 gives the first matching child and count
        /// 3 the third. A count of 0, a negative count with no start, or running past either end
        /// gives null.
        /// </summary>
        protected override T GetNextElement(XmlElement currentElement, int count)
        {
            if (count == 0)
            {
                return null;
            }
            if (currentElement == null)
            {
                if (count < 0)
                {
                    return null;
                }
                currentElement = XmlUtilities.GetChildElement(ParentElement, _childName, count - 1);
            }
            else if (count > 0)
            {
                while (--count >= 0 && currentElement != null)
                {
                    currentElement = XmlUtilities.GetNextSiblingElement(currentElement, _childName);
                }
            }
            else
            {
                while (++count <= 0 && currentElement != null)
                {
                    currentElement = XmlUtilities.GetPreviousSiblingElement(currentElement, _childName);
                }
            }
            // The node is cast to T at run time, so matching children must be T instances or the
            // cast throws.
            return (T)(object)currentElement;
        }
    }

    public class DTElementList : DTElementList<DTElement>
    {
        public DTElementList(XmlElement parentElement, String childName) : base(parentElement, childName ) {}
    }
}
