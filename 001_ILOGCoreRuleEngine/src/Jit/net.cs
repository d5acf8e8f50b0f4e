/*
 * Models generic type information and expression and statement trees for a rule-engine JIT. Type
 * constraints pair an EXTENDS or SUPER kind with a bound type. SolbevanJITTypeParameterFactory
 * uses those constraints to act as a type variable or wildcard: it derives its superclass and
 * interfaces from EXTENDS bounds and returns empty answers for members it cannot have.
 * SolbevanJITTypeName turns types and constraints into readable text, and
 * SolbevanJITTypeSubstitution maps types to replacement types. The Lang namespace defines the
 * expression and statement nodes, which take visitors through Accept and get their result types
 * from the SolbevanJITReflect of their operand types.
 */
namespace ILOG.CoreRuleEngine.Jit {
    using ILOG.J2CsMapping.Collections;

    /// <summary>
    /// Pairs a constraint kind with a bound type. Both fields stay mutable after construction, and
    /// nothing checks the kind against the constants below.
    /// </summary>
    public class SolbevanJITTypeConstraint {
        /// <summary>
        /// The parameterless constructor stores this value. For it both IsExtends and IsSuper are
        /// false, and SolbevanJITTypeName renders it as "{type-constraint?}".
        /// </summary>
        public const int ILLEGAL = -1;
    
        public const int EXTENDS = 0;
    
        public const int SUPER = 1;
    
        private int kind;
    
        private SolbevanJITType bound;
    
        /// <summary>
        /// Leaves the bound null. Equals and GetHashCode both read bound, so callers must set it
        /// before hashing or comparing the constraint.
        /// </summary>
        public SolbevanJITTypeConstraint() : this(-1, null) {
        }
    
        public SolbevanJITTypeConstraint(int kind, SolbevanJITType bound) {
            this.kind = kind;
            this.bound = bound;
        }
    
        /// <summary>
        /// Adds the kind code to the bound's hash, so the result matches Equals, which needs an
        /// equal kind and an equal bound. For example, with the bound hashing to 100, EXTENDS (0)
        /// gives 100 and SUPER (1) gives 101.
        /// </summary>
        public sealed override int GetHashCode() {
            return kind + bound.GetHashCode();
        }
    
        /// <summary>
        /// Returns true at once for the same reference. Any other SolbevanJITTypeConstraint, a
        /// subclass included, is equal when it has the same kind and its bound is equal under the
        /// bound's own Equals.
        /// </summary>
        public sealed override bool Equals(object obj) {
            if (this == obj) {
                return true;
            }
            else if (obj is SolbevanJITTypeConstraint) {
                SolbevanJITTypeConstraint constraint = (SolbevanJITTypeConstraint) obj;
                return kind == constraint.kind && bound.Equals(constraint.bound);
            }
            else {
                return false;
            }
        }
    
        public bool IsExtends() {
            return kind == EXTENDS;
        }
    
        public bool IsSuper() {
            return kind == SUPER;
        }
    
        public int GetKind() {
            return kind;
        }
    
        /// <summary>
        /// Changing the kind changes the hash. A constraint already stored in a hashed collection
        /// must not be changed in place.
        /// </summary>
        public void SetKind(int kind) {
            this.kind = kind;
        }
    
        public SolbevanJITType GetBound() {
            return bound;
        }
    
        /// <summary>
        /// Changing the bound also changes GetHashCode, so the same rule about hashed collections
        /// applies here.
        /// </summary>
        public void SetBound(SolbevanJITType bound) {
            this.bound = bound;
        }
    
    } // End of class SolbevanJITTypeConstraint
}
namespace ILOG.CoreRuleEngine.Jit {
    using System;
    using System.Text;
    
    /// <summary>
    /// Holds static helpers that turn types and constraints into source-like text. Both take one
    /// parameter, so they are static overloads and do not override object.ToString.
    /// </summary>
    public abstract class SolbevanJITTypeName {
    
        protected internal SolbevanJITTypeName() {
        }
    
        /// <summary>
        /// Switches on the kind code. Primitive kinds map to fixed keywords and named kinds use the
        /// full name. Annotation interfaces get a leading "@", and arrays and constraints recurse.
        /// Kinds with no case, such as STRUCT and ILLEGAL, fall to the default branch, which
        /// prefixes the full name with "{type?}".
        /// </summary>
        public static String ToString(SolbevanJITType type) {
            int kind = type.GetKind();
            switch (kind) {
                case SolbevanJITType_Constants.BOOLEAN: {
                    return "boolean";
                }
                case SolbevanJITType_Constants.BYTE: {
                    return "byte";
                }
                case SolbevanJITType_Constants.SHORT: {
                    return "short";
                }
                case SolbevanJITType_Constants.INT: {
                    return "int";
                }
                case SolbevanJITType_Constants.LONG: {
                    return "long";
                }
                case SolbevanJITType_Constants.FLOAT: {
                    return "float";
                }
                case SolbevanJITType_Constants.DOUBLE: {
                    return "double";
                }
                case SolbevanJITType_Constants.CHAR: {
                    return "char";
                }
                case SolbevanJITType_Constants.VOID: {
                    return "void";
                }
                case SolbevanJITType_Constants.CLASS:
                case SolbevanJITType_Constants.ENUM: {
                    return type.GetFullName();
                }
                case SolbevanJITType_Constants.INTERFACE: {
                    if (type.IsAnnotation()) {
                        return "@" + type.GetFullName();
                    }
                    else {
                        return type.GetFullName();
                    }
                }
                // Renders the component type recursively, then writes a single bracket pair with
                // one comma for each dimension past the first. For example, a 3-dimensional array
                // of int gives "int[,,]" and a 1-dimensional one gives "int[]".
                case SolbevanJITType_Constants.ARRAY: {
                    int dim = type.GetDimensionCount();
                    SolbevanJITType componentType = type.GetComponentType();
                    StringBuilder res = new StringBuilder();
                    res.Append(ToString(componentType));
                    res.Append('[');
                    for (int i = 1; i < dim; i++) {
                        res.Append(',');
                    }
                    res.Append(']');
                    return res.ToString();
                }
                // The variable's simple name is followed directly by the text of its declared
                // constraints, as built by GetConstraintString.
                case SolbevanJITType_Constants.VARIABLE: {
                    return type.GetSimpleName() + GetConstraintString(type);
                }
                // A wildcard has no name, so "?" stands in front of its constraint text.
                case SolbevanJITType_Constants.WILDCARD: {
                    return "?" + GetConstraintString(type);
                }
                case SolbevanJITType_Constants.SBYTE: {
                    return "sbyte";
                }
                case SolbevanJITType_Constants.USHORT: {
                    return "ushort";
                }
                case SolbevanJITType_Constants.UINT: {
                    return "uint";
                }
                case SolbevanJITType_Constants.ULONG: {
                    return "ulong";
                }
                case SolbevanJITType_Constants.DECIMAL: {
                    return "decimal";
                }
                case SolbevanJITType_Constants.DATE: {
                    return "date";
                }
                default: {
                    return "{type?}" + type.GetFullName();
                }
            }
        }
    
