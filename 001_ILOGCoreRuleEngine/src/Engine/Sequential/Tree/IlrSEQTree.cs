/*
 * Abstract base of the sequential tree nodes: each node accepts a visitor and carries two
 * independent flags, unique and unifiable, stored as bits in one modifiers field.
 */
using System.ComponentModel;
using ILOG.CoreRuleEngine.Util;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree
{// Begin class IlrSEQTree
[EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public abstract class IlrSEQTree
    {
	/// <summary>
	/// Bit values for modifiers; each flag has its own bit so the flags can be set and cleared
	/// separately.
	/// </summary>
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private const int NO_MODIFIERS = 0;
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private const int UNIQUE_MODIFIER = 1;
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private const int UNIFIABLE_MODIFIER = 2;
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        private int modifiers;

	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public abstract void Accept(IlrSEQTreeVisitor visitor);
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        protected internal IlrSEQTree():base()
        {
            // New nodes start unifiable and not unique.
            this.modifiers = UNIFIABLE_MODIFIER;
        }
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool IsUnique()
        {
            return (this.modifiers & UNIQUE_MODIFIER) != 0;
        }
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public void SetUnique(bool unique)
        {
            // Setting ORs the bit in, and clearing ANDs with IlrMeta.BitwiseNot of it. Example: a
            // new node has modifiers 2, and SetUnique() makes it 3, so IsUnique and IsUnifiable
            // both return true.
            if (unique)
                this.modifiers |= UNIQUE_MODIFIER;
            else
                this.modifiers &= IlrMeta.BitwiseNot(UNIQUE_MODIFIER);
        }
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public void SetUnique()
        {
            this.SetUnique(true);
        }
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool IsUnifiable()
        {
            return (this.modifiers & UNIFIABLE_MODIFIER) != 0;
        }
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public void SetUnifiable(bool unifiable)
        {
            // Same pattern as SetUnique, applied to the unifiable bit.
            if (unifiable)
                this.modifiers |= UNIFIABLE_MODIFIER;
            else
                this.modifiers &= IlrMeta.BitwiseNot(UNIFIABLE_MODIFIER);
        }
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public void SetUnifiable()
        {
            this.SetUnifiable(true);
        }
    }// End class IlrSEQTree
}
