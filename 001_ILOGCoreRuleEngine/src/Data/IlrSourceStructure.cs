/*
 * Holds a rule source split into typed elements (imports, functions, properties, rules and setup
 * blocks) in the order they are added. Each nested element class passes one of the IMPORT..SETUP
 * kind constants to the Element constructor, so readers of Elements() can switch on the int
 * returned by GetType() and then cast. Properties keeps a string table that is created on the
 * first SetProperty, and each Rule wraps its own Properties instance for key/value pairs.
 */
using ILOG.J2CsMapping.Collections;
using System.ComponentModel;
using System.Collections;
#region ILOG.CoreRuleEngine.Data.IlrSourceStructure
namespace ILOG.CoreRuleEngine.Data
{
    /// <summary>
    /// A data holder to hold rule source code
    /// parsed and divided into elements
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSourceStructure {
        /// <summary>
        /// Kind codes 1 to 5 are stored by Element. Each shown subclass passes exactly one of them,
        /// so the code always matches the class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int IMPORT = 1;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int FUNCTION = 2;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int PROPERTIES = 3;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int RULE = 4;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const int SETUP = 5;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSourceStructure() {
            // The list is created here, so AddElement and Elements work before any element exists;
            // an empty structure yields an iterator with no items.
            this.sourceElements = new ArrayList();
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public class Element {
            [EditorBrowsable(EditorBrowsableState.Never)]
            private int type;

            [EditorBrowsable(EditorBrowsableState.Never)]
            public Element(int type) {
                this.type = type;
            }

            /// <summary>
            /// This method is not an override, so it hides object.GetType. Through an Element-typed
            /// reference it returns the kind code, and through an object reference it returns the
            /// runtime Type.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public int GetType() {
                return this.type;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public class Import : Element {
            [EditorBrowsable(EditorBrowsableState.Never)]
            public string value_ren;

            [EditorBrowsable(EditorBrowsableState.Never)]
            public Import() : base(IMPORT) {
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public class Function : Element {
            [EditorBrowsable(EditorBrowsableState.Never)]
            public string name;
            [EditorBrowsable(EditorBrowsableState.Never)]
            public string body;
            [EditorBrowsable(EditorBrowsableState.Never)]
            public string comments;

            [EditorBrowsable(EditorBrowsableState.Never)]
            public Function() : base(FUNCTION) {
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public class Properties : Element {
            [EditorBrowsable(EditorBrowsableState.Never)]
            private Hashtable props;
            [EditorBrowsable(EditorBrowsableState.Never)]
            public Properties() : base(PROPERTIES) {
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public string GetProperty(string key) {
                // props stays null until the first SetProperty, and until then every key reads as
                // null, the same as a missing key in a Hashtable.
                if (this.props == null)
                    return null;
                return (string)this.props[key];
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public void SetProperty(string key, string value_ren) {
                // The table is created lazily on the first write.
                if (this.props == null)
                    this.props = new Hashtable();
                Collections.Put(this.props, key, value_ren);
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public IIterator Keys() {
                // Returns null rather than an empty iterator before any property is set, so
                // callers must check for null.
                if (this.props == null)
                    return null;
                return new IteratorAdapter(this.props.Keys.GetEnumerator());
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public class Rule : Element {
            [EditorBrowsable(EditorBrowsableState.Never)]
            private Properties props;
            [EditorBrowsable(EditorBrowsableState.Never)]
            public string name;
            [EditorBrowsable(EditorBrowsableState.Never)]
            public string conditions;
            [EditorBrowsable(EditorBrowsableState.Never)]
            public string actions;
            [EditorBrowsable(EditorBrowsableState.Never)]
            public string comments;

            [EditorBrowsable(EditorBrowsableState.Never)]
            public Rule() : base(RULE) {
                // Every Rule gets its own Properties at construction, so GetProperty and
                // SetProperty never meet a null props. Keys still returns null until the first
                // property is set.
                this.props = new Properties();
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public string GetProperty(string key) {
                return this.props.GetProperty(key);
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public void SetProperty(string key, string value_ren) {
                this.props.SetProperty(key, value_ren);
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public Properties GetProperties() {
                // Returns the live Properties object, so changes made through it show up in this
                // rule.
                return this.props;
            }

            [EditorBrowsable(EditorBrowsableState.Never)]
            public IIterator Keys() {
                return this.props.Keys();
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public class Setup : Element {
            [EditorBrowsable(EditorBrowsableState.Never)]
            public string comments;
            [EditorBrowsable(EditorBrowsableState.Never)]
            public string body;

            [EditorBrowsable(EditorBrowsableState.Never)]
            public Setup() : base(SETUP) {
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void AddElement(Element el) {
            // Appends without a null or type check; Elements() returns items in this insertion
            // order.
            this.sourceElements.Add(el);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IIterator Elements() {
            // Wraps a live ArrayList enumerator, so adding an element while iterating makes the
            // next step throw InvalidOperationException.
            return new IteratorAdapter(this.sourceElements.GetEnumerator());
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ArrayList sourceElements;
    }
}
#endregion