        /// <summary>
        /// Joins the rendering of each declared constraint, in declaration order, with " &amp; "
        /// between neighbours. A type with no constraints yields an empty string. For example, two
        /// EXTENDS constraints on A and B give "extends A &amp; extends B".
        /// </summary>
        private static String GetConstraintString(SolbevanJITType type) {
            int count = type.GetDeclaredConstraintCount();
            if (count == 0) {
                return "";
            }
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < count; i++) {
                SolbevanJITTypeConstraint cst = type.GetDeclaredConstraintAt(i);
                String str = ToString(cst);
                builder.Append(str);
                // Writes the separator only between entries, never after the last one.
                if (i != count - 1) {
                    builder.Append(" & ");
                }
            }
            return builder.ToString();
        }
    
        /// <summary>
        /// Renders a constraint as its keyword plus its bound, with the bound printed through
        /// ToString(SolbevanJITType), so the bound may itself be an array, variable or wildcard.
        /// Any kind other than EXTENDS or SUPER gives a fixed placeholder.
        /// </summary>
        public static String ToString(SolbevanJITTypeConstraint constraint) {
            int kind = constraint.GetKind();
            switch (kind) {
                case SolbevanJITTypeConstraint.EXTENDS: {
                    return "extends " + ToString(constraint.GetBound());
                }
                case SolbevanJITTypeConstraint.SUPER: {
                    return "super " + ToString(constraint.GetBound());
                }
                default: {
                    return "{type-constraint?}";
                }
            }
        }
    
    } // End of class SolbevanJITTypeName
}
namespace ILOG.CoreRuleEngine.Jit {
    using System;
    using System.Collections.Generic;
    using ILOG.J2CsMapping.Collections;
    
    /// <summary>
    /// Represents a type variable (named) or a wildcard (unnamed) with an optional constraint list,
    /// seen through the SolbevanJITType interface. A parameter declares no fields, methods,
    /// constructors or type arguments of its own, so most members return null, zero, false or an
    /// empty list. Its superclass and interfaces come from its EXTENDS constraints.
    /// </summary>
    public class SolbevanJITTypeParameterFactory : SolbevanJITReflectElementFactory, SolbevanJITType, SolbevanJITMember, SolbevanJITReflectElement, SolbevanJITAnnotatedElement {
    
        /// <summary>
        /// The constructors and the SetWildcard and SetVariable methods only ever store VARIABLE or
        /// WILDCARD here.
        /// </summary>
        private int kind;
    
        /// <summary>
        /// Null for a wildcard. For a variable it is the name returned by GetSimpleName and
        /// GetFullName.
        /// </summary>
        private String name;
    
        /// <summary>
        /// Created on the first AddConstraint. A null list means no constraints, and the count and
        /// accessor methods handle that case.
        /// </summary>
        private IList<SolbevanJITTypeConstraint> constraints;
    
        /// <summary>
        /// Caches the array types built by GetArrayType. Slot i holds the array type with i+1
        /// dimensions, and the array grows on demand.
        /// </summary>
        private SolbevanJITType[] arrayTypes;
    
        /// <summary>
        /// Caches the parsed full name. Every setter that changes kind or name clears it, because
        /// GetFullName depends on both.
        /// </summary>
        private SolbevanJITParsedClassName parsedName;
    
        /// <summary>
        /// All public constructors route through this one, which starts with no constraints and
        /// empty caches.
        /// </summary>
        private SolbevanJITTypeParameterFactory(SolbevanJITReflect reflect, int kind, String name) : base(reflect) {
            this.kind = kind;
            this.name = name;
            this.constraints = null;
            this.arrayTypes = null;
            this.parsedName = null;
        }
    
        /// <summary>
        /// Builds an unnamed wildcard.
        /// </summary>
        public SolbevanJITTypeParameterFactory(SolbevanJITReflect reflect) : 
                this(reflect, SolbevanJITType_Constants.WILDCARD, null) {
        }
    
        /// <summary>
        /// Builds a type variable with the given name.
        /// </summary>
        public SolbevanJITTypeParameterFactory(SolbevanJITReflect reflect, String name) : 
                this(reflect, SolbevanJITType_Constants.VARIABLE, name) {
        }
    
        /// <summary>
        /// Set equality by mutual containment: each constraint of one type must appear in the
        /// other, compared with SolbevanJITTypeConstraint.Equals.
        /// </summary>
        private static bool EqualsConstraints(SolbevanJITType first, SolbevanJITType second) {
            return ContainsConstraints(first, second) && ContainsConstraints(second, first);
        }
    
        /// <summary>
        /// Returns true when every declared constraint of second is found in first. An empty second
        /// is always contained. Counts are ignored, so constraints [A, A] and [A] contain each
        /// other and compare equal.
        /// </summary>
        private static bool ContainsConstraints(SolbevanJITType first, SolbevanJITType second) {
            int constraintCount = second.GetDeclaredConstraintCount();
            for (int i = 0; i < constraintCount; i++) {
                SolbevanJITTypeConstraint cnstr = second.GetDeclaredConstraintAt(i);
                if (!ContainsConstraint(first, cnstr)) {
                    return false;
                }
            }
            return true;
        }
    
        /// <summary>
        /// Scans the type's declared constraints in a linear search and uses
        /// SolbevanJITTypeConstraint.Equals, so a match needs the same kind and an equal bound.
        /// EqualsConstraints calls this once for each constraint on each side, so its cost grows
        /// with the product of the two counts.
        /// </summary>
        public static bool ContainsConstraint(SolbevanJITType type, SolbevanJITTypeConstraint constraint) {
            int constraintCount = type.GetDeclaredConstraintCount();
            for (int i = 0; i < constraintCount; i++) {
                SolbevanJITTypeConstraint cnstr = type.GetDeclaredConstraintAt(i);
                if (cnstr.Equals(constraint)) {
                    return true;
                }
            }
            return false;
        }
    
        /// <summary>
        /// Turns this object into a wildcard in place. Constraints are kept, and the parsed-name
        /// cache is dropped because the full name becomes "?".
        /// </summary>
        public void SetWildcard() {
            this.kind = SolbevanJITType_Constants.WILDCARD;
            this.name = null;
            this.parsedName = null;
        }
    
        /// <summary>
        /// Turns this object into a named variable in place. Constraints are kept, and the cached
        /// parsed name is dropped so that GetParsedFullName re-parses the new name.
        /// </summary>
        public void SetVariable(String name) {
            this.kind = SolbevanJITType_Constants.VARIABLE;
            this.name = name;
            this.parsedName = null;
        }
    
