using System.Text;
namespace ILOG.CoreRuleEngine.Jit
{

    /// <summary>
    /// Data for a local variable.
    /// </summary>
    public class SolbevanJITLocal : SolbevanJITAnnotatedElementFactory
    {
        /// <summary>
        /// Setting local variable modifier constant.
        /// </summary>
        public const int DEFAULT = 0;

        /// <summary>
        /// Setting local variable modifier constant.
        /// </summary>
        public const int IN = 1;

        /// <summary>
        /// Setting local variable modifier constant.
        /// </summary>
        public const int OUT = 2;

        /// <summary>
        /// Local modifiers (DEFAULT, IN, OUT) are kept apart from the general modifier set in
        /// modifiers.
        /// </summary>
        private int localModifiers;
        private int modifiers;
        private SolbevanJITType type;
        private string name;

        /// <summary>
        /// Creates an undefined local variable declaration.
        /// </summary>
        public SolbevanJITLocal()
        {
            localModifiers = DEFAULT;
            modifiers = 0;
            type = null;
            name = null;
        }

        /// <summary>
        /// Creates a local variable declaration with the given type and name
        /// and no modifier..
        /// </summary>
        public SolbevanJITLocal(SolbevanJITType type_0, string name_1)
            : this(0, type_0, name_1)
        {
        }

        /// <summary>
        /// Creates a local variable declaration the given modifiers,
        /// type and name.
        /// </summary>
        public SolbevanJITLocal(int modifiers_0, SolbevanJITType type_1, string name_2)
        {
            localModifiers = DEFAULT;
            this.modifiers = modifiers_0;
            this.type = type_1;
            this.name = name_2;
        }

        /// <summary>
        /// Creates a local variable declaration with the same modifiers,
        /// type and name as the other one.
        /// </summary>
        public SolbevanJITLocal(SolbevanJITLocal other)
        {
            // Type is shared with the other local, not deep copied.
            this.localModifiers = other.localModifiers;
            this.modifiers = other.modifiers;
            this.type = other.type;
            this.name = other.name;
        }

        /// <summary>
        /// Returns the set of local variable modifiers.
        /// </summary>
        public int GetLocalModifiers()
        {
            return localModifiers;
        }

        /// <summary>
        /// Sets the set of local variable modifier.
        /// </summary>
        public void SetLocalModifiers(int modifiers_0)
        {
            this.localModifiers = modifiers_0;
        }

        /// <summary>
        /// Returns the set of modifiers of this local variable.
        /// </summary>
        public int GetModifiers()
        {
            return modifiers;
        }

        /// <summary>
        /// Sets the set of modifiers to the given value.
        /// </summary>
        public void SetModifiers(int modifiers_0)
        {
            this.modifiers = modifiers_0;
        }

        /// <summary>
        /// Returns the type of this local variable.
        /// </summary>
        public SolbevanJITType GetType()
        {
            return type;
        }

        /// <summary>
        /// Sets the type of this local variable.
        /// </summary>
        public void SetType(SolbevanJITType type_0)
        {
            this.type = type_0;
        }

        /// <summary>
        /// Returns the name of this local variable.
        /// </summary>
        public string GetName()
        {
            return name;
        }

        /// <summary>
        /// Sets the name of this local variable.
        /// </summary>
        public void SetName(string name_0)
        {
            this.name = name_0;
        }

        /// <summary>
        /// The format is the base text followed by [local modifiers, modifiers, type, name], with
        /// the local modifiers and their comma left out when empty.
        /// </summary>
        public override string ToString()
        {
            StringBuilder b = new StringBuilder();
            string lms = GetLocalModifiersString(localModifiers);
            string mods = SolbevanJITModifier.ToString(modifiers);
            string typen = SolbevanJITTypeName.ToString(type);

            b.Append(base.ToString());
            b.Append('[');
            if (lms.Length != 0)
            {
                b.Append(lms);
                b.Append(',');
            }
            b.Append(mods);
            b.Append(',');
            b.Append(typen);
            b.Append(',');
            b.Append(name);
            b.Append(']');

            return b.ToString();
        }


        public string PrintForCode()
        {
            StringBuilder sb = new StringBuilder();
            string localmods = GetLocalModifiersString(localModifiers);
            string mods = SolbevanJITModifier.ToString(modifiers);
            string typen = SolbevanJITTypeName.ToString(type);

            // Local modifiers are followed by a comma, while modifiers, type and name are
            // separated by spaces.
            if (localmods.Length != 0)
            {
                sb.Append(localmods);
                sb.Append(',');
            }

            sb.Append(mods);
            sb.Append(' ');

            sb.Append(typen);
            sb.Append(' ');

            sb.Append(name);

            return sb.ToString();
        }

        /// <summary>
        /// Returns the string representation of the given
        /// local variable modifiers.
        /// </summary>
        public static string GetLocalModifiersString(
            int modifiers_0
            )
        {
            // IN is checked before OUT, so a value with both bits gives "in"; a nonzero value with
            // neither gives "?".
            if (modifiers_0 == DEFAULT)
            {
                return "";
            }
            else if ((modifiers_0 & IN) != 0)
            {
                return "in";
            }
            else if ((modifiers_0 & OUT) != 0)
            {
                return "out";
            }
            else
            {
                return "?";
            }
        }
    }

}
