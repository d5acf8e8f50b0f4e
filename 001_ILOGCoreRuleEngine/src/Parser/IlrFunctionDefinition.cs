/*
 * Builds a rule-engine function from its parsed definition in two passes and makes the source
 * support used to locate it. The first pass rejects a dotted name when package declarations are
 * allowed, resolves the return type and creates the function factory. It also declares the
 * function and its parameters, then either registers the function or adopts an existing extern
 * declaration with the same signature, reporting duplicates. The second pass explores each body
 * action into a statement and runs a function checker, plus a tuple-match checker when the parser
 * must jit. It reports every error against the keyword and name tokens. When types cannot be
 * resolved, the source support falls back to the written type names.
 */
using System;

using ILOG.CoreRuleEngine.Util;
using ILOG.J2CsMapping.Collections;
using ILOG.CoreRuleEngine.Data;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Util.Prefs;

namespace ILOG.CoreRuleEngine.Parser {
    /// <summary>
    /// The parser's representation of a
    /// <see href="rule-ref:FUNCTION_RULE">function</see>.
    /// </summary>
    /// <remarks>
    /// This class represents the following rule language artifact:
    /// <code>
    ///   function void sum (int v1, int v2) {
    ///      Util.println("sum=" + (v1 + v2));
    ///   }
    /// </code>
    /// Here are the main members, with their corresponding element in the
    /// source language.
    /// <list type="definition">
    /// <item>
    /// <term>actions</term>
    /// <description>
    /// The body of the function is a list of
    /// <see cref="T:ILOG.CoreRuleEngine.Parser.IlrActionExpression" />
    /// statements, between braces.
    /// </description>
    /// </item>
    /// <item>
    /// <term>returnType</term>
    /// <description>
    /// This is the type specified with the
    /// <see href="rule-ref:RETURNTYPE_RULE">return type</see> production.
    /// </description>
    /// </item>
    /// <item>
    /// <term>arguments</term>
    /// <description>
    /// This is the list of arguments of the function's
    /// <see href="rule-ref:SIGNATURE_RULE">signature</see> production.
    /// </description>
    /// </item>
    /// <item>
    /// <term>function</term>
    /// <description>
    /// is an internal object representing the function within the factory's
    /// representation of the RuleSet.
    /// </description>
    /// </item>
    /// </list>
    /// </remarks>
    /// 
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrFunctionDefinition : IlrArtifactDefinition {
        /// <summary>
        /// Null when the function has no braced body; parameters and body exploration are then not
        /// declared to the parser.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Token obrace;
        /// <summary>
        /// Null when the closing brace is missing; the first pass then uses obrace as the end
        /// token.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Token cbrace;
        /// <summary>
        /// Null when no return type was written. The support text then shows "void", and the first
        /// pass reports messages.Function.11.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public IlrTypeExpression returnType;
        /// <summary>
        /// Holds IlrFunctionArgExpression items in signature order; every loop below casts to that
        /// type.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public System.Collections.ArrayList arguments;
        /// <summary>
        /// Holds IlrActionExpression items, explored in order in the second pass.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public System.Collections.ArrayList actions;
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrPackageFactory pkgFactory;
        /// <summary>
        /// Null until the first pass creates it, and it stays null after the dotted-name rejection.
        /// It may be replaced by an earlier extern declaration with the same signature.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrFunctionFactory function;

        /// <summary>
        /// Starts with no factory; the argument and action lists are filled through AddArgument and
        /// AddAction.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrFunctionDefinition(Token keyword, 
                                 Token[] nameTokens,
                                 IlrTypeExpression returnType_0,
                                 IlrPackageDefinition pkgDef)
            : base(keyword, nameTokens, pkgDef) {
            function = null;
            pkgFactory = null;
            actions = new System.Collections.ArrayList(10);
            arguments = new System.Collections.ArrayList(5);
            this.returnType = returnType_0;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void AddAction(IlrActionExpression action) {
            actions.Add(action);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void AddArgument(IlrFunctionArgExpression arg) {
            arguments.Add(arg);
        }

        /// <summary>
        /// Returns null as soon as any argument type fails to resolve, never a partly filled array.
        /// For example, (int, Foo) with Foo unknown gives null, and the caller falls back to type
        /// names.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        IlrReflectClass[] GetArgumentTypes(IlrRulesetParser parser) {
            int size = arguments.Count;
            IlrReflectClass[] types = new IlrReflectClass[size];
            for(int i = 0; i < size; ++i) {
                IlrFunctionArgExpression arg =
                    (IlrFunctionArgExpression) arguments[i];
                types[i] = arg.GetType(parser);
                if(types[i] == null) return null;
            }
            return types;
        }

        /// <summary>
        /// Textual fallback for GetArgumentTypes; it reads only the written names, so it needs no
        /// resolution.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        String[] GetArgumentTypeNames() {
            int size = arguments.Count;
            String[] names = new String[size];
            for(int i = 0; i < size; ++i) {
                IlrFunctionArgExpression arg =
                    (IlrFunctionArgExpression) arguments[i];
                names[i] = arg.GetTypeString();
            }
            return names;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        String GetReturnTypeName() {
            if(returnType != null) {
                return returnType.GetName();
            }
            return "void";
        }

        /// <summary>
        /// A missing return type or one written as "void" maps to the reflect void type, so this is
        /// null only when a written non-void type fails to resolve.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        IlrReflectClass GetReturnType(IlrRulesetParser parser) {
            if(returnType == null || returnType.GetName().Equals("void")) {
                return parser.reflect.VoidType();
            }
            return returnType.GetClass(parser);
        }