        /// <summary>
        /// Returns zero while no constraint has ever been added.
        /// </summary>
        public int GetConstraintCount() {
            if (constraints != null) {
                return constraints.Count;
            }
            return 0;
        }
    
        /// <summary>
        /// Returns null for any index while the list is null. Once the list exists, an index out of
        /// range throws from the list indexer.
        /// </summary>
        public SolbevanJITTypeConstraint GetConstraintAt(int index) {
            if (constraints != null) {
                return constraints[index];
            }
            return null;
        }
    
        /// <summary>
        /// Appends without checking for duplicates, so the same constraint can be held twice.
        /// </summary>
        public void AddConstraint(SolbevanJITTypeConstraint constraint) {
            if (constraints == null) {
                constraints = new List<SolbevanJITTypeConstraint>();
            }
            constraints.Add(constraint);
        }
    
        /// <summary>
        /// Finds the first entry equal to the argument under SolbevanJITTypeConstraint.Equals and
        /// removes only that one. If nothing matches, nothing changes.
        /// </summary>
        public void RemoveConstraint(SolbevanJITTypeConstraint constraint) {
            if (constraints != null) {
                int index = constraints.IndexOf(constraint);
                if (index >= 0) {
                    Collections.RemoveAt(constraints, index);
                }
            }
        }
    
        /// <summary>
        /// Resets to a null list rather than clearing it. A cleared parameter compares equal to a
        /// fresh one.
        /// </summary>
        public void ClearConstraints() {
            constraints = null;
        }
    
        /// <summary>
        /// Two parameters are equal when they have the same runtime type, the same kind, the same
        /// set of constraints by mutual containment, and equal names (or both names null).
        /// </summary>
        public override bool Equals(object o) {
            if (this == o) {
                return true;
            }
            // GetType here is object.GetType, so an instance of a subclass never equals an
            // instance of this class.
            if (o == null || GetType() != o.GetType()) {
                return false;
            }
            
            SolbevanJITTypeParameterFactory other = (SolbevanJITTypeParameterFactory) o;
            // A null constraint list and an emptied one both report zero constraints, so they
            // compare equal from either side.
            if (kind == other.kind && ((constraints != null)? EqualsConstraints(this, other) : other.GetConstraintCount() == 0) && ((name != null)? name.Equals(other.name) : other.name == null)) {
                return true;
            } else {
                return false;
            }
        }
    
        /// <summary>
        /// Combines kind, name hash and the number of stored constraints with a 31 multiplier. For
        /// example, a wildcard (14) with no name and two constraints gives 14*31 = 434, then
        /// 434*31+2 = 13456. Adding or removing constraints changes the hash, which matters for
        /// instances used as dictionary keys in SolbevanJITTypeSubstitution.
        /// </summary>
        public override int GetHashCode() {
            int result = kind;
            result = 31 * result + ((name != null)? name.GetHashCode() : 0);
            result = 31 * result + ((constraints != null)? constraints.Count : 0);
            return result;
        }
    
        public SolbevanJITType GetDeclaringType() {
            return null;
        }
    
        public int GetModifiers() {
            return 0;
        }
    
        /// <summary>
        /// No CLR type corresponds to a parameter, so this answer is false whatever type is passed
        /// in.
        /// </summary>
        public bool IsClass(System.Type clazz) {
            return false;
        }
    
        /// <summary>
        /// A parameter is never treated as a generic type that has its own type parameters.
        /// </summary>
        public bool IsGeneric() {
            return false;
        }
    
        public bool IsVariable() {
            return kind == SolbevanJITType_Constants.VARIABLE;
        }
    
        public bool IsWildcard() {
            return kind == SolbevanJITType_Constants.WILDCARD;
        }
    
        public bool IsArray() {
            return false;
        }
    
        public bool IsEnum() {
            return false;
        }
    
        public bool IsAnnotation() {
            return false;
        }
    
        public int GetKind() {
            return kind;
        }
    
        public int GetStackSize() {
            return 0;
        }
    
        /// <summary>
        /// The full name is the simple name: the variable's name, or "?" for a wildcard. No package
        /// prefix is added.
        /// </summary>
        public String GetFullName() {
            return GetSimpleName();
        }
    
        /// <summary>
        /// Parses on first use and keeps the result until SetWildcard or SetVariable clears it.
        /// </summary>
        public SolbevanJITParsedClassName GetParsedFullName() {
            if (parsedName == null) {
                String name = GetFullName();
                parsedName = SolbevanJITClassName.ParseFullName(name);
            }
            return parsedName;
        }
    
        public String GetPackageName() {
            return null;
        }
    
        /// <summary>
        /// Variables return their stored name and wildcards return "?".
        /// </summary>
        public String GetSimpleName() {
            switch (kind) {
                case SolbevanJITType_Constants.VARIABLE: {
                    return name;
                }
                case SolbevanJITType_Constants.WILDCARD: {
                    return "?";
                }
                default: {
                    return null;
                }
            }
        }
    
        public String GetDescriptor() {
            return null;
        }
    
        /// <summary>
        /// Looks only at EXTENDS constraints whose bound has kind CLASS. The first one becomes the
        /// candidate. A later one replaces it when the reflect says the later bound is a runtime
        /// subtype of the candidate, so the result is the most specific class bound. For example,
        /// bounds A then B, with B a subtype of A, give B. It returns null when there is no class
        /// bound.
        /// </summary>
        public SolbevanJITType GetSuperClass() {
            int count = GetConstraintCount();
            SolbevanJITType candidate = null;
            for (int i = 0; i < count; i++) {
                SolbevanJITTypeConstraint cnstr = GetConstraintAt(i);
                int cnstrKind = cnstr.GetKind();
                switch (cnstrKind) {
                    case SolbevanJITTypeConstraint.EXTENDS: {
                        SolbevanJITType bound = cnstr.GetBound();
                        int boundKind = bound.GetKind();
                        switch (boundKind) {
                            case SolbevanJITType_Constants.CLASS: {
                                if (candidate == null) {
                                    candidate = bound;
                                }
                                else {
                                    // The subtype check needs the SolbevanJITReflect this factory
                                    // was built with. Without it two class bounds cannot be
                                    // compared.
                                    SolbevanJITReflect reflect = GetReflect();
                                    if (reflect.IsRuntimeSubTypeOf(bound, candidate)) {
                                        candidate = bound;
                                    }
                                }
                                break;
                            }
                        }
                        break;
                    }
                }
            }
            return candidate;
        }
    
