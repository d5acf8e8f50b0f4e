using System.ComponentModel;
using System.Collections;
using ILOG.J2CsMapping.Collections;
using ILOG.CoreRuleEngine.Factory;
namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree
{
/// <summary>
/// This class implements a tree unifier specialization that knows how to unify
/// a {@link IlrSEQDisjTypes} node with a second sequence tree.
///  </summary>
/// <seealso cref="IlrSEQTreeUnifier"/>
///  <seealso cref="IlrSEQDisjTypes"/>
[EditorBrowsable(EditorBrowsableState.Never)]
public class IlrSEQDisjTypesUnifier : IlrSEQSecondTreeUnifier
{
   
   /// <summary>
   /// Internal field holding the first tree node to unify.
   /// </summary>
   /// <seealso cref="IlrSEQDisjTypes"/>
   [EditorBrowsable(EditorBrowsableState.Never)]
   private IlrSEQDisjTypes first;
   
   /// <summary>
   /// Internal field holding the result of the unification
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   private IlrSEQTree result;
   
   /// <summary>
   /// Internal constructor to prevent the default one to be generated.
   /// </summary>
   /// <seealso cref="IlrSEQDisjTypesUnifier(IlrSEQTreeUnifier)"/>
   [EditorBrowsable(EditorBrowsableState.Never)]
   private IlrSEQDisjTypesUnifier() : this((IlrSEQTreeUnifier) null)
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
   public IlrSEQDisjTypesUnifier(IlrSEQTreeUnifier mainUnifier) : base(
      mainUnifier)
   {
      this.first = null;
      this.result = null;
   }
   
   /// <summary>
   /// This method computes the unification of the {@link IlrSEQDisjTypes} tree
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
   /// <seealso cref="IlrSEQDisjTypes"/>
   ///  <seealso cref="IlrSEQFind"/>
   [EditorBrowsable(EditorBrowsableState.Never)]
   public IlrSEQTree UnifyDisjTypes(IlrSEQDisjTypes first_0, IlrSEQTree second)
   {
      // The previous first node is saved and restored so that a nested call to UnifyDisjTypes,
      // made while unifying subtrees through the main unifier, does not leave this unifier
      // pointing at the inner node when the outer visit resumes.
      IlrSEQDisjTypes save = this.first;
      try
      {
         this.first = first_0;
         // Double dispatch: the second tree calls back the Visit overload matching its own node
         // type, and that overload stores its answer in the result field.
         second.Accept(this);
      }
      finally
      {
         this.first = save;
      }
      // The result field is not reset here, so it holds whatever the last Visit on this instance
      // wrote; every Visit overload must assign it.
      return this.result;
   }
   
   /// <summary>
   /// This method computes the unification of the {@link IlrSEQDisjTypes} tree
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
      // A memory loop does not test the variable of the first node, so nothing can be merged and
      // the two trees are kept in sequence.
      this.result = UnifyUnrelated(this.first, second);
   }
   
   /// <summary>
   /// This method computes the unification of the {@link IlrSEQDisjTypes} tree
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
   /// This method computes the unification of the {@link IlrSEQDisjTypes} tree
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
   /// This method computes the unification of the {@link IlrSEQDisjTypes} tree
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
   /// This method computes the unification of the {@link IlrSEQDisjTypes} tree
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
   /// This method computes the unification of the {@link IlrSEQDisjTypes} tree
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
   /// This method computes the unification of the {@link IlrSEQDisjTypes} tree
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
   /// This method computes the unification of the {@link IlrSEQDisjTypes} tree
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
   /// This method computes the unification of the {@link IlrSEQDisjTypes} tree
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
   /// This method computes the unification of the {@link IlrSEQDisjTypes} tree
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
   /// This method computes the unification of the {@link IlrSEQDisjTypes} tree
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
   /// This method computes the unification of the {@link IlrSEQDisjTypes} tree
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
   /// This method computes the unification of the {@link IlrSEQDisjTypes} tree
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
      this.result = UnifyUnrelated(this.first, second);
   }
   
   /// <summary>
   /// This method computes the unification of the {@link IlrSEQDisjTypes} tree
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
   /// This method computes the unification of the {@link IlrSEQDisjTypes} tree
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
   /// This method computes the unification of the {@link IlrSEQDisjTypes} tree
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
   /// This method computes the unification of the {@link IlrSEQDisjTypes} tree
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
   /// This method computes the unification of the {@link IlrSEQDisjTypes} tree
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
      // Only tests on the same variable index can be merged; tests on different variables must
      // keep their original sequential order.
      int index0 = this.first.GetIndex();
      int index1 = second.GetIndex();
      // Same variables
      if (index0 != index1)
      {
         // Not same variables remain sequential.
         this.result = UnifyUnrelated(this.first, second);
         return;
      }
      // GetType here is the node's own method returning the tested reflect class, not the object's
      // runtime type.
      IlrReflectClass type1 = second.GetType();
      int nb = this.first.GetEntryCount();
      int nbSuperType = 0;
      // One bit per entry of the first node; bit i is set when entry i is reported with relation
      // kind 5 against the tested type.
      BitSet subTypes = new BitSet(nb);
      for (int i = 0; i < nb; i++)
      {
         IlrReflectClass ki1 = this.first.GetEntryType(i);
         // The relation kind drives the merge: 1 counts the entry, 2, 3 and 4 decide the whole
         // merge at the first matching entry, 5 marks the entry, and any other value falls back to
         // sequential composition.
         int s = GetRelationKind(ki1, type1);
         switch (s)
         {
            case 1:
               ++nbSuperType;
               break;
            case 2:
               // The first entry found with kind 2, 3 or 4 decides the merge at once, so later
               // entries are never examined and the order of entries matters.
               this.result = UnifyCOMPLEMENT(this.first, i, second);
               return;
            case 3:
               this.result = UnifySUPERTYPE(this.first, i, second);
               return;
            case 4:
               this.result = UnifyEQUIVALENT(this.first, i, second);
               return;
            case 5:
               subTypes.Set(i);
               break;
            default:
               this.result = UnifyUnrelated(this.first, second);
               return;
         }
      }
      // Not super type, check if not subtype
      if (nbSuperType == nb)
      {
         this.result = UnifyDISJOINT(this.first, second);
         return;
      }
      // A mix of kind 1 and kind 5 entries ends here; UnifySUBTYPE returns the sequential form
      // when no bit is set.
      this.result = UnifySUBTYPE(this.first, subTypes, second);
      return;
   }
   
   /// <summary>
   /// This method computes the unification of the {@link IlrSEQDisjTypes} tree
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
      int index0 = this.first.GetIndex();
      int index1 = second.GetIndex();
      // Same variables
      if (index0 != index1)
      {
         // Not same variables remain sequential.
         this.result = UnifyUnrelated(this.first, second);
         return;
      }
      // The second disjunction is folded in one entry at a time, each turned into a single type
      // test that keeps the second node's false tree; each partial result feeds the next Unify
      // call.
      IlrSEQTree r = this.first;
      IlrSEQTree f = second.GetFalseTree();
      int nb = second.GetEntryCount();
      for (int i = 0; i < nb; i++)
      {
         IlrSEQDisjTypes.Entry entry = second.GetEntry(i);
         IlrReflectClass type = entry.GetType();
         // Unify 2 if for each entry of the second one
         IlrSEQIfType if1 = new IlrSEQIfType(index0, type, entry.GetTrueTree(), f);
         // With two entries in the second node, the result is Unify(Unify(first, if0), if1).
         r = Unify(r, if1);
      }
      this.result = r;
   }
   
   /// <summary>
   /// This method computes the unification of the {@link IlrSEQDisjTypes} tree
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
   /// This method computes the unification of the {@link IlrSEQDisjTypes} tree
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
   /// This method computes the unification of the {@link IlrSEQDisjTypes} tree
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
   /// This method computes the unification of the {@link IlrSEQDisjTypes} tree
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
   /// This method computes the unification of the {@link IlrSEQDisjTypes} tree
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
   /// This method computes the unification of the {@link IlrSEQDisjTypes} tree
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
   /// This method computes the unification of the {@link IlrSEQDisjTypes} tree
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
   
   /// <summary>
   /// Unify a disjoint type with a if type where the type are disjoints. The result
   /// is the first tree with the second added.
   /// 
   /// Parameter first:
   ///            the first tree node to unify.
   /// Parameter second:
   ///            a IlrSEQIfType
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   private IlrSEQTree UnifyDISJOINT(IlrSEQDisjTypes first1, IlrSEQIfType second)
   {
      int index = first1.GetIndex();
      IlrSEQDisjTypes res = new IlrSEQDisjTypes(index);
      IlrSEQTree f0 = first1.GetFalseTree();
      IlrReflectClass type1 = second.GetType();
      IlrSEQTree t1 = second.GetTrueTree();
      IlrSEQTree f1 = second.GetFalseTree();
      // A value of a type outside every entry reaches the false branch of both nodes, so the two
      // false trees are merged.
      IlrSEQTree f = Unify(f0, f1);
      int nb = first1.GetEntryCount();
      for (int i = 0; i < nb; i++)
      {
         IlrSEQDisjTypes.Entry entry = first1.GetEntry(i);
         IlrReflectClass type0 = entry.GetType();
         IlrSEQTree t0 = entry.GetTrueTree();
         // A value matching entry i does not match the disjoint tested type, so the entry's true
         // tree is followed by the if node's false branch.
         IlrSEQTree st0 = Unify(t0, f1);
         res.AddEntry(type0, st0);
      }
      // The tested type is appended after the existing entries; its true tree follows the
      // disjunction's false tree because no existing entry can match the same value.
      res.AddEntry(type1, Unify(f0, t1));
      res.SetFalseTree(f);
      return res;
   }
   
   /// <summary>
   /// Unify a disjoint type with a if type where the type of the if is equivalent
   /// to one of the disjoint type. The result
   /// is the first tree with the second added.
   /// 
   /// Parameter first:
   ///            the first tree node to unify.
   /// Parameter second:
   ///            a IlrSEQIfType
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   private IlrSEQTree UnifyEQUIVALENT(IlrSEQDisjTypes first1, int index, IlrSEQIfType second)
   {
      int index1 = first1.GetIndex();
      IlrSEQDisjTypes res = new IlrSEQDisjTypes(index1);
      IlrSEQTree t = second.GetTrueTree();
      IlrSEQTree f = second.GetFalseTree();
      IlrSEQTree f0 = first1.GetFalseTree();
      // A value matching neither the disjunction nor the equivalent type takes both false
      // branches.
      IlrSEQTree ff = Unify(f0, f);
      int nbEntry = first1.GetEntryCount();
      int i;
      // unify the entry prior the index of the equivalent entry
      // with 'not' the type
      for (i = 0; i < index; i++)
      {
         IlrSEQDisjTypes.Entry entry0 = first1.GetEntry(i);
         IlrReflectClass ki0 = entry0.GetType();
         IlrSEQTree tt0 = entry0.GetTrueTree();
         // Entries before the equivalent one are not the tested type, so the if node's false
         // branch is appended to them.
         IlrSEQTree tt = Unify(tt0, f);
         res.AddEntry(ki0, tt);
      }
      // unify the equivalent entry
      IlrSEQDisjTypes.Entry equ = first1.GetEntry(index);
      IlrReflectClass kiEqu = equ.GetType();
      IlrSEQTree ttEqu = equ.GetTrueTree();
      // The equivalent entry matches exactly when the if test succeeds, so its true tree is merged
      // with the if node's true tree.
      IlrSEQTree ttt = Unify(ttEqu, t);
      res.AddEntry(kiEqu, ttt);
      // unify the entry after the index of the equivalent entry
      // with 'not' the type
      for (i = index + 1; i < nbEntry; i++)
      {
         IlrSEQDisjTypes.Entry entry1 = first1.GetEntry(i);
         IlrReflectClass ki1 = entry1.GetType();
         IlrSEQTree tt1 = entry1.GetTrueTree();
         IlrSEQTree ttt1 = Unify(tt1, f);
         res.AddEntry(ki1, ttt1);
      }
      res.SetFalseTree(ff);
      return res;
   }
   
   /// <summary>
   /// Unify a disjoint type with a if type where the type are complementary. The result
   /// is the first tree with the second added.
   /// 
   /// Parameter first:
   ///            the first tree node to unify.
   /// Parameter second:
   ///            a IlrSEQIfType
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   private IlrSEQTree UnifyCOMPLEMENT(IlrSEQDisjTypes first1, int index, IlrSEQIfType second)
   {
      int index1 = first1.GetIndex();
      IlrSEQDisjTypes res = new IlrSEQDisjTypes(index1);
      IlrSEQTree t = second.GetTrueTree();
      IlrSEQTree f = second.GetFalseTree();
      IlrSEQTree f0 = first1.GetFalseTree();
      // In the complement case, a value outside every entry satisfies the if test, so the
      // disjunction's false tree is merged with the if node's true tree.
      IlrSEQTree ff = Unify(f0, t);
      int nbEntry = first1.GetEntryCount();
      int i;
      // unify the entry prior the index of the complementary entry
      // with the complement type
      for (i = 0; i < index; i++)
      {
         IlrSEQDisjTypes.Entry entry0 = first1.GetEntry(i);
         IlrReflectClass ki0 = entry0.GetType();
         IlrSEQTree tt0 = entry0.GetTrueTree();
         // Entries other than the complementary one satisfy the if test and take its true tree.
         IlrSEQTree tt = Unify(tt0, t);
         res.AddEntry(ki0, tt);
      }
      // unify the complementary entry
      IlrSEQDisjTypes.Entry comp = first1.GetEntry(index);
      IlrReflectClass kiComp = comp.GetType();
      IlrSEQTree ttComp = comp.GetTrueTree();
      // Only the complementary entry fails the if test, so it takes the if node's false tree.
      IlrSEQTree ttt = Unify(ttComp, f);
      res.AddEntry(kiComp, ttt);
      // unify the entry after the index of the complementary entry
      // with the complement type
      for (i = index + 1; i < nbEntry; i++)
      {
         IlrSEQDisjTypes.Entry entry1 = first1.GetEntry(i);
         IlrReflectClass ki1 = entry1.GetType();
         IlrSEQTree tt1 = entry1.GetTrueTree();
         IlrSEQTree ttt1 = Unify(tt1, t);
         res.AddEntry(ki1, ttt1);
      }
      res.SetFalseTree(ff);
      return res;
   }
   
   /// <summary>
   /// Unify a disjoint type with an if type where the type of the if is subtype of
   /// one of the disjoint type. The
   /// result is the first tree with the second added.
   /// 
   /// Parameter first:
   ///            the first tree node to unify.
   /// Parameter second:
   ///            a IlrSEQIfType
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   private IlrSEQTree UnifySUPERTYPE(IlrSEQDisjTypes first1, int index, IlrSEQIfType second)
   {
      int index1 = first1.GetIndex();
      IlrSEQDisjTypes res = new IlrSEQDisjTypes(index1);
      // The false tree and every other entry are followed by the if node's false tree, because
      // only a value of the matching entry can pass the if test.
      IlrSEQTree f1 = second.GetFalseTree();
      IlrSEQTree f = Unify(first1.GetFalseTree(), f1);
      int nbEntry = first1.GetEntryCount();
      int i;
      // add the entry prior the index of the super type entry
      for (i = 0; i < index; i++)
      {
         IlrSEQDisjTypes.Entry entry = first1.GetEntry(i);
         res.AddEntry(entry.GetType(), Unify(entry.GetTrueTree(), f1));
      }
      // unify the super type entry
      IlrSEQDisjTypes.Entry super = first1.GetEntry(index);
      IlrReflectClass kiSuper = super.GetType();
      IlrSEQTree st0 = super.GetTrueTree();
      // The whole if node, not only its true tree, is nested under the matching entry, because
      // that entry does not guarantee the if test succeeds.
      IlrSEQTree tt = Unify(st0, second);
      res.AddEntry(kiSuper, tt);
      // add the entry after the index of the super type entry
      for (i = index + 1; i < nbEntry; i++)
      {
         IlrSEQDisjTypes.Entry entry = first1.GetEntry(i);
         res.AddEntry(entry.GetType(), Unify(entry.GetTrueTree(), f1));
      }
      res.SetFalseTree(f);
      return res;
   }
   
   /// <summary>
   /// Unify a disjoint type with a if type where the type of the if is super type of
   /// one of the disjoint type. The result
   /// is the if over a disjoint of the second if to the disjoint and the unification
   /// of the sub types with the if.
   /// 
   /// Parameter first:
   ///            The first tree node to unify.
   /// Parameter second:
   ///            a IlrSEQIfType
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   private IlrSEQTree UnifySUBTYPE(IlrSEQDisjTypes first1, BitSet subIndexes, IlrSEQIfType second)
   {
      // Entries whose bit is clear are kept in the non-subtype group.
      int nbSubIndexes = GetCount(subIndexes, true);
      if (nbSubIndexes == 0)
      {
         return UnifyUnrelated(first1, second);
      }
      int index = first1.GetIndex();
      IlrReflectClass type1 = second.GetType();
      IlrSEQTree t1 = second.GetTrueTree();
      IlrSEQTree f1 = second.GetFalseTree();
      int nb = first1.GetEntryCount();
      // added to improve code because of redundant type in the if
      if (nbSubIndexes == nb)
      {
         IlrSEQTree t10 = Unify(first1, t1);
         IlrSEQIfType if10 = new IlrSEQIfType(index, type1, t10, Unify(first1.GetFalseTree(), f1));
         return if10;
      }
      IlrSEQTree f0 = first1.GetFalseTree();
      ArrayList subTypes = new ArrayList();
      ArrayList nonSubTypes = new ArrayList();
      int i;
      IlrSEQDisjTypes.Entry entry;
      for (i = 0; i < nb; i++)
      {
         entry = first1.GetEntry(i);
         if (subIndexes.Get(i))
         {
            Collections.Add(subTypes, entry);
         }
         else
         {
            Collections.Add(nonSubTypes, entry);
         }
      }
      // Both partial disjunctions share the original false tree f0, so a value matching no entry
      // still reaches it on either side of the if.
      IlrSEQTree tSubTypes = MakeDisjTypes(index, subTypes, f0);
      IlrSEQTree tNonSubTypes = MakeDisjTypes(index, nonSubTypes, f0);
      IlrSEQTree ttSubTypes = Unify(tSubTypes, t1);
      // Unmarked entries go under the if node's false branch, so they are merged with that branch;
      // marked entries are merged with its true branch.
      IlrSEQTree ttNonSubTypes = Unify(tNonSubTypes, f1);
      IlrSEQIfType if1 = new IlrSEQIfType(index, type1, ttSubTypes, ttNonSubTypes);
      return if1;
   }
}
}
