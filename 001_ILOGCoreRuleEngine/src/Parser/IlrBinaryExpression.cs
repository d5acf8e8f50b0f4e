/*
 * Types a binary operation. Both operands are typed, and the errors from each are kept. The
 * factory helper then gets the first chance to build the value. Otherwise the default
 * IlrBinaryValue is used, and it must find an operator for the operation code and the two operand
 * types.
 */
using System;
using ILOG.CoreRuleEngine.Util.Prefs;
using ILOG.CoreRuleEngine.Data;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Factory;
namespace ILOG.CoreRuleEngine.Parser {
	
internal class IlrBinaryExpression : IlrExpression
{
   /* package-private */ internal Token operat;
   /* package-private */ internal int operation;
   /* package-private */ internal IlrExpression first;
   /* package-private */ internal IlrExpression second;
	
   /* package-private */ internal IlrBinaryExpression(Token operat, int op,
			     IlrExpression arg1, IlrExpression arg2)
   {
      this.operat = operat;
      this.operation = op;
      this.first = arg1;
      this.second = arg2;
   }
	
   internal override Token GetBeginToken() 
   {
      return first.GetBeginToken();
   }
	
   internal override Token GetEndToken() 
   {
      return second.GetEndToken();
   }

   internal override IlrValue GetValue(IlrRuleExplorer explorer) 
   {
      IlrValue value = first.GetValue(explorer);
      if (value == null) 
         AddErrors(first);
      IlrValue otherValue = second.GetValue(explorer);
      if (otherValue == null)
         AddErrors(second);
      // Both operands are evaluated before this check, so errors from both sides are reported
      // together.
      if (value == null || otherValue == null)
         return null;
      IlrFactoryHelper helper = explorer.helper;
      // A helper result takes precedence; a null from the helper falls through to the built-in
      // operator lookup.
      if (helper != null) {
         IlrValue resultValue = helper.GetBinaryValue(operation, value,
                  otherValue);
         if (resultValue != null)
            return resultValue;
      }
      IlrBinaryValue result =
         new IlrBinaryValue(operation, value, otherValue);
      // No operator matches the operation code and the two operand types, so a typing error is
      // recorded on this node.
      if (result.GetOperator() == null){
         String message = IlrMessages.GetMessage("messages.Expr.20");
	 MakeError(explorer.parser, message);
         return null;
      }
      return result;
   }
}
}