        /// <summary>
        /// Counts the EXTENDS constraints whose bound is an INTERFACE. GetSuperInterfaceAt walks
        /// the same filtered sequence, so both methods must keep the same filter for indexes to
        /// line up.
        /// </summary>
        public int GetSuperInterfaceCount() {
            int count = GetConstraintCount();
            int iCount = 0;
            for (int i = 0; i < count; i++) {
                SolbevanJITTypeConstraint cnstr = GetConstraintAt(i);
                int cnstrKind = cnstr.GetKind();
                switch (cnstrKind) {
                    case SolbevanJITTypeConstraint.EXTENDS: {
                        SolbevanJITType bound = cnstr.GetBound();
                        int boundKind = bound.GetKind();
                        switch (boundKind) {
                            case SolbevanJITType_Constants.INTERFACE: {
                                iCount++;
                                break;
                            }
                        }
                        break;
                    }
                }
            }
            return iCount;
        }
    
        /// <summary>
        /// Counts down the index only on EXTENDS interface bounds and returns the bound when the
        /// index reaches zero. For example, with constraints [extends C(class), extends I1, super
        /// X, extends I2] and index 1, it skips C, moves the index to 0 at I1, skips X and returns
        /// I2. An index past the end returns null.
        /// </summary>
        public SolbevanJITType GetSuperInterfaceAt(int index) {
            int count = GetConstraintCount();
            for (int i = 0; i < count; i++) {
                SolbevanJITTypeConstraint cnstr = GetConstraintAt(i);
                int cnstrKind = cnstr.GetKind();
                switch (cnstrKind) {
                    case SolbevanJITTypeConstraint.EXTENDS: {
                        SolbevanJITType bound = cnstr.GetBound();
                        int boundKind = bound.GetKind();
                        switch (boundKind) {
                            case SolbevanJITType_Constants.INTERFACE: {
                                if (index == 0) {
                                    return bound;
                                }
                                index--;
                                break;
                            }
                        }
                        break;
                    }
                }
            }
            return null;
        }
    
        public SolbevanJITType GetGenericType() {
            return null;
        }
    
        public SolbevanJITType GetRawType() {
            return null;
        }
    
        public SolbevanJITType GetUnderlyingType() {
            return null;
        }
    
        public SolbevanJITType GetComponentType() {
            return null;
        }
    
        public int GetDimensionCount() {
            return 0;
        }
    
        /// <summary>
        /// Shorthand for a one-dimensional array of this parameter.
        /// </summary>
        public SolbevanJITType GetArrayType() {
            return GetArrayType(1);
        }
    
        /// <summary>
        /// dimensionCount must be at least 1, because slot dimensionCount-1 is read. The cache
        /// grows to exactly the requested size, keeping existing entries. For example, a call with
        /// 3 allocates three slots and fills slot 2. A later call with 1 fills slot 0 and keeps the
        /// size, and a call with 5 copies into five slots. Each dimension count is built once, and
        /// the same instance is returned after that.
        /// </summary>
        public SolbevanJITType GetArrayType(int dimensionCount) {
            if (arrayTypes == null) {
                arrayTypes = new SolbevanJITType[dimensionCount];
            }
            else if (arrayTypes.Length < dimensionCount) {
                SolbevanJITType[] newArrayTypes = new SolbevanJITType[dimensionCount];
                System.Array.Copy(arrayTypes, 0, newArrayTypes, 0, arrayTypes.Length);
                arrayTypes = newArrayTypes;
            }
            SolbevanJITType res = arrayTypes[dimensionCount - 1];
            if (res == null) {
                // One dimension uses the single-argument array constructor, and more dimensions
                // pass the count explicitly.
                if (dimensionCount == 1) {
                    res = new SolbevanJITArrayType(this);
                }
                else {
                    res = new SolbevanJITArrayType(this, dimensionCount);
                }
                arrayTypes[dimensionCount - 1] = res;
            }
            return res;
        }
    
        public int GetDeclaredTypeParameterCount() {
            return 0;
        }
    
        public SolbevanJITType GetDeclaredTypeParameterAt(int index) {
            return null;
        }
    
        public int GetDeclaredConstructorCount() {
            return 0;
        }
    
        public SolbevanJITConstructor GetDeclaredConstructorAt(int index) {
            return null;
        }
    
        public int GetDeclaredFieldCount() {
            return 0;
        }
    
        public SolbevanJITField GetDeclaredFieldAt(int index) {
            return null;
        }
    
        public int GetDeclaredMethodCount() {
            return 0;
        }
    
        public SolbevanJITMethod GetDeclaredMethodAt(int index) {
            return null;
        }

        /// <summary>
        /// Returns the shared static empty list, whatever name is asked for. Callers must not add
        /// to it, because every type that returns it shares the same instance.
        /// </summary>
        public IList<SolbevanJITMethod> GetDeclaredMethodsByName(String name) {
            return SolbevanJITType_Constants.EMPTY_METHOD_LIST;
        }

        public int GetDeclaredPropertyCount() {
            return 0;
        }
    
        public SolbevanJITProperty GetDeclaredPropertyAt(int index) {
            return null;
        }
    
        public int GetDeclaredEnumFieldCount() {
            return 0;
        }
    
        public SolbevanJITField GetDeclaredEnumFieldAt(int index) {
            return null;
        }
    
        /// <summary>
        /// A parameter's declared constraints are exactly its own constraint list.
        /// EqualsConstraints and SolbevanJITTypeName read the list through this method.
        /// </summary>
        public int GetDeclaredConstraintCount() {
            return GetConstraintCount();
        }
    
        public SolbevanJITTypeConstraint GetDeclaredConstraintAt(int index) {
            return GetConstraintAt(index);
        }
    
        /// <summary>
        /// A parameter cannot be instantiated with type arguments here, so both overloads return
        /// null.
        /// </summary>
        public SolbevanJITType Instantiate(params SolbevanJITType[] arguments) {
            return null;
        }

        public SolbevanJITType Instantiate(SolbevanJITTypeSubstitution substitution) {
            return null;
        }

        /// <summary>
        /// A parameter holds no substitution of its own.
        /// </summary>
        public SolbevanJITTypeSubstitution GetTypeSubstitution() {
            return null;
        }

    } // End of class SolbevanJITTypeParameterFactory
}
namespace ILOG.CoreRuleEngine.Jit {
    using System.Collections.Generic;
    using ILOG.J2CsMapping.Collections;

    /// <summary>
    /// Maps types to replacement types through a dictionary that is allocated on the first Put or
    /// PutAll. Keys are matched by the types' own Equals and GetHashCode, so two separate parameter
    /// objects with the same kind, name and constraints share one entry.
    /// </summary>
    public class SolbevanJITTypeSubstitution {
    
        private IDictionary<SolbevanJITType, SolbevanJITType> map;
    
        public SolbevanJITTypeSubstitution() {
            map = null; 
        }
    
        /// <summary>
        /// Empties the dictionary but keeps it allocated. A substitution that was never written
        /// stays without a dictionary.
        /// </summary>
        public void Clear() {
            if (map != null) {
                map.Clear();
            }
        }
    
