/*
 * Holds the parsed form of one task declaration (rule, function or flow task) and turns it into
 * engine task factories in two passes. It keeps the source tokens that locate each clause, the
 * body lists, scope lists, action blocks and settings collected by the parser. ExploreFirstPass
 * rejects dotted names and duplicate definitions, creates or reuses a task factory of the right
 * kind in the package's taskset, declares the task to the parser and copies its properties.
 * ExploreSecondPass does nothing unless the first pass set factory; otherwise it builds the
 * initial and final action functions, evaluates the completion flag and explores the body by task
 * kind. Rule tasks then run a sequence of checks and explorations that stops at the first step
 * returning false. Errors go to parser.reporter, and most steps set parser.currentParsedSection
 * around their work so each error is tagged with the clause it came from.
 */
using System;
using System.Collections;
using System.ComponentModel;
using ILOG.CoreRuleEngine.Bom;
using ILOG.CoreRuleEngine.Data;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Util;
using ILOG.CoreRuleEngine.Util.Prefs;
using ILOG.J2CsMapping.Collections;
using ILOG.J2CsMapping.Util;
using PropertyList = ILOG.Rules.PropertyList;
using Collections = ILOG.J2CsMapping.Collections.Collections;

namespace ILOG.CoreRuleEngine.Parser
{
    /// <summary>
    /// Task definition produced by the ruleset parser. Fields are filled through the internal
    /// setters while parsing and are read back during the two exploration passes. MakeSupport and
    /// MakeBlockSupport build the source zones used to place errors and action blocks.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IlrTaskDefinition:IlrArtifactDefinition
    {
        /// <summary>
        /// Opening brace of the task. ExploreSecondPass opens and closes a parser code block only
        /// when it is set, and ComputeRuleSelector and ComputeAgendaFilter test it before declaring
        /// their own blocks.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Token obrace;
        /// <summary>
        /// Closing brace of the task. It may be null; ExploreFirstPass then uses obrace as the end
        /// token and tells the parser that the closing brace was not found.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Token cbrace;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Token ttype;
        /// <summary>
        /// Body token. When null, ExploreFirstPass creates an empty function or flow so later steps
        /// still have an object, and the rule factory is told that no body was defined.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Token tbody;
        /// <summary>
        /// Variable named in a selector body. When set, the selector compiles to a boolean function
        /// with one rule argument; when null, it must return the rules themselves.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Token ruleVariable;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Token bodyobrace;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Token bodycbrace;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Token initialactionsobrace;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Token initialactionscbrace;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Token finalactionsobrace;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Token finalactionscbrace;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Token filterobrace;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Token filtercbrace;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Token tfiringLimit;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Token tcompletionflag;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Token tagendafilter;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Token titerator;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Token talgorithm;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Token tordering;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Token tfiring;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Token tmatchOn;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Token tinitialactions;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Token tfinalactions;
        /// <summary>
        /// Presence of this token chooses the selector form of a rule body (computeRuleActions)
        /// over the list-of-names form (alls).
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Token selectKeyword;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Token bodyopar;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Token bodycpar;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Token tScope;
        /// <summary>
        /// Task factory chosen in ExploreFirstPass. It stays null when the first pass reports an
        /// error, and ExploreSecondPass then returns at once.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrTaskFactory factory;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int type;  // Type.UNDEF
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrPropertyDefinition properties;
        /// <summary>
        /// Body entries recognised as rule names. The three sets are used only to classify entries
        /// of alls, which keeps the order.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public HashedSet rulesList;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public HashedSet packagesList;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public HashedSet groupsList;
        /// <summary>
        /// Ordered list of every body entry as given to SetRules. It stays null when SetRules is
        /// never called, and ExploreBodyByNames then adds nothing.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ArrayList alls;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrFunctionDefinition function;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrFunctionDefinition initialactions;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrFunctionDefinition finalactions;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrFlowDefinition flow;
        /// <summary>
        /// Firing and ordering codes forwarded unchanged to the rule task factory. With algorithm
        /// 1, an ordering still at Ordering.DEFAULT is reported as an error.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int firing;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int ordering;
        /// <summary>
        /// Actions of a selector body. Having both this list and alls set is reported as an error
        /// by CheckUniqueBodyDefinition.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ArrayList computeRuleActions;
        /// <summary>
        /// Firing limit forwarded to the rule task. CheckFiringLimit rejects negative values, and
        /// exploration stops there.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int firingLimit;
        /// <summary>
        /// Expression form of the agenda filter. It excludes the variable-and-actions form held in
        /// agendaFilterVar and agendaFilterActions; setting both forms is an error.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrExpression agendaFilter;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Token agendaFilterVar;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ArrayList agendaFilterActions;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrExpression completionFlagExpr;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrExpression iteratorExpr;
        /// <summary>
        /// Algorithm code. Value 1 marks the parser as needing hasToBeJitted, enables tuple match
        /// checks on body entries and requires a non-default ordering. Value 0 forbids an iterator
        /// and a match-on clause.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int algorithm;
        /// <summary>
        /// Match-on given as an expression. It excludes matchOnClasses; setting both reports
        /// messages.Task.26.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrExpression matchOnExpr;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ArrayList matchOnClasses;
        /// <summary>
        /// Forwarded unchanged to the rule task factory in ExploreRuleTaskParameters.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool dynamicBody;
        /// <summary>
        /// Tuple match checker. It is created lazily on the first body entry that needs it, and its
        /// errors are cleared after each entry so they are reported only once.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrTupleMatchChecker checker;
        //******************
        //******************
        //* Scope Elements
        //******************
        //******************

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IlrExpression domainExpr;
        /// <summary>
        /// Factory of the task's package, looked up in ExploreFirstPass. Every function factory
        /// built for this task belongs to it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrPackageFactory packageFactory;
        /* end scope */
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool rulesetAsScope;
        /// <summary>
        /// Scope entries recognised as rules or packages. Any entry of scopeExprs found in neither
        /// set is treated as a group.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal HashedSet scopeRules;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal HashedSet scopePackages;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal HashedSet scopeGroups;
        /// <summary>
        /// Ordered scope entries. SetScope appends to this list, and ExploreRuleScope walks it in
        /// this order.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ArrayList scopeExprs;


        /// <summary>
        /// Creates the scope collections empty so SetScope can append to them. The body collections
        /// stay null until SetRules is called, and the firing, ordering, algorithm and limit
        /// settings start at their defaults.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrTaskDefinition(Token keyword, Token[] taskNameTokens, int type, IlrPackageDefinition packageDefinition)
            : base(keyword, taskNameTokens, packageDefinition) {
            scopeExprs = new ArrayList();
            scopeGroups = new HashedSet();
            scopePackages = new HashedSet();
            scopeRules = new HashedSet();
            rulesetAsScope = false;
            packageFactory = null;
            domainExpr = null;
            checker = null;
            dynamicBody = false;
            matchOnClasses = null;
            algorithm = 0;
            firingLimit = 0;
            ordering = Ordering.DEFAULT;
            firing = Firing.DEFAULT;
            properties = new IlrPropertyDefinition();
            this.type = Type.UNDEF;
            this.type = type;
        }

        /// <summary>
        /// Replaces the body collections with fresh ones on each call, so a later call discards the
        /// entries of an earlier one. SetScope appends instead.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void SetRules(ArrayList rules, ArrayList packages, ArrayList groups, ArrayList alls) {
            rulesList = new HashedSet();
            packagesList = new HashedSet();
            groupsList = new HashedSet();
            this.alls = new ArrayList();
            AssignRulesAndPackages(rules, packages, groups, alls, rulesList, packagesList, groupsList, this.alls);
        }

