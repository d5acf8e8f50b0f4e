/*
 * Merges a disjunctive-tests node with a second sequential tree, and defines the node that chooses
 * a branch by type entries. UnifyDisjTests puts the disjunctive node in a field and calls Accept
 * on the second tree. The matching Visit overload writes the merged tree into a result field,
 * which the caller reads straight away. Most tree kinds go to UnifyUnrelated, while sequence, rand
 * and unif nodes go to base helpers. An if-test is classified against each entry with
 * GetRelationKind and passed to one private Unify* helper, which rebuilds the entry list and
 * merges branches through recursive Unify calls. A second disjunctive node is broken into if-tests
 * that are folded in one at a time.
 */
using ILOG.CoreRuleEngine.Engine.Base;
using ILOG.J2CsMapping.Collections;
using System.Collections;
using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree {
/// <summary>
/// Visitor that builds the merge of one IlrSEQDisjTests node with whatever tree it visits. Every
/// Visit overload reads the node from first and must set result before returning.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public class IlrSEQDisjTestsUnifier : IlrSEQSecondTreeUnifier {
  
/// <summary>
/// Disjunctive node being merged by the current UnifyDisjTests call. It is saved and restored
/// around each call, so a nested call made during the visit leaves the outer node in place when it
/// returns.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
  private IlrSEQDisjTests first;
  
/// <summary>
/// Output written by the last Visit call. It is not restored after a nested call, so a Visit
/// overload must assign it after any recursive Unify work it does.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
  private IlrSEQTree result;


/// <summary>
/// Builds the unifier with no main unifier passed to the base class.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
  private IlrSEQDisjTestsUnifier() : this((IlrSEQTreeUnifier)null) {}
  
[EditorBrowsable(EditorBrowsableState.Never)]
  public IlrSEQDisjTestsUnifier(IlrSEQTreeUnifier mainUnifier) : base(mainUnifier) {
    first = null;
    result = null;
  }
  

/// <summary>
/// Returns the merge of first and second. Accept dispatches to one Visit overload by the second
/// tree's kind, and that overload leaves its tree in result. The finally block restores the
/// previous first even when the visit throws.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
  public IlrSEQTree UnifyDisjTests(IlrSEQDisjTests first, IlrSEQTree second) {
    IlrSEQDisjTests save_0 = this.first;
    try {
      this.first = first;
      second.Accept(this);
    }
    finally {
      this.first = save_0;
    }
    return result;
  }
  
[EditorBrowsable(EditorBrowsableState.Never)]
  public sealed override void Visit(IlrSEQMemoryForeach second) {
    result = UnifyUnrelated(first, second);
  }
  
[EditorBrowsable(EditorBrowsableState.Never)]
  public sealed override void Visit(IlrSEQMemoryAdd second) {
    result = UnifyUnrelated(first, second);
  }
  
[EditorBrowsable(EditorBrowsableState.Never)]
  public sealed override void Visit(IlrSEQStoreForeach second) {
    result = UnifyUnrelated(first, second);
  }
  
[EditorBrowsable(EditorBrowsableState.Never)]
  public sealed override void Visit(IlrSEQLoadValue second) {
    result = UnifyUnrelated(first, second);
  }
  
[EditorBrowsable(EditorBrowsableState.Never)]
  public sealed override void Visit(IlrSEQValueForeach second) {
    result = UnifyUnrelated(first, second);
  }
  
[EditorBrowsable(EditorBrowsableState.Never)]
  public sealed override void Visit(IlrSEQStoreCollect second) {
    result = UnifyUnrelated(first, second);
  }
  
[EditorBrowsable(EditorBrowsableState.Never)]
  public sealed override void Visit(IlrSEQMemoryCollect second) {
    result = UnifyUnrelated(first, second);
  }
  
[EditorBrowsable(EditorBrowsableState.Never)]
  public sealed override void Visit(IlrSEQValueCollect second) {
    result = UnifyUnrelated(first, second);
  }
  
[EditorBrowsable(EditorBrowsableState.Never)]
  public sealed override void Visit(IlrSEQCollectorAdd second) {
    result = UnifyUnrelated(first, second);
  }
  
[EditorBrowsable(EditorBrowsableState.Never)]
  public sealed override void Visit(IlrSEQStoreFind second) {
    result = UnifyUnrelated(first, second);
  }
  
[EditorBrowsable(EditorBrowsableState.Never)]
  public sealed override void Visit(IlrSEQMemoryFind second) {
    result = UnifyUnrelated(first, second);
  }
  
[EditorBrowsable(EditorBrowsableState.Never)]
  public sealed override void Visit(IlrSEQValueFind second) {
    result = UnifyUnrelated(first, second);
  }
  
[EditorBrowsable(EditorBrowsableState.Never)]
  public sealed override void Visit(IlrSEQFound second) {
    result = UnifyUnrelated(first, second);
  }
  
[EditorBrowsable(EditorBrowsableState.Never)]
  public sealed override void Visit(IlrSEQIfFound second) {
    result = UnifyUnrelated(first, second);
  }
  
[EditorBrowsable(EditorBrowsableState.Never)]
  public sealed override void Visit(IlrSEQIfNull second) {
    result = UnifyUnrelated(first, second);
  }
  
/// <summary>
/// Compares the new test with each entry's test in entry order. Kinds 2, 3 and 4 stop the scan with
/// the iterator still on that entry, so the helper knows which entry matched. Kinds 1 and 5 are
/// counted or marked, and any other kind falls back to UnifyUnrelated.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
  public sealed override void Visit(IlrSEQIfTest second) {
    IlrRtTest test = second.GetTest();
    int entryCount = first.GetEntryCount();
    int disjCount = 0;
    BitSet subIndexes = new BitSet(entryCount);
    IlrSEQDisjTests.Iterator iterator = first.GetIterator();
    while (iterator.HasEntry()) {
      IlrSEQDisjTests.Entry entry = iterator.GetEntry();
      IlrRtTest firstTest = entry.GetTest();
      int r = GetRelationKind(firstTest, test);
      // Example: kinds 1, 5, 1 over three entries leave disjCount at 2 and mark index 1, which
      // leads to UnifySUBTEST. Kinds 1, 3 stop at the second entry and call UnifySUPERTEST.
      switch (r) {
      case 1:
         disjCount++;
         break;
      case 2:
         result = UnifyCOMPLEMENT(first, iterator, second);
         return;
      case 3:
         result = UnifySUPERTEST(first, iterator, second);
         return;
      case 4:
         result = UnifyEQUIVALENT(first, iterator, second);
         return;
      case 5:
         subIndexes.Set(iterator.GetIndex());
         break;
      default:
         result = UnifyUnrelated(first, second);
         return;
      }
      iterator.Next();
    }
    // With no entries, entryCount and disjCount are both 0, so an empty node also takes the
    // disjoint path.
    if (disjCount == entryCount) {
      result = UnifyDISJOINT(first, second);
      return;
    }
    // Reached when the entries mix kinds 1 and 5 and no other kind was seen.
    result = UnifySUBTEST(first, subIndexes, second);
  }
  
/// <summary>
/// Splits the second node into one if-test per entry, all sharing the second node's false tree.
/// These are merged into the running tree in the second node's entry order. Each Unify call may
/// return a tree of a different kind, so later steps are not always handled by this visitor.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
  public sealed override void Visit(IlrSEQDisjTests second) {
    IlrSEQTree falseTree = second.GetFalseTree();
    IlrSEQTree current = first;
    IlrSEQDisjTests.Iterator iterator = second.GetIterator();
    while (iterator.HasEntry()) {
      IlrSEQDisjTests.Entry entry = iterator.GetEntry();
      IlrRtTest test = entry.GetTest();
      IlrSEQTree trueTree = entry.GetTrueTree();
      IlrSEQIfTest newTest = new IlrSEQIfTest(test, trueTree, falseTree);
      current = Unify(current, newTest);
      iterator.Next();
    }
    result = current;
  }
  
[EditorBrowsable(EditorBrowsableState.Never)]
  public sealed override void Visit(IlrSEQIfType second) {
    result = UnifyUnrelated(first, second);
  }
  
[EditorBrowsable(EditorBrowsableState.Never)]
  public sealed override void Visit(IlrSEQDisjTypes second) {
    result = UnifyUnrelated(first, second);
  }
  
[EditorBrowsable(EditorBrowsableState.Never)]
  public sealed override void Visit(IlrSEQAction second) {
    result = UnifyUnrelated(first, second);
  }
  
[EditorBrowsable(EditorBrowsableState.Never)]
  public sealed override void Visit(IlrSEQMapTuple second) {
    result = UnifyUnrelated(first, second);
  }
  
[EditorBrowsable(EditorBrowsableState.Never)]
  public sealed override void Visit(IlrSEQCall second) {
    result = UnifyUnrelated(first, second);
  }
  
[EditorBrowsable(EditorBrowsableState.Never)]
  public sealed override void Visit(IlrSEQSubRoutine second) {
    result = UnifyUnrelated(first, second);
  }
  
[EditorBrowsable(EditorBrowsableState.Never)]
  public sealed override void Visit(IlrSEQSeq second) {
    result = UnifySeq(first, second);
  }
  
[EditorBrowsable(EditorBrowsableState.Never)]
  public sealed override void Visit(IlrSEQRand second) {
    result = UnifyRand(first, second);
  }
  
[EditorBrowsable(EditorBrowsableState.Never)]
  public sealed override void Visit(IlrSEQUnif second) {
    result = UnifyUnif(first, second);
  }
  
/// <summary>
/// Builds the merge when every old entry is of kind 1 for the new test, so the new test becomes one
/// more alternative. The new entry is appended after all the old entries.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
  private IlrSEQTree UnifyDISJOINT(IlrSEQDisjTests first, IlrSEQIfTest second) {
    IlrSEQTree savedFalseTree = first.GetFalseTree();
    IlrRtTest newTest = second.GetTest();
    IlrSEQTree newTrueTree = second.GetTrueTree();
    IlrSEQTree newFalseTree = second.GetFalseTree();
    // Without a false branch, nothing is added to the old entries' paths. The result is built from
    // first with one extra entry whose tree merges the old false tree with the new true tree.
    if (newFalseTree == null) {
      IlrSEQTree tree = Unify(savedFalseTree, newTrueTree);
      IlrSEQDisjTests result = new IlrSEQDisjTests(first);
      result.AddEntry(newTest, tree);
      return result;
    }
    // With a false branch, reaching any old entry means the new test failed. Its false tree is
    // therefore merged into every old true tree and into the shared false tree, while the new
    // test's own true tree takes the old false tree.
    IlrSEQTree falseTree = Unify(savedFalseTree, newFalseTree);
    IlrSEQDisjTests aResult = new IlrSEQDisjTests();
    IlrSEQDisjTests.Iterator iterator = first.GetIterator();
    while (iterator.HasEntry()) {
      IlrSEQDisjTests.Entry entry = iterator.GetEntry();
      IlrRtTest test = entry.GetTest();
      IlrSEQTree trueTree = entry.GetTrueTree();
      IlrSEQTree tree = Unify(trueTree, newFalseTree);
      aResult.AddEntry(test, tree);
      iterator.Next();
    }
    // The new test is tried only after every old entry has failed, so its true tree is merged with
    // the old false tree.
    aResult.AddEntry(newTest, Unify(savedFalseTree, newTrueTree));
    aResult.SetFalseTree(falseTree);
    return aResult;
  }
  
/// <summary>
/// Handles an entry whose test is of kind 4 for the new test. The matching entry takes the new true
/// tree, and every other path takes the new false tree.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
  private IlrSEQTree UnifyEQUIVALENT(IlrSEQDisjTests first, IlrSEQDisjTests.Iterator iterator, IlrSEQIfTest second) {
    IlrSEQTree trueTree = second.GetTrueTree();
    IlrSEQTree falseTree = second.GetFalseTree();
    // Without a false branch, only the matching entry changes. The constructor takes first and
    // replaces the entry at the iterator's index with the merged tree.
    if (falseTree == null) {
      IlrSEQDisjTests.Entry entry = iterator.GetEntry();
      IlrRtTest test = entry.GetTest();
      IlrSEQTree tree = entry.GetTrueTree();
      IlrSEQTree newTree = Unify(tree, trueTree);
      int index = iterator.GetIndex();
      IlrSEQDisjTests result = new IlrSEQDisjTests(first, index, test, newTree);
      return result;
    }
    IlrSEQDisjTests aResult = new IlrSEQDisjTests();
    IlrSEQTree savedFalse = first.GetFalseTree();
    IlrSEQTree newFalse = Unify(savedFalse, falseTree);
    IlrSEQDisjTests.Iterator iterator2 = first.GetIterator();
    // A fresh iterator walks first until it reaches the caller's iterator position. Entries before
    // the match therefore get the false branch, just as the entries after it do.
    while (!iterator2.Reaches(iterator)) {
      IlrSEQDisjTests.Entry entry = iterator2.GetEntry();
      IlrRtTest test = entry.GetTest();
      IlrSEQTree tree = entry.GetTrueTree();
      IlrSEQTree newTree = Unify(tree, falseTree);
      aResult.AddEntry(test, newTree);
      iterator2.Next();
    }
    IlrSEQDisjTests.Entry matchEntry = iterator2.GetEntry();
    IlrRtTest matchTest = matchEntry.GetTest();
    IlrSEQTree matchTree = matchEntry.GetTrueTree();
    IlrSEQTree matchNewTree = Unify(matchTree, trueTree);
    aResult.AddEntry(matchTest, matchNewTree);
    iterator2.Next();
    while (iterator2.HasEntry()) {
      IlrSEQDisjTests.Entry entry = iterator2.GetEntry();
      IlrRtTest test = entry.GetTest();
      IlrSEQTree tree = entry.GetTrueTree();
      IlrSEQTree newTree = Unify(tree, falseTree);
      aResult.AddEntry(test, newTree);
      iterator2.Next();
    }
    aResult.SetFalseTree(newFalse);
    return aResult;
  }
  
/// <summary>
/// Handles an entry of kind 2, which reverses the roles of the branches. The matching entry takes
/// the new false tree, while every other entry and the shared false tree take the new true tree.
/// Entry order is kept.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
  private IlrSEQTree UnifyCOMPLEMENT(IlrSEQDisjTests first, IlrSEQDisjTests.Iterator iterator, IlrSEQIfTest second) {
    IlrSEQDisjTests aResult = new IlrSEQDisjTests();
    IlrSEQTree trueTree = second.GetTrueTree();
    IlrSEQTree falseTree = second.GetFalseTree();
    IlrSEQTree savedFalse = first.GetFalseTree();
    IlrSEQTree newFalse = Unify(savedFalse, trueTree);
    IlrSEQDisjTests.Iterator iterator2 = first.GetIterator();
    while (!iterator2.Reaches(iterator)) {
      IlrSEQDisjTests.Entry entry = iterator2.GetEntry();
      IlrRtTest test = entry.GetTest();
      IlrSEQTree tree = entry.GetTrueTree();
      IlrSEQTree newTree = Unify(tree, trueTree);
      aResult.AddEntry(test, newTree);
      iterator2.Next();
    }
    IlrSEQDisjTests.Entry matchEntry = iterator2.GetEntry();
    IlrRtTest matchTest = matchEntry.GetTest();
    IlrSEQTree matchTree = matchEntry.GetTrueTree();
    IlrSEQTree matchNewTree = Unify(matchTree, falseTree);
    aResult.AddEntry(matchTest, matchNewTree);
    iterator2.Next();
    while (iterator2.HasEntry()) {
      IlrSEQDisjTests.Entry entry = iterator2.GetEntry();
      IlrRtTest test = entry.GetTest();
      IlrSEQTree tree = entry.GetTrueTree();
      IlrSEQTree newTree = Unify(tree, trueTree);
      aResult.AddEntry(test, newTree);
      iterator2.Next();
    }
    aResult.SetFalseTree(newFalse);
    return aResult;
  }
  
/// <summary>
/// Handles an entry of kind 3. Only the matching entry's path can still pass the new test, so the
/// whole if-test is unified into it rather than just its true tree.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
  private IlrSEQTree UnifySUPERTEST(IlrSEQDisjTests first, IlrSEQDisjTests.Iterator iterator, IlrSEQIfTest second) {
    IlrSEQDisjTests aResult = new IlrSEQDisjTests();
    // The new test fails wherever the matching entry does not hold, so its false tree follows the
    // other entries and the false tree.
    IlrSEQTree newFalseTree = second.GetFalseTree();
    IlrSEQTree falseTree = Unify(first.GetFalseTree(), newFalseTree);
    IlrSEQDisjTests.Iterator iterator2 = first.GetIterator();
    while (!iterator2.Reaches(iterator)) {
      IlrSEQDisjTests.Entry entry = iterator2.GetEntry();
      aResult.AddEntry(entry.GetTest(), Unify(entry.GetTrueTree(), newFalseTree));
      iterator2.Next();
    }
    IlrSEQDisjTests.Entry matchEntry = iterator2.GetEntry();
    IlrRtTest test = matchEntry.GetTest();
    IlrSEQTree tree = matchEntry.GetTrueTree();
    // Passing second itself keeps the test inside the matching branch, so both of its outcomes
    // stay possible there.
    IlrSEQTree newTree = Unify(tree, second);
    aResult.AddEntry(test, newTree);
    iterator2.Next();
    while (iterator2.HasEntry()) {
      IlrSEQDisjTests.Entry entry = iterator2.GetEntry();
      aResult.AddEntry(entry.GetTest(), Unify(entry.GetTrueTree(), newFalseTree));
      iterator2.Next();
    }
    aResult.SetFalseTree(falseTree);
    return aResult;
  }
  
/// <summary>
/// Splits the old entries into those marked in subIndexes and the rest, then puts the new test
/// above both groups. The marked group goes under its true branch and the others under its false
/// branch.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
  private IlrSEQTree UnifySUBTEST(IlrSEQDisjTests first, BitSet subIndexes, IlrSEQIfTest second) {
    int subCount = GetCount(subIndexes, true);
    // With no marked entries nothing can be nested, so the two trees are combined as unrelated.
    if (subCount == 0) {
      return UnifyUnrelated(first, second);
    }
    IlrRtTest newTest = second.GetTest();
    IlrSEQTree newTrueTree = second.GetTrueTree();
    IlrSEQTree newFalseTree = second.GetFalseTree();
    int entryCount = first.GetEntryCount();
    // When every entry is of kind 5, the whole first node is nested under the new test's true
    // branch. The first node's false tree is merged into the new false tree.
    if (subCount == entryCount) {
      IlrSEQTree trueTree = Unify(first, newTrueTree);
      IlrSEQIfTest tree = new IlrSEQIfTest(newTest, trueTree, Unify(first.GetFalseTree(), newFalseTree));
      return tree;
    }
    IlrSEQTree falseTree = first.GetFalseTree();
    // The two lists keep the entries' original relative order, so each rebuilt node tries its
    // tests in the same sequence as first.
    ArrayList subList = new ArrayList();
    ArrayList disjList = new ArrayList();
    IlrSEQDisjTests.Iterator iterator = first.GetIterator();
    while (iterator.HasEntry()) {
      IlrSEQDisjTests.Entry entry = iterator.GetEntry();
      int index = iterator.GetIndex();
      if (subIndexes.Get(index)) {
        ILOG.J2CsMapping.Collections.Collections.Add(subList, entry);
      }
      else {
        ILOG.J2CsMapping.Collections.Collections.Add(disjList, entry);
      }
      iterator.Next();
    }
    // Both rebuilt nodes keep first's false tree, because failing all entries of either group
    // still leads to the old default.
    IlrSEQTree subTree = MakeDisjTests(subList, falseTree);
    IlrSEQTree disjTree = MakeDisjTests(disjList, falseTree);
    // Example: entries A(5), B(1) and C(5) under new test T give an if-test on T whose true branch
    // merges [A, C | old false] with T's true tree. Its false branch merges [B | old false] with
    // T's false tree.
    IlrSEQTree subTrueTree = Unify(subTree, newTrueTree);
    IlrSEQTree disjFalseTree = Unify(disjTree, newFalseTree);
    IlrSEQIfTest ifTest = new IlrSEQIfTest(newTest, subTrueTree, disjFalseTree);
    return ifTest;
  }
}