        /// <summary>
        /// Returns null when nothing has ever been stored. Otherwise it looks the key up in the
        /// dictionary.
        /// </summary>
        public SolbevanJITType Get(SolbevanJITType key) {
            if (map == null) {
                return null;
            }
            return map.Get(key);
        }

        /// <summary>
        /// Compares each key's full name with the given string using ordinal ==, in the
        /// dictionary's enumeration order, and returns the value of the first match. For a type
        /// parameter the full name is just its name or "?", so keys that share a name cannot be
        /// told apart here.
        /// </summary>
        public SolbevanJITType GetByName(string name) {
            if (map == null) {
                return null;
            }
            foreach(SolbevanJITType typeKey in map.Keys) {
                if (typeKey.GetFullName() == name) {
                    return map[typeKey];
                }
            }
            return null;
        }
    
        /// <summary>
        /// Creates the dictionary on first use, then stores the pair.
        /// </summary>
        public void Put(SolbevanJITType key, SolbevanJITType value) {
            if (map == null) {
                map = new Dictionary<SolbevanJITType, SolbevanJITType>();
            }
            map.Put(key, value);
        }
    
        /// <summary>
        /// The argument must not be null, since its map is read. Merging a substitution into itself
        /// does nothing, and a source that holds no dictionary leaves this one untouched. Otherwise
        /// the source's entries are copied into this dictionary.
        /// </summary>
        public void PutAll(SolbevanJITTypeSubstitution substitution) {
            if (substitution != this && substitution.map != null) {
                if (map == null) {
                    map = new Dictionary<SolbevanJITType, SolbevanJITType>();
                }
                map.PutAll(substitution.map);
            }
        }

        /// <summary>
        /// Does nothing while no dictionary exists.
        /// </summary>
        public void Remove(SolbevanJITType key) {
            if (map != null) {
                map.Remove(key);
            }
        }
    
    } // End of class SolbevanJITTypeSubstitution
}
namespace ILOG.CoreRuleEngine.Jit {
    using System.Collections.Generic;
    
    /// <summary>
    /// Kind codes returned by SolbevanJITType.GetKind. The values are fixed integers used in switches
    /// across the engine, so existing codes must not be renumbered.
    /// </summary>
    public class SolbevanJITType_Constants {
        public const int ILLEGAL = -1;
    
        public const int BOOLEAN = 0;
    
        public const int BYTE = 1;
    
        public const int SHORT = 2;
    
        public const int INT = 3;
    
        public const int LONG = 4;
    
        public const int FLOAT = 5;
    
        public const int DOUBLE = 6;
    
        public const int CHAR = 7;
    
        public const int VOID = 8;
    
        public const int CLASS = 9;
    
        public const int INTERFACE = 10;
    
        public const int ARRAY = 11;
    
        public const int ENUM = 12;
    
        public const int VARIABLE = 13;
    
        public const int WILDCARD = 14;

        public const int SBYTE = 15;

        public const int USHORT = 16;

        public const int UINT = 17;

        public const int ULONG = 18;

        public const int DECIMAL = 19;

        public const int DATE = 20;
    
        /// <summary>
        /// SolbevanJITTypeName has no case for this kind, so such types render through its default
        /// branch.
        /// </summary>
        public const int STRUCT = 21;
    
        /// <summary>
        /// Shared empty list returned by member stubs such as GetDeclaredMethodsByName. The list
        /// itself is mutable, so callers must treat it as read-only.
        /// </summary>
        public static readonly IList<SolbevanJITMethod> EMPTY_METHOD_LIST = new List<SolbevanJITMethod>(0);
    
        public SolbevanJITType_Constants() {
        }

    } // End of class SolbevanJITType_Constants
}
namespace ILOG.CoreRuleEngine.Jit.Lang {
    
    /// <summary>
    /// Common base of expression and statement nodes. SolbevanJITBadNodeException carries a node
    /// typed by it.
    /// </summary>
    public abstract class SolbevanJITNode {
    
        protected SolbevanJITNode() {
        }

    } // End of class SolbevanJITNode
}
namespace ILOG.CoreRuleEngine.Jit.Lang {
    using System;
    
    /// <summary>
    /// Base of expression nodes. Each literal kind has an IsX test that returns false and a GetX
    /// accessor that throws NotSupportedException. Constant subclasses override the matching pair,
    /// so callers test IsX before calling GetX.
    /// </summary>
    public abstract class SolbevanJITExpr : SolbevanJITNode {
    
        /// <summary>
        /// Has no parameters, so it hides object.GetType. Calls through a SolbevanJITExpr reference
        /// return the engine's type, not the CLR type.
        /// </summary>
        public abstract SolbevanJITType GetType();

        /// <summary>
        /// Concrete nodes implement this as visitor.Visit(this), so overload resolution picks the
        /// Visit overload for the node's own static type.
        /// </summary>
        public abstract void Accept(SolbevanJITExprVisitor visitor);
    
        protected internal SolbevanJITExpr() {
        }
    
        public virtual bool IsConstant() {
            return false;
        }
    
        public virtual bool IsBoolean() {
            return false;
        }
    
        public virtual bool IsByte() {
            return false;
        }
    
        public virtual bool IsShort() {
            return false;
        }
    
        public virtual bool IsInt() {
            return false;
        }
    
        public virtual bool IsLong() {
            return false;
        }

        public virtual bool IsSByte() {
            return false;
        }

        public virtual bool IsUShort() {
            return false;
        }

        public virtual bool IsUInt() {
            return false;
        }

        public virtual bool IsULong() {
            return false;
        }

        public virtual bool IsFloat() {
            return false;
        }
    
        public virtual bool IsDouble() {
            return false;
        }

        public virtual bool IsDecimal() {
            return false;
        }

        public virtual bool IsChar() {
            return false;
        }

        public virtual bool IsDate() {
            return false;
        }

        public virtual bool IsNull() {
            return false;
        }
    
        public virtual bool IsString() {
            return false;
        }
    
        public virtual bool IsType() {
            return false;
        }
    
        public virtual bool IsAnnotation() {
            return false;
        }
    
        public virtual bool GetBoolean() {
            throw new System.NotSupportedException();
        }
    
        public virtual byte GetByte() {
            throw new System.NotSupportedException();
        }
    
        public virtual short GetShort() {
            throw new System.NotSupportedException();
        }
    
        public virtual int GetInt() {
            throw new System.NotSupportedException();
        }
    
        public virtual long GetLong() {
            throw new System.NotSupportedException();
        }

        public virtual sbyte GetSByte() {
            throw new System.NotSupportedException();
        }
   
        public virtual ushort GetUShort() {
            throw new System.NotSupportedException();
        }
   
        public virtual uint GetUInt() {
            throw new System.NotSupportedException();
        }
   
