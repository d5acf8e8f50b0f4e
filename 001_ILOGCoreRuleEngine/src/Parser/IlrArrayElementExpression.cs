/*
 * Types an indexing expression such as x[i] during rule exploration. GetValue first evaluates the
 * indexed expression. If that fails and the target is a member access or a bare identifier, the
 * last name is retried as an indexed property on the context object, then as a static indexed
 * property on its class or the current scope. If the target does evaluate, arrays need int
 * indices, and other targets go through an indexed property whose name depends on the platform.
 * Errors are recorded on this node or on the inner expression, and null is returned on failure.
 */
using System;
using ILOG.CoreRuleEngine.Util.Prefs;
using ILOG.CoreRuleEngine.Data;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Factory;
namespace ILOG.CoreRuleEngine.Parser {
  internal class IlrArrayElementExpression : IlrNaryExpression {
    /// <summary>
    /// The expression being indexed; it supplies the begin token, while the end token is the
    /// closing token of the argument list.
    /// </summary>
    internal IlrExpression expression;
    internal IlrArrayElementExpression(IlrExpression expr, IlrArgumentList args) 
      : base(args) {
      expression = expr;
    }
    internal override Token GetBeginToken() {
      return expression.GetBeginToken();
    }

    internal override Token GetEndToken() {
      return argumentList.close;
    }