/// <summary>
/// Tree node holding an ordered list of type entries, each with the tree to run for that type, plus
/// one false tree shared by the node. The index is passed to IlrSEQIndexTree.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public class IlrSEQDisjTypes : IlrSEQIndexTree {
  /// <summary>
  /// Created on the first AddEntry call and null until then. Entries keep the order they were added
  /// in.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  private ArrayList entries;
  
/// <summary>
/// Tree shared by the node as its false branch. It stays null until SetFalseTree is called.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
  private IlrSEQTree falseTree;
  /// <summary>
  /// Uses -1 as the index passed to the base class.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  
public IlrSEQDisjTypes() : this(-1) {}
  
[EditorBrowsable(EditorBrowsableState.Never)]
  public IlrSEQDisjTypes(int index) : base(index) {
    entries = null;
    falseTree = null;
  }
  
/// <summary>
/// Returns 0 while no entry has been added, since the list does not exist yet.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
  public int GetEntryCount() {
    if (entries != null) {
      return entries.Count;
    }
    return 0;
  }
  
/// <summary>
/// Returns the entry at the given position in the list, in the order the entries were added.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
  public IlrSEQDisjTypes.Entry GetEntry(int index) {
    return (IlrSEQDisjTypes.Entry)entries[index];
  }
  