        public virtual ulong GetULong() {
            throw new System.NotSupportedException();
        }

        public virtual float GetFloat() {
            throw new System.NotSupportedException();
        }
    
        public virtual double GetDouble() {
            throw new System.NotSupportedException();
        }

        public virtual decimal GetDecimal() {
            throw new System.NotSupportedException();
        }
    
        public virtual char GetChar() {
            throw new System.NotSupportedException();
        }
    
        public virtual String GetString() {
            throw new System.NotSupportedException();
        }

        public virtual DateTime GetDate() {
            throw new System.NotSupportedException();
        }

        public virtual SolbevanJITType GetTypeValue() {
            throw new System.NotSupportedException();
        }
    
        public virtual SolbevanJITAnnotationFactory GetAnnotationValue() {
            throw new System.NotSupportedException();
        }
    
        /// <summary>
        /// Reaches the reflect through the expression's type. An untyped expression yields null.
        /// </summary>
        public SolbevanJITReflect GetReflect() {
            SolbevanJITType type = GetType();
            if (type != null) {
                return type.GetReflect();
            }
            return null;
        }
    
        /// <summary>
        /// Chains through GetReflect. It returns null when either the type or its reflect is
        /// missing.
        /// </summary>
        public SolbevanJITNativeInterpreter GetNativeInterpreter() {
            SolbevanJITReflect reflect = GetReflect();
            if (reflect != null) {
                return reflect.GetNativeInterpreter();
            }
            return null;
        }

    } // End of class SolbevanJITExpr
}
namespace ILOG.CoreRuleEngine.Jit.Lang {
    
    /// <summary>
    /// Base of literal expressions. The type is stored rather than computed from operands, and
    /// IsConstant is sealed to true.
    /// </summary>
    public abstract class SolbevanJITConstantExpr : SolbevanJITExpr {
    
        private SolbevanJITType type;
    
        protected internal SolbevanJITConstantExpr() {
            type = null;
        }
    
        protected internal SolbevanJITConstantExpr(SolbevanJITType type) {
            this.type = type;
        }
    
        public sealed override bool IsConstant() {
            return true;
        }
    
        public sealed override SolbevanJITType GetType() {
            return type;
        }
    
        /// <summary>
        /// Replaces the stored type without touching any value held by a subclass.
        /// </summary>
        public void SetType(SolbevanJITType type) {
            this.type = type;
        }

    } // End of class SolbevanJITConstantExpr
}
namespace ILOG.CoreRuleEngine.Jit.Lang {
    
    /// <summary>
    /// Constant whose value is an annotation. The parameterless constructor leaves both value and
    /// type null, so IsNull reports true.
    /// </summary>
    public class SolbevanJITAnnotationExpr : SolbevanJITConstantExpr {
    
        private SolbevanJITAnnotationFactory value;
    
        public SolbevanJITAnnotationExpr() {
            value = null;
        }
    
        /// <summary>
        /// Takes the type from the value's GetType, so the value must not be null.
        /// </summary>
        public SolbevanJITAnnotationExpr(SolbevanJITAnnotationFactory value) : 
                base(value.GetType()) {
            this.value = value;
        }
    
        public sealed override bool IsNull() {
            return value == null;
        }

        public sealed override bool IsAnnotation() {
            return true;
        }
    
        public sealed override SolbevanJITAnnotationFactory GetAnnotationValue() {
            return value;
        }
    
        /// <summary>
        /// Sets the type from the new value before storing the value. A null argument therefore
        /// fails before anything changes.
        /// </summary>
        public void SetAnnotationValue(SolbevanJITAnnotationFactory value) {
            SetType(value.GetType());
            this.value = value;
        }

        public sealed override void Accept(SolbevanJITExprVisitor visitor) {
            visitor.Visit(this);
        }

    } // End of class SolbevanJITAnnotationExpr
}
namespace ILOG.CoreRuleEngine.Jit.Lang {
    
    /// <summary>
    /// Base for expressions that operate on an array-valued subexpression, which may be null until
    /// set.
    /// </summary>
    public abstract class SolbevanJITArrayExpr : SolbevanJITExpr {
    
        private SolbevanJITExpr array;
    
        protected internal SolbevanJITArrayExpr() {
            array = null;
        }
    
        protected internal SolbevanJITArrayExpr(SolbevanJITExpr array) {
            this.array = array;
        }
    
        public SolbevanJITExpr GetArray() {
            return array;
        }
    
        public void SetArray(SolbevanJITExpr array) {
            this.array = array;
        }

    } // End of class SolbevanJITArrayExpr
}
namespace ILOG.CoreRuleEngine.Jit.Lang {
    using System;
    using ILOG.J2CsMapping.Collections;
    
    /// <summary>
    /// Thrown with the offending node so that a handler can read it back with GetNode.
    /// </summary>
    [Serializable]
    public class SolbevanJITBadNodeException : ILOG.J2CsMapping.RuntimeException {
    
        private SolbevanJITNode node;
    
        private SolbevanJITBadNodeException() {
            node = null;
        }
    
        public SolbevanJITBadNodeException(SolbevanJITNode node) {
            this.node = node;
        }

        public SolbevanJITNode GetNode() {
            return node;
        }
    
    } // End of class SolbevanJITBadNodeException
}
namespace ILOG.CoreRuleEngine.Jit.Lang {
    
    /// <summary>
    /// Binary operator node. The operator code picks the typing rule that the reflect applies to
    /// the two operand types.
    /// </summary>
    public class SolbevanJITBinaryExpr : SolbevanJITExpr {
    
        /// <summary>
        /// The default constructor stores this value. GetType has no case for it, so GetType
        /// returns null.
        /// </summary>
        public const int ILLEGAL = -1;
    
        public const int ADD = 0;
    
        public const int SUB = 1;
    
        public const int MUL = 2;
    
        public const int DIV = 3;
    
        public const int REM = 4;
    
        public const int SHL = 5;
    
        public const int USHR = 6;
    
        public const int SHR = 7;
    
        public const int AND = 8;
    
        public const int OR = 9;
    
        public const int XOR = 10;
    
        public const int COND_AND = 11;
    
        public const int COND_OR = 12;
    
        public const int EQ = 13;
    
        public const int NE = 14;
    
        public const int LT = 15;
    
        public const int LE = 16;
    
        public const int GT = 17;
    
        public const int GE = 18;
    
        public const int ASSIGN = 19;
    
        /// <summary>
        /// Compound assignment codes 20 to 32 follow base codes 0 to 12 in the same order, an
        /// offset of 20. The two conversion methods use explicit switches, not arithmetic, so a new
        /// pair must be added to both.
        /// </summary>
        public const int ADD_ASSIGN = 20;
    
        public const int SUB_ASSIGN = 21;
    
        public const int MUL_ASSIGN = 22;
    
