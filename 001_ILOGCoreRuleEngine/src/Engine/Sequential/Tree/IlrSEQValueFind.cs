using System.Collections;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree
{
    /// <summary>
    /// <faminutes>
    /// IlrSEQVALUEFIND contains
    /// - an index of the collection variable,
    /// - a collection variable
    /// - a body tree
    /// - a number of registers
    /// - an action tree
    /// 
    /// It is a declaration.
    /// 
    /// All IlrSEQTrees within the body of this tree can reference
    /// this declaration.
    /// 
    /// If all branches within the body of this tree find the index,
    /// the registers are set and the action tree is executed (it is NOT a
    /// body tree). The other branches are interrupted. The registers remain
    /// valid when the iteration goes to the next try statement.
    /// 
    /// If at the end of the body there is no break detected, then a
    /// IlrItoError is thrown.
    /// </faminutes>
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQValueFind : IlrSEQValueLoopTree
    {
        /// <summary>
        /// Filled through AddRegister, in order, and read back by position. A new node starts
        /// empty, never null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ArrayList registers;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQTree actionTree;


        /// <summary>
        /// The -1 index, together with null collection and null body, marks a node that is not yet
        /// set up and that callers are expected to fill in afterwards.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQValueFind()
            : this(-1, null, null)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQValueFind(int index, IlrRtValue collection,
            IlrSEQTree body) : this(index, collection, body, null)
        {
        }

        /// <summary>
        /// The action tree is kept apart from the body, so a unifier has to merge the two on their
        /// own.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQValueFind(int index, IlrRtValue collection,
            IlrSEQTree body, IlrSEQTree action) : base(index, collection, body)
        {
            registers = new ArrayList();
            actionTree = action;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetRegisterCount()
        {
            return registers.Count;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQFindRegister GetRegister(int index)
        {
            return (IlrSEQFindRegister) registers[index];
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQFindRegister[] GetRegisters()
        {
            // The array is sized to the register count, so the copy fills it exactly. With no
            // registers, an empty array is returned, not null.
            int iLength = registers.Count;
            IlrSEQFindRegister[] tmp = new IlrSEQFindRegister[iLength];
            IlrSEQFindRegister[] result = (IlrSEQFindRegister[])
                Collections.ToArray(registers, tmp);
            return result;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void AddRegister(IlrSEQFindRegister register)
        {
            registers.Add(register);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQTree GetActionTree()
        {
            return actionTree;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetActionTree(IlrSEQTree tree)
        {
            actionTree = tree;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Accept(IlrSEQTreeVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
