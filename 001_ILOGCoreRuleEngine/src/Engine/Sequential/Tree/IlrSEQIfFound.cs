using System.ComponentModel;
namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree
{
/// <summary>
/// This class represent the tree instruction of <c>ifFindFirst</c> or <c>ifFindUnique</c>.
///  </summary>
/// <seealso cref="IlrSEQTree"></seealso>
[EditorBrowsable(EditorBrowsableState.Never)]
public class IlrSEQIfFound : IlrSEQConditionalTree
{
   
   /// <summary>
   /// The register for the result of the <c>find<code>
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   private IlrSEQFindRegister register;
   
   /// <summary>
   /// Create a new instance of <c>IlrSEQIfFound</c>.
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   public IlrSEQIfFound()
   {
   }
   
   /// <summary>
   /// Create a new instance of <c>IlrSEQIfFound</c>.
   /// 
   /// Parameter register:
   ///            the register for <c>IlrToOIlrToSeqIfFoundSeqIfFoundOINode</c>
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   public IlrSEQIfFound(IlrSEQFindRegister register_0) : this(register_0, (IlrSEQTree) null, 
      (IlrSEQTree) null)
   {
   }
   
   /// <summary>
   /// Create a new instance of <c>IlrSEQIfFound</c>.
   /// 
   /// Parameter register:
   ///            the register for <c>IlrToOIlrToSeqIfFoundSeqIfFoundOINode</c>
   /// Parameter trueTree:
   ///            the true tree
   /// Parameter falseTree:
   ///            the false tree
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   public IlrSEQIfFound(IlrSEQFindRegister register_0, IlrSEQTree trueTree, 
      IlrSEQTree falseTree) : base(trueTree, falseTree)
   {
      // The register is compared through IsEquivalentTo, so nodes holding equivalent registers
      // read the same find result.
      this.register = register_0;
   }
   
   /// <summary>
   /// Returns the register.
   /// 
   /// Returns:
   ///            the register
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   public IlrSEQFindRegister GetRegister()
   {
      return register;
   }
   
   /// <summary>
   /// Sets the register
   /// 
   /// Parameter register:
   ///            the new register
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   public void SetRegister(IlrSEQFindRegister register_0)
   {
      this.register = register_0;
   }
   
   /// <seealso cref="IlrSEQTree.Accept(IlrSEQTreeVisitor)"/>
   [EditorBrowsable(EditorBrowsableState.Never)]
   public sealed override void Accept(IlrSEQTreeVisitor visitor)
   {
      visitor.Visit(this);
   }
}
}