        public const int DIV_ASSIGN = 23;
    
        public const int REM_ASSIGN = 24;
    
        public const int SHL_ASSIGN = 25;
    
        public const int USHR_ASSIGN = 26;
    
        public const int SHR_ASSIGN = 27;
    
        public const int AND_ASSIGN = 28;
    
        public const int OR_ASSIGN = 29;
    
        public const int XOR_ASSIGN = 30;
    
        public const int COND_AND_ASSIGN = 31;
    
        public const int COND_OR_ASSIGN = 32;

        private int oper;
    
        private SolbevanJITExpr first;
    
        private SolbevanJITExpr second;
    
        public SolbevanJITBinaryExpr() {
            oper = SolbevanJITBinaryExpr.ILLEGAL;
            first = null;
            second = null;
        }
    
        public SolbevanJITBinaryExpr(int oper, SolbevanJITExpr first, SolbevanJITExpr second) {
            this.oper = oper;
            this.first = first;
            this.second = second;
        }

        /// <summary>
        /// Maps a compound assignment code to its base operator. For example, SHL_ASSIGN (25) gives
        /// SHL (5). Plain ASSIGN, the comparisons and the base codes themselves return ILLEGAL.
        /// </summary>
        public static int GetBaseOperator(int assignment) {
            switch (assignment) {
                case ADD_ASSIGN: {
                    return ADD;
                }
                case SUB_ASSIGN: {
                    return SUB;
                }
                case MUL_ASSIGN: {
                    return MUL;
                }
                case DIV_ASSIGN: {
                    return DIV;
                }
                case REM_ASSIGN: {
                    return REM;
                }
                case SHL_ASSIGN: {
                    return SHL;
                }
                case USHR_ASSIGN: {
                    return USHR;
                }
                case SHR_ASSIGN: {
                    return SHR;
                }
                case AND_ASSIGN: {
                    return AND;
                }
                case OR_ASSIGN: {
                    return OR;
                }
                case XOR_ASSIGN: {
                    return XOR;
                }
                case COND_AND_ASSIGN: {
                    return COND_AND;
                }
                case COND_OR_ASSIGN: {
                    return COND_OR;
                }
            }
            return ILLEGAL;
        }

        /// <summary>
        /// Inverse of GetBaseOperator for the 13 operators that have a compound form. For example,
        /// XOR (10) gives XOR_ASSIGN (30). The comparisons, ASSIGN and compound codes return
        /// ILLEGAL.
        /// </summary>
        public static int GetAssignmentOperator(int bs) {
            switch (bs) {
                case ADD: {
                    return ADD_ASSIGN;
                }
                case SUB: {
                    return SUB_ASSIGN;
                }
                case MUL: {
                    return MUL_ASSIGN;
                }
                case DIV: {
                    return DIV_ASSIGN;
                }
                case REM: {
                    return REM_ASSIGN;
                }
                case SHL: {
                    return SHL_ASSIGN;
                }
                case USHR: {
                    return USHR_ASSIGN;
                }
                case SHR: {
                    return SHR_ASSIGN;
                }
                case AND: {
                    return AND_ASSIGN;
                }
                case OR: {
                    return OR_ASSIGN;
                }
                case XOR: {
                    return XOR_ASSIGN;
                }
                case COND_AND: {
                    return COND_AND_ASSIGN;
                }
                case COND_OR: {
                    return COND_OR_ASSIGN;
                }
            }
            return ILLEGAL;
        }

        /// <summary>
        /// Both operands must be set, because their types are read at once. When either type is
        /// null, or the operator has no case, the result is null. Otherwise the first operand's
        /// reflect computes the result type.
        /// </summary>
        public sealed override SolbevanJITType GetType() {
            SolbevanJITType firstType = first.GetType();
            SolbevanJITType secondType = second.GetType();
            if (firstType != null && secondType != null) {
                // The reflect comes from the first operand only. The second operand's type is just
                // passed to it as an argument.
                SolbevanJITReflect reflect = firstType.GetReflect();
                switch (oper) {
                    case ADD: {
                        return reflect.GetADDType(firstType, secondType);
                    }
                    case SUB: {
                        return reflect.GetSUBType(firstType, secondType);
                    }
                    case MUL: {
                        return reflect.GetMULType(firstType, secondType);
                    }
                    case DIV: {
                        return reflect.GetDIVType(firstType, secondType);
                    }
                    case REM: {
                        return reflect.GetREMType(firstType, secondType);
                    }
                    case SHL: {
                        return reflect.GetSHLType(firstType, secondType);
                    }
                    case USHR: {
                        return reflect.GetUSHRType(firstType, secondType);
                    }
                    case SHR: {
                        return reflect.GetSHRType(firstType, secondType);
                    }
                    case AND: {
                        return reflect.GetANDType(firstType, secondType);
                    }
                    case OR: {
                        return reflect.GetORType(firstType, secondType);
                    }
                    case XOR: {
                        return reflect.GetXORType(firstType, secondType);
                    }
                    case COND_AND: {
                        return reflect.GetCOND_ANDType(firstType, secondType);
                    }
                    case COND_OR: {
                        return reflect.GetCOND_ORType(firstType, secondType);
                    }
                    case EQ: {
                        return reflect.GetEQType(firstType, secondType);
                    }
                    case NE: {
                        return reflect.GetNEType(firstType, secondType);
                    }
                    case LT: {
                        return reflect.GetLTType(firstType, secondType);
                    }
                    case LE: {
                        return reflect.GetLEType(firstType, secondType);
                    }
                    case GT: {
                        return reflect.GetGTType(firstType, secondType);
                    }
                    case GE: {
                        return reflect.GetGEType(firstType, secondType);
                    }
                    case ASSIGN: {
                        return reflect.GetASSIGNType(firstType, secondType);
                    }
                    case ADD_ASSIGN: {
                        return reflect.GetADD_ASSIGNType(firstType, secondType);
                    }
                    case SUB_ASSIGN: {
                        return reflect.GetSUB_ASSIGNType(firstType, secondType);
                    }
                    case MUL_ASSIGN: {
                        return reflect.GetMUL_ASSIGNType(firstType, secondType);
                    }
                    case DIV_ASSIGN: {
                        return reflect.GetDIV_ASSIGNType(firstType, secondType);
                    }
                    case REM_ASSIGN: {
                        return reflect.GetREM_ASSIGNType(firstType, secondType);
                    }
                    case SHL_ASSIGN: {
                        return reflect.GetSHL_ASSIGNType(firstType, secondType);
                    }
                    case USHR_ASSIGN: {
                        return reflect.GetUSHR_ASSIGNType(firstType, secondType);
                    }
                    case SHR_ASSIGN: {
                        return reflect.GetSHR_ASSIGNType(firstType, secondType);
                    }
                    case AND_ASSIGN: {
                        return reflect.GetAND_ASSIGNType(firstType, secondType);
                    }
                    case OR_ASSIGN: {
                        return reflect.GetOR_ASSIGNType(firstType, secondType);
                    }
                    case XOR_ASSIGN: {
                        return reflect.GetXOR_ASSIGNType(firstType, secondType);
                    }
                    case COND_AND_ASSIGN: {
                        return reflect.GetCOND_AND_ASSIGNType(firstType, secondType);
                    }
                    case COND_OR_ASSIGN: {
                        return reflect.GetCOND_OR_ASSIGNType(firstType, secondType);
                    }
                }
            }
            return null;
        }
    