[EditorBrowsable(EditorBrowsableState.Never)]
  public ILOG.CoreRuleEngine.Factory.IlrReflectClass GetEntryType(int index) {
    IlrSEQDisjTypes.Entry entry = GetEntry(index);
    return entry.GetType();
  }
  
[EditorBrowsable(EditorBrowsableState.Never)]
  public IlrSEQTree GetEntryTrueTree(int index) {
    IlrSEQDisjTypes.Entry entry = GetEntry(index);
    return entry.GetTrueTree();
  }
  
/// <summary>
/// Appends the entry at the end, so the count and positions follow insertion order.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
  public void AddEntry(IlrSEQDisjTypes.Entry entry) {
    if (entries == null) {
      entries = new ArrayList();
    }
    ILOG.J2CsMapping.Collections.Collections.Add(entries, entry);
  }
  
/// <summary>
/// Returns the new entry so the caller can later change its type or true tree through the setters.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
  public IlrSEQDisjTypes.Entry AddEntry(ILOG.CoreRuleEngine.Factory.IlrReflectClass type, IlrSEQTree trueTree) {
    IlrSEQDisjTypes.Entry entry = new IlrSEQDisjTypes.Entry(type, trueTree);
    AddEntry(entry);
    return entry;
  }
  
[EditorBrowsable(EditorBrowsableState.Never)]
  public IlrSEQTree GetFalseTree() {
    return falseTree;
  }
  
