using System;
using ILOG.CoreRuleEngine.Data;
namespace ILOG.CoreRuleEngine.Parser {
	
/// <summary>
/// Data shared by all top-level definitions: the leading keyword, the comments before it and the
/// source zones built from them.
/// </summary>
public abstract class IlrDefinition
{
   /// <summary>
   /// Keyword at the beggining of this definition.
   /// </summary>
   public Token keyword;

   /// <summary>
   /// Comments at the beginning of this definition.
   /// </summary>
   public String comments;

   /*package-private*/ internal Token commentToken;
   /*package-private*/ internal Token lastTokenRead;

   /*package-private*/ internal abstract IlrSourceSupport MakeSupport(IlrRulesetParser parser);
   /*package-private*/ internal abstract IlrBlockSourceSupport MakeBlockSupport(IlrRulesetParser parser);
   /*package-private*/ internal abstract void ExploreFirstPass(IlrRulesetParser parser);
   /*package-private*/ internal abstract void ExploreSecondPass(IlrRulesetParser parser);

   /*package-private*/ internal IlrDefinition()
   {
   }

   /*package-private*/ internal IlrDefinition(Token keyword_0)
   {
      keyword = keyword_0;
   }

  /*package-private*/ internal virtual void SetComments(Token token) {
      // Keeps the token so GetCommentZone can locate the comments; the text alone is stored in
      // comments.
      commentToken = token;
      comments = token.image;
   }

   ///<summary>
   ///Returns the IlrSourceZone of the comments at the
   ///beginning of this definition.
   ///</summary>
   public IlrSourceZone GetCommentZone(IlrRulesetParser parser)
   {
      if (commentToken == null)
         return null;
      return parser.MakeSourceZone(commentToken);
   }
	
   public virtual IlrSourceZone GetDefinitionZone(IlrRulesetParser parser) 
   {
      // The zone runs from the keyword to the last token read, so lastTokenRead must be set before
      // this is called.
      IlrSourceZone result = parser.MakeSourceZone(keyword, lastTokenRead);
      return result;
   }

   /*package-private*/  internal virtual void Reset() {}
}
}