        public int GetOperator() {
            return oper;
        }
    
        public void SetOperator(int oper) {
            this.oper = oper;
        }
    
        public SolbevanJITExpr GetFirstArgument() {
            return first;
        }
    
        public void SetFirstArgument(SolbevanJITExpr first) {
            this.first = first;
        }
    
        public SolbevanJITExpr GetSecondArgument() {
            return second;
        }
    
        public void SetSecondArgument(SolbevanJITExpr second) {
            this.second = second;
        }
    
        public sealed override void Accept(SolbevanJITExprVisitor visitor) {
            visitor.Visit(this);
        }
    
    } // End of class SolbevanJITBinaryExpr
}
namespace ILOG.CoreRuleEngine.Jit.Lang {
    using System.Collections.Generic;
    using ILOG.J2CsMapping.Collections;
    
    /// <summary>
    /// Base for expressions that hold an ordered sequence of subexpressions. The list is created in
    /// the constructor and is never null.
    /// </summary>
    public abstract class SolbevanJITBlockExpr : SolbevanJITExpr {
    
        private IList<SolbevanJITExpr> expressions;
    
        protected internal SolbevanJITBlockExpr() {
            expressions = new List<SolbevanJITExpr>();
        }
    
        public int GetExpressionCount() {
            return expressions.Count;
        }
    
        public SolbevanJITExpr GetExpressionAt(int index) {
            return expressions[index];
        }
    
        public void AddExpression(SolbevanJITExpr expression) {
            expressions.Add(expression);
        }
    
        public void ClearExpressions() {
            expressions.Clear();
        }
    
    } // End of class SolbevanJITBlockExpr
}
namespace ILOG.CoreRuleEngine.Jit.Lang {
    
    /// <summary>
    /// Base of statement nodes. Statements are visited through SolbevanJITStatVisitor, separately
    /// from expressions.
    /// </summary>
    public abstract class SolbevanJITStat : SolbevanJITNode {

        public abstract void Accept(SolbevanJITStatVisitor visitor);

        protected internal SolbevanJITStat() {
        }

    } // End of class SolbevanJITStat
}
namespace ILOG.CoreRuleEngine.Jit.Lang {
    using System.Collections.Generic;
    using ILOG.J2CsMapping.Collections;

    /// <summary>
    /// Ordered statement list, created in the constructor and never null. Positions in it shift
    /// whenever a statement is inserted.
    /// </summary>
    public class SolbevanJITBlockStat : SolbevanJITStat {
    
        private IList<SolbevanJITStat> statements;
    
        public SolbevanJITBlockStat() {
            statements = new List<SolbevanJITStat>();
        }
    
        public int GetStatementCount() {
            return statements.Count;
        }
    
        public SolbevanJITStat GetStatementAt(int index) {
            return statements[index];
        }
    
        /// <summary>
        /// Prepends, so every existing statement moves up by one index.
        /// </summary>
        public void InsertFirstStatement(SolbevanJITStat statement) {
            statements.Insert(0, statement);
        }
    
        /// <summary>
        /// Position may range from 0 to the current count. The list throws outside that range.
        /// </summary>
        public void InsertStatement(int position, SolbevanJITStat statement) {
            statements.Insert(position, statement);
        }
    
        public void AddStatement(SolbevanJITStat statement) {
            statements.Add(statement);
        }
    
        public void ClearStatements() {
            statements.Clear();
        }
    
        public sealed override void Accept(SolbevanJITStatVisitor visitor) {
            visitor.Visit(this);
        }
    
    } // End of class SolbevanJITBlockStat
}
namespace ILOG.CoreRuleEngine.Jit.Lang {
    
    /// <summary>
    /// Boolean literal typed by the given engine type.
    /// </summary>
    public class SolbevanJITBooleanExpr : SolbevanJITConstantExpr {

        private bool value;
    
        /// <summary>
        /// Leaves value at false and the type null. This form is only reachable from subclasses and
        /// the same assembly.
        /// </summary>
        protected internal SolbevanJITBooleanExpr() {
        }
    
        /// <summary>
        /// The base constructor has stored the type before this body runs, so GetNativeInterpreter
        /// can reach the interpreter through type.GetReflect(). The type must therefore have a
        /// reflect with an interpreter, because a null interpreter here throws.
        /// </summary>
        public SolbevanJITBooleanExpr(SolbevanJITType type) : base(type) {
            value = GetNativeInterpreter().GetDefaultBoolean();
        }
    
        public SolbevanJITBooleanExpr(bool value, SolbevanJITType type) : base(type) {
            this.value = value;
        }
    
        public sealed override bool IsBoolean() {
            return true;
        }
    
        public sealed override bool GetBoolean() {
            return value;
        }
    
        public void SetBoolean(bool value) {
            this.value = value;
        }
    
        public sealed override void Accept(SolbevanJITExprVisitor visitor) {
            visitor.Visit(this);
        }

    } // End of class SolbevanJITBooleanExpr
}
namespace ILOG.CoreRuleEngine.Jit.Lang {
    
    /// <summary>
    /// Base for jump statements that refer to a target statement. The target may be null until set.
    /// </summary>
    public abstract class SolbevanJITGotoStat : SolbevanJITStat {
    
        private SolbevanJITStat target;
    
        protected internal SolbevanJITGotoStat() {
            target = null;
        }
    
        protected internal SolbevanJITGotoStat(SolbevanJITStat target) {
            this.target = target;
        }
    
        public SolbevanJITStat GetTarget() {
            return target;
        }
    
        public void SetTarget(SolbevanJITStat target) {
            this.target = target;
        }

    } // End of class SolbevanJITGotoStat
}
namespace ILOG.CoreRuleEngine.Jit.Lang {
    
    /// <summary>
    /// Break statement. The parameterless form has no target until SetTarget is called.
    /// </summary>
    public class SolbevanJITBreakStat : SolbevanJITGotoStat {

        public SolbevanJITBreakStat() : base() {
        }
    
        public SolbevanJITBreakStat(SolbevanJITStat target) : base(target) {
        }
    
        public sealed override void Accept(SolbevanJITStatVisitor visitor) {
            visitor.Visit(this);
        }

    } // End of class SolbevanJITBreakStat
}
