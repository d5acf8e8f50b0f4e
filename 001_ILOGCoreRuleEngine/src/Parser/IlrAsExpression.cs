/*
 * Types an "as" expression. It resolves the target type and the operand value, then builds an
 * IlrAsValue only if an operator exists for that pair.
 */
using System;
using ILOG.CoreRuleEngine.Util.Prefs;
using ILOG.CoreRuleEngine.Data;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Factory;
namespace ILOG.CoreRuleEngine.Parser {

internal class IlrAsExpression : IlrExpression
{
   /* package-private */  internal Token keyword;
   /* package-private */  internal IlrTypeExpression type;
   /* package-private */  internal IlrExpression argument;
	
   /* package-private */ internal IlrAsExpression(IlrTypeExpression type_0,
			     IlrExpression expr)
   {
      type = type_0;
      argument = expr;
   }
	
   internal override Token GetBeginToken()
   {
      return argument.GetBeginToken();
   }
	
   internal override Token GetEndToken() 
   {
      return type.GetEndToken();
   }
	
   internal override IlrValue GetValue(IlrRuleExplorer explorer)
   {
      IlrRulesetParser parser = explorer.parser;
      IlrReflectClass clazz = type.GetClass(parser);
      if (clazz == null) 
         AddError(type.error);
 
      IlrValue value = argument.GetValue(explorer);
      if (value == null) 
         AddErrors(argument);
      // Both checks above run before this return, so a failing type and a failing operand both
      // report their errors in one pass.
      if (clazz == null || value == null)
         return null;
      IlrAsValue result = new IlrAsValue(clazz, value);
      // No operator was found for this operand and target type; the error message names the target
      // type.
      if (result.GetOperator() == null){
         String message = IlrMessages.GetMessage("messages.Expr.11") + " " +
			type.GetName();
	MakeError(parser, message);
         return null;
      }
      return result;
   }
}
}
