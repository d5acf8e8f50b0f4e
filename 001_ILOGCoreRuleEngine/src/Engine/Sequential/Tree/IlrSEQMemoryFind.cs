/*
 * Loop tree node over a memory that also holds an ordered list of find registers and an optional
 * action tree. The base class stores the index, memory and body. Registers are appended and read
 * back by position, and Accept hands the node to the visitor's IlrSEQMemoryFind overload.
 */
using System.Collections;
using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQMemoryFind : IlrSEQMemoryLoopTree
    {
        /// <summary>
        /// Registers in insertion order; the list is never null because every constructor path
        /// creates it, though it may be empty.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private ArrayList registers;
        /// <summary>
        /// Extra tree kept beside the body; it is null when the parameterless or three-argument
        /// constructor is used, until SetActionTree assigns one.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrSEQTree actionTree;
        /// <summary>
        /// Passes -1 as the index and null memory, body and action.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQMemoryFind() :
            this(-1, null, null)
        {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQMemoryFind(int index, IlrSEQMemory memory, IlrSEQTree body)
            : this(index, memory, body, null)
        {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQMemoryFind(
            int index, IlrSEQMemory memory, IlrSEQTree body, IlrSEQTree action)
            : base(index, memory, body)
        {
            this.registers = new System.Collections.ArrayList();
            this.actionTree = action;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetRegisterCount()
        {
            return registers.Count;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQFindRegister GetRegister(int index)
        {
            // The index must lie in 0 to GetRegisterCount()-1, or ArrayList throws
            // ArgumentOutOfRangeException; the cast holds because AddRegister only accepts
            // IlrSEQFindRegister values.
            return ((IlrSEQFindRegister)registers[index]);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQFindRegister[] GetRegisters()
        {
            // A target array sized to the current register count is handed to ToArray, and the
            // result is cast back to the register array type.
            int n = registers.Count;
            IlrSEQFindRegister[] result = new IlrSEQFindRegister[n];
            return ((IlrSEQFindRegister[])((object[])ILOG.J2CsMapping.Collections.Collections.ToArray(
                (System.Collections.ICollection)registers, result)));
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void AddRegister(IlrSEQFindRegister register)
        {
            ILOG.J2CsMapping.Collections.Collections.Add(registers, register);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQTree GetActionTree()
        {
            return actionTree;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetActionTree(IlrSEQTree tree)
        {
            this.actionTree = tree;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed void Accept(IlrSEQTreeVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