    internal override IlrValue GetValue(IlrRuleExplorer explorer) {
      IlrRulesetParser parser = explorer.parser;
      // A null here means the target could not be typed as a value, so the fallbacks below read
      // its last name as an indexed property name instead.
      IlrValue expressionValue = expression.GetValue(explorer);
      if (expressionValue == null) {
        // For a.b[0], b is tried as an indexed property of a's value, then as a static one of a's
        // type; when a has no value, a itself is read as a type name.
        if (expression is IlrNameAccessExpression) { // quicktest applet.getRuleprojectlabel().[0]
          IlrNameAccessExpression nameAccess =
            (IlrNameAccessExpression) expression;
          IlrValue[] arguments = GetArgumentValues(explorer);
          IlrValue contextValue = nameAccess.expression.GetValue(explorer);
          String methodImage = 
            nameAccess.nameToken.image;
          if (contextValue != null) {
            IlrValue result = GetIndexedComponentPropertyValue(explorer,
               contextValue, methodImage, arguments);
            if (result != null)
              return result;
            // When the instance lookup fails, the value's type is tried for a static indexed
            // property with the same name.
            IlrReflectClass clazz = contextValue.GetReflectType();
            if (clazz != null) {
              result =
                GetStaticIndexedComponentPropertyValue(explorer, 
                                                          clazz,
                                                          methodImage,
                                                          arguments);
              if (result != null)
                return result;
            }
          } else {
            IlrReflectClass clazz = nameAccess.expression.GetValueAsType(parser);
            if (clazz != null) {
              IlrValue result = GetStaticIndexedComponentPropertyValue(explorer,
                                                          clazz, methodImage,
                                                          arguments);
              if (result != null)
                return result;
            }
          }
        }
        else if (expression is IlrIdentifierExpression) { // self [0]
          IlrIdentifierExpression identifierExpression =
          (IlrIdentifierExpression)expression;
          IlrValue[] arguments = GetArgumentValues(explorer);
          // A bare name is first looked up as an indexed property of the object being explored,
          // then as a static one of the current scope class.
          IlrValue contextValue = explorer.GetObjectValue();
          String methodImage = identifierExpression.nameToken.image;
          if (contextValue != null) {
            IlrValue result = GetIndexedComponentPropertyValue(explorer,
              contextValue, methodImage, arguments);
            if (result != null)
              return result;
          }
          IlrReflectClass clazz = explorer.GetScope();
          if (clazz != null) {
            expression.ResetErrors();
            IlrValue result =
              GetStaticIndexedComponentPropertyValue(explorer, clazz,
                                                        methodImage,
                                                        arguments);
            if (result != null)
              return result;
          }
        }
        // Every fallback failed, so the inner expression's errors are copied onto this node and
        // the caller sees why the target could not be resolved.
        AddErrors(expression);
        return null;
      }
      IlrValue[] arrayArgs = GetArgumentValues(explorer);
      // A null or empty argument array is rejected with a typing error before any array or
      // property handling.
      if (arrayArgs == null || arrayArgs.Length == 0) {
        String message = IlrMessages.GetMessage("messages.Typing.22");
        MakeError(parser, message);
        return null;
      }
      int nb = arrayArgs.Length;
      // Arrays need every index typed exactly as int: a[1, 2] passes, but a long index fails
      // because the types are compared by identity.
      if (expressionValue.GetReflectType().IsArray()) {
        IlrValue[] args = arrayArgs;
        for (int i = 0; i < nb; i++) {
          if (args[i].GetReflectType() != parser.reflect.IntType()) {
            String message = IlrMessages.GetMessage("messages.Typing.22");
            MakeError(parser, message);
            return null;
          }
        }
        return new IlrArrayElement(expressionValue, args);
      }
      String propertyName;
      // On .NET, strings are indexed through their Chars property and other types through Item;
      // other platforms use the lower-case item property.
      if (explorer.parser.reflect.GetPlatform() == IlrObjectModel_Constants.Platform.DOTNET) {
        if (expressionValue.GetReflectType().GetXOMClass() ==
          expressionValue.GetReflect().GetStringClass())
          propertyName = "Chars";
        else 
          propertyName = "Item";
      }
      else
        propertyName = "item";
      // We check that the coma separated list of IlrExpression is either
      //  - An array of int
      //  - Indices that can be resolved to a indexed property (IlrIndexedComponentPropertyValue)
      IlrIndexedComponentPropertyValue resultArr =
                new IlrIndexedComponentPropertyValue(expressionValue, propertyName,
                                                  arrayArgs);
      // A null index means no indexed property with that name accepts these arguments, so a naming
      // error is reported that carries the property name.
      if (resultArr.GetIndex() == null) {
        String messageError = "messages.Names.82";
        String message  =
                IlrMessages.Format(messageError, propertyName);
        MakeError(parser, message);
        return null;
      }
      CheckIndex(resultArr.GetIndex(), parser);
      return resultArr;
    }
    /// <summary>
    /// Builds an indexed property access on an instance value. The inner expression's earlier
    /// errors are cleared first, so only errors from this attempt remain on it. Returns null when
    /// no matching indexed property exists.
    /// </summary>
    IlrValue GetIndexedComponentPropertyValue(IlrRuleExplorer explorer,
    IlrValue val, String propName,
    IlrValue[] arguments) {
     expression.ResetErrors();
     IlrRulesetParser parser = explorer.parser;
     if (arguments == null || arguments.Length == 0) {
       String message = IlrMessages.GetMessage("messages.Typing.22");
       MakeError(parser, message);
     }
     {
       IlrIndexedComponentPropertyValue result =
               new IlrIndexedComponentPropertyValue(val, propName,
                                             arguments);
       if (result.GetIndex() == null) {
         String messageError = "messages.Names.82";
         String message =
         IlrMessages.Format(messageError, propName);
         expression.MakeError(parser, message);
         return null;
       }
       CheckIndex(result.GetIndex(), parser);
       return result;
     }
    }
    /// <summary>
    /// Works like GetIndexedComponentPropertyValue, but resolves the property statically on a class
    /// instead of on a value; a failure records the error on the inner expression and returns null.
    /// </summary>
    IlrValue
    GetStaticIndexedComponentPropertyValue(IlrRuleExplorer explorer,
                                              IlrReflectClass clazz,
                                              String propName,
                                              IlrValue[] arguments) {
      expression.ResetErrors();
      IlrRulesetParser parser = explorer.parser;
      if (arguments == null || arguments.Length == 0) {
        String message = IlrMessages.GetMessage("messages.Typing.22");
        MakeError(parser, message);
      }
      {
        IlrIndexedComponentPropertyValue result =
                new IlrIndexedComponentPropertyValue(clazz, propName,
                                              arguments);
        if (result.GetIndex() == null) {
          String messageError = "messages.Names.82";
          String message =
          IlrMessages.Format(messageError, propName);
          expression.MakeError(parser, message);
          return null;
        }
        CheckIndex(result.GetIndex(), parser);
        return result;
      }
    }
  }
}
