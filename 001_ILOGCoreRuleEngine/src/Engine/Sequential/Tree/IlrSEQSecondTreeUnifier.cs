/*
 * Abstract unifier that holds a main IlrSEQTreeUnifier and forwards every relation query and
 * unification request to it. The Visit methods inherited from IlrSEQBaseTreeUnifier stay abstract
 * for subclasses. Type, value and test comparisons, unification of two trees, and the Seq, Rand,
 * Unif and unrelated cases all go through mainUnifier. A subclass therefore reaches the main
 * unifier's logic without keeping its own state. Only the four UnifySeq and UnifyRand overloads
 * are virtual, so a subclass may replace those but cannot override the other forwarders.
 */
using System.ComponentModel;
using ILOG.J2CsMapping.Collections;

using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Engine.Base;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree
{// Begin class IlrSEQSecondTreeUnifier
[EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public abstract class IlrSEQSecondTreeUnifier : IlrSEQBaseTreeUnifier
    {
	/// <summary>
	/// Target of every forwarding call; it must be set before any of them runs, because each one
	/// dereferences it.
	/// </summary>
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        protected internal IlrSEQTreeUnifier mainUnifier;
	/// <summary>
	/// Leaves mainUnifier null; a subclass using this constructor has to set the field itself
	/// before any forwarding call.
	/// </summary>
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        protected internal IlrSEQSecondTreeUnifier():this(null) {}
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        protected internal IlrSEQSecondTreeUnifier(IlrSEQTreeUnifier mainUnifier):base()
        {
            this.mainUnifier = mainUnifier;
        }
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public int GetRelationKind(IlrReflectClass first, IlrReflectClass second)
        {
            return this.mainUnifier.GetRelationKind(first, second);
        }
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool AreEquivalent(IlrReflectClass first, IlrReflectClass second)
        {
            return this.mainUnifier.AreEquivalent(first, second);
        }
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool IsSubTypeOf(IlrReflectClass first, IlrReflectClass second)
        {
            return this.mainUnifier.IsSubTypeOf(first, second);
        }
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool AreEquivalent(IlrRtValue first, IlrRtValue second)
        {
            return this.mainUnifier.AreEquivalent(first, second);
        }
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public int GetRelationKind(IlrRtTest first, IlrRtTest second)
        {
            return this.mainUnifier.GetRelationKind(first, second);
        }
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool IsBetterUnificationThan(IlrSEQTree first, IlrSEQTree second)
        {
            return this.mainUnifier.IsBetterUnificationThan(first, second);
        }
	/// <summary>
	/// Unify and TryUnify hand the work back to the main unifier, so nested unification started
	/// from a subclass runs through mainUnifier rather than this object.
	/// </summary>
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public IlrSEQTree Unify(IlrSEQTree first, IlrSEQTree second)
        {
            return this.mainUnifier.Unify(first, second);
        }
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public IlrSEQTree TryUnify(IlrSEQTree first, IlrSEQTree second)
        {
            return this.mainUnifier.TryUnify(first, second);
        }

	/// <summary>
	/// Virtual, unlike most forwarders here, so subclasses can handle a sequence on either side
	/// themselves; by default the main unifier does the work.
	/// </summary>
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        virtual public IlrSEQTree UnifySeq(IlrSEQTree first, IlrSEQSeq second)
        {
            return this.mainUnifier.UnifySeq(first, second);
        }

	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        virtual public IlrSEQTree UnifySeq(IlrSEQSeq first, IlrSEQTree second)
        {
            return this.mainUnifier.UnifySeq(first, second);
        }

	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        virtual public IlrSEQTree UnifyRand(IlrSEQRand first, IlrSEQTree second)
        {
            return this.mainUnifier.UnifyRand(first, second);
        }

	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        virtual public IlrSEQTree UnifyRand(IlrSEQTree first, IlrSEQRand second)
        {
            return this.mainUnifier.UnifyRand(first, second);
        }
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public IlrSEQTree UnifyUnif(IlrSEQUnif first, IlrSEQTree second)
        {
            return this.mainUnifier.UnifyUnif(first, second);
        }
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public IlrSEQTree UnifyUnif(IlrSEQTree first, IlrSEQUnif second)
        {
            return this.mainUnifier.UnifyUnif(first, second);
        }
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public IlrSEQTree UnifyUnrelated(IlrSEQTree first, IlrSEQTree second)
        {
            return this.mainUnifier.UnifyUnrelated(first, second);
        }
    }// End class IlrSEQSecondTreeUnifier
}