        // BEGIN NotIRL

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override IlrSourceSupport MakeSupport(IlrRulesetParser parser) {
            // When all types resolve, the title and signature come from reflect types. Otherwise
            // they come from the written names, with the extra true flag passed to
            // FormatIdentifier. The keyword zone is passed twice.
            IlrSourceZone zone = parser.MakeSourceZone(keyword);
            IlrReflectClass retType = GetReturnType(parser);
            IlrReflectClass[] argTypes = GetArgumentTypes(parser);
            String title;
            String sig;
            if(retType != null && argTypes != null) {
                title = IlrFunctionFactory.FormatIdentifier(fqName, argTypes);
                sig =
                IlrFunctionFactory.FormatSignature(fqName, argTypes, retType);
                return new IlrFunctionSourceSupport(keyword.image, zone, fqName,
                                              title, sig, zone);
            } else {
                String retTypeName = GetReturnTypeName();
                String[] argTypeNames = GetArgumentTypeNames();
                title =
                IlrFunctionFactory.FormatIdentifier(fqName, argTypeNames, true);
                sig = IlrFunctionFactory.FormatSignature(fqName, argTypeNames,
                                                   retTypeName);
                return new IlrFunctionSourceSupport(keyword.image, zone, fqName,
                                              title, sig, zone);
            }
        }

        /// <summary>
        /// Places the keyword zone first, then raises the level so that each action adds its own
        /// zones one level deeper. The level is lowered again before returning.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override IlrBlockSourceSupport MakeBlockSupport(IlrRulesetParser parser) {
            IlrFunctionSourceSupport support =
                (IlrFunctionSourceSupport)MakeSupport(parser);
            IlrSourceZone zone = parser.MakeSourceZone(keyword);

            support.AddActionZone(zone);
            support.IncrementLevel();

            int s = actions.Count;
            for(int i = 0; i < s; ++i) {
                IlrActionExpression action = (IlrActionExpression)actions[i];
                action.BuildSupport(parser, support);
            }

