/*
 * Provides the shared lookup steps for expressions whose text is one name token. The name can be
 * resolved as an instance or static field, a component property, a method invocation or a ruleset
 * function, and what is found is validated. Subclasses such as IlrIdentifierExpression call these
 * helpers in the order they choose. The helpers report problems through MakeError or straight to
 * the parser's reporter, and return null when nothing matches. A reading flag, true except while
 * GetValueAsAssignable runs, makes the field and property checks test readability or writability.
 */
namespace ILOG.CoreRuleEngine.Parser
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Text;
    using ILOG.CoreRuleEngine.Bom;
    using ILOG.CoreRuleEngine.Data;
    using ILOG.CoreRuleEngine.Factory;
    using ILOG.CoreRuleEngine.Util;
    using ILOG.CoreRuleEngine.Util.Prefs;
    using ILOG.J2CsMapping.Collections;

    [EditorBrowsable(EditorBrowsableState.Never)]
	internal abstract class IlrNameExpression : IlrExpression
    {
        /// <summary>
        /// The name exactly as written, including any '@' prefix; GetRealName strips that prefix
        /// for lookups.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
		internal Token nameToken;

        /// <summary>
        /// True while resolving a value to be read. GetValueAsAssignable sets it false around its
        /// GetValue call, so CheckField and CheckProperty reject read-only members instead of
        /// write-only ones.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
		private bool reading = true;

        [EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrNameExpression(Token nameToken_0)
            : base()
        {
            nameToken = nameToken_0;
        }

        /// <summary>
        /// Resolves the name as an assignment target. A null from GetValue is returned as is, since
        /// its error was already reported. A value that is not IlrAssignable gets an error, and
        /// CheckFinal returning true also yields null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
		internal override IlrAssignable GetValueAsAssignable(IlrRuleExplorer explorer)
        {
            IlrRulesetParser parser;
            IlrValue value_ren;
            string message;

            parser = explorer.parser;
            // Restored straight after GetValue; otherwise later lookups through this expression
            // would keep applying the write checks.
            reading = false;
            value_ren = GetValue(explorer);
            reading = true;
            if (value_ren == null)
            {
                return null;
            }
            else if (!(value_ren is IlrAssignable))
            {
                message = IlrMessages.GetMessage("messages.Assign.5");
                MakeError(parser, message);
                return null;
            }
            else if (CheckFinal(parser, value_ren))
            {
                return null;
            }
            return (IlrAssignable) value_ren;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
		private string GetRealName()
        {
            if (nameToken.image[0] == '@')
            {
                return nameToken.image.Substring(1);
            }
            return nameToken.image;
        }

        /// <summary>
        /// Instance lookup on a value. A non-static field passing CheckField is preferred, then a
        /// non-static component property passing CheckProperty. A static member, or one failing its
        /// check, yields null, so the caller can try a static lookup elsewhere.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrValue GetField(IlrRuleExplorer explorer, IlrValue value_ren)
        {
            string name;
            IlrReflectField field;
            IlrReflectComponentProperty prop;

            name = GetRealName();
            field = value_ren.GetReflectType().GetField(name);
            if (field != null && !field.IsStatic() && CheckField(field, explorer.parser))
            {
                return new IlrFieldValue(value_ren, field);
            }
            else
            {
                prop = value_ren.GetReflectType().GetReflectComponentProperty(name);
                if (prop != null && !prop.IsStatic() && CheckProperty(prop, explorer.parser))
                {
                    return new IlrComponentPropertyValue(value_ren, prop);
                }
            }
            return null;
        }

        /// <summary>
        /// Runs every check rather than stopping at the first failure, so one property can produce
        /// several errors: not public, not readable while reading, not writable while assigning.
        /// CheckClass runs on the declaring class either way, and its outcome does not change the
        /// result.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
		internal bool CheckProperty(IlrReflectComponentProperty prop, IlrRulesetParser parser)
        {
            bool result = true;
            string message;

            if (!prop.IsPublic())
            {
                message = IlrMessages.Format("messages.Names.25", new object[] {prop.GetName()});
                MakeError(parser, message);
                result = false;
            }
            if (reading && !prop.CanRead())
            {
                message = IlrMessages.Format("messages.Property.5", new object[] {prop.GetName()});
                MakeError(parser, message);
                result = false;
            }
            if (!reading && !prop.CanWrite())
            {
                message = IlrMessages.Format("messages.Assign.8", new object[] {prop.GetName()});
                MakeError(parser, message);
                result = false;
            }
            CheckClass(prop.GetDeclaringReflectClass(), parser);
            return result;
        }

        /// <summary>
        /// Static counterpart of the value lookup: only static fields and static properties of
        /// clazz are accepted, and a null class yields null at once. The static field value keeps
        /// obj0, the expression it was reached through, which may be null. A static property value
        /// is built with no target object.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrValue GetField(IlrRuleExplorer explorer, IlrReflectClass clazz,
            IlrValue obj0)
        {
            string name;
            IlrReflectField field;
            IlrStaticFieldValue value_ren;
            IlrReflectComponentProperty prop;

            if (clazz == null)
            {
                return null;
            }
            name = GetRealName();
            field = clazz.GetField(name);
            if (field != null && field.IsStatic() && CheckField(field, explorer.parser))
            {
                value_ren = new IlrStaticFieldValue(field);
                value_ren.SetObject(obj0);
                return value_ren;
            }
            else
            {
                prop = clazz.GetReflectComponentProperty(name);
                if (prop != null && prop.IsStatic() && CheckProperty(prop, explorer.parser))
                {
                    return new IlrComponentPropertyValue(null, prop);
                }
            }
            return null;
        }

        /// <summary>
        /// Adds direction checks to the base field check: write-only fields are refused when
        /// reading, and read-only fields when assigning. True only if the base check and these
        /// checks all pass.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
		internal override bool CheckField(IlrReflectField field,
            IlrRulesetParser parser)
        {
            bool result = base.CheckField(field, parser);
            string message;

            if (reading && field.IsWriteonly())
            {
                message = IlrMessages.Format("messages.Names.130",
                    new object[] {field.GetName()});
                MakeError(parser, message);
                result = false;
            }
            if (!reading && field.IsReadonly())
            {
                message = IlrMessages.Format("messages.Assign.12",
                    new object[] {field.GetName()});
                MakeError(parser, message);
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Resolves the name as an instance method call on value_ren. Null means no method matched
        /// and the caller should try elsewhere. Any non-null result stops the caller's search,
        /// including an invocation that failed the equals-argument check and was reported.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrValue GetMethod(IlrRuleExplorer explorer, IlrValue value_ren,
            IlrValue[] args, IlrReflectClass[] genericArgs)
        {
            IlrRulesetParser parser = explorer.parser;
            IlrSourceSupport support = parser.support;
            IlrErrorReporter reporter = parser.reporter;
            string name = GetRealName();
            IlrMethodInvocation invoc = new IlrMethodInvocation(
                value_ren, name, args, genericArgs);

            if (invoc.GetReflectMethod() == null)
            {
                return null;
            }
            // The error is inserted directly into the parser's reporter, tagged with the current
            // parsed section, rather than going through MakeError.
            if (parser.GetCheckEqualsMethodFlag() && !invoc.CheckEqualsArgument())
            {
                string className = value_ren.GetReflectType().GetFullyQualifiedName();
                string message = IlrMessages.Format("messages.Typing.61",
                    new object[] {className});
                IlrSourceZone zone = parser.MakeSourceZone(nameToken);
                IlrParserError error = new IlrParserError(
                    zone, message, support, parser.currentDefinition);
                error.errorPlace = parser.currentParsedSection;
                reporter.InsertError(error);
                return invoc;
            }
            // With autoboxing on in both the reflect model and the AUTOBOXING parser property,
            // this rewrites get and set parameter-value calls on the base context class whose
            // first argument is a string constant. Such calls become direct access to the ruleset
            // variable bound to that name. The method names start lowercase on the Java platform
            // and uppercase otherwise.
            IlrReflect reflect = explorer.parser.reflect;
            if (reflect.IsAutoboxing()
                && explorer.parser.GetBooleanProperty(
                    IlrRulesetParser.AUTOBOXING, true))
            {
                string getParam = (reflect.GetPlatform() == IlrObjectModel_Constants.Platform.JAVA)
                    ? "getParameterValue" : "GetParameterValue";
                if (getParam.Equals(name)
                    && invoc.GetReflectMethod() == reflect.BaseContextClass()
                        .GetMethod(getParam, new IlrReflectClass[] {
                            reflect.StringClass()}))
                {
                    IlrValue arg = args[0];
                    if (arg is IlrConstantValue)
                    {
                        string binding = ((IlrConstantValue) arg).GetValue().ToString();
                        // Only a single matching binding is used; zero or several leave the call
                        // as an ordinary method invocation.
                        IList matchingVariables = explorer.GetRulesetBinding(binding);
                        IlrVariableElement variable = null;
                        if (matchingVariables != null && matchingVariables.Count == 1)
                        {
                            variable = (IlrVariableElement) matchingVariables[0];
                        }
                        if (variable != null)
                        {
                            IlrVariableElementValue rulesetVar =
                                new IlrVariableElementValue(variable);
                            return rulesetVar;
                        }
                    }
                }
                else
                {
                    string setParam = (reflect.GetPlatform() == IlrObjectModel_Constants.Platform.JAVA)
                        ? "setParameterValue" : "SetParameterValue";
                    if (setParam.Equals(name)
                        && invoc.GetReflectMethod() == reflect.BaseContextClass()
                            .GetMethod(setParam, new IlrReflectClass[] {
                                reflect.StringClass(), reflect.ObjectClass()}))
                    {
                        IlrValue arg0 = args[0];
                        IlrValue arg1 = args[1];

                        if (arg0 is IlrConstantValue)
                        {
                            string binding = ((IlrConstantValue) arg0).GetValue().ToString();
                            IList matchingVariables = explorer.GetRulesetBinding(binding);
                            IlrVariableElement variable = null;
                            if (matchingVariables != null && matchingVariables.Count == 1)
                            {
                                variable = (IlrVariableElement) matchingVariables[0];
                            }
                            if (variable != null)
                            {
                                IlrVariableElementValue rulesetVar =
                                    new IlrVariableElementValue(variable);
                                // The new value is adapted to the variable's type; a null
                                // adaptation falls back to the plain invocation below. The
                                // assignment is wrapped in IlrAssignment.DummyValue because this
                                // method returns an IlrValue.
                                IlrValue newValue = arg1.AdaptTo(
                                    rulesetVar.GetReflectType(), false);
                                if (newValue != null)
                                {
                                    IlrAssignment affectation = new IlrAssignment(
                                        rulesetVar, newValue);

                                    return new IlrAssignment.DummyValue(affectation);
                                }
                            }
                        }
                    }
                }
            }
            // Ordinary path: the invocation is returned whatever CheckMethod reports.
            CheckMethod(invoc.GetReflectMethod(), parser);
            return invoc;
        }

        /// <summary>
        /// Resolves the name as a ruleset function from the argument types. Regular matching runs
        /// first. Autoboxing matching is retried only when nothing was found, the reporter holds no
        /// errors yet, the platform is Java and the ruleset's reflect model autoboxes. The
        /// resulting invocation records whether autoboxing was needed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrValue GetFunction(IlrRuleExplorer explorer, string name,
            IlrValue[] args)
        {
            IlrRulesetParser parser = explorer.parser;
            int nbArgs = args.Length;
            IlrReflectClass[] classes = new IlrReflectClass[nbArgs];

            for (int i = 0; i < nbArgs; i++)
            {
                classes[i] = args[i].GetReflectType();
            }
            IlrFunctionElement function = GetFunction(parser, name, classes,
                IlrReflectArgument.MatchKind.REGULAR);
            bool autoboxing = false;
            if (function == null && parser.reporter.GetErrorCount() == 0
                && parser.reflect.GetPlatform() == IlrObjectModel_Constants.Platform.JAVA
                && parser.ruleset.GetReflect().IsAutoboxing())
            {
                function = GetFunction(parser, name, classes,
                    IlrReflectArgument.MatchKind.AUTOBOXING);
                autoboxing = true;
            }
            if (function != null)
            {
                IlrFunctionElementFactory factory =
                    IlrFunctionElementFactory.MakeFactory(
                        ILOG.CoreRuleEngine.Util.IlrPackageUtilities.FindShortName(name),
                        function);
                return new IlrFunctionInvocation(factory, args, autoboxing);
            }
            return null;
        }

        /// <summary>
        /// Finds one function matching the name and argument classes, or null. It searches the
        /// current package, then that package's imported functions, then the parser's use finder,
        /// each tried only when the previous one found nothing. Several candidates are narrowed
        /// first to equals functions, then to the most precise one; if a step leaves more than one,
        /// an ambiguity error is reported and null returned.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
		private IlrFunctionElement GetFunction(IlrRulesetParser parser, string name, IlrReflectClass[] classes, IlrReflectArgument.MatchKind matchKind)
        {
            IlrRulesetRegistry registry = parser.GetRulesetRegistry();
            IlrPackageFactory currentPackageFactory = parser.currentPackageFactory;
            int index = name.IndexOf('.');
            IlrFunctionElement function;
            ArrayList matchingFunctions;

            // When package declarations are not allowed, an unqualified name (no '.') used outside
            // the default package is looked up in the default package first. A unique match is
            // added to the current package's imported functions before the general search. No
            // match returns null at once, and several matches report an error.
            if (!parser.allowPackageDeclaration && index == -1 && !currentPackageFactory.IsDefaultPackage())
            {
                IlrPackageFactory defaultPackage = parser.ruleset.GetDefaultPackage();

                matchingFunctions = registry.GetMatchingFunctionsFromPackage(defaultPackage, name, classes, matchKind);
                if (matchingFunctions == null || matchingFunctions.Count == 0)
                {
                    return null;
                }
                if (matchingFunctions.Count > 1)
                {
                    MultipleMatchingFunctionsError(parser, matchingFunctions);
                    return null;
                }
                function = (IlrFunctionElement)matchingFunctions[0];
                currentPackageFactory.AddImportedFunction(function);
            }

            matchingFunctions = registry.GetMatchingFunctionsFromPackage(currentPackageFactory, name, classes, matchKind);
            if (matchingFunctions.Count == 0)
            {
                matchingFunctions = registry.GetImportedMatchingFunctions(parser.currentPackageFactory, name, classes, matchKind);
            }
            if (matchingFunctions.Count == 0 && parser.GetUseFinder() != null)
            {
                matchingFunctions = parser.GetUseFinder().GetMatchingFunctions(currentPackageFactory, name, classes);
            }

            if (matchingFunctions.Count == 1)
            {
                function = (IlrFunctionElement)matchingFunctions[0];
            }
            else if (matchingFunctions.Count > 1)
            {
                // Example: three candidates, two of which come back from FindEqualsFunctions, give
                // an error naming both packages. If only one comes back, that function is used. If
                // none come back, all three go to FindMorePreciseFunction.
                ArrayList equalsFunctions = IlrRulesetFactory.FindEqualsFunctions(matchingFunctions);

                if (equalsFunctions.Count != 0)
                {
                    if (equalsFunctions.Count == 1)
                    {
                        function = (IlrFunctionElement)equalsFunctions[0];
                    }
                    else
                    {
                        function = null;
                        MultipleFunctionInPackagesError(parser, equalsFunctions);
                    }
                }
                else
                {
                    ArrayList finalMatchingFunctions = registry.FindMorePreciseFunction(matchingFunctions);

                    if (finalMatchingFunctions.Count == 1)
                    {
                        function = (IlrFunctionElement)finalMatchingFunctions[0];
                    }
                    else
                    {
                        function = null;
                        MultipleMatchingFunctionsError(parser, finalMatchingFunctions);
                    }
                }
            }
            else
            {
                function = null;
            }
            return function;
        }

        /// <summary>
        /// Needs at least two entries; only the first two are named, each with its package name,
        /// and the default package is shown by its localized label.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
		private void MultipleFunctionInPackagesError(IlrRulesetParser parser, IList equalsFunctions)
        {
            IlrFunctionElement funct1 = (IlrFunctionElement)equalsFunctions[0];
            IlrFunctionElement funct2 = (IlrFunctionElement)equalsFunctions[1];
            IlrSourceSupport support = parser.support;
            IlrSourceZone zone = parser.MakeSourceZone(nameToken);
            string package1 = GetPackageName(funct1.GetPackageElement());
            string package2 = GetPackageName(funct2.GetPackageElement());
            string[] args = new string[] {funct2.GetName(), funct1.GetName(), package1, funct2.GetName(), package2};
            string message = IlrMessages.Format("messages.Function.15", args);
            parser.reporter.InsertError(new IlrParserError(zone, message, support, parser.currentDefinition));
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
		private string GetPackageName(IlrPackageElement pck)
        {
            if (!pck.IsDefaultPackage())
            {
                return pck.GetName();
            }
            else
            {
                return IlrMessages.GetMessage("messages.DefaultPackage");
            }
        }

        /// <summary>
        /// Needs at least two entries and reports only the first two: the message gets the second
        /// entry's name, then the first entry's signature, then the second's.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
		private void MultipleMatchingFunctionsError(IlrRulesetParser parser, IList matchingFunctions)
        {
            IlrFunctionElement mathingFunct2 = (IlrFunctionElement)matchingFunctions[0];
            IlrFunctionElement mathingFunct1 = (IlrFunctionElement)matchingFunctions[1];
            IlrSourceSupport support = parser.support;
            IlrSourceZone zone = parser.MakeSourceZone(nameToken);
            string message = IlrMessages.Format("messages.Function.14", new object[] { mathingFunct1.GetName(), mathingFunct2.GetSignature(), mathingFunct1.GetSignature() });
            IlrParserError error = new IlrParserError(zone, message, support, parser.currentDefinition);
            error.errorPlace = parser.currentParsedSection;
            parser.reporter.InsertError(error);
        }

        /// <summary>
        /// Static method lookup on clazz; a null class yields null. When no static method matches
        /// but a non-static one of that name exists, an error says so, and null is still returned
        /// so callers keep searching. A found method keeps obj0, which may be null, as its target
        /// expression.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrValue GetMethod(IlrRuleExplorer explorer, IlrReflectClass clazz, IlrValue[] args, IlrValue obj0, IlrReflectClass[] genericArgs)
        {
            if (clazz == null)
            {
                return null;
            }
            string name = GetRealName();
            IlrStaticMethodInvocation invoc = new IlrStaticMethodInvocation(clazz, name, args, genericArgs);
            if (invoc.GetReflectMethod() == null)
            {
                if (invoc.IsNonStaticMethod())
                {
                    string message = IlrMessages.Format("messages.Names.74", new object[] { name });
                    MakeError(explorer.parser, message);
                }
                return null;
            }
            CheckMethod(invoc.GetReflectMethod(), explorer.parser);
            invoc.SetObject(obj0);
            return invoc;
        }
        
        /// <summary>
        /// Builds a parenthesised, comma-separated list of the argument types' display names for
        /// messages, writing "null" where an argument's type is null. Example: arguments shown as
        /// int and String give "(int,String)"; int and an untyped argument give "(int,null)"; no
        /// arguments give "()". The starting capacity of 20 characters per argument only sizes the
        /// builder.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
		protected internal string ComputeSignature(IlrValue[] args)
        {
            int argsCount = args.Length;
            StringBuilder displayName = new StringBuilder(argsCount * 20);
            displayName.Append('(');
            for (int i = 0; i < argsCount; i++)
            {
                if (i > 0)
                {
                    displayName.Append(',');
                }
                IlrReflectClass reflectClass = args[i].GetReflectType();
                if (reflectClass == null)
                {
                    displayName.Append("null");
                }
                else
                {
                    displayName.Append(reflectClass.GetDisplayName());
                }
            }
            displayName.Append(')');
            return displayName.ToString();
		}
    }
}