[EditorBrowsable(EditorBrowsableState.Never)]
  public void SetFalseTree(IlrSEQTree tree) {
    falseTree = tree;
  }
  
/// <summary>
/// Sends the visitor to its Visit(IlrSEQDisjTypes) overload. This is how a unifier such as the one
/// above picks the handling for this node.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
  public sealed override void Accept(IlrSEQTreeVisitor visitor) {
    visitor.Visit(this);
  }
  
/// <summary>
/// One alternative of the node: a reflected class and the tree tied to it. Both fields can be
/// changed after construction.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
  public sealed class Entry {
    
[EditorBrowsable(EditorBrowsableState.Never)]
    private ILOG.CoreRuleEngine.Factory.IlrReflectClass type;
    
[EditorBrowsable(EditorBrowsableState.Never)]
    private IlrSEQTree trueTree;
    [EditorBrowsable(EditorBrowsableState.Never)]
    
public Entry() : this((ILOG.CoreRuleEngine.Factory.IlrReflectClass)null, (IlrSEQTree)null) {}
     [EditorBrowsable(EditorBrowsableState.Never)]
    
public Entry(ILOG.CoreRuleEngine.Factory.IlrReflectClass type, IlrSEQTree trueTree) {
      this.type = type;
      this.trueTree = trueTree;
    }
    
/// <summary>
/// This method hides object.GetType, so a call on an Entry reference returns the stored reflected
/// class rather than the runtime type of the entry.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
 public ILOG.CoreRuleEngine.Factory.IlrReflectClass GetType() {
      return type;
    }
    
[EditorBrowsable(EditorBrowsableState.Never)]
 public void SetType(ILOG.CoreRuleEngine.Factory.IlrReflectClass type) {
      this.type = type;
    }
    
[EditorBrowsable(EditorBrowsableState.Never)]
 public IlrSEQTree GetTrueTree() {
      return trueTree;
    }
    
[EditorBrowsable(EditorBrowsableState.Never)]
 public void SetTrueTree(IlrSEQTree tree) {
      trueTree = tree;
    }
  }
}
}
