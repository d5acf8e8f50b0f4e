/*
 * Holds an XML qualified name as namespace URI, local part and optional prefix; after construction
 * only the constructors ever assign these fields. Equality and the hash code use the namespace and
 * local part only. ToString writes `{namespace}local` when a namespace is set, `prefix:local` when
 * only a prefix is set, and the bare local part otherwise, and Parse reads each of those forms
 * back. The converters build instances from a local part alone to name their elements.
 */
using System;

namespace ILOG.CoreRuleEngine.Base.Xml
{
    /// <summary>
    /// IlrQName represents a qualified name.
    /// It is based on the class javax.xml.namespace.QName.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrQName
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private String localPart;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private String namespaceURI;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private String prefix;

        /// <summary>
        /// Constructs an IlrQName. 
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrQName(String localPart)
        {
            // The namespace and prefix stay null, so ToString prints just the local part, for
            // example "char".
            this.localPart = localPart;
        }

        /// <summary>
        /// Constructs an IlrQName. 
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrQName(String namespaceURI, String localPart)
        {
            this.namespaceURI = namespaceURI;
            this.localPart = localPart;
        }

        /// <summary>
        /// Constructs an IlrQName. 
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrQName(String namespaceURI, String localPart, String prefix)
        {
            this.namespaceURI = namespaceURI;
            this.localPart = localPart;
            this.prefix = prefix;
        }

        /// <summary>
        /// Returns the local part of the qualified name.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public String GetLocalPart()
        {
            return localPart;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override bool Equals(Object obj)
        {
            if (obj == null || !(obj is IlrQName))
            {
                return false;
            }
            if ((object)localPart == obj)
            {
                return true;
            }
            // Two names with null namespaces and equal local parts are equal. A name with a null
            // namespace never equals one whose namespace is set.
            IlrQName q = (IlrQName)obj;
            // The prefix takes no part in equality or in the hash code.
            return IsSameIdentifier(q.namespaceURI, q.localPart);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override int GetHashCode()
        {
            // Combines the two parts the same way Equals compares them, so equal names hash alike.
            // For a null namespace, h is 0 and the result is just localPart.GetHashCode().
            int h = namespaceURI == null ? 0 : namespaceURI.GetHashCode();
            return h * 31 + (localPart == null ? 0 : localPart.GetHashCode());
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool IsSameIdentifier(String ns, String localPart)
        {
            if (ns == null)
            {
                // A null argument matches only a name whose own namespace is also null.
                return namespaceURI == null && this.localPart.Equals(localPart);
            }
            else
            {
                // string.Equals compares ordinally and with case, so "Int" and "int" are different
                // local parts.
                return ns.Equals(namespaceURI) && this.localPart.Equals(localPart);
            }
        }

        /// <summary>
        /// Returns the namespaceURI.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public String GetNamespaceURI()
        {
            return namespaceURI;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public String GetPrefix()
        {
            return prefix;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override string ToString()
        {
            // Prefix is passed along, but the static overload uses it only when there is no
            // namespace.
            return ToString(namespaceURI, localPart, prefix);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static String ToString(String namespaceURI, String localPart, String prefix)
        {
            // With a null namespace, prefix "ns" and local part "a" give "ns:a"; with no prefix
            // they give just "a".
            if (namespaceURI == null)
            {
                if (prefix != null)
                {
                    return prefix + ":" + localPart;
                }
                else
                {

                    return localPart;
                }
            }
            else
            {
                // With namespace "urn:x" and local part "a", the result is "{urn:x}a" and any
                // prefix is dropped, so Parse of this string yields a name with no prefix.
                return "{" + namespaceURI + "}" + localPart;
            }
        }

        /// <summary>
        /// Parses IlrQName from the string form produced by <c>ToString()</c> method.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static IlrQName Parse(String str)
        {
            int start = str.IndexOf('{');
            // Math.Max makes the search for '}' start at index 0 when there is no '{', and at the
            // '{' otherwise, so end is found only at or after start.
            int end = str.IndexOf('}', Math.Max(start, 0));
            if (start != -1 && end != -1)
            {
                // For "{urn:x}a", start is 0 and end is 6, so the namespace is Substring(1, 5),
                // which is "urn:x", and the local part is Substring(7), which is "a". A colon
                // inside the braces does not create a prefix.
                return new IlrQName(str.Substring(start + 1, end - (start + 1)), str.Substring(end + 1));
            }
            else if (start == -1 && end == -1)
            {
                // The colon split is tried only when there are no braces, and it uses the first
                // colon: "a:b:c" gives prefix "a" and local part "b:c".
                int idx = str.IndexOf(':');
                if (idx == -1)
                {
                    return new IlrQName(str);
                }
                else
                {
                    // For "ns:int", idx is 2, so the local part is "int" and the prefix is "ns",
                    // with a null namespace.
                    return new IlrQName(null, str.Substring(idx + 1), str.Substring(0, idx));
                }
            }
            else
            {
                // A brace without its partner gives null, for example "{abc", where start is 0 and
                // end is -1.
                return null;
            }
        }
    }
}