            support.DecrementLevel();
            return support;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ExploreFirstPass(IlrRulesetParser parser) {
            // A dotted short name is reported and the pass stops. Because function stays null, the
            // second pass then does nothing.
            if(parser.allowPackageDeclaration &&
               this.shortName.IndexOf('.') != -1) {
                IlrSourceSupport support = MakeSupport(parser);
                parser.support = support;
                parser.NameWithDotErrorMessage(this.shortName, "function",
                                               GetLastNameToken(), support);
                return;
            }
            IlrReflectClass type = GetReturnType(parser);
            // type is null only for an unresolved written type. The error goes on the return-type
            // tokens, and the function is still built as void so that exploration can continue.
            if(type == null && returnType != null) {
                String errorId = IlrMessages.GetMessage("messages.Lang.14");
                this.returnType.MakeError(parser, errorId);
                this.returnType.InsertError(parser);
                type = parser.reflect.VoidType();
            }

            pkgFactory = parser.GetPackage(packageDefinition.name);
            function = new IlrFunctionFactory(this.shortName, pkgFactory, type);
            IlrRuleExplorer explorer =
                new IlrRuleExplorer(parser, function, packageDefinition.name);
            // If the closing brace is missing, the end token falls back to the opening brace, and
            // the last flag records that it was absent.
            Token endToken = (this.cbrace != null) ? cbrace : obrace;
            parser.DeclareFunction(this.shortName, keyword, endToken, obrace,
                                   endToken, this.cbrace != null);
            // Must run before the lookup below, because function.GetArgumentTypes() reflects only
            // the arguments added here. An argument rejected here is absent, so the lookup uses a
            // shorter type list.
            ExploreArguments(explorer);

            IlrFunctionFactory previousFunc =
                pkgFactory.GetFunction(this.shortName, function.GetArgumentTypes());
            // A function with the same name and argument types already exists. If it is not an
            // extern definition, this one is a duplicate and the pass stops without registering
            // it. If it is extern, this definition completes it, and the later steps act on the
            // earlier factory.
            if(previousFunc != null) {
                if(previousFunc.GetExternDefinition() == false) {
                    NotifyError(parser, "messages.Function.13",
                                MakeSupport(parser));
                    return;
                } else {
                    function = previousFunc;
                }
            } else {
                parser.AddFunction(function);
            }

            if(comments != null) {
                function.SetFormalComment(comments);
            }

            // The error is reported but the pass continues, so the function stays registered.
            if(returnType == null) {
                NotifyError(parser, "messages.Function.11",
                            MakeSupport(parser));
            }

            // check that this function is not identical to another one.
            if(IsFunctionTwiceDefined(pkgFactory, function)) {
                NotifyError(parser, "messages.Function.13",
                            MakeSupport(parser));
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void ExploreSecondPass(IlrRulesetParser parser) {
            // Skips definitions that the first pass rejected before a factory was made.
            if(this.function == null) return;
            // since we explore actions we must create a new explorer
            // that contains the actions' body.
            IlrRuleExplorer bodyExplorer =
                new IlrRuleExplorer(parser, function, packageDefinition.name);
            // Begin/EndFunctionActions bracket the whole body exploration.
            bodyExplorer.BeginFunctionActions();

            // Errors created while this is set record 1 as their errorPlace; it is reset to -1
            // after the body.
            parser.currentParsedSection = 1;
            // Guarded by the same obrace check as EndCodeBlock below, so the declaration and its
            // closing always pair.
            if(obrace != null) {
                parser.DeclareFunctionExploration(this.shortName);
            }

            int s = actions.Count;
            // Starts from an empty body, so after the loop the body consists only of the
            // statements added here.
            function.SetStatementBody(new IlrStatement[0]);

            for(int i = 0; i < s; ++i) {
                IlrActionExpression action =
                    (IlrActionExpression)actions[i];

                IlrStatement statement = action.Explore(bodyExplorer);
                // An action whose exploration returns null is left out of the body, and the
                // remaining statements are still added.
                if(statement != null)
                    function.AddStatement(statement);
            }
            parser.currentParsedSection = -1;
                                             
            bodyExplorer.EndFunctionActions();
            if(obrace != null) {
                parser.EndCodeBlock();
            }
            IlrFunctionChecker checker = new IlrFunctionChecker(function);
            // All checker errors share one source support built from this definition.
            if(checker.Check() == false) {
                IlrSourceSupport support = MakeSupport(parser);
                IlrFunctionChecker.Error[] errors = checker.GetErrors();
                for(int i = 0; i < errors.Length; ++i) {
                    NotifyError(parser, errors[i].GetErrorMessage(), support);
                }
            }
            if(parser.hasToBeJitted) {
                IlrTupleMatchChecker tupleMatchChecker =
                    new IlrTupleMatchChecker();
                tupleMatchChecker.Check(function);
                IlrParserError error = null;
                int nberr = tupleMatchChecker.GetErrorCount();
                // Tuple-match errors use a zone of the keyword alone. Their errorPlace is -1,
                // because the parsed section was reset before this point.
                if(nberr != 0) {
                    IlrSourceZone zone = parser.MakeSourceZone(keyword);
                    IlrSourceSupport support = MakeSupport(parser);
                    parser.support = support;
                    for(int i = 0; i < nberr; i++) {
                        String msg = tupleMatchChecker.GetErrorAt(i);
                        error =
                            new IlrParserError(zone, msg, support,
						       (IlrDefinition)this);
                        error.errorPlace = parser.currentParsedSection;
                        parser.reporter.InsertError(error);
                    }
                }
            }
            // Ends the element at the close of the second pass, but not on the early return at the
            // top.
            parser.EndElement();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        bool IsFunctionTwiceDefined(IlrPackageFactory pkgFactory_0,
                                    IlrFunctionFactory function_1) {
            // Scans every function in the package. The reference check excludes the function
            // itself, since it is usually already registered there. Any other function with an
            // equal identifier string counts as a duplicate.
            IIterator it = pkgFactory_0.EnumerateFunctions();
            String funcStr = function_1.GetIdentifier();
            while(it.HasNext() == true) {
                IlrFunctionFactory next = (IlrFunctionFactory) it.Next();
                if(next != function_1 && next.GetIdentifier().Equals(funcStr)) {
                    return true;
                }
            }
            return false;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void ExploreArguments(IlrRuleExplorer explorer) {
            IlrRulesetParser parser = explorer.parser;
            // Errors raised during argument exploration record 12 as their errorPlace until the
            // reset to -1 below.
            parser.currentParsedSection = 12;
            IlrFunctionFactory fac = explorer.GetFunction();
            int size = this.arguments.Count;
            for(int i = 0; i < size; ++i) {
                IlrFunctionArgExpression arg =
                    (IlrFunctionArgExpression) this.arguments[i];
                // GetValue returns null after reporting a repeated argument name or an unresolved
                // type; such arguments are skipped.
                IlrVariable var =
                    (IlrVariable) arg.GetValue(explorer);
                if(var != null) {
                    if(obrace != null) {
                        parser.DeclareParameter(var, arg.GetBeginToken(),
                                                arg.GetEndToken());
                    }
                    // Each argument is added before the next is explored. The duplicate-name check
                    // in the next argument's GetValue, which reads the same factory, therefore
                    // sees the earlier names. For example, with (int a, int a) the second a is
                    // reported.
                    fac.AddArgument(var);
                }
            }
            parser.currentParsedSection = -1;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal bool IsErrorDetected(IlrRulesetParser parser) {
            // Counts every error in the reporter, not only those raised for this function.
            return parser.reporter.GetErrorCount() > 0;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void NotifyError(IlrRulesetParser parser,
                                 String errorId,
                                 IlrSourceSupport support) {
            String msg = IlrMessages.GetMessage(errorId);
            // The zone spans from the keyword to the last name token, and errorPlace records the
            // current parsed section.
            IlrSourceZone zone =
                parser.MakeSourceZone(keyword, GetLastNameToken());
            IlrParserError error =
                new IlrParserError(zone, msg, support, (IlrDefinition) this);
            error.errorPlace = parser.currentParsedSection;
            parser.reporter.InsertError(error);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override String KindToString() {
            return "function";
        }

        // END NotIRL
    }
} // ILOG.CoreRuleEngine.Parser
