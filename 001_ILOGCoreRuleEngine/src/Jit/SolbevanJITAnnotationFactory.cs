/*
 * Builds an annotation description from a type, an ordered list of positional argument expressions
 * and an ordered list of name/value pairs. Both lists are created on the first add or put and set
 * back to null by the clear methods, and every reader treats null as empty. The typed helpers turn
 * a primitive, string, type, nested annotation or enum constant into an expression through the
 * node factory of the owning reflect, then store it. Positional helpers always append, while named
 * helpers replace an existing entry of the same name in place.
 */
using System.Collections.Generic;
using ILOG.J2CsMapping.Collections.Generics;
using ILOG.CoreRuleEngine.Jit.Lang;
namespace ILOG.CoreRuleEngine.Jit
{
    /// <summary>
    ///   <para>An annotation description.</para>
    /// 
    ///   <para>This class describe annotations and manipulate their information.</para> 
    /// 
    ///   <para>There two kind of arguments: positional arguments and named arguments.</para>
    /// 
    /// @since 3.5
    /// </summary>
    public class SolbevanJITAnnotationFactory : SolbevanJITAnnotation
    {
        /// <summary>A constant empty expression array.</summary>
        private static readonly SolbevanJITExpr[] NO_POSITIONAL_ARGUMENTS = new SolbevanJITExpr[0];

        /// <summary>A constant empty named argument array.</summary>
        private static readonly NamedArgument[] NO_NAMED_ARGUMENTS =
            new NamedArgument[0];

        /// <summary>
        /// Owner whose node factory builds every typed argument expression; the protected
        /// constructor leaves it null, and then every typed Add or Put helper throws
        /// NullReferenceException.
        /// </summary>
        private SolbevanJITReflect reflect;
        private SolbevanJITType type;
        /// <summary>
        /// Null until the first positional argument is added and again after
        /// ClearPositionalArguments; the order of addition is kept.
        /// </summary>
        private IList<SolbevanJITExpr> positionalArguments;
        /// <summary>
        /// Null until the first named put and again after ClearNamedArguments; a put replaces any
        /// entry already holding the same name, so puts alone never create duplicates.
        /// </summary>
        private IList<NamedArgument> namedArguments;

        /// <summary>
        /// A mutable name/expression pair; the put methods and GetNamedArgumentAt return the very
        /// object held in the list, so its setters act on the entry inside the description.
        /// </summary>
        public class NamedArgument
        {
            /// <summary>
            /// Lookups call Equals on each stored name, so putting a pair whose name is still null
            /// makes later name lookups on that description throw NullReferenceException; set a
            /// name first.
            /// </summary>
            private string name;
            private SolbevanJITExpr value;

            /// <summary>
            ///   <para>Constructs a named argument.</para>
            /// 
            ///   <para>The name and value are initialized to <c>null</c>.</para>
            /// </summary>
            public NamedArgument()
            {
                this.name = null;
                this.value = null;
            }

            /// <summary>
            ///   <para>Default constructor.</para>
            /// </summary>
            ///   <param name="name">the name.</param>
            ///   <param name="value_ren">the value.</param>
            public NamedArgument(string name, SolbevanJITExpr value_ren)
            {
                this.name = name;
                this.value = value_ren;
            }

            /// <summary>
            ///   <para>Returns the name of this named argument.</para>
            /// </summary>
            public string GetName()
            {
                return name;
            }

            /// <summary>
            ///   <para>Sets the name of this named argument.</para>
            /// </summary>
            public void SetName(string name)
            {
                this.name = name;
            }

            /// <summary>
            ///   <para>Returns the value of this named argument.</para>
            /// </summary>
            public SolbevanJITExpr GetValue()
            {
                return value;
            }

            /// <summary>
            ///   <para>Sets the value of this named argument.</para>
            /// </summary>
            public void SetValue(SolbevanJITExpr value)
            {
                // Setters change a stored pair in place; a rename made this way is not checked
                // against other names, so two entries can then share a name, and the lookup
                // returns the first.
                this.value = value;
            }
        }

        ///   <para>Constructs an annotation description.</para>
        /// 
        ///   <para>The various fields are initialized to <c>null</c>.</para>
        /// 
        ///   @since 3.5
        protected internal SolbevanJITAnnotationFactory()
        {
            // Without an owner, only the methods that take ready-made expressions or NamedArgument
            // objects can be used, because the typed helpers need reflect.
            this.reflect = null;
            this.type = null;
            this.positionalArguments = null;
            this.namedArguments = null;
        }