        /// <summary>
        /// Copies the ordered list as is and adds each element of the three typed lists to its set.
        /// Each element must be an IlrSimpleTypeExpression; any other element makes the cast throw
        /// InvalidCastException.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void AssignRulesAndPackages(ArrayList srcRules, ArrayList srcPackages, ArrayList srcGroups,
                    ArrayList srcAlls, HashedSet destRules, HashedSet destPkgs, HashedSet destGroups, ArrayList destAlls) {
            // The ordered list keeps the source order and any repeats, because classification
            // later walks it entry by entry.
            destAlls.AddRange(srcAlls);
            IlrSimpleTypeExpression ste = null;
            for (int i = 0; i < srcRules.Count; i++) {
                ste = (IlrSimpleTypeExpression)srcRules[i];
                Collections.Add(destRules, ste);
            }
            for (int j = 0; j < srcPackages.Count; j++) {
                ste = (IlrSimpleTypeExpression)srcPackages[j];
                Collections.Add(destPkgs, ste);
            }
            for (int k = 0; k < srcGroups.Count; k++) {
                ste = (IlrSimpleTypeExpression)srcGroups[k];
                Collections.Add(destGroups, ste);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void SetRulesetAsScope() {
            rulesetAsScope = true;
        }

        /// <summary>
        /// Appends to the existing scope collections rather than replacing them, so repeated calls
        /// accumulate entries.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void SetScope(ArrayList rules, ArrayList packages, ArrayList groups, ArrayList scopeExprs) {
            AssignRulesAndPackages(rules, packages, groups,
                scopeExprs, this.scopeRules, this.scopePackages,
                this.scopeGroups, this.scopeExprs);
        }


        /// <summary>
        /// Stored as given. Negative values are rejected only later, in CheckFiringLimit.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void SetFiringLimit(int limit) {
            firingLimit = limit;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void SetOrdering(int ordering) {
            this.ordering = ordering;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void SetFiring(int firing) {
            this.firing = firing;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void SetAlgorithm(int algo) {
            algorithm = algo;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void SetIterator(IlrExpression expr) {
            iteratorExpr = expr;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void SetMatchOnExpr(IlrExpression expr) {
            matchOnExpr = expr;
        }
        /// <summary>
        /// Keeps the match-on token so errors about the class list can be placed on it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void SetMatchOnClasses(Token token, ArrayList classes) {
            tmatchOn = token;
            matchOnClasses = classes;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void SetFunction(IlrFunctionDefinition function) {
            this.function = function;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool HasInitialActions() {
            return initialactions != null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool HasFinalActions() {
            return finalactions != null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void SetInitialActions(IlrFunctionDefinition function) {
            initialactions = function;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void SetFinalActions(IlrFunctionDefinition function) {
            finalactions = function;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void SetAgendaFilter(IlrExpression filter) {
            agendaFilter = filter;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void SetAgendaFilter(Token var, ArrayList actions) {
            agendaFilterVar = var;
            agendaFilterActions = actions;
        }

        /// <summary>
        /// Keeps both the token and its text; the text becomes the factory's formal comment in
        /// ExploreFirstPass. The token must not be null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void SetComments(Token token) {
            commentToken = token;
            comments = token.image;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void SetSelectorVariable(Token variable) {
            ruleVariable = variable;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void SetComputeRuleInfos(ArrayList actions) {
            computeRuleActions = actions;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void SetCompletionFlag(IlrExpression expr) {
            completionFlagExpr = expr;
        }

        /// <summary>
        /// Also points the flow back at this task, so the flow must not be null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void SetFlow(IlrFlowDefinition flow) {
            this.flow = flow;
            flow.task = this;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetTaskType() {
            return type;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void SetDomainExpression(IlrExpression expr) {
            domainExpr = expr;
        }

        /// <summary>
        /// The zone starts at the task keyword. A body zone is added only when a body token exists;
        /// otherwise it stays null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override IlrSourceSupport MakeSupport(IlrRulesetParser parser) {
            IlrSourceZone zone = parser.MakeSourceZone(keyword);
            IlrSourceZone bodyzone = null;
            if (tbody != null) {
                bodyzone = parser.MakeSourceZone(tbody);
            }
            return new IlrTaskSourceSupport(keyword.image, zone, fqName, bodyzone);
        }

        /// <summary>
        /// Builds a fresh support when none is given, adds the zones of the initial actions, and
        /// returns the zone count after that.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal int ComputeInitialActionBlockSupport(IlrRulesetParser parser, IlrTaskSourceSupport thesupport) {
            if (thesupport == null) {
                thesupport = (IlrTaskSourceSupport)MakeSupport(parser);
            }
            ComputeInitialOrFinalActionsSupport(parser, thesupport, initialactions);
            return thesupport.GetZonesSize();
        }

        /// <summary>
        /// Adds one zone at the actions keyword and then lets each action add its own zones.
        /// Nothing is added when the block is null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void ComputeInitialOrFinalActionsSupport(IlrRulesetParser parser, IlrTaskSourceSupport thesupport, 
                                                          IlrFunctionDefinition actions) {
            if (actions != null) {
                thesupport.AddActionZone(parser.MakeSourceZone(actions.keyword));
                for (int actionsNumber = actions.actions.Count, i = 0; i < actionsNumber; i++) {
                    IlrActionExpression ae = (IlrActionExpression)actions.actions[i];
                    ae.BuildSupport(parser, thesupport);
                }
            }
        }

        /// <summary>
        /// Zones are added in source order: task keyword, one nesting level down, initial actions,
        /// body, final actions, then back up one level. A rule task adds body zones only in the
        /// selector form, since a list of names has no actions. A type of UNDEF adds no body zones.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override IlrBlockSourceSupport MakeBlockSupport(IlrRulesetParser parser) {
            IlrTaskSourceSupport thesupport = (IlrTaskSourceSupport)MakeSupport(parser);
            IlrSourceZone zone = parser.MakeSourceZone(keyword);
            thesupport.AddActionZone(zone);
            thesupport.IncrementLevel();
            ComputeInitialActionBlockSupport(parser, thesupport);
            switch (type) {
                case Type.RULE:
                    if (selectKeyword != null) {
                        thesupport.AddActionZone(parser.MakeSourceZone(tbody));
                        // In the selector form computeRuleActions is expected to be set; the loop
                        // reads its count directly.
                        for (int computeRuleActionsNumber = computeRuleActions.Count, i = 0; i < computeRuleActionsNumber; i++) {
                            IlrActionExpression ae = (IlrActionExpression)computeRuleActions[i];
                            ae.BuildSupport(parser, thesupport);
                        }
                    }
                    break;
                case Type.FUNCTION:
                    thesupport.AddActionZone(parser.MakeSourceZone(tbody));
                    // function is never null here after ExploreFirstPass, because a task without a
                    // body receives an empty function definition there.
                    for (int actionsNumber = function.actions.Count, f = 0; f < actionsNumber; f++) {
                        IlrActionExpression ai = (IlrActionExpression)function.actions[f];
                        ai.BuildSupport(parser, thesupport);
                    }
                    break;
                case Type.FLOW:
                    flow.ComputeActionZones(parser, thesupport);
                    break;
            }
            ComputeInitialOrFinalActionsSupport(parser, thesupport, finalactions);
            thesupport.DecrementLevel();
            return thesupport;
        }

        /// <summary>
        /// First pass: validates the name, picks or reuses the task factory, registers the task
        /// with the parser and explores properties. Any error returns early and leaves factory
        /// null, which makes ExploreSecondPass skip this task.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ExploreFirstPass(IlrRulesetParser parser) {
            // A dotted short name is rejected only when the parser allows package declarations;
            // otherwise the dot is left as part of the name.
            if (parser.allowPackageDeclaration && shortName.IndexOf('.') != -1) {
                IlrSourceSupport supp = MakeSupport(parser);
                parser.support = supp;
                parser.NameWithDotErrorMessage(shortName, "task", GetLastNameToken(), supp);
                return;
            }
            packageFactory = parser.GetPackage(packageDefinition.name);
            IlrTasksetFactory taskset = packageFactory.GetTaskset();

            // Without a body, function and flow tasks get empty definitions so later passes can
            // still read function.actions or flow. The empty flow is also registered with the
            // package's taskset.
            if (tbody == null) {
                switch (type) {
                    case Type.RULE:
                        break;
                    case Type.FUNCTION:
                        function = new IlrFunctionDefinition(null, new Token[0], null, packageDefinition);
                        break;
                    case Type.FLOW:
                        flow = new IlrFlowDefinition(null, parser.reflect, packageDefinition);
                        packageDefinition.taskset.AddFlow(flow);
                        break;
                }
            }
            /* tests whether task is already defined */
            IlrTaskDefinition alreadyDefined = packageDefinition.taskset.GetTask(this);
            if (alreadyDefined != null) {
                IlrSourceSupport supp = MakeSupport(parser);
                parser.support = supp;
                IlrSourceZone zone = parser.MakeSourceZone(keyword);
                String msg = IlrMessages.Format("messages.Task.4", shortName);
                IlrParserError err = new IlrParserError(zone, msg, supp, this);
                parser.reporter.InsertError(err);
                return;
            }
            switch (type) {
                case Type.RULE:

                    IlrRuleTaskFactory rulefactory = new IlrRuleTaskFactory(parser.reflect, packageFactory, shortName);
                    rulefactory.SetNoBodyDefined(tbody == null);
                    // Warns only when the task has no body, no scope and no iterator, and only if
                    // the displayWarnings resource is true (it defaults to false).
                    if (tbody == null && tScope == null && titerator == null) {
                        bool displayWarning = parser.GetReflect().GetResources().GetBoolean("ilog.rules.engine.displayWarnings", false);
                        if (displayWarning) {
                            String msg = IlrMessages.Format("messages.Task.62", IlrIdConverter.GetBusinessIdentifier(rulefactory.GetName()));
                            parser.support = MakeSupport(parser);
                            IlrSourceZone zone = parser.MakeSourceZone(obrace);
                            parser.reporter.InsertWarning(new IlrParserError(zone, msg, parser.support, true));
                        }
                    }
                    factory = rulefactory;
                    break;
                case Type.FUNCTION:
                    factory = new IlrFunctionTaskFactory(parser.reflect, packageFactory, shortName);
                    break;
                case Type.FLOW:
                    factory = new IlrFlowTaskFactory(parser.reflect, packageFactory, shortName);
                    break;
            }
            // A factory already registered under the same name is reused when it is
            // interchangeable with the new one. Its common settings are reset and the new factory
            // is dropped, so the taskset keeps a single entry per name. An incompatible kind is
            // reported as messages.Task.36.
            IlrTaskFactory af = taskset.GetTask(shortName);
            if (af != null) {
                if (!af.IsInterchangeableWith(factory)) {
                    string msg = IlrMessages.Format("messages.Task.36", shortName);
                    IlrSourceSupport supp = MakeSupport(parser);
                    parser.support = supp;
                    IlrSourceZone zone = parser.MakeSourceZone(keyword);
                    IlrParserError err = new IlrParserError(zone, msg, supp, this);
                    parser.reporter.InsertError(err);
                    return;
                }
                af.ResetCommonSettings();
                factory = af;
            }
            else {
                taskset.AddTask(factory);
            }
            // Falls back to the opening brace when the closing one is missing. The last argument
            // tells the parser whether a real closing brace was found.
            Token tbrace = cbrace != null ? cbrace : obrace;
            parser.DeclareTask(shortName, keyword, tbrace, obrace, tbrace, cbrace != null);

            factory.SetFormalComment(comments);
            ExploreProperties(parser);
            // This is the only place that sets parser.hasToBeJitted from a task.
            if (algorithm == 1) {
                parser.hasToBeJitted = true;
            }
        }

        /// <summary>
        /// Puts each property whose exploration succeeded into the factory's property list.
        /// Elements whose result is false are left out without further action here. When there are
        /// no elements, it returns at once.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void ExploreProperties(IlrRulesetParser parser) {
            parser.currentParsedSection = LocationKind.PROPERTY;
            IList propertyElements = properties.elements;
            int propertiesNumber = propertyElements.Count;
            if (propertiesNumber == 0) {
                return;
            }
            PropertyList mainlist = factory.GetProperties();
            for (int i = 0; i < propertiesNumber; i++) {
                IlrPropertyDefinition.Element def = (IlrPropertyDefinition.Element)propertyElements[i];
                String key = def.GetName();
                Object value = def.Explore(parser);

                if (def.result) {
                    mainlist.Put(key, value, def.staticValue, def.staticValues);
                }
            }
            parser.currentParsedSection = LocationKind.UNDEFINED;
        }


        /// <summary>
        /// Compiles a block of action definitions into a void function factory named
        /// factoryFunctionName. It returns null when the definition is null or when any action
        /// fails to explore. The parser code block is declared only when an opening brace token is
        /// given, and the parsed section is reset to UNDEFINED on the paths that build a factory.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IlrFunctionFactory BuildFunctionFactory(
            IlrFunctionDefinition defFunction, 
            string factoryFunctionName,
            IlrRulesetParser parser,
            Token functionObrace,
            Token functionCbrace,
            int errorPlace)
        {

            if (defFunction == null) {
                return null;
            }
            parser.currentParsedSection = errorPlace;

            IlrReflect reflect = parser.reflect;
            IlrReflectClass returnType = reflect.VoidType();
            IlrFunctionFactory result = new IlrFunctionFactory(factoryFunctionName, packageFactory, returnType);
            IlrRuleExplorer explorer = new IlrRuleExplorer(parser, result);
            explorer.BeginFunctionActions();
            if (functionObrace != null) {
                parser.DeclareCodeBlock(functionObrace, functionCbrace, functionCbrace != null);
            }
            // ExploreActions stops at the first failing action and returns null, so no partial
            // statement list is kept.
            IList operations = ExploreActions(explorer, defFunction.actions, errorPlace);
            if (functionObrace != null) {
                parser.EndCodeBlock();
            }
            explorer.EndFunctionActions();
            if (operations == null) {
                parser.currentParsedSection = LocationKind.UNDEFINED;
                return null;
            }
            IlrStatement[] statements = new IlrStatement[operations.Count];
            // Collections.ToArray fills the pre-sized array, so the statements keep the source
            // order.
            result.SetStatements((IlrStatement[])Collections.ToArray(operations, statements));
            parser.currentParsedSection = LocationKind.UNDEFINED;
            return result;
        }

        /// <summary>
        /// Builds the &lt;shortName&gt;_InitialActions and &lt;shortName&gt;_FinalActions functions
        /// and attaches them to the factory. When a block fails, every error reported while
        /// building it gets that block's message appended.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void ExploreInitialAndFinalActions(IlrRulesetParser parser)
        {
            //*** begin initial actions
            string name = shortName + "_InitialActions";
            // The error count before building marks where the new errors begin. For example, if 3
            // errors existed and building left 5, entries 3 and 4 get the suffix.
            int errorSize = parser.reporter.GetOrderedErrors().Count;
            IlrFunctionFactory fi = BuildFunctionFactory(
                this.initialactions, 
                name, 
                parser,
                this.initialactionsobrace, 
                this.initialactionscbrace, 
                LocationKind.INITIAL_ACTIONS);
            parser.currentParsedSection = LocationKind.UNDEFINED;
            // A failure is recognised only when the block exists; a missing block also yields null
            // and is simply skipped. On failure, the method returns before exploring the final
            // actions.
            if (initialactions != null && fi == null) {
                ArrayList errors = parser.reporter.GetOrderedErrors();
                string msg = IlrMessages.Format("messages.Task.39", shortName);
                this.UpdateErrorsMessage(parser.reporter, errorSize, errors, msg);
                return;
            }
            else if (fi != null) {
                factory.SetInitialActions(fi);
            }
            //*** end initial actions b

            //*** begin final actions
            name = shortName + "_FinalActions";
            errorSize = parser.reporter.GetOrderedErrors().Count;
            fi = BuildFunctionFactory(
                this.finalactions, 
                name, 
                parser,
                this.finalactionsobrace, 
                this.finalactionscbrace, 
                LocationKind.FINAL_ACTIONS);
            parser.currentParsedSection = LocationKind.UNDEFINED;
            if (finalactions != null && fi == null) {
                ArrayList errors = parser.reporter.GetOrderedErrors();
                string msg = IlrMessages.Format("messages.Task.40", shortName);
                this.UpdateErrorsMessage(parser.reporter, errorSize, errors, msg);
            }
            else if (fi != null) {
                factory.SetFinalActions(fi);
            }
            //*** end final actions
        }
        
        /// <summary>
        /// Second pass. It resets the factory, then builds the action functions, then the
        /// completion flag, then the body. The task code block is opened only when the task has an
        /// opening brace and is closed the same way.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal override void ExploreSecondPass(IlrRulesetParser parser) {
            if (factory == null) {
                return;
            }
            factory.Reset();
            IlrTasksetFactory tasksetFactory = packageFactory.GetTaskset();
            IlrRuleExplorer explorer = new IlrRuleExplorer(parser, packageFactory);
            if (obrace != null) {
                parser.DeclareTaskExploration(shortName);
            }

            ExploreInitialAndFinalActions(parser);
            // The completion flag is evaluated in the COMPLETIONFLAG section. A null value means
            // it could not be resolved: its errors are inserted and the body is not explored.
            if (completionFlagExpr != null) {
                parser.currentParsedSection = LocationKind.COMPLETIONFLAG;
                IlrValue completionFlag = completionFlagExpr.GetValue(explorer);
                parser.currentParsedSection = LocationKind.UNDEFINED;
                if (completionFlag == null) {
                    completionFlagExpr.InsertErrors(parser);
                    return;
                }
                factory.SetCompletionFlagValue(completionFlag);
            }
            ExploreBody(explorer);
            if (obrace != null) {
                parser.EndCodeBlock();
            }
            parser.EndElement();
        }

        /// <summary>
        /// Dispatches on the task kind and tags errors with the BODY section. A flow task without a
        /// flow returns without exploring.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void ExploreBody(IlrRuleExplorer explorer) {
            IlrRulesetParser parser = explorer.parser;
            parser.currentParsedSection = LocationKind.BODY;
            switch (type) {
                case Type.RULE:
                    ExploreRuleTaskParameters(explorer);
                    break;
                case Type.FUNCTION:
                    ExploreFunctionBody(explorer);
                    break;
                case Type.FLOW:
                    if (flow == null) {
                        return;
                    }
                    ExploreFlowBody(explorer);
                    break;
            }
            parser.currentParsedSection = LocationKind.UNDEFINED;
        }

        /// <summary>
        /// Builds the &lt;shortName&gt;_Body function from the task's function definition. It
        /// relies on the FUNCTION type having given factory the function task kind, so the cast
        /// holds.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void ExploreFunctionBody(IlrRuleExplorer explorer) {
            IlrRulesetParser parser = explorer.parser;
            string name = shortName + "_Body";
            int errorSize = parser.reporter.GetOrderedErrors().Count;
            IlrFunctionFactory fi = BuildFunctionFactory(
                function, 
                name, 
                explorer.parser,
                bodyobrace, 
                bodycbrace, 
                LocationKind.BODY);
            // On failure, the errors added while building get messages.Task.41 appended, and no
            // function is set on the factory.
            if (fi == null) {
                ArrayList errors = parser.reporter.GetOrderedErrors();
                string msg = IlrMessages.Format("messages.Task.41", shortName);
                UpdateErrorsMessage(parser.reporter, errorSize, errors, msg);
            } else ((IlrFunctionTaskFactory)factory).SetFunction(fi);
        }

        /// <summary>
        /// Rejects a negative limit with messages.Task.9 at the limit token. Zero and positive
        /// values are passed to the rule task. For example, -1 is reported and 0 is forwarded.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool CheckFiringLimit(IlrRulesetParser parser, IlrRuleTaskFactory ruleTask)
        {
            if (firingLimit < 0) {
                IlrSourceZone zone = parser.MakeSourceZone(tfiringLimit);
                IlrSourceSupport supp = MakeSupport(parser);
                parser.support = supp;
                String msg = IlrMessages.Format("messages.Task.9", shortName);
                IlrParserError err = new IlrParserError(zone, msg, supp, this);
                err.errorPlace = LocationKind.FIRINGLIMIT;
                parser.reporter.InsertError(err);
                return false;
            }
            ruleTask.SetFiringLimit(firingLimit);
            return true;
        }
        
        /// <summary>
        /// A rule body may use either a selector (computeRuleActions) or a list of names (alls),
        /// not both; having both reports messages.Task.14 at the body.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool CheckUniqueBodyDefinition(IlrRulesetParser parser)
        {
            if (computeRuleActions != null && alls != null) {
                GenerateErrorMsg(parser, tbody, IlrMessages.GetMessage("messages.Task.14"), LocationKind.BODY);
                return false;
            }
            return true;
        }

        /// <summary>
        /// A domain expression may not be combined with scope rules, scope packages or a ruleset
        /// scope. The error is placed at the scope token.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool CheckScopeOrDomain(IlrRulesetParser parser, IlrRuleTaskFactory ruleTask)
        {
            if (domainExpr != null) {
                if (scopeRules.Count > 0 || scopePackages.Count > 0 || rulesetAsScope) {
                    IlrSourceZone zone = parser.MakeSourceZone(tScope);
                    IlrSourceSupport supp = MakeSupport(parser);
                    parser.support = supp;
                    string msg = IlrMessages.Format("messages.Task.58", ruleTask.GetName());
                    IlrParserError err = new IlrParserError(zone, msg, supp, this);
                    err.errorPlace = LocationKind.SCOPE;
                    parser.reporter.InsertError(err);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Chooses the body form by the select keyword: without it the body is a list of names,
        /// with it a selector function.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool ExploreRuleBody(IlrRuleExplorer explorer, IlrRuleTaskFactory ruleTask)
        {
            bool noError;
            if (selectKeyword == null) {
                noError = ExploreBodyByNames(explorer, ruleTask);
            }
            else {
                noError = ExploreRuleSelector(explorer, ruleTask);
            }
            return noError;
        }

        /// <summary>
        /// Walks alls in order and classifies each entry as a package (found in packagesList), a
        /// group (found in groupsList) or otherwise a rule, then adds it to the rule task. With
        /// algorithm 1 and the sequential fast path property false, each entry is first passed
        /// through the tuple match checker. The local flag becomes true once checker errors are
        /// reported, and the method then returns false. All entries are still added.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool ExploreBodyByNames(IlrRuleExplorer explorer, IlrRuleTaskFactory ruleTask)
        {
            IlrRulesetParser parser = explorer.parser;
            if (alls == null) {
                return true;
            }
            int number = alls.Count;
            bool noError = false;
            for (int i = 0; i < number; i++) {
                IlrSimpleTypeExpression ste = (IlrSimpleTypeExpression)alls[i];
                String name = ste.GetName();
                bool isPackage;
                bool isExternalGroup = false;

                IlrPackageElementFactory pef = null;
                IlrRulesetRegistry ruleRegistry = parser.GetRulesetRegistry();
                IlrRuleElement rule = null;

                if (Collections.Contains(ste, packagesList)) {
                    // The name "*" is turned into the empty package name before the registry
                    // lookup. For example, an entry "*" is looked up as "".
                    if (name.Equals("*")) {
                        name = "";
                    }
                    isPackage = true;
                    isExternalGroup = false;
                    pef = ruleRegistry.GetPackage(name);
                }
                else {
                    isPackage = false;
                    if (Collections.Contains(ste, groupsList)) {
                        isExternalGroup = true;
                    }
                }
                
                if (algorithm == 1) {
                    PropertyList propertyList = ruleTask.GetProperties();
                    if (!propertyList.GetBoolean("ilog.rules.engine.sequential.fastpath", false)) {
                        if (checker == null) {
                            checker = new IlrTupleMatchChecker();
                        }
                        // A package found in the registry is checked as a whole. A plain rule name
                        // is instead resolved through the package that owns the name, and only
                        // rules that are IlrRuleFactory instances are checked. Group entries and
                        // unresolved package names are not checked.
                        if (pef != null && pef.GetPackageFactory() != null) {
                            checker.CheckRules(pef.GetPackageFactory());
                        }
                        else if (!isPackage && !isExternalGroup) {
                            String asPackageName = IlrPackageUtilities.FindPackageName(name);
                            IlrPackageFactory pack = parser.GetPackage(asPackageName);
                            if (pack != null) {
                                rule = pack.GetRule(name);

                                if (rule != null && rule is IlrRuleFactory) {
                                    checker.Check((IlrRuleFactory)rule);
                                }
                            }
                        }

                        // Every checker error is reported at the body zone with the BODY section.
                        // The errors are then cleared so the next entry starts from an empty list.
                        if (checker.GetErrorCount() != 0) {
                            IlrSourceZone zone = parser.MakeSourceZone(tbody);
                            IlrSourceSupport supp = MakeSupport(parser);
                            noError = true;
                            for (int j = 0; j < checker.GetErrorCount(); j++) {
                                string msg = checker.GetErrorAt(j);
                                IlrParserError err = new IlrParserError(zone, msg, supp, this);
                                err.errorPlace = LocationKind.BODY;
                                parser.reporter.InsertError(err);
                            }
                        }
                        checker.ClearErrors();
                    }
                }
                // Prefers the package factory found in the registry, then a bare package name,
                // then a group name, and finally treats the entry as a rule name.
                if (pef != null) {
                    ruleTask.AddPackageInRules((IlrPackageFactory)pef);
                }
                else if (isPackage) {
                    ruleTask.AddPackageInRules(name);
                }
                else if (isExternalGroup) {
                    ruleTask.AddGroupInRules(name);
                }
                else {
                    ruleTask.AddRule(name);
                }
                pef = null;
                rule = null;
            }
            return !noError;
        }

        /// <summary>
        /// Builds the selector function and sets it on the rule task. If a domain expression
        /// exists, it is evaluated and must be exactly an array of the rule class. It returns false
        /// on the first failure and resets the parsed section on each path shown.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool ExploreRuleSelector(IlrRuleExplorer explorer, IlrRuleTaskFactory ruleTask)
        {
            IlrRulesetParser parser = explorer.parser;
            parser.currentParsedSection = LocationKind.BODY;
            IlrReflect reflect = parser.reflect;
            int errorSize = parser.reporter.GetOrderedErrors().Count;
            IlrFunctionFactory fi = ComputeRuleSelector(parser, ruleTask);
            // Errors added while computing the selector get messages.Task.41 appended, so they
            // point back to this task.
            if (fi == null) {
                ArrayList errors = parser.reporter.GetOrderedErrors();
                String msg = IlrMessages.Format("messages.Task.41", shortName);
                UpdateErrorsMessage(parser.reporter, errorSize, errors, msg);
                parser.currentParsedSection = LocationKind.UNDEFINED;
                return false;
            }
            ruleTask.SetRuleSelector(fi);
            if (domainExpr != null) {
                parser.currentParsedSection = LocationKind.SCOPE;
                IlrValue valueDomain = domainExpr.GetValue(explorer);
                parser.currentParsedSection = LocationKind.BODY;
                if (valueDomain == null) {
                    domainExpr.InsertErrors(parser);
                    parser.currentParsedSection = LocationKind.UNDEFINED;
                    return false;
                }
                IlrReflectClass returnTypeOfDomainExpr = valueDomain.GetReflectType();
                IlrReflectClass classRuleClass = reflect.IlrRuleClass();
                IlrReflectClass domainExprExpectedReturnType = classRuleClass.GetReflectArrayClass();
                // The test compares the reflect classes directly; anything other than the rule
                // array class, such as a collection, is reported as messages.Task.56.
                if (returnTypeOfDomainExpr != domainExprExpectedReturnType) {
                    IlrSourceZone zone = parser.MakeSourceZone(tbody);
                    IlrSourceSupport supp = MakeSupport(parser);
                    parser.support = supp;
                    String msg = IlrMessages.Format("messages.Task.56", shortName);
                    IlrParserError err = new IlrParserError(zone, msg, supp, this);
                    err.errorPlace = LocationKind.SCOPE;
                    parser.reporter.InsertError(err);
                    parser.currentParsedSection = LocationKind.UNDEFINED;
                    return false;
                }
                ruleTask.SetDomainValue(valueDomain);
            }
            parser.currentParsedSection = LocationKind.UNDEFINED;
            return true;
        }

        /// <summary>
        /// Accepts either an expression filter or a filter function built from a variable and
        /// actions, never both. An expression that fails to evaluate has its errors inserted but
        /// still returns true. A function that fails to build returns false after its errors get
        /// messages.Task.42 appended.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool ExploreAgendaFilter(IlrRuleExplorer explorer, IlrRuleTaskFactory ruleTask)
        {
            IlrRulesetParser parser = explorer.parser;
            parser.currentParsedSection = LocationKind.AGENDAFILTER;
            if (agendaFilter != null && agendaFilterVar != null) {
                GenerateErrorMsg(
                    parser, tagendafilter, 
                    IlrMessages.GetMessage("messages.Task.15"), 
                    LocationKind.AGENDAFILTER);
                parser.currentParsedSection = LocationKind.UNDEFINED;
                return false;
            }
            else if (agendaFilter != null) {
                IlrValue valueFilter = agendaFilter.GetValue(explorer);
                if (valueFilter == null) {
                    agendaFilter.InsertErrors(parser);
                }
                else {
                    ruleTask.SetAgendaFilter(valueFilter);
                }
            }
            else if (agendaFilterVar != null) {
                int errorSize = parser.reporter.GetOrderedErrors().Count;
                IlrFunctionFactory ief = ComputeAgendaFilter(parser);
                if (ief == null) {
                    ArrayList errors = parser.reporter.GetOrderedErrors();
                    String msg = IlrMessages.Format("messages.Task.42", shortName);
                    UpdateErrorsMessage(parser.reporter, errorSize, errors, msg);
                    parser.currentParsedSection = LocationKind.UNDEFINED;
                    return false;
                }
                ruleTask.SetAgendaFilter(ief);
            }
            parser.currentParsedSection = LocationKind.UNDEFINED;
            return true;
        }

        /// <summary>
        /// Evaluates the iterator and then the match-on clause. The match-on is either an
        /// expression or a class list, not both. Each listed type must resolve to a class; the
        /// first one that does not reports messages.Names.50 and stops, leaving no classes set on
        /// the task.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool ExploreSequentialTaskSettings(IlrRuleExplorer explorer, IlrRuleTaskFactory ruleTask)
        {
            IlrRulesetParser parser = explorer.parser;
            if (iteratorExpr != null) {
                parser.currentParsedSection = LocationKind.ITERATOR;
                IlrValue iterator = iteratorExpr.GetValue(explorer);
                if (iterator == null) {
                    iteratorExpr.InsertErrors(parser);
                }
                ruleTask.SetIterator(iterator);
                parser.currentParsedSection = LocationKind.UNDEFINED;
            }

            if (matchOnExpr != null && matchOnClasses != null) {
                GenerateErrorMsg(
                    parser, tmatchOn, 
                    IlrMessages.GetMessage("messages.Task.26"), 
                    LocationKind.MATCHKEYWORD);
                return false;
            }
            else if (matchOnExpr != null) {
                parser.currentParsedSection = LocationKind.MATCHKEYWORD;
                IlrValue match = matchOnExpr.GetValue(explorer);
                if (match == null) {
                    matchOnExpr.InsertErrors(parser);
                }
                else {
                    ruleTask.SetMatchOnValue(match);
                }
                parser.currentParsedSection = LocationKind.UNDEFINED;
            }
            else if (matchOnClasses != null) {
                int number = matchOnClasses.Count;
                ArrayList matchOnsList = new ArrayList(number);
                for (int i = 0; i < number; i++) {
                    IlrTypeExpression te = (IlrTypeExpression)matchOnClasses[i];
                    IlrReflectClass pojoType = te.GetClass(parser);
                    if (pojoType == null) {
                        GenerateErrorMsg(
                            parser, tmatchOn, 
                            IlrMessages.GetMessage("messages.Names.50"),
                            LocationKind.MATCHKEYWORD);
                        return false;
                    }
                    matchOnsList.Add(pojoType);
                }
                ruleTask.SetMatchOnClasses(matchOnsList);
            }
            return true;
        }

        /// <summary>
        /// Fills the rule task's scope. A ruleset scope adds every package of the ruleset.
        /// Otherwise each scope entry is added, in order, as a rule, as a package (a factory if the
        /// ruleset has one, else a name, with "*" mapped to the empty name) or else as a group. It
        /// always returns true.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool ExploreRuleScope(IlrRuleExplorer explorer, IlrRuleTaskFactory ruleTask)
        {
            IlrRulesetParser parser = explorer.parser;
            IlrRulesetFactory ruleset = parser.ruleset;
            if (rulesetAsScope) {
                IlrPackageFactory[] packages = ruleset.GetPackages();
                for (int i = packages.Length, j = 0; j < i; j++) {
                    ruleTask.AddPackageInScope(packages[j]);
                }
                return true; // end if scope ruleset.for packages
            }
            
            for (int ii = scopeExprs.Count, jj = 0; jj < ii; jj++) {
                IlrSimpleTypeExpression ste = (IlrSimpleTypeExpression)scopeExprs[jj];
                String name = ste.GetName();

                if (Collections.Contains(ste, scopeRules)) {
                    ruleTask.AddScope(name);
                }
                else if (Collections.Contains(ste, scopePackages)) {
                    if (name.Equals("*")) {
                        name = "";
                    }
                    IlrPackageFactory packfactory = ruleset.GetPackage(name);
                    if (packfactory != null) {
                        ruleTask.AddPackageInScope(packfactory);
                    }
                    else {
                        ruleTask.AddPackageInScope(name);
                    }
                }
                else {
                    ruleTask.AddGroupInScope(name);
                }
            } // end scope rule or package or ruleset
            return true;
        }

        /// <summary>
        /// Forwards the rule task settings, then runs firing limit, body uniqueness, scope versus
        /// domain, scope, body, agenda filter and sequential settings in that order, stopping at
        /// the first step returning false. Consistency errors are reported first but do not stop
        /// the sequence.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void ExploreRuleTaskParameters(IlrRuleExplorer explorer) {
            IlrRulesetParser parser = explorer.parser;
            IlrRuleTaskFactory ruleTask = (IlrRuleTaskFactory)factory;

            CheckRuleTaskConsistency(parser);
            ruleTask.SetAlgorithm(algorithm);
            ruleTask.SetDynamicBody(dynamicBody);
            ruleTask.SetFiring(firing);
            ruleTask.SetOrdering(ordering);
            
            bool noError = CheckFiringLimit(parser, ruleTask);
            if (!noError) {
                return;
            }
            noError = CheckUniqueBodyDefinition(parser);
            if (!noError) {
                return;
            }
            noError = CheckScopeOrDomain(parser, ruleTask);
            if (!noError) {
                return;
            }

            //***************************
            //    SCOPE of the rule task
            //***************************
            noError = ExploreRuleScope(explorer, ruleTask);
            if (!noError) {
                return;
            }

            //***********************
            //    BODY of the task
            //***********************
            noError = ExploreRuleBody(explorer, ruleTask);
            if (!noError) {
                return;
            }

            //***************************************
            //    AGENDA FILTER of rule task
            //***************************************
            noError = ExploreAgendaFilter(explorer, ruleTask);
            if (!noError) {
                return;
            }
            //**********************
            //  Sequential Settings
            //**********************
            noError = ExploreSequentialTaskSettings(explorer, ruleTask);
        }

        /// <summary>
        /// Compiles the selector body into &lt;shortName&gt;_ruleSelector. With a rule variable it
        /// is a boolean function taking that rule. Without one it is compiled against a factory
        /// that accepts a rule array or a collection as return type, and the result takes the
        /// return type that matched. If the reporter has no errors at all so far, the finished
        /// function goes through IlrFunctionChecker, and any error it finds makes the result null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrFunctionFactory ComputeRuleSelector(IlrRulesetParser parser, IlrRuleTaskFactory ruleTask)
        {
            IlrReflect reflect = parser.reflect;
            string name = shortName + "_ruleSelector";
            IlrFunctionFactory result;
            IlrReflectClass classRuleClass = reflect.IlrRuleClass();
            // Falls back to the opening brace when the body's closing brace is missing; the last
            // argument passed to DeclareCodeBlock tells the parser which case applies.
            Token closedBraceOfSelectorFunction = bodycbrace != null ? bodycbrace : bodyobrace;
            if (obrace != null) {
                parser.DeclareCodeBlock(bodyobrace, closedBraceOfSelectorFunction, bodycbrace != null);
            }
            IlrVariable selectorFormalArgument;
            IList operations;
            IlrRuleExplorer explorer;
            if (ruleVariable != null) {
                result = new IlrFunctionFactory(name, packageFactory, reflect.BooleanType());
                selectorFormalArgument = new IlrVariable(ruleVariable.image, classRuleClass);
                result.AddArgument(selectorFormalArgument);
                if (obrace != null && bodyobrace != null) {
                    // The rule variable is bound to the parser only when both the task and the
                    // body have opening braces, matching the block declared for them.
                    parser.DeclareBinding(selectorFormalArgument, ruleVariable);
                }
                explorer = new IlrRuleExplorer(parser, result);
                explorer.task = ruleTask;
                // Marks the explorer as compiling a rule task body for this task. Both fields are
                // cleared again before the method returns a result.
                explorer.ruleTaskBody = true;
                explorer.BeginFunctionActions();
                operations = this.ExploreActions(explorer, this.computeRuleActions, LocationKind.BODY);
                if (obrace != null && bodyobrace != null) {
                    parser.EndCodeBlock();
                }
                explorer.EndFunctionActions();
                if (operations == null) {
                    explorer.task = null;
                    explorer.ruleTaskBody = false;
                    return null;
                }
            }
            else {
                IlrReflectClass classRuleArray = classRuleClass.GetReflectArrayClass();
                IlrReflectClass collectionClass = reflect.CollectionClass();
                IlrMultipleFunctionFactory ruleSelectorFunction = 
                    new IlrMultipleFunctionFactory(reflect, name, packageFactory, classRuleArray, collectionClass);
                
                explorer = new IlrRuleExplorer(parser, ruleSelectorFunction);
                explorer.task = ruleTask;
                explorer.ruleTaskBody = true;
                explorer.BeginFunctionActions();
                operations = this.ExploreActions(explorer, this.computeRuleActions, LocationKind.BODY);
                if (obrace != null && bodyobrace != null) {
                    parser.EndCodeBlock();
                }
                explorer.EndFunctionActions();
                if (operations == null) {
                    explorer.task = null;
                    explorer.ruleTaskBody = false;
                    return null;
                }
                // No return statement matched either accepted type, so the function has no usable
                // return type and messages.Function.32 is reported at the body.
                if (ruleSelectorFunction.GetMatchingType() == null) {
                    String msg = IlrMessages.Format("messages.Function.32", name);
                    parser.support = MakeSupport(parser);
                    IlrSourceZone zone = parser.MakeSourceZone(tbody);
                    IlrParserError err = new IlrParserError(zone, msg, parser.support, this);
                    err.errorPlace = LocationKind.BODY;
                    parser.reporter.InsertError(err);
                    return null;
                }
                result = new IlrFunctionFactory(name, packageFactory, ruleSelectorFunction.GetMatchingType());
            }
            IlrStatement[] statements = new IlrStatement[operations.Count];
            result.SetStatements((IlrStatement[])Collections.ToArray(operations, statements));

            // The function check runs only while the reporter holds no errors, so an earlier error
            // anywhere in the ruleset skips it.
            if (!this.IsErrorDetected(parser)) {
                IlrFunctionChecker checker = new IlrFunctionChecker(result);

                if (!checker.Check()) {
                    IlrFunctionChecker.Error[] errors = checker.GetErrors();
                    parser.support = MakeSupport(parser);
                    IlrSourceZone zone = parser.MakeSourceZone(tbody);

                    for (int i = 0; i < errors.Length; i++) {
                        IlrParserError err = 
                            new IlrParserError(zone, errors[i].GetErrorMessage(), parser.support, this);
                        err.errorPlace = LocationKind.BODY;
                        parser.reporter.InsertError(err);
                    }
                    result = null;
                }
            }
            explorer.task = null;
            explorer.ruleTaskBody = false;
            return result;
        }

        /// <summary>
        /// Looks at the reporter's total error count, not only errors from this task.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool IsErrorDetected(IlrRulesetParser parser)
        {
            return parser.reporter.GetErrorCount() > 0;
        }

        /// <summary>
        /// Compiles the agenda filter actions into a boolean function
        /// &lt;shortName&gt;_agendaFilter. When a filter variable exists, it becomes a formal
        /// argument of the rule instance class. It returns null when any action fails.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private IlrFunctionFactory ComputeAgendaFilter(IlrRulesetParser parser) {
            IlrReflect reflect = parser.reflect;
            IlrReflectClass returnType = reflect.BooleanType();
            string name = shortName + "_agendaFilter";
            IlrFunctionFactory result = new IlrFunctionFactory(name, packageFactory, returnType);
            IlrReflectClass reflectRuleInstanceClass = reflect.IlrRuleInstanceClass();
            Token closedBraceOfRuleFilter = filtercbrace != null ? filtercbrace : filterobrace;
            if (obrace != null) {
                parser.DeclareCodeBlock(filterobrace, closedBraceOfRuleFilter, filtercbrace != null);
            }
            if (agendaFilterVar != null) {
                IlrVariable formal = new IlrVariable(agendaFilterVar.image, reflectRuleInstanceClass);
                result.AddArgument(formal);
                if (obrace != null && filterobrace != null) {
                    parser.DeclareBinding(formal, agendaFilterVar);
                }
            }
            IlrRuleExplorer explorer = new IlrRuleExplorer(parser, result);
            explorer.BeginFunctionActions();
            IList statementsList = ExploreActions(explorer, agendaFilterActions, LocationKind.AGENDAFILTER);

            if (obrace != null && filterobrace != null) {
                parser.EndCodeBlock();
            }
            explorer.EndFunctionActions();

            if (statementsList == null) {
                return null;
            }
            IlrStatement[] statements = new IlrStatement[statementsList.Count];
            result.SetStatements((IlrStatement[])Collections.ToArray(statementsList, statements));
            return result;
        }

        /// <summary>
        /// Explores each action in order and collects the statements. It returns null when the list
        /// is null or when the first action yields no statement; later actions are not explored
        /// then. For example, with three actions and the second failing, the third is never
        /// explored. On the paths that explore actions, the previous parsed section is restored.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal IList ExploreActions(IlrRuleExplorer explorer, IList actions, int errorPlace)
        {
            IlrRulesetParser parser = explorer.parser;
            int oldParsedSection = parser.currentParsedSection;
            parser.currentParsedSection = errorPlace;
            if (actions == null) {
                return null;
            }
            int count = actions.Count;
            IList operations = new ArrayList(count);
            for (int i = 0; i < count; i++) {
                IlrActionExpression ae = (IlrActionExpression)actions[i];
                IlrStatement statement = ae.Explore(explorer);
                if (statement == null) {
                    parser.currentParsedSection = oldParsedSection;
                    return null;
                }
                Collections.Add(operations, statement);
            }
            parser.currentParsedSection = oldParsedSection;
            return operations;
        }

        /// <summary>
        /// Hands the flow's own factory to the flow task factory; the flow must have been explored
        /// beforehand for its factory to be set.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void ExploreFlowBody(IlrRuleExplorer explorer) {
            IlrFlowTaskFactory flowTask = (IlrFlowTaskFactory)factory;
            flowTask.SetFlow(flow.factory);
        }

        /// <summary>
        /// Reports setting combinations that do not fit the algorithm code without stopping
        /// exploration. With 1: ordering left at default, any agenda filter, and an iterator with
        /// no match-on are errors. With 0: an iterator or a match-on is an error. Other values are
        /// not checked.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void CheckRuleTaskConsistency(IlrRulesetParser parser)
        {
            if (algorithm == 1) {
                if (ordering == Ordering.DEFAULT) {
                    IlrSourceZone zone;
                    // The error goes on the ordering token when one was written, otherwise on the
                    // algorithm token.
                    if (tordering == null) {
                        zone = parser.MakeSourceZone(talgorithm);
                    }
                    else {
                        zone = parser.MakeSourceZone(tordering);
                    }
                    string msg = IlrMessages.Format("messages.Task.28", shortName);
                    IlrSourceSupport supp = MakeSupport(parser);
                    parser.support = supp;
                    IlrParserError err = new IlrParserError(zone, msg, supp, this);
                    err.errorPlace = LocationKind.ORDERING;
                    parser.reporter.InsertError(err);
                }
                if (agendaFilter != null || agendaFilterActions != null) {
                    IlrSourceZone zone = parser.MakeSourceZone(tagendafilter);
                    string msg = IlrMessages.Format("messages.Task.29", shortName);
                    IlrSourceSupport supp = MakeSupport(parser);
                    parser.support = supp;
                    IlrParserError err = new IlrParserError(zone, msg, supp, this);
                    err.errorPlace = LocationKind.AGENDAFILTER;
                    parser.reporter.InsertError(err);
                }
                if (iteratorExpr != null && matchOnExpr == null && matchOnClasses == null) {
                    IlrSourceZone zone = parser.MakeSourceZone(titerator);
                    string msg = IlrMessages.Format("messages.Task.30", shortName);
                    IlrSourceSupport supp = MakeSupport(parser);
                    parser.support = supp;
                    IlrParserError err = new IlrParserError(zone, msg, supp, this);
                    err.errorPlace = LocationKind.ITERATOR;
                    parser.reporter.InsertError(err);
                    // Returns right after the iterator error; it is the last check in this branch.
                    return;
                }
            }
            else if (algorithm == 0) {
                if (iteratorExpr != null) {
                    IlrSourceZone zone = parser.MakeSourceZone(titerator);
                    string msg = IlrMessages.Format("messages.Task.32", shortName);
                    IlrSourceSupport supp = MakeSupport(parser);
                    parser.support = supp;
                    IlrParserError err = new IlrParserError(zone, msg, supp, this);
                    err.errorPlace = LocationKind.ITERATOR;
                    parser.reporter.InsertError(err);
                }
                if (matchOnExpr != null || matchOnClasses != null) {
                    IlrSourceZone zone = parser.MakeSourceZone(tmatchOn);
                    string msg = IlrMessages.Format("messages.Task.33", shortName);
                    IlrSourceSupport supp = MakeSupport(parser);
                    parser.support = supp;
                    IlrParserError err = new IlrParserError(zone, msg, supp, this);
                    err.errorPlace = LocationKind.MATCHKEYWORD;
                    parser.reporter.InsertError(err);
                }
            }
        }

        /// <summary>
        /// Appends a space and the suffix to every error from index from onward. For example, "X"
        /// becomes "X suffix".
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void UpdateErrorsMessage(IlrErrorReporter reporter, int from, IList errors, string msgSuffix) 
        {
            for (int i = from; i < errors.Count; i++) {
                IlrParserError parserError = (IlrParserError)errors[i];
                reporter.UpdateErrorMessage(parserError, parserError.message + " " + msgSuffix);
            }
        }

        /// <summary>
        /// Reports message at the token's zone, tagged with errorPlace. It also stores a fresh
        /// source support on the parser as its current support.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void GenerateErrorMsg(
            IlrRulesetParser parser, 
            Token token, 
            string message, 
            int errorPlace) 
        {
            IlrSourceZone zone = parser.MakeSourceZone(token);
            IlrSourceSupport supp = MakeSupport(parser);
            parser.support = supp;
            IlrParserError err = new IlrParserError(zone, message, supp, this);
            err.errorPlace = errorPlace;
            parser.reporter.InsertError(err);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string KindToString() {
            return "task";
        }

        /// <summary>
        /// Function factory that accepts any of several return types and remembers which one a
        /// returned value fitted. It is used only for a selector without a rule variable, whose
        /// body may return a rule array or a collection.
        /// </summary>
        [Serializable]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal class IlrMultipleFunctionFactory:IlrFunctionFactory {
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal IlrReflectClass[] multipleReturnTypes;
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal IlrReflectClass matchingType;

            [EditorBrowsable(EditorBrowsableState.Never)]
            internal IlrMultipleFunctionFactory(IlrReflect reflect, string name, IlrPackageFactory pkgF, params IlrReflectClass[] returnTypes) : base(reflect, pkgF, name) {
                matchingType = null;
                multipleReturnTypes = returnTypes;
            }

            /// <summary>
            /// Builds a return statement only when the value's type matches one of the accepted
            /// types; otherwise it returns null.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override IlrStatement CreateReturnStatement(IlrValue returnValue) {
                IlrReflectClass rt = returnValue.GetReflectType();
                if (MatchReturnType(rt)) {

                    return new IlrReturnStatement(returnValue);
                }
                else {
                    return null;
                }
            }

            /// <summary>
            /// Tries the accepted types in the given order and records the first one applicable to
            /// returnType. Each successful call overwrites matchingType, so it holds the type of
            /// the latest matching return. Every accepted type is cast to IlrType.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override bool MatchReturnType(IlrReflectClass returnType) {
                for (int number = multipleReturnTypes.Length, i = 0; i < number; i++) {
                    IlrReflectClass type = multipleReturnTypes[i];
                    if (((IlrType)type).IsApplicable(returnType)) {
                        matchingType = type;
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// Null until some return value has matched an accepted type.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal IlrReflectClass GetMatchingType() {
                return matchingType;
            }
        }

        /// <summary>Kinds of task: not yet known, rule task, function task, flow task.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static class Type {
            /// <summary>
            /// Used only as a transient value in the constructor; the type argument replaces it.
            /// </summary>
            public const int UNDEF = 0;
            public const int RULE = 1;
            public const int FUNCTION = 2;
            public const int FLOW = 3;
        }

        /// <summary>Rule ordering of a rule task (dynamic, literal, sorted); dynamic by default.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static class Ordering {
            /// <summary>
            /// ExploreFirstPass does not check ordering; CheckRuleTaskConsistency reports this
            /// value as an error when algorithm is 1.
            /// </summary>
            public const int DEFAULT = 0;
        }

        /// <summary>Firing mode of a rule task (rule, allrules); all rules by default.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static class Firing {
            /// <summary>
            /// Initial firing value set by the constructor and forwarded unchanged unless SetFiring
            /// is called.
            /// </summary>
            public const int DEFAULT = 1;
        }
    }
}
