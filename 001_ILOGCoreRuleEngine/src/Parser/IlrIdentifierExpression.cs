/*
 * Resolves a single bare identifier token in rule source into what the parser asks for: a class, a
 * method call, a rules package element or a value. Each resolver tries a fixed series of lookups
 * (the current object value, the explorer's scope class, the context value) and returns the first
 * hit. Lookup helpers inherited from IlrNameExpression record errors as they fail, so error state
 * is cleared between attempts and an error of this class's own is reported only once every attempt
 * has failed. A parser property decides whether GetValue tries local variables or fields first.
 */
namespace ILOG.CoreRuleEngine.Parser
{
    using System.Collections;
    using System.ComponentModel;
    using ILOG.CoreRuleEngine.Data;
    using ILOG.CoreRuleEngine.Factory;
    using ILOG.CoreRuleEngine.Util;
    using ILOG.CoreRuleEngine.Util.Prefs;
    using ILOG.J2CsMapping.Collections;

    [EditorBrowsable(EditorBrowsableState.Never)]
	internal class IlrIdentifierExpression : IlrNameExpression
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrIdentifierExpression(Token t)
            : base(t)
        {
        }

        /// <summary>
        /// The expression is one token long, so the same token marks both ends of its source span;
        /// the shadowing warning in GetValue uses this pair for its zone.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
		internal override Token GetBeginToken()
        {
            return nameToken;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
		internal override Token GetEndToken()
        {
            return nameToken;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
		internal override string GetString(IlrRulesetParser parser)
        {
            return nameToken.image;
        }

        /// <summary>
        /// Looks the identifier up as a class name. An ambiguous name raises
        /// IlrMultipleMatchException, which becomes a parser error and a null result. An unknown
        /// name falls through to the error after the try block. A found class goes through
        /// CheckClass, whose outcome does not stop it being returned.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
		internal override IlrReflectClass GetValueAsType(IlrRulesetParser parser)
        {
            try
            {
                IlrReflectClass ret = parser.FindClassByName(nameToken.image, false);
                if (ret != null)
                {
                    CheckClass(ret, parser);
                    return ret;
                }
            }
            catch (IlrMultipleMatchException exception)
            {
                string text = exception.ToErrorMessage();
                MakeError(parser, text);
                return null;
            }

            string m = IlrMessages.Format("messages.Names.51",
                new object[] {nameToken.image});
            MakeError(parser, m);
            return null;
		}

        /// <summary>
        /// Resolves the identifier as a method call, trying in order: an instance method on the
        /// object value, a static method on that object's class, a static method on the scope
        /// class, an instance method on the context value, a static method on the context value's
        /// class, and finally a ruleset function. The first non-null result wins; otherwise an
        /// error is reported and null returned.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
		internal override IlrValue GetValueAsMethod(IlrRuleExplorer explorer, IlrValue[] args,
            IlrReflectClass[] genericArgs)
        {
            IlrRulesetParser parser = explorer.parser;
            IlrValue obj;
            IlrReflectClass objClass = null;
            IlrReflectClass ctxClass;
            IlrValue result;

            obj = explorer.GetObjectValue();
            if (obj != null)
            {
                result = GetMethod(explorer, obj, args, genericArgs);
                if (result != null)
                {
                    return result;
                }
                // Clears what the failed attempt recorded before the next lookup starts.
                ResetErrors();
                objClass = obj.GetReflectType();
                ctxClass = objClass;
                // The object is passed as obj0 so the static invocation keeps the expression it
                // was written on.
                result = GetMethod(explorer, ctxClass, args, obj, genericArgs);
                if (result != null)
                {
                    return result;
                }
            }
            ResetErrors();
            IlrReflectClass scope = explorer.GetScope();
            if (scope != null)
            {
                result = GetMethod(explorer, scope, args, null, genericArgs);
                if (result != null)
                {
                    return result;
                }
            }
            ResetErrors();
            IlrValue ctxValue = explorer.GetContextValue();
            result = GetMethod(explorer, ctxValue, args, genericArgs);
            if (result != null)
            {
                return result;
			}
            ResetErrors();
            IlrReflectClass scopeClass = ctxValue.GetReflectType();
            result = GetMethod(explorer, scopeClass, args, null, genericArgs);
            if (result != null)
            {
                return result;
            }
            ResetErrors();
            result = GetFunction(explorer, nameToken.image, args);
            if (result != null)
            {
                return result;
            }
            ResetErrors();
            // Every lookup failed, so count the methods of this name, ignoring arguments, in the
            // three classes tried, to choose a more precise message.
            IlrReflectMethod[] emptyMethodsList = new IlrReflectMethod[0];
            IlrReflectMethod[] objectMethods = objClass != null
                ? objClass.GetAllMethods(nameToken.image) : emptyMethodsList;
            IlrReflectMethod[] scopeMethods = scope != null
                ? scope.GetAllMethods(nameToken.image) : emptyMethodsList;
            IlrReflectMethod[] ctxMethods = scopeClass != null
                ? scopeClass.GetAllMethods(nameToken.image) : emptyMethodsList;

            // Example: zero methods of that name on the object's class, one on the scope class and
            // zero on the context class total 1. The error then names the scope method, its
            // declaring class and the argument types built by ComputeSignature. Zero or several
            // candidates give the message that names only the identifier.
            if ((objectMethods.Length + scopeMethods.Length + ctxMethods.Length) ==
                1)
            {
                IlrReflectMethod method;
                if (objectMethods.Length == 1)
                {
                    method = objectMethods[0];
                }
                else if (scopeMethods.Length == 1)
                {
                    method = scopeMethods[0];
                }
                else
                {
                    method = ctxMethods[0];
                }
				
                string m = IlrMessages.Format("messages.Names.84",
                    new object[] {method.GetShortDisplayName(),
                        method.GetDeclaringClass().GetDisplayName(),
                        ComputeSignature(args)});
                MakeError(parser, m);
            }
            else
            {
                string m = IlrMessages.Format("messages.Names.83",
                    new object[] {nameToken.image});
                MakeError(parser, m);
            }
			return null;
		}


        /// <summary>
        /// Treats the identifier's text as a package name and returns the parser's element for it
        /// as is, null included.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
		internal override IlrPackageElementFactory GetValueAsRulesPackage(IlrRulesetParser parser)
        {
            string identifier = GetString(parser);

            return parser.GetPackageElement(identifier);
        }

        /// <summary>
        /// Resolves the identifier as a value. With LOCAL_VARIABLE_PRECEDENCE true, which is the
        /// default, variables are tried before fields and properties; with it false, fields come
        /// first and variables afterwards. More than one matching variable is reported as ambiguous
        /// and yields null. A name that matches nothing yields an error and null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
		internal override IlrValue GetValue(IlrRuleExplorer explorer)
        {
            IlrRulesetParser parser = explorer.parser;
            bool variableFlag = parser.GetBooleanProperty(IlrRulesetParser.LOCAL_VARIABLE_PRECEDENCE, true);

            IlrValue value_ren = null;

            if (variableFlag)
            {
                IList definedVariables = explorer.GetVariableValue(nameToken.image);
                if (definedVariables != null && definedVariables.Count > 1)
                {
                    MultipleMatchErrorMessage(parser, definedVariables, nameToken);
                    return null;
                }
                if (definedVariables != null && definedVariables.Count > 0)
                {
                    value_ren = (IlrValue)definedVariables[0];
                }

                if (value_ren != null)
                {
                    // When a variable shadows a field or property of the same name, the variable
                    // still wins and only a warning is inserted. The message key depends on
                    // whether the shadowed member is a component property, and the field lookup's
                    // own errors are cleared.
                    bool warnFlag = parser.GetBooleanProperty(IlrRulesetParser.WARN_IDENTIFIER_CONFLICT, true);
                    if (warnFlag)
                    {
                        IlrValue field = GetFieldValue(explorer);
                        if (field != null)
                        {
                            ResetErrors();
                            Token beginToken = GetBeginToken();
                            Token endToken = GetEndToken();

                            int? line = beginToken.beginLine;
                            int? column = beginToken.beginColumn;
                            string key = (field is IlrComponentPropertyValue) ? "messages.Variable.7" : "messages.Variable.6";
                            string warningMsg = IlrMessages.Format(key, new object[] { nameToken.image, line, column });
                            parser.reporter.InsertWarning(parser, beginToken, endToken, warningMsg);
                        }
                    }
                    return value_ren;
                }
                // No variable matched, so clear errors before the field lookup.
                ResetErrors();
            }

            value_ren = GetFieldValue(explorer);
            if (value_ren != null)
            {
                return value_ren;
            }

            if (!variableFlag)
            {
                ResetErrors();
                IList definedVariables = explorer.GetVariableValue(nameToken.image);
                if (definedVariables != null && definedVariables.Count > 1)
                {
                    MultipleMatchErrorMessage(parser, definedVariables, nameToken);
                    return null;
                }
                if (definedVariables != null && definedVariables.Count > 0)
                {
                    value_ren = (IlrValue)definedVariables[0];
                    if (value_ren != null)
                    {
                        return value_ren;
                    }
                }
            }

            string m = IlrMessages.Format("messages.Names.90",
                    new object[] {nameToken.image});
            MakeError(parser, m);
            return null;
        }

        /// <summary>
        /// Looks the identifier up as a field or property: an instance member of the object value,
        /// then a static member of the scope class, then an instance member of the context value,
        /// then a static member of the context value's class. It returns the first hit or null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
		private IlrValue GetFieldValue(IlrRuleExplorer explorer)
        {
            IlrValue obj = explorer.GetObjectValue();
            IlrValue field;
            
            if (obj != null)
            {
                field = GetField(explorer, obj);
                if (field != null)
                {
                    return field;
                }
            }
            // Errors from the object-value attempt are saved in tmp and added back into errors
            // before each later ResetErrors call; after the last attempt, the remaining errors are
            // appended to tmp.
            IList tmp = GetAndResetErrors();

            IlrReflectClass scope = explorer.GetScope();
            if (scope != null)
            {
                field = GetField(explorer, scope, obj);
                if (field != null)
                {
                    return field;
                }
            }
            Collections.AddAll(errors, tmp);
            ResetErrors();
            IlrValue ctxValue = explorer.GetContextValue();
            field = GetField(explorer, ctxValue);
            if (field != null)
            {
                return field;
            }
            Collections.AddAll(errors, tmp);
            ResetErrors();
            field = GetField(explorer, ctxValue.GetReflectType(), ctxValue);
            if (field != null)
            {
                return field;
            }
            Collections.AddAll(tmp, errors);
            return null;
        }
    }
}
