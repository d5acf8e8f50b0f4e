using ILOG.CoreRuleEngine.Util.Prefs;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Factory;

namespace ILOG.CoreRuleEngine.Parser {
    /// <summary>The parser representation of a function call.</summary>
    /// <remarks>
    /// This class represents a function call with the following definition:
    /// <code>
    ///   function double cube (double x) {
    ///      return x*x*x;
    ///   }
    /// </code>
    /// If the expression is used in a rule:
    /// <code>
    ///   cube(arg);
    /// </code>
    /// This rule statement is a function call; it is represented by a
    /// <see cref="T:ILOG.CoreRuleEngine.Parser.IlrFunctionCallExpression" />
    /// expression, with the following content:
    /// <list type="definition">
    /// <item>
    /// <term>objectExpression</term>
    /// <description>The <code>cube</code> expression.</description>
    /// </item>
    /// <item>
    /// <term>argumentList</term>
    /// <description>
    /// An <see cref="T:ILOG.CoreRuleEngine.Parser.IlrArgumentList" />
    /// representing the &laquo;<code>(arg)</code>&raquo; part.
    /// </description>
    /// </item>
    /// </list>
    /// </remarks>
    /// 
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal class IlrFunctionCallExpression : IlrNaryExpression {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrExpression objectExpression;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrArgumentList genericArgumentList;

        /// <summary>Creates a new function call expression.</summary>
        /// <remarks>
        /// The first argument is the name of the function, the second one is a
        /// set of arguments.
        /// </remarks>

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrFunctionCallExpression(IlrExpression obj0,
                                     IlrArgumentList args)
            : base(args) {
            objectExpression = obj0;
            // A name access used as the callee is marked as not top-level. The expression it wraps
            // becomes top-level in its place, so a.b.m(...) resolves m as a method on a.b instead
            // of as a field.
            if(objectExpression is IlrNameAccessExpression) {
                IlrNameAccessExpression ne =
                    (IlrNameAccessExpression)objectExpression;
                IlrExpression objExpr = ne.expression;
                ne.topExpression = false;
                if(objExpr is IlrNameAccessExpression) {
                    ((IlrNameAccessExpression)objExpr).topExpression = true;
                }
            }
        }

        // BEGIN NotIRL

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override Token GetBeginToken() {
            return objectExpression.GetBeginToken();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override Token GetEndToken() {
            return argumentList.close;
        }

        /// <summary>
        /// Argument values are resolved before the callee because method lookup selects the
        /// overload from the argument values.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override IlrValue GetValue(IlrRuleExplorer explorer) {
            ResetErrors();
            // The generic arguments are evaluated, but their errors do not stop the call: only
            // failed argument values return early.
            IlrReflectClass[] typeParams = GetGenericArguments(explorer);
            IlrValue[] arguments = GetArgumentValues(explorer);
            if(arguments == null) {
                return null;
            }
            IlrValue exp = objectExpression.GetValueAsMethod(explorer,
                                                          arguments,
                                                          typeParams);
            if(exp != null) {
                return exp;
            }
            // The callee's errors are copied here only when lookup fails, so a successful call
            // carries none.
            AddErrors(objectExpression);
            return null;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrReflectClass[] GetGenericArguments(IlrRuleExplorer explorer) {
            // With no generic argument list the result is null, not an empty array.
            if(this.genericArgumentList == null) return null;
            System.Collections.IList al = this.genericArgumentList.arguments;
            int size = al.Count;
            IlrReflectClass[] generidTypes = new IlrReflectClass[size];
            IlrRulesetParser parser = explorer.parser;
            for(int i = 0; i < size; ++i) {
                IlrTypeExpression typeParam = (IlrTypeExpression)al[i];
                // Every type parameter is resolved before any check, so all bad type parameters
                // are reported together.
                generidTypes[i] = typeParam.GetClass(parser);
                if(typeParam.error != null) {
                    AddError(typeParam.error);
                }
            }
            // This counts every error on the node, so errors already recorded before the call also
            // turn the result to null.
            if(GetErrorCount() > 0) return null;
            return generidTypes;
        }

        // END NotIRL

    }
}
