/*
 * Builds an enum constant. It is a field that also carries the ordered list of constructor
 * argument expressions, which the class writer prints in parentheses after the constant's name.
 * Its position among the constants is not stored here and is asked of the declaring class factory
 * when needed.
 */
using System.Collections.Generic;
using ILOG.J2CsMapping.Collections.Generics;

using ILOG.CoreRuleEngine.Jit.Lang;

namespace ILOG.CoreRuleEngine.Jit
{

    /// Interface representing an enum constant.

    public class SolbevanJITEnumFieldFactory : SolbevanJITFieldFactory
    {
        /// <summary>
        /// Argument expressions in source order. The list is empty after construction and null
        /// after Clear.
        /// </summary>
        private IList<SolbevanJITExpr> arguments;

        public SolbevanJITEnumFieldFactory(SolbevanJITClassFactory declaringClass)
            : base(declaringClass)
        {
            arguments = new List<SolbevanJITExpr>();
        }

        public override void Clear()
        {
            base.Clear();
            // The argument list is dropped entirely rather than emptied, so the argument methods
            // below are not meant for use after Clear.
            arguments = null;
        }

        public sealed override bool IsEnumConstant()
        {
            return true;
        }

        public sealed override SolbevanJITEnumFieldFactory AsEnumFieldFactory()
        {
            return this;
        }

        /// <summary>
        /// The ordinal is not stored. The declaring class factory computes it from this constant's
        /// place in its enum field list.
        /// </summary>
        public int GetOrdinal()
        {
            SolbevanJITClassFactory classFactory = GetDeclaringClass();
            int ordinal = classFactory.GetEnumFieldOrdinal(this);
            return ordinal;
        }

        public int GetArgumentCount()
        {
            return arguments.Count;
        }

        public SolbevanJITExpr GetArgumentAt(int index)
        {
            return arguments[index];
        }

        public void AddArgument(SolbevanJITExpr argument)
        {
            arguments.Add(argument);
        }

        /// <summary>
        /// Adds the arguments one at a time in array order, so they keep the order given.
        /// </summary>
        public void AddArguments(SolbevanJITExpr[] arguments)
        {
            int i=0, len = arguments.Length;
            while (i<len)
            {
                SolbevanJITExpr argument = arguments[i];
                AddArgument(argument);
                i++;
            }
        }

        public void AddArguments(ICollection<SolbevanJITExpr> arguments)
        {
            Collections.AddAll(arguments, this.arguments);
        }

        public void RemoveArgument(int index)
        {
            Collections.RemoveAt(arguments,index);
        }

        /// <summary>
        /// Removes only the first matching argument, the one IndexOf finds. If the argument is not
        /// present, nothing happens.
        /// </summary>
        public void RemoveArgument(SolbevanJITExpr argument)
        {
            int index = arguments.IndexOf(argument);
            if (index != -1)
            {
                RemoveArgument(index);
            }
        }

        public void ClearArguments()
        {
            Collections.Clear(arguments);
        }
    }
}