        /// <summary>
        ///   <para>Constructs an annotation description.</para>
        /// 
        ///   <para>The type and the values of this annotation description are
        ///   initialized to <c>null</c>.</para>
        /// 
        ///   @since 3.5
        /// </summary>
        ///   <param name="reflect">therefect that own this annotation.</param>
        public SolbevanJITAnnotationFactory(SolbevanJITReflect reflect)
        {
            // Type and both argument lists start unset; the lists stay null until the first add or
            // put.
            this.reflect = reflect;
            this.type = null;
            this.positionalArguments = null;
            this.namedArguments = null;
        }

        /// <summary>
        ///   <para>Returns the reflect represented by this description.</para>
        /// 
        ///   @since 3.5
        /// </summary>
        public SolbevanJITReflect GetReflect()
        {
            return reflect;
        }

        /// <summary>
        ///   <para>Sets the type of the annotation.</para>
        /// 
        ///   @since 3.5
        /// </summary>
        ///   <param name="type">the new type of the annotation.</param>
        public void SetType(SolbevanJITType type)
        {
            // The type can be set any number of times and the last call wins; until then GetType
            // returns null.
            this.type = type;
        }

        /// <summary>
        ///   <para>Returns the type of the annotation.</para>
        /// 
        ///   @since 3.5
        /// </summary>
        public SolbevanJITType GetType()
        {
            // This method hides object.GetType with a different return type: through a reference
            // typed as this class it yields the annotation type, while through object it still
            // yields the runtime System.Type.
            return this.type;
        }

