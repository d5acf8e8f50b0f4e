/*
 * Represents an array type written as an element type followed by brackets, such as int[]. The
 * name is the element type's name plus "[]". GetClass resolves the element class, then asks it for
 * its array class, and records an error at each step that fails.
 */
using System;
using ILOG.CoreRuleEngine.Util.Prefs;
using ILOG.CoreRuleEngine.Data;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Factory;
namespace ILOG.CoreRuleEngine.Parser {
	
public sealed class IlrArrayTypeExpression : IlrTypeExpression
{
   public Token open;
   public Token close;
   public IlrTypeExpression type;
	
   /*package-private*/ internal IlrArrayTypeExpression(Token open_0,
			   Token close_1,
			   IlrTypeExpression type_2)
   {
      open = open_0;
      close = close_1;
      type = type_2;
   }
	
   public override Token GetBeginToken() 
   {
      return type.GetBeginToken();
   }
	
   public override Token GetEndToken() 
   {
      return close;
   }
	
   public override String GetName() 
   {
      return type.GetName() + "[]";
   }
	
   public override IlrReflectClass GetClass(IlrRulesetParser parser) 
   {
      IlrReflectClass clazz = type.GetClass(parser);
      // An unresolved element type passes its own error up unchanged instead of creating a new
      // one.
      if (clazz == null) {
         error = type.error;
         return null;
      }
      // Arrays of void are refused with a typing error.
      if (clazz == parser.reflect.VoidType()) {
         String message = IlrMessages.GetMessage("messages.Typing.21");
         MakeError(parser, message);
         return null;
      }
      clazz = clazz.GetReflectArrayClass();
      // No array class could be made for the element type; the error message names the full array
      // type, such as "T[]".
      if (clazz == null) {
         String message = IlrMessages.GetMessage("messages.Typing.20") +
						": " + GetName();
         MakeError(parser, message);
      }
      return clazz;
   }
}
}
