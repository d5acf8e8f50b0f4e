/*
 * Holds the name of a named ruleset artifact and computes its short and fully qualified names.
 * Init joins the images of the name tokens into the short name. When a package is given, Init asks
 * that package for the qualified name. MoveTo re-runs Init with only the last name token, under
 * another package.
 */
using System;
using System.Text;
using ILOG.CoreRuleEngine.Data;
namespace ILOG.CoreRuleEngine.Parser {
	
public abstract class IlrArtifactDefinition : IlrDefinition
{
   public Token[] nameTokens;
   public String fqName;
   public String shortName;
   public IlrPackageDefinition packageDefinition;
	
   /*package-private*/ internal IlrArtifactDefinition(Token keyword,
				   Token[] tokens,
				   IlrPackageDefinition pkgDef)
      : base(keyword)
   {
      Init(tokens, pkgDef);
   }
	
   /*package-private*/ /* final */
   internal void Init(Token[] tokens,
			   IlrPackageDefinition pkgDef)
   {
      nameTokens = tokens;
      packageDefinition = pkgDef;
      // Token images are joined with no separator, so tokens "a", "." and "b" give "a.b".
      shortName = FormatName(tokens);
      // Without a package, or without name tokens, the fully qualified name is just the short
      // name, which may be null.
      if (packageDefinition != null && shortName != null)
         fqName = packageDefinition.ComputeFQName(shortName);
      else
         fqName = shortName;
   }
	
   /*package-private*/ internal static /* final */
   String FormatName(Token[] ruleNameTokens)
   {
      if (ruleNameTokens == null)
         return null;
      StringBuilder sb = new StringBuilder();
      int nb = ruleNameTokens.Length;
      for (int i = 0; i < nb; i++)
         sb.Append(ruleNameTokens[i].image);
      return sb.ToString();
   }

   /*package-private*/ /* final */
   internal Token GetLastNameToken()
   {
      if (nameTokens == null)
          return null;
       return nameTokens[nameTokens.Length - 1];
   }

   /*package-private*/ /* final */
  internal IlrSourceZone MakeNameSourceZone(IlrRulesetParser parser)
  {
      if (nameTokens == null)
         return null;
      int length = nameTokens.Length;
      IlrSourceZone srcZone = parser.MakeSourceZone(nameTokens[0],
      nameTokens[length - 1]);
      return srcZone;
   }

   /*package-private*/ /* final */
   internal void MoveTo(IlrPackageDefinition newPkg)
   {
      if (nameTokens == null)
         return;
      int nb = nameTokens.Length;
      // Only the last token is kept, so a dotted name a.b.c becomes c before it is qualified with
      // newPkg.
      Init(new Token[] { nameTokens[nb - 1] }, newPkg);
   }
	
   public abstract String KindToString();
}
}
