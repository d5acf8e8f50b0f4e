/*
 * Defines a small hierarchy of code nodes for type-based lookup jumps. An abstract base stores a
 * reflected class, an abstract subclass adds an ordered, growable list of index-jump entries, and
 * a concrete binary jump adds an index kind drawn from the index-kind constants and accepts
 * visitors. Every constructor chain forwards type and next node to the base, using null for
 * omitted values. The binary jump's index kind defaults to the illegal kind, -1.
 */
using System.ComponentModel;
using ILOG.CoreRuleEngine.Factory;
using ILOG.J2CsMapping.Collections;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Code
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class IlrSEQTypeCode : IlrSEQCode
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal IlrSEQTypeCode()
            : this(null)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal IlrSEQTypeCode(IlrReflectClass type_0)
            : this(type_0, null)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal IlrSEQTypeCode(IlrReflectClass type_0, IlrSEQCode nextCode)
            : base(nextCode)
        {
            this.type = type_0;
        }

        /// <summary>
        /// This parameterless public GetType hides object.GetType for callers holding an
        /// IlrSEQTypeCode or subclass reference; code that needs the runtime type has to cast to
        /// object first.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrReflectClass GetType()
        {
            return this.type;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetType(IlrReflectClass type_0)
        {
            this.type = type_0;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrReflectClass type = null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class IlrSEQLookupJump : IlrSEQTypeCode
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal IlrSEQLookupJump()
            : this(null)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal IlrSEQLookupJump(IlrReflectClass type)
            : this(type, null)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal IlrSEQLookupJump(IlrReflectClass type, IlrSEQCode nextCode)
            : base(type, nextCode)
        {
            // The list is created in the three-argument constructor, which both shorter
            // constructors and subclass constructors reach, so the accessors never meet a null
            // list after construction.
            indexJumps = new System.Collections.ArrayList();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetIndexJumpCount()
        {
            // Valid positions for GetIndexJump and SetIndexJump run from 0 to this count minus
            // one.
            return this.indexJumps.Count;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQIndexJump GetIndexJump(int index)
        {
            // A position outside that range makes the ArrayList throw ArgumentOutOfRangeException;
            // a stored null comes back as null, because casting null succeeds.
            return (IlrSEQIndexJump)indexJumps[index];
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetIndexJump(int index, IlrSEQIndexJump entry)
        {
            // Only replaces an existing slot, since the ArrayList indexer throws instead of
            // growing; new entries have to go through AddIndexJump.
            indexJumps[index] = entry;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void AddIndexJump(IlrSEQIndexJump entry)
        {
            Collections.Add(this.indexJumps, entry);
        }

        /// <summary>List of label generated code. </summary>

        [EditorBrowsable(EditorBrowsableState.Never)]
        private System.Collections.ArrayList indexJumps = null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrSEQBinaryJump : IlrSEQLookupJump
    {

        /// <summary>
        /// The -1 equals IlrSEQCodeIndexKind_Constants.ILLEGAL, matching the field initializer, so
        /// a jump built this way reports the illegal kind until SetIndexKind is called.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQBinaryJump()
            : this(null, -1)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQBinaryJump(IlrReflectClass type, int indexKind_0)
            : this(type, indexKind_0, null)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrSEQBinaryJump(IlrReflectClass type, int indexKind_0,
                IlrSEQCode nextCode)
            : base(type, nextCode)
        {
            // The kind is stored as passed, with no check against ILLEGAL, SINGLE, INTERVAL or
            // ENUMERATION.
            this.indexKind = indexKind_0;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetIndexKind()
        {
            return this.indexKind;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetIndexKind(int indexKind_0)
        {
            this.indexKind = indexKind_0;
        }

        /// <summary>  - non-Javadoc
        /// </summary>
        /// <seealso cref="ILOG.CoreRuleEngine.Engine.Sequential.Code.IlrSEQCode.accept(ILOG.CoreRuleEngine.Engine.Sequential.Code.IlrSEQCodeVisitor) ">
        /// </seealso>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override void Accept(IlrSEQCodeVisitor visitor)
        {
            // With this statically an IlrSEQBinaryJump, overload resolution binds the visitor's
            // Visit overload for this class; the two abstract bases above declare no Accept of
            // their own.
            visitor.Visit(this);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private int indexKind = IlrSEQCodeIndexKind_Constants.ILLEGAL;
    }
}