        /// <summary>
        ///   <para>Returns the number of positioned argument.</para>
        /// 
        ///   @since 3.5
        /// </summary>
        public int GetPositionalArgumentCount()
        {
            if (positionalArguments != null)
            {
                return positionalArguments.Count;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        ///   <para>Returns the argument at the specified position.</para>
        /// 
        ///   @since 3.5
        /// </summary>
        ///   <param name="index">argument index.</param>
        public SolbevanJITExpr GetPositionalArgumentAt(int index)
        {
            // Throws NullReferenceException before the first add or after a clear, and an
            // out-of-range index throws from the list.
            return positionalArguments[index];
        }

        /// <summary>
        ///   <para>Returns all the positional argument of this annotation description.</para>
        /// 
        ///   @since 3.5
        /// </summary>
        public SolbevanJITExpr[] GetPositionalArguments()
        {
            // The count goes through GetPositionalArgumentCount, so a null list is handled without
            // a separate check.
            int size = GetPositionalArgumentCount();
            if (size == 0)
            {
                // Every empty description shares one zero-length array; otherwise a new copy is
                // returned, so editing it leaves the description unchanged.
                return NO_POSITIONAL_ARGUMENTS;
            }
            else
            {
                SolbevanJITExpr[] array = new SolbevanJITExpr[size];
                // The target array is sized to the current count before the list is copied into it
                // in order.
                SolbevanJITExpr[] result = Collections.ToArray(positionalArguments, array);
                return result;
            }
        }

        /// <summary>
        ///   <para>Adds a positional annotation to this annotation description.</para>
        /// 
        ///   @since 3.5
        /// </summary>
        ///   <param name="argument">the positional argument.</param>
        public void AddPositionalArgument(SolbevanJITExpr argument)
        {
            // Creates the list lazily; nothing here checks for duplicates or null expressions, so
            // both are stored as given.
            if (positionalArguments == null)
            {
                positionalArguments = new List<SolbevanJITExpr>();
            }
            positionalArguments.Add(argument);
        }

        public SolbevanJITExpr AddPositionalBoolean(bool value)
        {
            // Every typed helper follows this pattern: it fetches the node factory from the owner
            // on each call, has it make an expression for the value, appends that expression and
            // returns it, so the caller keeps a handle to exactly what was stored.
            SolbevanJITNodeFactory factory = reflect.GetNodeFactory();
            SolbevanJITExpr argument = factory.MakeBoolean(value);
            AddPositionalArgument(argument);
            return argument;
        }

        public SolbevanJITExpr AddPositionalByte(byte value)
        {
            SolbevanJITNodeFactory factory = reflect.GetNodeFactory();
            SolbevanJITExpr argument = factory.MakeByte(value);
            AddPositionalArgument(argument);
            return argument;
        }

        public SolbevanJITExpr AddPositionalShort(short value)
        {
            SolbevanJITNodeFactory factory = reflect.GetNodeFactory();
            SolbevanJITExpr argument = factory.MakeShort(value);
            AddPositionalArgument(argument);
            return argument;
        }

        public SolbevanJITExpr AddPositionalInt(int value)
        {
            SolbevanJITNodeFactory factory = reflect.GetNodeFactory();
            SolbevanJITExpr argument = factory.MakeInt(value);
            AddPositionalArgument(argument);
            return argument;
        }

        public SolbevanJITExpr AddPositionalLong(long value)
        {
            SolbevanJITNodeFactory factory = reflect.GetNodeFactory();
            SolbevanJITExpr argument = factory.MakeLong(value);
            AddPositionalArgument(argument);
            return argument;
        }

        public SolbevanJITExpr AddPositionalFloat(float value)
        {
            SolbevanJITNodeFactory factory = reflect.GetNodeFactory();
            SolbevanJITExpr argument = factory.MakeFloat(value);
            AddPositionalArgument(argument);
            return argument;
        }

        public SolbevanJITExpr AddPositionalDouble(double value)
        {
            SolbevanJITNodeFactory factory = reflect.GetNodeFactory();
            SolbevanJITExpr argument = factory.MakeDouble(value);
            AddPositionalArgument(argument);
            return argument;
        }

        public SolbevanJITExpr AddPositionalChar(char value)
        {
            SolbevanJITNodeFactory factory = reflect.GetNodeFactory();
            SolbevanJITExpr argument = factory.MakeChar(value);
            AddPositionalArgument(argument);
            return argument;
        }

        public SolbevanJITExpr AddPositionalString(string value)
        {
            SolbevanJITNodeFactory factory = reflect.GetNodeFactory();
            SolbevanJITExpr argument = factory.MakeString(value);
            AddPositionalArgument(argument);
            return argument;
        }

        public SolbevanJITExpr AddPositionalType(SolbevanJITType value)
        {
            SolbevanJITNodeFactory factory = reflect.GetNodeFactory();
            SolbevanJITExpr argument = factory.MakeType(value);
            AddPositionalArgument(argument);
            return argument;
        }

        public SolbevanJITExpr AddPositionalAnnotation(SolbevanJITAnnotationFactory value)
        {
            SolbevanJITNodeFactory factory = reflect.GetNodeFactory();
            // A whole annotation description can be nested as an argument value through the
            // factory.
            SolbevanJITExpr argument = factory.MakeAnnotation(value);
            AddPositionalArgument(argument);
            return argument;
        }

        public SolbevanJITExpr AddPositionalEnum(SolbevanJITField field)
        {
            // Enum arguments are stored as a field reference, so the field must be an enum
            // constant; otherwise ArgumentException is thrown before anything is added, and the
            // list stays unchanged.
            if (!field.IsEnumConstant())
            {
                throw new System.ArgumentException();
            }
            SolbevanJITNodeFactory factory = reflect.GetNodeFactory();
            SolbevanJITExpr argument = factory.MakeField(field);
            AddPositionalArgument(argument);
            return argument;
        }

        /// <summary>
        /// The signed-byte, unsigned and decimal helpers follow the same build-and-append pattern,
        /// each with its matching factory method.
        /// </summary>
        public SolbevanJITExpr AddPositionalSByte(sbyte value)
        {
            SolbevanJITNodeFactory factory = reflect.GetNodeFactory();
            SolbevanJITExpr argument = factory.MakeSByte(value);
            AddPositionalArgument(argument);
            return argument;
        }

        public SolbevanJITExpr AddPositionalUShort(ushort value)
        {
            SolbevanJITNodeFactory factory = reflect.GetNodeFactory();
            SolbevanJITExpr argument = factory.MakeUShort(value);
            AddPositionalArgument(argument);
            return argument;
        }

        public SolbevanJITExpr AddPositionalUInt(uint value)
        {
            SolbevanJITNodeFactory factory = reflect.GetNodeFactory();
            SolbevanJITExpr argument = factory.MakeUInt(value);
            AddPositionalArgument(argument);
            return argument;
        }

        public SolbevanJITExpr AddPositionalULong(ulong value)
        {
            SolbevanJITNodeFactory factory = reflect.GetNodeFactory();
            SolbevanJITExpr argument = factory.MakeULong(value);
            AddPositionalArgument(argument);
            return argument;
        }

        public SolbevanJITExpr AddPositionalDecimal(decimal value)
        {
            SolbevanJITNodeFactory factory = reflect.GetNodeFactory();
            SolbevanJITExpr argument = factory.MakeDecimal(value);
            AddPositionalArgument(argument);
            return argument;
        }

        /// <summary>
        ///   <para>Clears all the positional arguments.</para>
        /// 
        ///   @since 3.5
        /// </summary>
        public void ClearPositionalArguments()
        {
            // The list is dropped rather than emptied, so counts return to zero and a later add
            // allocates a new list; arrays returned earlier are separate copies and are
            // unaffected.
            this.positionalArguments = null;
        }

        /// <summary>
        ///   <para>Returns the number of named argument.</para>
        /// 
        ///   @since 3.5
        /// </summary>
        public int GetNamedArgumentCount()
        {
            if (namedArguments != null)
            {
                return namedArguments.Count;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        ///   <para>Returns the named argument at the specified position.</para>
        /// 
        ///   @since 3.5
        /// </summary>
        ///   <param name="index">argument index.</param>
        public NamedArgument GetNamedArgumentAt(int index)
        {
            // Like the positional accessor, this throws NullReferenceException when nothing has
            // been put, or after ClearNamedArguments.
            return namedArguments[index];
        }

        /// <summary>
        ///   <para>Returns all the named arguments.</para>
        /// 
        ///   @since 3.5
        /// </summary>
        public NamedArgument[] GetNamedArguments()
        {
            int size = GetNamedArgumentCount();
            if (size == 0)
            {
                return NO_NAMED_ARGUMENTS;
            }
            else
            {
                NamedArgument[] array = new NamedArgument[size];
                NamedArgument[] result = Collections.ToArray(namedArguments, array);
                return result;
            }
        }

        /// <summary>
        /// <para>Returns the index in <see cref="namedArguments"/> of the
        /// argument with the specified name.</para>
        /// 
        /// @since 3.5
        /// </summary>
        ///   <param name="name">the name of the argument.</param>
        public int GetNameArgumentIndex(string name)
        {
            if (namedArguments != null)
            {
                // A linear scan in storage order; the first entry whose name equals the search
                // name under ordinal, case-sensitive string comparison wins. The size is read once
                // before looping.
                for (int i = 0, size = GetNamedArgumentCount(); i < size; i++)
                {
                    NamedArgument argument = GetNamedArgumentAt(i);
                    string argumentName = argument.GetName();
                    if (argumentName.Equals(name))
                    {
                        return i;
                    }
                }
            }
            // -1 is returned both when the list has never been created and when no name matches.
            return -1;
        }

        /// <summary>
        ///   <para>Puts a new named argument into this description.</para>
        /// 
        ///   @since 3.5
        /// </summary>
        ///   <param name="argument"> the new argument.</param>
        public void PutNamedArgument(NamedArgument argument)
        {
            // On the first put the new list is empty, so no name lookup is needed.
            if (namedArguments == null)
            {
                namedArguments = new List<NamedArgument>();
                namedArguments.Add(argument);
                return;
            }
            string name = argument.GetName();
            // An existing name is replaced at its old index, so the order stays that of first
            // insertion. Example: putting "a", then "b", then "a" again gives [new a, b], and the
            // earlier "a" pair is simply dropped from the list.
            int index = GetNameArgumentIndex(name);
            if (index == -1)
            {
                namedArguments.Add(argument);
                return;
            }
            namedArguments[index] = argument;
        }

        /// <summary>
        ///   <para>Puts a new named argument into this description.</para>
        /// 
        ///   @since 3.5
        /// </summary>
        ///   <param name="name">the name of the argument.</param>
        ///   <param name="value">the value of the argument.</param>
        ///   <returns>The just created <see cref="NamedArgument"/>.</returns>
        public NamedArgument PutNamedArgument(string name, SolbevanJITExpr value)
        {
            // Always returns the newly created pair, whether it was appended or replaced an older
            // pair with the same name.
            NamedArgument argument = new NamedArgument(name, value);
            PutNamedArgument(argument);
            return argument;
        }

        public NamedArgument PutNamedBoolean(string name, bool value)
        {
            // Named helpers mirror the positional ones: the factory builds the expression, then
            // the put stores it with name-based replacement and returns the new pair.
            SolbevanJITNodeFactory factory = reflect.GetNodeFactory();
            SolbevanJITExpr argument = factory.MakeBoolean(value);
            return PutNamedArgument(name, argument);
        }

        public NamedArgument PutNamedByte(string name, byte value)
        {
            SolbevanJITNodeFactory factory = reflect.GetNodeFactory();
            SolbevanJITExpr argument = factory.MakeByte(value);
            return PutNamedArgument(name, argument);
        }

        public NamedArgument PutNamedShort(string name, short value)
        {
            SolbevanJITNodeFactory factory = reflect.GetNodeFactory();
            SolbevanJITExpr argument = factory.MakeShort(value);
            return PutNamedArgument(name, argument);
        }

        public NamedArgument PutNamedInt(string name, int value)
        {
            SolbevanJITNodeFactory factory = reflect.GetNodeFactory();
            SolbevanJITExpr argument = factory.MakeInt(value);
            return PutNamedArgument(name, argument);
        }

        public NamedArgument PutNamedLong(string name, long value)
        {
            SolbevanJITNodeFactory factory = reflect.GetNodeFactory();
            SolbevanJITExpr argument = factory.MakeLong(value);
            return PutNamedArgument(name, argument);
        }

        public NamedArgument PutNamedFloat(string name, float value)
        {
            SolbevanJITNodeFactory factory = reflect.GetNodeFactory();
            SolbevanJITExpr argument = factory.MakeFloat(value);
            return PutNamedArgument(name, argument);
        }

        public NamedArgument PutNamedDouble(string name, double value)
        {
            SolbevanJITNodeFactory factory = reflect.GetNodeFactory();
            SolbevanJITExpr argument = factory.MakeDouble(value);
            return PutNamedArgument(name, argument);
        }

        public NamedArgument PutNamedChar(string name, char value)
        {
            SolbevanJITNodeFactory factory = reflect.GetNodeFactory();
            SolbevanJITExpr argument = factory.MakeChar(value);
            return PutNamedArgument(name, argument);
        }

        public NamedArgument PutNamedString(string name, string value)
        {
            SolbevanJITNodeFactory factory = reflect.GetNodeFactory();
            SolbevanJITExpr argument = factory.MakeString(value);
            return PutNamedArgument(name, argument);
        }

        public NamedArgument PutNamedType(string name, SolbevanJITType value)
        {
            SolbevanJITNodeFactory factory = reflect.GetNodeFactory();
            SolbevanJITExpr argument = factory.MakeType(value);
            return PutNamedArgument(name, argument);
        }

        public NamedArgument PutNamedAnnotation(string name, SolbevanJITAnnotationFactory value)
        {
            SolbevanJITNodeFactory factory = reflect.GetNodeFactory();
            // A nested annotation description becomes the value of this named argument.
            SolbevanJITExpr argument = factory.MakeAnnotation(value);
            return PutNamedArgument(name, argument);
        }

        public NamedArgument PutNamedEnum(string name, SolbevanJITField field)
        {
            // The same enum-constant check as AddPositionalEnum applies; on failure nothing is
            // put.
            if (!field.IsEnumConstant())
            {
                throw new System.ArgumentException();
            }
            SolbevanJITNodeFactory factory = reflect.GetNodeFactory();
            SolbevanJITExpr argument = factory.MakeField(field);
            return PutNamedArgument(name, argument);
        }

        /// <summary>
        /// The signed-byte, unsigned and decimal named helpers use the same build-then-put pattern.
        /// </summary>
        public NamedArgument PutNamedSByte(string name, sbyte value)
        {
            SolbevanJITNodeFactory factory = reflect.GetNodeFactory();
            SolbevanJITExpr argument = factory.MakeSByte(value);
            return PutNamedArgument(name, argument);
        }

        public NamedArgument PutNamedUShort(string name, ushort value)
        {
            SolbevanJITNodeFactory factory = reflect.GetNodeFactory();
            SolbevanJITExpr argument = factory.MakeUShort(value);
            return PutNamedArgument(name, argument);
        }

        public NamedArgument PutNamedUInt(string name, uint value)
        {
            SolbevanJITNodeFactory factory = reflect.GetNodeFactory();
            SolbevanJITExpr argument = factory.MakeUInt(value);
            return PutNamedArgument(name, argument);
        }

        public NamedArgument PutNamedDecimal(string name, decimal value)
        {
            SolbevanJITNodeFactory factory = reflect.GetNodeFactory();
            SolbevanJITExpr argument = factory.MakeDecimal(value);
            return PutNamedArgument(name, argument);
        }

        /// <summary>
        ///   <para>Clears all the named arguments.</para>
        /// 
        ///   @since 3.5
        /// </summary>
        public void ClearNamedArguments()
        {
            // As with positional arguments, clearing drops the list, so GetNamedArgumentAt throws
            // until the next put, and GetNameArgumentIndex returns -1.
            this.namedArguments = null;
        }
    }
}
