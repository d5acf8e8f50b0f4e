using System.ComponentModel;

namespace ILOG.CoreRuleEngine.Engine.Sequential.Tree
{
/// <summary>
/// This class represent the tree instruction of <c>findFirst</c> or <c>findUnique</c>
/// with a continuation.
///  </summary>
/// <seealso cref="IlrSEQTree"></seealso>
[EditorBrowsable(EditorBrowsableState.Never)]
public class IlrSEQFound : IlrSEQTree
{
   
   /// <summary>
   /// The register for the result of the <c>find<code>
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   private IlrSEQFindRegister register;
   
   /// <summary>
   /// Create a new instance of <c>IlrSEQFindFound</c>.
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   public IlrSEQFound()
      : this((IlrSEQFindRegister) null)
   {
   }
   
   /// <summary>
   /// Create a new instance of <c>IlrSEQFindFound</c>.
   /// 
   /// Parameter register:
   ///            the register for <c>IlrToOIlrToSeqFindSeqFindOINode</c>
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   public IlrSEQFound(IlrSEQFindRegister register_0)
   {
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
