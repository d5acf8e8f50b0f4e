using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree
{
/// <summary>
/// This class implements a tree unifier specialization that knows how to unify
/// a {@link IlrSEQFound} node with a second sequence tree.
///  </summary>
/// <seealso cref="IlrSEQTreeUnifier"/>
///  <seealso cref="IlrSEQFound"/>
[EditorBrowsable(EditorBrowsableState.Never)]
public class IlrSEQFoundUnifier : IlrSEQSecondTreeUnifier
{
   
   /// <summary>
   /// Internal field holding the first tree node to unify.
   /// </summary>
   /// <seealso cref="IlrSEQFound"/>
   [EditorBrowsable(EditorBrowsableState.Never)]
   private IlrSEQFound first;
   
   /// <summary>
   /// Internal field holding the result of the unification
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   private IlrSEQTree result;
   
   /// <summary>
   /// Internal constructor to prevent the default one to be generated.
   /// </summary>
   /// <seealso cref="IlrSEQFoundUnifier(IlrSEQTreeUnifier)"/>
   [EditorBrowsable(EditorBrowsableState.Never)]
   private IlrSEQFoundUnifier() : this((IlrSEQTreeUnifier) null)
   {
   }
   
   /// <summary>
   /// Creates a specialized unifier with a route back to the main unification
   /// engine specified.
   /// 
   /// Parameter mainUnifier:
   ///            the main unification engine, used to unify back
   /// node with other nodes if needed.
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   public IlrSEQFoundUnifier(IlrSEQTreeUnifier mainUnifier) : base(
      mainUnifier)
   {
      this.first = null;
      this.result = null;
   }
   
   /// <summary>
   /// This method computes the unification of the {@link IlrSEQFound} tree
   /// supplied as a first argument, with the tree supplied as a second
   /// argument. The result of the analysis (the unified tree) is
   /// returned.
   /// 
   /// Parameter first:
   ///            the first tree node to unify, bearing on the index
   /// of its variable.
   /// Parameter second:
   ///            the second tree to unify.
   /// Returns:
   ///            A tree result of the unification of the first tree and
   /// the second. If unification is not possible, the result will be the
   /// first tree followed by the second one.
   /// </summary>
   /// <seealso cref="IlrSEQFound"/>
   ///  <seealso cref="IlrSEQFind"/>
   [EditorBrowsable(EditorBrowsableState.Never)]
   public IlrSEQTree UnifyFound(IlrSEQFound first_0, IlrSEQTree second)
   {
      // The outer first node is restored so that nested unifications made through the main unifier
      // do not corrupt this one.
      IlrSEQFound save = this.first;
      try
      {
         this.first = first_0;
         // Every Visit overload assigns the result field, which is returned below.
         second.Accept(this);
      }
      finally
      {
         this.first = save;
      }
      return this.result;
   }
   
   /// <summary>
   /// This method computes the unification of the {@link IlrSEQFound} tree
   /// node sored in field first, with the tree node supplied as a
   /// parameter. The unified tree node is set up in field result.
   /// 
   /// Parameter second:
   ///            The tree to unify with the one bound to field
   /// first.
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   public sealed override void Visit(IlrSEQMemoryForeach second)
   {
      this.result = UnifyUnrelated(this.first, second);
   }
   
   /// <summary>
   /// This method computes the unification of the {@link IlrSEQFound} tree
   /// node sored in field first, with the tree node supplied as a
   /// parameter. The unified tree node is set up in field result.
   /// 
   /// Parameter second:
   ///            The tree to unify with the one bound to field
   /// first.
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   public sealed override void Visit(IlrSEQMemoryAdd second)
   {
      this.result = UnifyUnrelated(this.first, second);
   }
   
   /// <summary>
   /// This method computes the unification of the {@link IlrSEQFound} tree
   /// node sored in field first, with the tree node supplied as a
   /// parameter. The unified tree node is set up in field result.
   /// 
   /// Parameter second:
   ///            The tree to unify with the one bound to field
   /// first.
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   public sealed override void Visit(IlrSEQStoreForeach second)
   {
      this.result = UnifyUnrelated(this.first, second);
   }
   
   /// <summary>
   /// This method computes the unification of the {@link IlrSEQFound} tree
   /// node sored in field first, with the tree node supplied as a
   /// parameter. The unified tree node is set up in field result.
   /// 
   /// Parameter second:
   ///            The tree to unify with the one bound to field
   /// first.
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   public sealed override void Visit(IlrSEQLoadValue second)
   {
      this.result = UnifyUnrelated(this.first, second);
   }
   
   /// <summary>
   /// This method computes the unification of the {@link IlrSEQFound} tree
   /// node sored in field first, with the tree node supplied as a
   /// parameter. The unified tree node is set up in field result.
   /// 
   /// Parameter second:
   ///            The tree to unify with the one bound to field
   /// first.
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   public sealed override void Visit(IlrSEQValueForeach second)
   {
      this.result = UnifyUnrelated(this.first, second);
   }
   
   /// <summary>
   /// This method computes the unification of the {@link IlrSEQFound} tree
   /// node sored in field first, with the tree node supplied as a
   /// parameter. The unified tree node is set up in field result.
   /// 
   /// Parameter second:
   ///            The tree to unify with the one bound to field
   /// first.
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   public sealed override void Visit(IlrSEQStoreCollect second)
   {
      this.result = UnifyUnrelated(this.first, second);
   }
   
   /// <summary>
   /// This method computes the unification of the {@link IlrSEQFound} tree
   /// node sored in field first, with the tree node supplied as a
   /// parameter. The unified tree node is set up in field result.
   /// 
   /// Parameter second:
   ///            The tree to unify with the one bound to field
   /// first.
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   public sealed override void Visit(IlrSEQMemoryCollect second)
   {
      this.result = UnifyUnrelated(this.first, second);
   }
   
   /// <summary>
   /// This method computes the unification of the {@link IlrSEQFound} tree
   /// node sored in field first, with the tree node supplied as a
   /// parameter. The unified tree node is set up in field result.
   /// 
   /// Parameter second:
   ///            The tree to unify with the one bound to field
   /// first.
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   public sealed override void Visit(IlrSEQValueCollect second)
   {
      this.result = UnifyUnrelated(this.first, second);
   }
   
   /// <summary>
   /// This method computes the unification of the {@link IlrSEQFound} tree
   /// node sored in field first, with the tree node supplied as a
   /// parameter. The unified tree node is set up in field result.
   /// 
   /// Parameter second:
   ///            The tree to unify with the one bound to field
   /// first.
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   public sealed override void Visit(IlrSEQCollectorAdd second)
   {
      this.result = UnifyUnrelated(this.first, second);
   }
   
   /// <summary>
   /// This method computes the unification of the {@link IlrSEQFound} tree
   /// node sored in field first, with the tree node supplied as a
   /// parameter. The unified tree node is set up in field result.
   /// 
   /// Parameter second:
   ///            The tree to unify with the one bound to field
   /// first.
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   public sealed override void Visit(IlrSEQStoreFind second)
   {
      this.result = UnifyUnrelated(this.first, second);
   }
   
   /// <summary>
   /// This method computes the unification of the {@link IlrSEQFound} tree
   /// node sored in field first, with the tree node supplied as a
   /// parameter. The unified tree node is set up in field result.
   /// 
   /// Parameter second:
   ///            The tree to unify with the one bound to field
   /// first.
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   public sealed override void Visit(IlrSEQMemoryFind second)
   {
      this.result = UnifyUnrelated(this.first, second);
   }
   
   /// <summary>
   /// This method computes the unification of the {@link IlrSEQFound} tree
   /// node sored in field first, with the tree node supplied as a
   /// parameter. The unified tree node is set up in field result.
   /// 
   /// Parameter second:
   ///            The tree to unify with the one bound to field
   /// first.
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   public sealed override void Visit(IlrSEQValueFind second)
   {
      this.result = UnifyUnrelated(this.first, second);
   }
   
   /// <summary>
   /// This method computes the unification of the {@link IlrSEQFound} tree
   /// node sored in field first, with the tree node supplied as a
   /// parameter. The unified tree node is set up in field result.
   /// 
   /// Parameter second:
   ///            The tree to unify with the one bound to field
   /// first.
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   public sealed override void Visit(IlrSEQFound second)
   {
      // Only two find-unique nodes are merged; any other pair of found nodes is kept in sequence.
      bool u1 = this.first.IsUnique();
      bool u2 = second.IsUnique();
      if (u1 && u2)
      {
         IlrSEQFindRegister r1 = this.first.GetRegister();
         IlrSEQFindRegister r2 = second.GetRegister();
         // it is assume here that find unique can be used instead
         // of find first in case of removal of duplicates, then setting
         // the registers to be equivalent (for IlrSeqFound)
         // will combine code that finds all in code that finds first.
         r1.SetEquivalent(r2);
         // The second node is dropped; it differs only in its register, which is now equivalent to
         // the first node's register.
         this.result = this.first;
         return;
      }
      this.result = UnifyUnrelated(this.first, second);
   }
   
   /// <summary>
   /// This method computes the unification of the {@link IlrSEQFound} tree
   /// node sored in field first, with the tree node supplied as a
   /// parameter. The unified tree node is set up in field result.
   /// 
   /// Parameter second:
   ///            The tree to unify with the one bound to field
   /// first.
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   public sealed override void Visit(IlrSEQIfFound second)
   {
      this.result = UnifyUnrelated(this.first, second);
   }
   
   /// <summary>
   /// This method computes the unification of the {@link IlrSEQFound} tree
   /// node sored in field first, with the tree node supplied as a
   /// parameter. The unified tree node is set up in field result.
   /// 
   /// Parameter second:
   ///            The tree to unify with the one bound to field
   /// first.
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   public sealed override void Visit(IlrSEQIfNull second)
   {
      this.result = UnifyUnrelated(this.first, second);
   }
   
   /// <summary>
   /// This method computes the unification of the {@link IlrSEQFound} tree
   /// node sored in field first, with the tree node supplied as a
   /// parameter. The unified tree node is set up in field result.
   /// 
   /// Parameter second:
   ///            The tree to unify with the one bound to field
   /// first.
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   public sealed override void Visit(IlrSEQIfTest second)
   {
      this.result = UnifyUnrelated(this.first, second);
   }
   
   /// <summary>
   /// This method computes the unification of the {@link IlrSEQFound} tree
   /// node sored in field first, with the tree node supplied as a
   /// parameter. The unified tree node is set up in field result.
   /// 
   /// Parameter second:
   ///            The tree to unify with the one bound to field
   /// first.
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   public sealed override void Visit(IlrSEQDisjTests second)
   {
      this.result = UnifyUnrelated(this.first, second);
   }
   
   /// <summary>
   /// This method computes the unification of the {@link IlrSEQFound} tree
   /// node sored in field first, with the tree node supplied as a
   /// parameter. The unified tree node is set up in field result.
   /// 
   /// Parameter second:
   ///            The tree to unify with the one bound to field
   /// first.
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   public sealed override void Visit(IlrSEQIfType second)
   {
      this.result = UnifyUnrelated(this.first, second);
   }
   
   /// <summary>
   /// This method computes the unification of the {@link IlrSEQFound} tree
   /// node sored in field first, with the tree node supplied as a
   /// parameter. The unified tree node is set up in field result.
   /// 
   /// Parameter second:
   ///            The tree to unify with the one bound to field
   /// first.
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   public sealed override void Visit(IlrSEQDisjTypes second)
   {
      this.result = UnifyUnrelated(this.first, second);
   }
   
   /// <summary>
   /// This method computes the unification of the {@link IlrSEQFound} tree
   /// node sored in field first, with the tree node supplied as a
   /// parameter. The unified tree node is set up in field result.
   /// 
   /// Parameter second:
   ///            The tree to unify with the one bound to field
   /// first.
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   public sealed override void Visit(IlrSEQAction second)
   {
      this.result = UnifyUnrelated(this.first, second);
   }
   
   /// <summary>
   /// This method computes the unification of the {@link IlrSEQFound} tree
   /// node sored in field first, with the tree node supplied as a
   /// parameter. The unified tree node is set up in field result.
   /// 
   /// Parameter second:
   ///            The tree to unify with the one bound to field
   /// first.
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   public sealed override void Visit(IlrSEQMapTuple second)
   {
      this.result = UnifyUnrelated(this.first, second);
   }
   
   /// <summary>
   /// This method computes the unification of the {@link IlrSEQFound} tree
   /// node sored in field first, with the tree node supplied as a
   /// parameter. The unified tree node is set up in field result.
   /// 
   /// Parameter second:
   ///            The tree to unify with the one bound to field
   /// first.
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   public sealed override void Visit(IlrSEQCall second)
   {
      this.result = UnifyUnrelated(this.first, second);
   }
   
   /// <summary>
   /// This method computes the unification of the {@link IlrSEQFound} tree
   /// node sored in field first, with the tree node supplied as a
   /// parameter. The unified tree node is set up in field result.
   /// 
   /// Parameter second:
   ///            The tree to unify with the one bound to field
   /// first.
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   public sealed override void Visit(IlrSEQSubRoutine second)
   {
      this.result = UnifyUnrelated(this.first, second);
   }
   
   /// <summary>
   /// This method computes the unification of the {@link IlrSEQFound} tree
   /// node sored in field first, with the tree node supplied as a
   /// parameter. The unified tree node is set up in field result.
   /// 
   /// Parameter second:
   ///            The tree to unify with the one bound to field
   /// first.
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   public sealed override void Visit(IlrSEQSeq second)
   {
      this.result = UnifySeq(this.first, second);
   }
   
   /// <summary>
   /// This method computes the unification of the {@link IlrSEQFound} tree
   /// node sored in field first, with the tree node supplied as a
   /// parameter. The unified tree node is set up in field result.
   /// 
   /// Parameter second:
   ///            The tree to unify with the one bound to field
   /// first.
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   public sealed override void Visit(IlrSEQRand second)
   {
      this.result = UnifyRand(this.first, second);
   }
   
   /// <summary>
   /// This method computes the unification of the {@link IlrSEQFound} tree
   /// node sored in field first, with the tree node supplied as a
   /// parameter. The unified tree node is set up in field result.
   /// 
   /// Parameter second:
   ///            The tree to unify with the one bound to field
   /// first.
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   public sealed override void Visit(IlrSEQUnif second)
   {
      this.result = UnifyUnif(this.first, second);
   }
}
}
