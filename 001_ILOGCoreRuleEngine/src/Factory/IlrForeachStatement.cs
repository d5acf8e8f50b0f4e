/*
 * Models a foreach loop for the rule factory: a loop variable with a name, element class and
 * initial value, the collection it walks, and a flag saying whether that collection is iterated as
 * an array. One constructor takes every part ready-made. The other derives the element class, the
 * array flag and the initial value from a BOM type and the collection, and rejects arrays whose
 * component class is unrelated to the declared type. An explorer visits the statement through
 * ExploreStatement, and the getters expose the parts afterwards.
 */
namespace ILOG.CoreRuleEngine.Factory {
    /// <summary>Represents a 'foreach' statement in the factory.</summary>
    /// <since>1.1</since>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrForeachStatement : IlrStatementBlock {
        /// <summary>Constructs a new 'foreach' statement in the factory.</summary>
        /// <param name="type">The value's type</param>
        /// <param name="name">The value's name</param>
        /// <param name="collection">The collection to iterate. This can be a collection or an
        /// array</param>
        /// <param name="stats">The statement body's statements</param>
        /// <since>1.1</since>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrForeachStatement(ILOG.CoreRuleEngine.Factory.IlrReflectClass type, string name, ILOG.CoreRuleEngine.Factory.IlrValue value, ILOG.CoreRuleEngine.Factory.IlrValue collection, bool asArray, IlrStatement[] stats) : base(stats) {
            // Stores every argument as given without checks, so the caller must keep asArray
            // consistent with the collection and value consistent with type.
            this.type = type;
            this.name = name;
            this.value = value;
            this.collection = collection;
            this.asArray = asArray;
        }

        /// <since>1.1</since>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrForeachStatement(ILOG.CoreRuleEngine.Bom.IlrType type, string name, ILOG.CoreRuleEngine.Factory.IlrValue collection, IlrStatement[] stats) : base(stats) {
            // The cast throws InvalidCastException unless the type's object model is an
            // IlrReflect; that model then maps the declared type and supplies the generic
            // collection class.
            ILOG.CoreRuleEngine.Factory.IlrReflect reflect = (ILOG.CoreRuleEngine.Factory.IlrReflect) type.GetObjectModel();
            ILOG.CoreRuleEngine.Factory.IlrReflectClass elementType = reflect.MapClass(type);
            ILOG.CoreRuleEngine.Factory.IlrReflectClass collectionType = collection.GetReflectType();
            ILOG.CoreRuleEngine.Factory.IlrReflectClass coll = reflect.CollectionClass();
            // A value assignable to the collection class is walked as a collection; otherwise only
            // an array type changes the flag, and any other type leaves asArray at its initializer
            // value false.
            if (!coll.IsAssignableFrom(collectionType)) {
                if (collectionType.IsArray()) {
                    ILOG.CoreRuleEngine.Factory.IlrReflectClass component = collectionType.GetComponentClass();
                    // Assignability is accepted in either direction, so a variable whose class is
                    // a subclass or a superclass of the array's component class passes; two
                    // unrelated classes throw ArgumentException with a message built from the
                    // variable name.
                    if (!elementType.IsAssignableFrom(component) && !component.IsAssignableFrom(
                        elementType)) {
                        string format;
                        format = ILOG.CoreRuleEngine.Util.Prefs.IlrMessages.Format(
                            "messages.Lang.50", new object[]{name});
                        throw new System.ArgumentException(format);
                    }
                    asArray = true;
                }
            }
            else {
                asArray = false;
            }
            this.type = elementType;
            this.name = name;
            // The loop variable starts from the initial value the factory computes for the mapped
            // element class, not from any value supplied by the caller.
            this.value = IlrRulesetFactory.ComputeInitialValue(this.type);
            this.collection = collection;
        }

        /// <summary>Explores this statement using the visitor design
        /// pattern.</summary>
        /// <since>1.1</since>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override object ExploreStatement(IlrFactoryExplorer explorer) {
            return explorer.ExploreStatement(this);
        }

        /// <summary>Returns the name of the value declared in this statement.</summary>
        /// <returns>the name of the value declared in this statement.</returns>
        /// <since>1.1</since>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public string GetName() {
            return name;
        }

        /// <since>1.1</since>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public ILOG.CoreRuleEngine.Factory.IlrValue GetValue() {
            return value;
        }

        /// <since>1.1</since>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public ILOG.CoreRuleEngine.Factory.IlrValue GetCollection() {
            return collection;
        }

        /// <since>1.1</since>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public new ILOG.CoreRuleEngine.Factory.IlrReflectClass GetType() {
            // Declared with new, this hides object.GetType only through an IlrForeachStatement
            // reference; called through an object reference, the runtime System.Type is returned
            // instead.
            return type;
        }

        /// <since>1.1</since>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public ILOG.CoreRuleEngine.Bom.IlrType GetXOMType() {
            // Calls the hiding GetType above, so it reads the stored element class; with no class
            // set, the XOM type is null.
            ILOG.CoreRuleEngine.Factory.IlrReflectClass reflect = GetType();
            if (reflect != null) {
                return reflect.GetXOMClass();
            }
            return null;
        }

        /// <since>1.1</since>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool AsArray() {
            return asArray;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Factory.IlrReflectClass type = null;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private string name = null;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Factory.IlrValue collection = null;

        /// <summary>
        /// Supplied by the caller in the first constructor and derived in the second; true means
        /// the collection is walked as an array.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private bool asArray = false;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private ILOG.CoreRuleEngine.Factory.IlrValue value = null;
    }
}
