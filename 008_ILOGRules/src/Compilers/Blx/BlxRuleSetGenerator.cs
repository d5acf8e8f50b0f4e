/*
 * Translates BLX rule elements into IRL by driving the compiler environment's rule-set builder,
 * which receives operands before the operator or call that consumes them. Generate and
 * GenerateRule handle whole rules, while GenerateConditions and GenerateActions wrap a lone
 * Conditions or Actions fragment in a new Rule element and emit only that part. Each entry point
 * stores the environment, the rule element and a CodeGeneratorContext built from it in instance
 * fields. It then walks the context's conditions and actions through the Build methods and clears
 * those fields at the end, so one instance must not generate two rules at the same time.
 */
namespace ILOG.Rules.Compilers.Blx {
    using System;
    using System.Xml;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;

    using ILOG.Rules.Compilers;
    using ILOG.Rules.Xml;
    using ILOG.Rules.BusinessModel;

    /// <summary>
    /// This class is a IrlGenerator that generates IRL from BLX.
    /// It can handle BLX variables, matching types translation, and
    /// conditions.
    /// </summary>
    public class BlxRuleSetGenerator : IRuleSetGenerator {
        /// <summary>
        /// Per-call state: each entry point sets it and DisposeTemporaryResources nulls it, so the
        /// Build methods can only run between those two points.
        /// </summary>
        private CompilerEnvironment _env;
        /// <summary>
        /// The rule element being translated, or the synthetic Rule wrapper built by
        /// GenerateConditions and GenerateActions.
        /// </summary>
        private XmlElement _rule;
        /// <summary>
        /// Variable that a Priority member in a path reads. It starts as PriorityVariable and
        /// BuildPriorityBinding replaces it with the binding's identifier. That happens inside
        /// BuildConditions, so before any action is built.
        /// </summary>
        private string _priorityName;
        /// <summary>
        /// Holds the condition and action lists, the node-to-variable maps and the in-evaluate set
        /// derived from the current rule; every Build method reads it.
        /// </summary>
        private CodeGeneratorContext _context;
        /// <summary>
        /// Paired stacks of foreach variable names and their aliases, pushed and popped together.
        /// Both are non-null only while BuildActions runs, which is how BuildPath tells whether it
        /// is inside actions.
        /// </summary>
        private Stack<string> _localVariables;
        private Stack<string> _localVariableAlias;
        /// <summary>
        /// These two flags decide whether extended members that use the rule context get the
        /// "context" variable and the "instance" variable, or null in their place. Conditions set
        /// engine on and instance off; actions take the instance flag from their caller.
        /// </summary>
        private bool _engineArgument;
        private bool _instanceArgument;
        /// <summary>
        /// Full name of the utility type that hosts the runtime ConvertFromString helper called by
        /// BuildValue.
        /// </summary>
        private static readonly string BomTypeFullName = typeof(ILOG.Rules.Compilers.IrlUtilities).FullName;

        /// <summary>
        /// Variable name used for rule priority in evaluation and actions.
        /// </summary>
        public const string PriorityVariable = "var_Priority";

        /// <summary>
        /// Creates a new <see cref="BlxRuleSetGenerator"/>.
        /// </summary>
        public BlxRuleSetGenerator() : base() {}

        /// <summary>
        /// Prepares the rule-set.
        /// </summary>
        /// <param name="env">Compiler environment</param>
        /// <param name="input">XML definition of the rule-set</param>
        public void Prepare(CompilerEnvironment env, XmlElement input) {
            // Nothing to do
        }

        /// <summary>
        /// Generates IRL from BLX.
        /// </summary>
        /// <param name="env">Compiler environment</param>
        /// <param name="input">XML definition of the rule set's part to generate</param>
        public void Generate(CompilerEnvironment env, XmlElement input) {
            // A Rule element is translated directly; any other element is treated as a container
            // whose Rule children are each translated in document order.
            if (input.LocalName == "Rule") {
                GenerateRule(env, input);
                // After its IRL is emitted, each rule is also recorded in the environment's
                // compiled list as a Rule with a null first argument and the properties built from
                // the BLX element.
                Rule compiledRule = new Rule(null, env.RuleModel.PropertiesBuilder.CreateProperties(input));
                env.CompiledRules.Add(compiledRule);
            } else {
                foreach( XmlElement rule in input.ElementsNS("Rule")) {
                    GenerateRule(env, rule);
                    Rule compiledRule = new Rule(null, env.RuleModel.PropertiesBuilder.CreateProperties(rule));
                    env.CompiledRules.Add(compiledRule);
                }
            }
        }

        /// <summary>
        /// Generates the IRL rule for a BLX rule element.
        /// </summary>
        /// <param name="env">Compiler environemnt.</param>
        /// <param name="rule">The BLX rule element.</param>
        public void GenerateRule(CompilerEnvironment env, XmlElement rule) {
            // Blx to rule-text transition
            if (rule.Element("Actions") == null) {
                // rule doesn't have actions, transform it from text
                CultureInfo annotationLocale = XmlRuleUtilities.GetRuleArtifactLocale(rule);
                // A rule without an Actions element is first rebuilt from its text. A converter
                // set up for the rule's locale parses it with that locale's parser, and the
                // resulting syntax tree is written back into the same element, so the steps below
                // work on structured BLX.
                BlxConverterService serv = new BlxConverterService(annotationLocale);
                serv.BusinessObjectModel = env.BusinessObjectModel;
                serv.RuleModel = env.RuleModel;
                serv.Parser = env.GetRuleParser(annotationLocale, "ILOG/Rules/Brl/Bal60/bal");
                ConversionResult result = serv.ConvertRule(rule);
                serv.BlxConverter.FromSyntaxTree(result.TextSyntaxTree, rule);
            }

            // State is assigned after any conversion. The priority name is reset here because
            // DisposeTemporaryResources nulled it at the end of the previous call.
            _env = env;
            _rule = rule;
            _priorityName = PriorityVariable;

            // The context is built from the element as it stands after the conversion above, so
            // converted rules yield their conditions and actions here.
            CodeGeneratorContextBuilder builder = new CodeGeneratorContextBuilder();
            _context = builder.BuildContext(rule, _env.BusinessObjectModel);

            // create the rule in the rule set builder
            XmlElement props = rule.Element("Properties");
            // The rule is named by its RawName property when present, otherwise by a name derived
            // from its Uuid. In that case the Uuid text must parse as a GUID or the Guid
            // constructor throws FormatException. The Properties element is dereferenced without a
            // check, so it must exist.
            XmlElement name = props.Element("RawName", "http://schemas.ilog.com/Rules/1.1/Properties");
            if (name != null) {
                _env.RuleSetBuilder.StartRule(name.InnerText);
            } else {
                XmlElement uuid = props.Element("Uuid", "http://schemas.ilog.com/Rules/1.1/Properties");
                _env.RuleSetBuilder.StartRule(IrlUtilities.GetRuleNameFromGuid(new Guid(uuid.InnerText)));
            }

            // 1 - building rule-level properties
            BuildProperties();

            // 2 - building rule conditions
            BuildConditions();

            // 3 - building rule evaluation, "in-evaluate"
            BuildEvaluate();

            // 4 - building rule priority
            BuildPriority();

            // 5 - building then and else actions
            BuildActions();

            // The else block is emitted only when the context holds else actions, so a rule
            // without them gets no empty else.
            if (_context.ElseActions.Count > 0) {
            BuildElseStatements();
            }
            // end rule
            _env.RuleSetBuilder.EndRule();

            DisposeTemporaryResources();
        }

        /// <summary>
        /// Generates the IRL rule conditions for a BLX conditions element.
        /// </summary>
        /// <param name="env">Compiler environment.</param>
        /// <param name="conditions">The BLX element containing the conditon.</param>
        public void GenerateConditions(CompilerEnvironment env, XmlElement conditions) {
            // The conditions fragment is deep-copied into a new document under a Rule root in the
            // rule-language namespace, so CodeGeneratorContextBuilder sees the same shape it gets
            // for a full rule.
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<Rule xmlns='http://schemas.ilog.com/Rules/7.0/RuleLanguage'/>");
            XmlElement ruleElement = doc.DocumentElement;
            ruleElement.AppendChild(doc.ImportNode(conditions, true));

            _rule = ruleElement;
            _env = env;
            _priorityName = PriorityVariable;

            CodeGeneratorContextBuilder builder = new CodeGeneratorContextBuilder();
            _context = builder.BuildContext(ruleElement, env.BusinessObjectModel);

            // Only the test expression is emitted (inTests true), with no rule, pattern or
            // evaluate clause around it.
            BuildConditions(_rule.Element("Conditions"), true);

            DisposeTemporaryResources();
        }

        /// <summary>
        /// Generates the IRL function for one BLX rule action.
        /// </summary>
        /// <param name="env">Compiler environment.</param>
        /// <param name="actions">The BLX element define the action to generate.</param>
        public void GenerateActions(CompilerEnvironment env, XmlElement actions) {
            // Same wrapping as GenerateConditions, here applied to an actions fragment.
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<Rule xmlns='http://schemas.ilog.com/Rules/7.0/RuleLanguage'/>");
            XmlElement ruleElement = doc.DocumentElement;
            ruleElement.AppendChild(doc.ImportNode(actions, true));

            _rule = ruleElement;
            _env = env;
            _priorityName = PriorityVariable;

            CodeGeneratorContextBuilder builder = new CodeGeneratorContextBuilder();
            _context = builder.BuildContext(ruleElement, env.BusinessObjectModel);

            // Actions are emitted without then brackets and with the instance argument off, so
            // extended members that use the rule context receive null for the instance.
            BuildActions(false, false);

            DisposeTemporaryResources();
        }

        /// Termination
        private void DisposeTemporaryResources() {
            // Clears the per-call references. The foreach stacks are managed by BuildActions, and
            // the two argument flags are set anew by BuildConditions and BuildActions.
            _rule = null;
            _env = null;
            _priorityName = null;
            _context = null;
        }

        /// <summary>
        /// Copies the rule's Uuid, decision-table link and activation state into IRL rule
        /// properties. The Uuid element must exist, since its InnerText is read without a check.
        /// </summary>
        private void BuildProperties() {
            XmlElement props = XmlUtilities.GetChildElement(_rule, "Properties");
            XmlElement uuid = XmlUtilities.GetChildElement(props, "Uuid", "http://schemas.ilog.com/Rules/1.1/Properties");
            string uuidAttr = uuid.InnerText;

            // An empty Uuid text writes no property.
            if (uuidAttr != string.Empty)
                _env.RuleSetBuilder.Property("Uuid", uuidAttr);

            // A decision table row names its table, so that a loaded rule set knows its rows.
            XmlElement dtUuid = XmlUtilities.GetChildElement(props, "DtUuid", "http://schemas.ilog.com/Rules/1.1/Properties");
            if (dtUuid != null)
                _env.RuleSetBuilder.Property("DtUuid", dtUuid.InnerText);

            XmlElement active = XmlUtilities.GetChildElement(props, "Active", "http://schemas.ilog.com/Rules/1.1/Properties");
            // Only an Active value of false, in any letter case, writes activation false; a
            // missing element or any other text leaves activation unset.
            if (active != null && active.InnerText.ToLower() == "false")
                _env.RuleSetBuilder.Property("activation", false);
        }

        /// <summary>
        /// Emits the rule priority as a constant or a variable, followed by Priority(). A priority
        /// binding among the conditions takes precedence over the Priority property. For example, a
        /// property of "10" with no binding emits Constant 10, while a binding emits the context's
        /// priority variable instead. The property text is trimmed and parsed with int.Parse, so
        /// non-integer text throws.
        /// </summary>
        private void BuildPriority() {
            XmlElement props = XmlUtilities.GetChildElement(_rule, "Properties");
            XmlElement priority = XmlUtilities.GetChildElement(props, "Priority", "http://schemas.ilog.com/Rules/1.1/Properties");

            // try to get it from properties
            string priorityExpress = null;
            bool priorityValue = true;
            if (priority != null)
                priorityExpress = priority.InnerText.Trim();

            // try to get from PriorityCondition
            foreach (CodeGeneratorContext.Condition c in _context.Conditions) {
                if (c.type == CodeGeneratorContext.ConditionType.PriorityBinding) {
                    priorityExpress = _context.PriorityName;
                    priorityValue = false;
                    break;
                }
            }

            // With neither a property nor a binding, the rule gets no priority statement.
            if (priorityExpress != null) {
                if (priorityValue)
                    _env.RuleSetBuilder.Constant("System.Int32", int.Parse(priorityExpress));
                else
                    _env.RuleSetBuilder.Variable(GetVariableName(priorityExpress));
                _env.RuleSetBuilder.Priority();
            }
        }

        /// <summary>
        /// Supplies the text for a RuleName member in paths: the Name property when present,
        /// otherwise an empty string.
        /// </summary>
        private string GetRuleName() {
            XmlElement props = XmlUtilities.GetChildElement(_rule, "Properties");
            XmlElement name = XmlUtilities.GetChildElement(props, "Name", "http://schemas.ilog.com/Rules/1.1/Properties");

            if (name != null)
                return name.InnerText;
            return "";
        }

        /// <summary>
        /// Emits the rule's patterns in context order. It first adds a leading pattern that binds
        /// the engine object as "context" from the variable "context". That pattern is added when
        /// there are no conditions, when the first condition is an expression or priority binding
        /// (these emit evaluate clauses, not patterns), or when in-evaluate tests exist and no
        /// condition is Simple.
        /// </summary>
        private void BuildConditions() {
            // In condition code, extended members receive the engine but never the instance.
            this._engineArgument = true;
            this._instanceArgument = false;
            CodeGeneratorContext.ConditionCollection conds = this._context.Conditions;
            bool addInitial = conds.Count == 0;
            if (!addInitial) {
                CodeGeneratorContext.Condition cond = conds[0];
                if (cond.type == CodeGeneratorContext.ConditionType.ExpressionBinding || cond.type == CodeGeneratorContext.ConditionType.PriorityBinding)
                    addInitial = true;
                else if (_context.InEvaluateConditions.Count > 0) {
                    // With in-evaluate tests, the decision depends on the whole list. For
                    // [Collect, Simple], this check sets the flag and the loop below clears it on
                    // finding the Simple; for [Collect, Exists], the flag stays set.
                    if (cond.type != CodeGeneratorContext.ConditionType.Simple)
                        addInitial = true;
                    foreach (CodeGeneratorContext.Condition test in _context.Conditions) {
                        if (test.type == CodeGeneratorContext.ConditionType.Simple) {
                            addInitial = false;
                            break;
                        }
                    }
                }
            }
            if (addInitial) {
                _env.RuleSetBuilder.StartSimpleCondition("context", "ILOG.Rules.RuleEngineBase");
                _env.RuleSetBuilder.StartFromClause();
                _env.RuleSetBuilder.Variable("context");
                _env.RuleSetBuilder.EndFromClause();
                _env.RuleSetBuilder.EndSimpleCondition();
            }

            // Each condition kind maps to one builder construct; kinds not listed in the switch
            // are skipped.
            foreach (CodeGeneratorContext.Condition cond in _context.Conditions) {
                switch (cond.type) {
                case CodeGeneratorContext.ConditionType.Simple:
                    BuildSimpleCondition(cond);
                    break;
                case CodeGeneratorContext.ConditionType.Collect:
                    BuildCollectCondition(cond);
                    break;
                case CodeGeneratorContext.ConditionType.Not:
                    BuildNotCondition(cond);
                    break;
                case CodeGeneratorContext.ConditionType.Exists:
                    BuildExistsCondition(cond);
                    break;
                case CodeGeneratorContext.ConditionType.ExpressionBinding:
                    BuildExpressionBinding(cond);
                    break;
                case CodeGeneratorContext.ConditionType.PriorityBinding:
                    BuildPriorityBinding(cond);
                    break;
                }
            }
        }

        /// <summary>
        /// Builds a pattern that binds the condition's variable to objects of its pattern type.
        /// Tests come in this order: matching predicates, exclusion tests against earlier patterns
        /// (only when there is no from-source), the condition's own tests, and finally its in/from
        /// source.
        /// </summary>
        private void BuildSimpleCondition(CodeGeneratorContext.Condition cond) {
            _env.RuleSetBuilder.StartSimpleCondition(this.GetVariableName(cond.identifier), GetTypeTranslation(cond.patternType));
            BuildMatchingCriteria(cond.patternType);
            if (cond.fromNode == null)
                BuildExclusionTests(cond);
            if (cond.testNode != null)
                BuildConditions(cond.testNode, true);
            BuildTargetStatement(cond);
            _env.RuleSetBuilder.EndSimpleCondition();
        }

        /// <summary>
        /// Collects matching objects into the condition's variable. Inside the collect element, the
        /// matching predicates and tests apply to each element. The cardinality check added after
        /// BuildTargetStatement applies to the collection itself, reached as "this".
        /// </summary>
        private void BuildCollectCondition(CodeGeneratorContext.Condition cond) {
            _env.RuleSetBuilder.StartCollectCondition(GetVariableName(cond.identifier));
            _env.RuleSetBuilder.StartCollectElement(GetTypeTranslation(cond.patternType));
            BuildMatchingCriteria(cond.patternType);
            if (cond.testNode != null)
                BuildConditions(cond.testNode, true);
            _env.RuleSetBuilder.EndCollectElement();

            BuildTargetStatement(cond);

            // whereNode is either a One or AtMostOne element, compared against 1, or a count value
            // whose parent element name picks the comparison. For a value of 3 under
            // AtLeastCondition, this gives this.Count >= (int)3.
            XmlElement cardinalityCondition = cond.whereNode;
            if (cardinalityCondition != null) {
                if (cardinalityCondition.LocalName == "OneCondition") {
                    _env.RuleSetBuilder.Variable("this");
                    _env.RuleSetBuilder.Property("Count");
                    _env.RuleSetBuilder.Constant("System.Int32", 1);
                    _env.RuleSetBuilder.EqualTest();
                } else if (cardinalityCondition.LocalName == "AtMostOneCondition") {
                    _env.RuleSetBuilder.Variable("this");
                    _env.RuleSetBuilder.Property("Count");
                    _env.RuleSetBuilder.Constant("System.Int32", 1);
                    _env.RuleSetBuilder.LessOrEqualTest();
                } else {
                    _env.RuleSetBuilder.Variable("this");
                    _env.RuleSetBuilder.Property("Count");
                    BuildArgument(cardinalityCondition);
                    _env.RuleSetBuilder.Cast("System.Int32");
                    switch (cardinalityCondition.ParentNode.LocalName) {
                    case "CountCondition":
                        _env.RuleSetBuilder.EqualTest();
                        break;
                    case "AtLeastCondition":
                        _env.RuleSetBuilder.GreaterOrEqualTest();
                        break;
                    case "AtMostCondition":
                        _env.RuleSetBuilder.LessOrEqualTest();
                        break;
                    case "MoreCondition":
                        _env.RuleSetBuilder.GreaterThanTest();
                        break;
                    case "LessCondition":
                        _env.RuleSetBuilder.LessThanTest();
                        break;
                    }
                }
            }
            _env.RuleSetBuilder.EndCollectCondition();
        }

        /// <summary>
        /// Emits a negated pattern of the condition's type. It goes through the same matching, test
        /// and source steps as a simple pattern, but binds no variable and adds no exclusion tests.
        /// </summary>
        private void BuildNotCondition(CodeGeneratorContext.Condition cond) {
            _env.RuleSetBuilder.StartNotCondition(GetTypeTranslation(cond.patternType));
            BuildMatchingCriteria(cond.patternType);
            if (cond.testNode != null)
                BuildConditions(cond.testNode, true);
            BuildTargetStatement(cond);
            _env.RuleSetBuilder.EndNotCondition();
        }

        /// <summary>
        /// Emits an existence pattern of the condition's type, with the same matching, test and
        /// source steps as a negated pattern.
        /// </summary>
        private void BuildExistsCondition(CodeGeneratorContext.Condition cond) {
            _env.RuleSetBuilder.StartExistsCondition(GetTypeTranslation(cond.patternType));
            BuildMatchingCriteria(cond.patternType);
            if (cond.testNode != null)
                BuildConditions(cond.testNode, true);
            BuildTargetStatement(cond);
            _env.RuleSetBuilder.EndExistsCondition();
        }

        /// <summary>
        /// Binds the result of a value, path or condition expression to the condition's variable
        /// inside an evaluate clause. The declared type is read from the Type attribute of the
        /// element found before the expression's BindingType element. Numeric declared types get a
        /// cast, so an integer literal bound as a decimal is cast to the decimal type before
        /// binding.
        /// </summary>
        private void BuildExpressionBinding(CodeGeneratorContext.Condition cond) {
            _env.RuleSetBuilder.StartEvaluate();
            XmlElement elt = cond.testNode;
            switch (elt.LocalName) {
            case "Value":
                BuildValue(elt);
                break;
            case "Path":
                BuildPath(elt);
                break;
            case "Conditions":
                BuildConditions(elt, true);
                break;
            }
            XmlElement bindingType = XmlUtilities.GetPreviousSiblingElement(XmlUtilities.GetParentElement(elt, "BindingType"));
            BomType returnType = BomUtilities.FindReferencedType(_env.BusinessObjectModel, bindingType.GetAttribute("Type", ""));
            if (returnType.TypeRef.IsNumericType) {
                _env.RuleSetBuilder.Cast(returnType.FullName);
            }
            _env.RuleSetBuilder.Binding(GetVariableName(cond.identifier));
            _env.RuleSetBuilder.EndEvaluate();
        }

        /// <summary>
        /// Binds the priority, as an Int32, to the condition's variable in an evaluate clause. A
        /// literal held in cond.property is parsed with int.Parse; otherwise a value or path is
        /// emitted and cast. Storing the identifier in _priorityName makes later Priority members
        /// in paths read this variable.
        /// </summary>
        private void BuildPriorityBinding(CodeGeneratorContext.Condition cond) {
            _env.RuleSetBuilder.StartEvaluate();
            if (cond.property != null) {
                _env.RuleSetBuilder.Constant("System.Int32", int.Parse(cond.property));
            } else {
                XmlElement elt = cond.testNode;
                switch (elt.LocalName) {
                case "Value":
                    BuildValue(elt);
                    break;
                case "Path":
                    BuildPath(elt);
                    break;
                }
                _env.RuleSetBuilder.Cast("System.Int32");
            }
            _env.RuleSetBuilder.Binding(GetVariableName(cond.identifier));
            _env.RuleSetBuilder.EndEvaluate();
            _priorityName = cond.identifier;
        }

        // Works with BomType
        private void BuildMatchingCriteria(BomType t) {
            // Applies the type's matching predicate to the pattern object "this", then walks up
            // BaseType adding each ancestor's predicate as well. An extended predicate is preceded
            // by its context arguments. If the type itself has no matching or no predicate, the
            // method returns before looking at any ancestor.
            BomTypeMatching matching = t.GetMatching();
            if (matching == null) {
                return;
            }
            BomRuntimeMember rm = matching.Predicate;
            if (rm == null) {
                return;
            }
            BuildContextArguments(rm);
            _env.RuleSetBuilder.Variable("this");
            BuildMemberCall(rm);
            for (BomType parent = t.BaseType; parent != null; parent = parent.BaseType) {
                matching = parent.GetMatching();
                if (matching != null) {
                    rm = matching.Predicate;
                    if (rm != null) {
                        BuildContextArguments(rm);
                        _env.RuleSetBuilder.Variable("this");
                        BuildMemberCall(rm);
                    }
                }
            }
        }

        /// <summary>
        /// Adds this != v for each earlier Simple pattern variable v whose type is assignable to or
        /// from this pattern's type, so one object cannot fill both patterns. For patterns Customer
        /// a and Customer b, the second gets this != a, while unrelated types get no test. The scan
        /// stops at the current condition or at the first non-Simple condition.
        /// </summary>
        private void BuildExclusionTests(CodeGeneratorContext.Condition cond) {
            BomType t = cond.patternType;
            if (t == null) {
                return;
            }
            foreach (CodeGeneratorContext.Condition test in _context.Conditions) {
                if (test == cond || test.type != CodeGeneratorContext.ConditionType.Simple)
                    break;
                if (test.patternType != null) {
                    if (test.patternType.IsAssignableFrom(t) || t.IsAssignableFrom(test.patternType)) {
                        _env.RuleSetBuilder.Variable("this");
                        _env.RuleSetBuilder.Variable(GetVariableName(test.identifier));
                        _env.RuleSetBuilder.NotEqualTest();
                    }
                }
            }
        }
        /// <summary>
        /// Emits the pattern's source. An explicit in-path or from-path from the BLX comes first.
        /// The type's matching can then add a from-clause built from its matching method, or an
        /// in-clause whose method result is combined with each ancestor type's in-method. Each
        /// matching-method parameter is filled with the implicit variable of its parameter type.
        /// </summary>
        private void BuildTargetStatement(CodeGeneratorContext.Condition cond) {
            if (cond.inNode != null) {
                _env.RuleSetBuilder.StartInClause();
                BuildPath(cond.inNode);
                _env.RuleSetBuilder.EndInClause();
            } else if (cond.fromNode != null) {
                _env.RuleSetBuilder.StartFromClause();
                BuildPath(cond.fromNode);
                _env.RuleSetBuilder.EndFromClause();
            }
            // patternType must be non-null here, since GetMatching is called on it without a
            // check.
            BomType t = cond.patternType;
            BomTypeMatching matching = t.GetMatching();
            if (matching == null) {
                return;
            }
            BomTypeMatching.FromStatement From = matching.From;
            if (From != null) {
                _env.RuleSetBuilder.StartFromClause();
                BomRuntimeMember rm = From.MatchingMethod;
                BuildContextArguments(rm);
                for (int i = 0; i < rm.Parameters.Count; i++) {
                    _env.RuleSetBuilder.Variable(GetImplicitVariableName(rm.Parameters[i].TypeRef.Type));
                }
                BuildMemberCall(rm);
                _env.RuleSetBuilder.EndFromClause();
                // A matching from-clause ends the method, so in-clauses are not considered for
                // that type.
                return;
            }
            BomTypeMatching.InStatement In = matching.In;
            if (In == null) {
                return;
            }
            _env.RuleSetBuilder.StartInClause();
            BomRuntimeMember r = In.MatchingMethod;
            BuildContextArguments(r);
            for (int j = 0; j < r.Parameters.Count; j++) {
                _env.RuleSetBuilder.Variable(GetImplicitVariableName(r.Parameters[j].TypeRef.Type));
            }
            BuildMemberCall(r);
            for (BomType parent = t.BaseType; parent != null; parent = parent.BaseType) {
                matching = parent.GetMatching();
                if (matching != null) {
                    In = matching.In;
                    if (In != null) {
                        r = In.MatchingMethod;
                        BuildContextArguments(r);
                        for (int j = 0; j < r.Parameters.Count; j++) {
                            _env.RuleSetBuilder.Variable(GetImplicitVariableName(r.Parameters[j].TypeRef.Type));
                        }
                        BuildMemberCall(r);
                        // Each ancestor's collection is combined with the running result through a
                        // two-argument static Intersect call on the utility type.
                        _env.RuleSetBuilder.StaticMethodCall("Intersect", 2, typeof(ILOG.Rules.Compilers.IrlUtilities).FullName);
                    }
                }
            }
            _env.RuleSetBuilder.EndInClause();
        }

        #region Generation of the evaluate statement
        /// <summary>
        /// Emits one evaluate clause for tests that are checked after the patterns. It walks the
        /// whole Conditions tree again with inTests false: the *InEvaluate builders emit only for
        /// conditions in InEvaluateConditions, and NeedOperator decides which connectors apply.
        /// </summary>
        private void BuildEvaluate() {
            if (_context.InEvaluateConditions.Count == 0)
                return;
            _env.RuleSetBuilder.StartEvaluate();
            XmlElement node = XmlUtilities.GetChildElement(_rule, "Conditions");
            BuildConditions(node, false);
            _env.RuleSetBuilder.EndEvaluate();
        }

        /// <summary>
        /// Tests the collection that VariablesNodes binds to this exists node for Count &gt; 0. A
        /// node whose enclosing Condition is not in the in-evaluate set emits nothing.
        /// </summary>
        private void BuildExistsInEvaluate(XmlElement exists) {
            XmlElement cond = XmlUtilities.GetParentElement(exists, "Condition");
            if (_context.InEvaluateConditions.Contains(cond)) {
                _env.RuleSetBuilder.Variable(GetVariableName((string) _context.VariablesNodes[exists]));
                _env.RuleSetBuilder.Property("Count");
                _env.RuleSetBuilder.Constant("System.Int32", 0);
                _env.RuleSetBuilder.GreaterThanTest();
            }
        }

        /// <summary>
        /// A not-exists node becomes Count == 0 on the collection bound to it.
        /// </summary>
        private void BuildNotInEvaluate(XmlElement not) {
            XmlElement cond = XmlUtilities.GetParentElement(not, "Condition");
            if (_context.InEvaluateConditions.Contains(cond)) {
                _env.RuleSetBuilder.Variable(GetVariableName((string) _context.VariablesNodes[not]));
                _env.RuleSetBuilder.Property("Count");
                _env.RuleSetBuilder.Constant("System.Int32", 0);
                _env.RuleSetBuilder.EqualTest();
            }
        }

        /// <summary>
        /// Compares the bound collection's Count with the CountValue argument cast to Int32. For
        /// example, a CountValue of 2 gives var.Count == (int)2.
        /// </summary>
        private void BuildCountInEvaluate(XmlElement count) {
            XmlElement cond = XmlUtilities.GetParentElement(count, "Condition");
            if (_context.InEvaluateConditions.Contains(cond)) {
                XmlElement value = XmlUtilities.GetChildElement(count, "CountValue");
                _env.RuleSetBuilder.Variable(GetVariableName((string) _context.VariablesNodes[count]));
                _env.RuleSetBuilder.Property("Count");
                BuildArgument(value);
                _env.RuleSetBuilder.Cast("System.Int32");
                _env.RuleSetBuilder.EqualTest();
            }
        }

        /// <summary>
        /// Same shape as the count test, with &gt;= against the CountValue.
        /// </summary>
        private void BuildAtLeastInEvaluate(XmlElement atleast) {
            XmlElement cond = XmlUtilities.GetParentElement(atleast, "Condition");
            if (_context.InEvaluateConditions.Contains(cond)) {
                XmlElement value = XmlUtilities.GetChildElement(atleast, "CountValue");
                _env.RuleSetBuilder.Variable(GetVariableName((string) _context.VariablesNodes[atleast]));
                _env.RuleSetBuilder.Property("Count");
                BuildArgument(value);
                _env.RuleSetBuilder.Cast("System.Int32");
                _env.RuleSetBuilder.GreaterOrEqualTest();
            }
        }

        /// <summary>
        /// Same shape, with &lt;= against the CountValue.
        /// </summary>
        private void BuildAtMostInEvaluate(XmlElement atmost) {
            XmlElement cond = XmlUtilities.GetParentElement(atmost, "Condition");
            if (_context.InEvaluateConditions.Contains(cond)) {
                XmlElement value = XmlUtilities.GetChildElement(atmost, "CountValue");
                _env.RuleSetBuilder.Variable(GetVariableName((string) _context.VariablesNodes[atmost]));
                _env.RuleSetBuilder.Property("Count");
                BuildArgument(value);
                _env.RuleSetBuilder.Cast("System.Int32");
                _env.RuleSetBuilder.LessOrEqualTest();
            }
        }

        /// <summary>
        /// At most one becomes Count &lt;= 1 on the bound collection.
        /// </summary>
        private void BuildAtMostOneInEvaluate(XmlElement atmostone) {
            XmlElement cond = XmlUtilities.GetParentElement(atmostone, "Condition");
            if (_context.InEvaluateConditions.Contains(cond)) {
                _env.RuleSetBuilder.Variable(GetVariableName((string) _context.VariablesNodes[atmostone]));
                _env.RuleSetBuilder.Property("Count");
                _env.RuleSetBuilder.Constant("System.Int32", 1);
                _env.RuleSetBuilder.LessOrEqualTest();
            }
        }

        /// <summary>
        /// Exactly one becomes Count == 1 on the bound collection.
        /// </summary>
        private void BuildOneInEvaluate(XmlElement one) {
            XmlElement cond = XmlUtilities.GetParentElement(one, "Condition");
            if (_context.InEvaluateConditions.Contains(cond)) {
                _env.RuleSetBuilder.Variable(GetVariableName((string) _context.VariablesNodes[one]));
                _env.RuleSetBuilder.Property("Count");
                _env.RuleSetBuilder.Constant("System.Int32", 1);
                _env.RuleSetBuilder.EqualTest();
            }
        }

        /// <summary>
        /// Same shape as the count test, with &gt; against the CountValue.
        /// </summary>
        private void BuildMoreInEvaluate(XmlElement more) {
            XmlElement cond = XmlUtilities.GetParentElement(more, "Condition");
            if (_context.InEvaluateConditions.Contains(cond)) {
                XmlElement value = XmlUtilities.GetChildElement(more, "CountValue");
                _env.RuleSetBuilder.Variable(GetVariableName((string) _context.VariablesNodes[more]));
                _env.RuleSetBuilder.Property("Count");
                BuildArgument(value);
                _env.RuleSetBuilder.Cast("System.Int32");
                _env.RuleSetBuilder.GreaterThanTest();
            }
        }

        /// <summary>
        /// Same shape as the count test, with &lt; against the CountValue.
        /// </summary>
        private void BuildLessInEvaluate(XmlElement less) {
            XmlElement cond = XmlUtilities.GetParentElement(less, "Condition");
            if (_context.InEvaluateConditions.Contains(cond)) {
                XmlElement value = XmlUtilities.GetChildElement(less, "CountValue");
                _env.RuleSetBuilder.Variable(GetVariableName((string) _context.VariablesNodes[less]));
                _env.RuleSetBuilder.Property("Count");
                BuildArgument(value);
                _env.RuleSetBuilder.Cast("System.Int32");
                _env.RuleSetBuilder.LessThanTest();
            }
        }

        /// <summary>
        /// Emits one path expression and returns whether its result type is a value type; BuildPath
        /// combines these flags to turn Equals into ==. An ArgumentList element becomes an object
        /// array, and a path without a Member emits nothing and returns false. Otherwise the
        /// Member's MemberType chooses between the rule's priority or name, implicit, local and
        /// foreach variables, rule-set parameters, and, by default, a business-model member call.
        /// </summary>
        private bool BuildPath(XmlElement path) {
            if (path.LocalName == "ArgumentList") {
                BuildArgumentList(path);
                return false;
            }
            bool valueType = false;
            XmlElement member = XmlUtilities.GetChildElement(path, "Member");
            if (member == null)
                return valueType;
            // The Type attribute must resolve to a type, because IsValueType is read without a
            // null check.
            BomType type = BomUtilities.FindReferencedType(_env.BusinessObjectModel, member.GetAttribute("Type", ""));
            valueType = type.IsValueType;
            switch (member.GetAttribute("MemberType", "")) {
            case "Property":
                switch (member.InnerText) {
                // Priority reads whichever variable _priorityName holds: the default priority
                // variable, or the identifier stored by a priority binding.
                case "Priority":
                    this._env.RuleSetBuilder.Variable(this.GetVariableName(_priorityName));
                    break;
                case "RuleName":
                    _env.RuleSetBuilder.Constant("System.String", GetRuleName());
                    break;
                }
                break;
            case "ImplicitVariable":
                _env.RuleSetBuilder.Variable(GetImplicitVariableName(type));
                break;
            case "LocalVariable":
                // Inside actions, a local variable is the innermost foreach alias; outside
                // actions, it is the member text encoded as a parameter name.
                if (_localVariables != null) {
                    _env.RuleSetBuilder.Variable(GetVariableName(_localVariableAlias.Peek()));
                } else {
                    _env.RuleSetBuilder.Variable(GetVariableIdentifier(member));
                }
                break;
            case "Variable": {
                    // Both foreach stacks are walked together from the top, so when nested loops
                    // reuse a name, the innermost alias wins. With loops over x aliased a and then
                    // b, x maps to b. A name that no loop declares falls back to the encoded
                    // member text.
                    if (_localVariables != null) {
                        string text = member.InnerText;
                        if (_localVariables.Contains(text)) {
                            Stack<string>.Enumerator varEnum = _localVariables.GetEnumerator();
                            Stack<string>.Enumerator aliasEnum = _localVariableAlias.GetEnumerator();
                            while ((varEnum.MoveNext()) && (aliasEnum.MoveNext())) {
                                if (varEnum.Current == text) {
                                    _env.RuleSetBuilder.Variable(this.GetVariableName(aliasEnum.Current));
                                    break;
                                }
                            }
                        } else {
                            _env.RuleSetBuilder.Variable(GetVariableIdentifier(member));
                        }
                    } else {
                        _env.RuleSetBuilder.Variable(GetVariableIdentifier(member));
                    }
                }
                break;
            case "Parameter":
            case "ParameterIn":
            case "ParameterOut":
            case "ParameterInOut":
                _env.RuleSetBuilder.Parameter(GetVariableIdentifier(member));
                break;
            default: {
                    // An unknown member returns false having emitted nothing. For a found member,
                    // context arguments come first, then the target. The target is the variable
                    // LocalNodes binds to the Object element, or that Object built in place, or,
                    // for an instance member without an Object, the implicit variable of its
                    // declaring type. Numeric and interface targets are cast to the declaring
                    // type.
                    BomRuntimeMember rm = _env.BusinessObjectModel.FindRuntimeMember(member.InnerText.Trim());
                    if (rm == null)
                        return false;
                    valueType = rm.DeclaredType.Type.IsValueType;
                    BuildContextArguments(rm);

                    bool needIntersect = false;
                    XmlElement target = XmlUtilities.GetChildElement(path, "Object");
                    if (target != null) {
                        string var = (string) _context.LocalNodes[target];
                        if (var == null)
                            needIntersect = BuildArgument(target);
                        else
                            _env.RuleSetBuilder.Variable(GetVariableName(var));
                    } else if (!rm.IsStatic) {
                        _env.RuleSetBuilder.Variable(GetImplicitVariableName(rm.DeclaringType));
                    }
                    if (!rm.IsStatic) {
                        if ((rm.DeclaringType.TypeRef.IsNumericType) || (rm.DeclaringType.Category == BomTypeCategory.Interface))
                            _env.RuleSetBuilder.Cast(rm.DeclaringType.FullName);
                    }
                    // Arguments are emitted in order, each cast to its parameter type when that
                    // type is numeric; count pairs argument i with parameter i.
                    int count = 0;
                    bool needIntersect2 = false;
                    for (XmlElement argument = XmlUtilities.GetChildElement(path, "Argument"); argument != null; argument = XmlUtilities.GetNextSiblingElement(argument)) {
                        needIntersect2 |= BuildArgument(argument);
                        BomTypeRef parameterType = rm.Parameters[count].TypeRef;
                        if (parameterType.IsNumericType)
                            _env.RuleSetBuilder.Cast(parameterType.FullName);
                        count++;
                    }
                    // Equals and DoesNotEqual become plain == and != only when both the target and
                    // some argument reported a value type.
                    BuildMemberCall(rm, needIntersect && needIntersect2);
                }
                break;
            }
            return valueType;
        }

        /// <summary>
        /// Emits a literal of the referenced type. Strings, chars, numerics, and types whose IRL
        /// translation differs from their BLX name are converted now, with the type's converter and
        /// the invariant culture, so "3.5" reads the same in any locale. Any other type is
        /// converted at run time by calling ConvertFromString(text, typeName, context) and casting
        /// the result to that type.
        /// </summary>
        private void BuildValue(XmlElement elt) {
            string tt = elt.GetAttribute("Type", "");
            BomType type = BomUtilities.FindReferencedType(_env.BusinessObjectModel, tt);
            BomTypeId typeId = type.TypeRef.TypeId;
            string tr = GetTypeTranslation(type);
            if (typeId == BomTypeId.String || typeId == BomTypeId.Char || type.TypeRef.IsNumericType || tr != tt) {
                TypeConverter c = BomTypeDescriptor.GetConverter(type);
                _env.RuleSetBuilder.Constant(tr, c.ConvertFromString(null, CultureInfo.InvariantCulture, elt.InnerText));
            } else {
                _env.RuleSetBuilder.Constant("System.String", elt.InnerText);
                _env.RuleSetBuilder.Constant("System.String", tt);
                _env.RuleSetBuilder.Variable("context");
                _env.RuleSetBuilder.StaticMethodCall("ConvertFromString", 3, BomTypeFullName);
                _env.RuleSetBuilder.Cast(tt);
            }
        }

        /// <summary>
        /// Emits the Count of the collection that VariablesNodes binds to this element.
        /// </summary>
        private void BuildCount(XmlElement elt) {
            _env.RuleSetBuilder.Variable(GetVariableName(_context.VariablesNodes[elt] as string));
            _env.RuleSetBuilder.Property("Count");
        }

        /// <summary>
        /// Emits the first child of an argument element and returns whether it is value-typed.
        /// Counts and literal values report true. A path with a bound variable emits that variable
        /// and reports its type's IsValueType, while an unbound path is built by BuildPath.
        /// Argument lists report false. A null argument, or one with no child, emits nothing.
        /// </summary>
        private bool BuildArgument(XmlElement argument) {
            bool valueType = false;
            if (argument == null)
                return valueType;
            XmlElement elt = XmlUtilities.GetChildElement(argument, 0);
            if (elt == null)
                return valueType;
            switch (elt.LocalName) {
            case "Count":
                BuildCount(elt);
                valueType = true;
                break;
            case "Value":
                BuildValue(elt);
                valueType = true;
                break;
            case "Path":
                if (_context.VariablesNodes[elt] != null) {
                    _env.RuleSetBuilder.Variable(GetVariableName(_context.VariablesNodes[elt] as string));
                    BomType type = BomUtilities.FindReferencedType(_env.BusinessObjectModel, elt.GetAttribute("Type", ""));
                    valueType = type != null ? type.IsValueType : false;
                } else {
                    valueType = BuildPath(elt);
                }
                break;
            case "ArgumentList":
                BuildArgumentList(elt);
                break;
            }
            return valueType;
        }

        /// <summary>
        /// Emits each argument's value or path, then packs them into an object array of that
        /// length. count rises once per argument, so two arguments give Array(System.Object, 2).
        /// </summary>
        private void BuildArgumentList(XmlElement elt) {
            int count = 0;
            for (XmlElement argument = XmlUtilities.GetFirstChildElement(elt); argument != null; count++, argument = XmlUtilities.GetNextSiblingElement(argument)) {
                XmlElement rhs = XmlUtilities.GetFirstChildElement(argument);
                switch (rhs.LocalName) {
                case "Value":
                    BuildValue(rhs);
                    break;
                case "Path":
                    // The binding lookup here uses the argument's own Path.
                    if (_context.VariablesNodes[rhs] != null)
                        _env.RuleSetBuilder.Variable(this.GetVariableName((string) _context.VariablesNodes[rhs]));
                    else
                        this.BuildPath(rhs);
                    break;
                }
            }
            this._env.RuleSetBuilder.Array("System.Object", count);
        }

        /// <summary>
        /// While the evaluate clause is built, decides whether the connector in this separator is
        /// emitted. That happens only when the condition after it is in-evaluate and an in-evaluate
        /// condition is found among the earlier siblings of the same SubConditions or Conditions
        /// list. This keeps connectors from joining tests that stayed in the patterns.
        /// </summary>
        private bool NeedOperator(XmlElement sep) {
            XmlElement cond = XmlUtilities.GetParentElement(sep);
            XmlElement childCond = XmlUtilities.GetChildElement(cond, "Condition");
            if (!_context.InEvaluateConditions.Contains(childCond))
                return false;
            XmlElement conds = XmlUtilities.GetParentElement(sep, "SubConditions");
            if (conds == null)
                conds = XmlUtilities.GetParentElement(sep, "Conditions");
            for (XmlElement child = XmlUtilities.GetFirstChildElement(conds); child != null && (child != cond); child = XmlUtilities.GetNextSiblingElement(child)) {
                if (child.LocalName == "NextCondition")
                    child = XmlUtilities.GetChildElement(child, "Condition");
                if (_context.InEvaluateConditions.Contains(child)) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Emits a chain of Condition and NextCondition elements in postfix form: each test is
        /// emitted, and connectors are counted and applied as n-ary operators. A run of Or
        /// connectors closes into one OrTest over the group, so A or B or C gives OrTest(3) after
        /// C; a Nor run does the same and is then negated. And connectors are counted across the
        /// whole chain and applied once at the end, so A and B and C gives AndTest(3).
        /// </summary>
        private void BuildConditions(XmlElement conds, bool inTests) {
            int nAnd = 0;

            XmlElement cond = XmlUtilities.GetChildElement(conds, "Condition");
            if (cond != null)
                BuildCondition(cond, inTests);

            XmlElement nextCond = XmlUtilities.GetChildElement(conds, "NextCondition");

            int nNor = 0;
            int nNaorNor = 0;
            for (XmlElement next = nextCond; next != null; next = XmlUtilities.GetNextSiblingElement(next, "NextCondition")) {
                cond = XmlUtilities.GetChildElement(next, "Condition");
                if (cond != null)
                    BuildCondition(cond, inTests);
                XmlElement sep = XmlUtilities.GetFirstChildElement(next);
                // In tests every connector applies; in the evaluate clause, NeedOperator skips
                // connectors whose tests are not evaluated there.
                if (inTests || NeedOperator(sep)) {
                    // The connector is named by the local name of the separator's first child, and
                    // any name other than And or Nor is handled as Or.
                    string op = XmlUtilities.GetFirstChildElement(sep).LocalName;
                    if ("And" == op)
                        ++nAnd;
                    else if ("Nor" == op) {
                        XmlElement next2 = XmlUtilities.GetNextSiblingElement(next, "NextCondition");
                        ++nNaorNor;
                        // if the next one is not also Nor, end group
                        if (next2 == null || "Nor" != XmlUtilities.GetFirstChildElement(XmlUtilities.GetFirstChildElement(next2)).LocalName) {
                            _env.RuleSetBuilder.OrTest(nNaorNor + 1);
                            _env.RuleSetBuilder.NotTest();
                            nNaorNor = 0;
                        }
                    } else { // "Or" == op
                        XmlElement next2 = XmlUtilities.GetNextSiblingElement(next, "NextCondition");
                        ++nNor;
                        // if the next one is not also Or, end group
                        if (next2 == null || "Or" != XmlUtilities.GetFirstChildElement(XmlUtilities.GetFirstChildElement(next2)).LocalName) {
                            _env.RuleSetBuilder.OrTest(nNor + 1);
                            nNor = 0;
                        }
                    }
                }
            }
            if (nAnd > 0)
                _env.RuleSetBuilder.AndTest(nAnd + 1);
        }

        /// <summary>
        /// Emits one Condition's test: either a TestChoice holding a path or one of the existence
        /// and cardinality checks, or a nested SubConditions chain. A Not child adds a negation
        /// after the test, so it applies to the whole expression just emitted.
        /// </summary>
        private void BuildCondition(XmlElement cond, bool inTests) {
            XmlElement test = XmlUtilities.GetChildElement(cond, "Test");
            if (test != null) {
                XmlElement realCondition = XmlUtilities.GetFirstChildElement(test);
                if (realCondition != null) {
                    switch (realCondition.LocalName) {
                    case "TestChoice":
                        XmlElement realTest = XmlUtilities.GetFirstChildElement(realCondition);
                        if (null != realTest)
                            switch (realTest.LocalName) {
                            case "Path":
                                this.BuildPath(realTest);
                                break;
                            case "ExistsCondition":
                                this.BuildExistsInEvaluate(realTest);
                                break;
                            case "NotExistsCondition":
                                this.BuildNotInEvaluate(realTest);
                                break;
                            case "CountCondition":
                                this.BuildCountInEvaluate(realTest);
                                break;
                            case "AtLeastCondition":
                                this.BuildAtLeastInEvaluate(realTest);
                                break;
                            case "AtMostCondition":
                                this.BuildAtMostInEvaluate(realTest);
                                break;
                            case "AtMostOneCondition":
                                this.BuildAtMostOneInEvaluate(realTest);
                                break;
                            case "OneCondition":
                                this.BuildOneInEvaluate(realTest);
                                break;
                            case "MoreCondition":
                                this.BuildMoreInEvaluate(realTest);
                                break;
                            case "LessCondition":
                                this.BuildLessInEvaluate(realTest);
                                break;
                            }
                        break;
                    case "SubConditions":
                        this.BuildConditions(realCondition, inTests);
                        break;
                    }
                }
            }

            // manage condition negation, if any
            XmlElement parenthesis;
            if ((null != (parenthesis = XmlUtilities.GetChildElement(cond, "Not"))))
                this._env.RuleSetBuilder.NotTest();
        }
        #endregion

        #region Generation of the consequence actions
        /// <summary>
        /// Wraps the main action list in the rule's then block, with the instance argument
        /// available to extended members.
        /// </summary>
        private void BuildActions() {
            this._env.RuleSetBuilder.StartThen();
            BuildActions(false, true);
            this._env.RuleSetBuilder.EndThen();
        }

        /// <summary>
        /// Wraps the else action list in the rule's else block, with the same instance setting as
        /// the then block.
        /// </summary>
        private void BuildElseStatements() {
            this._env.RuleSetBuilder.StartElse();
            BuildActions(true, true);
            this._env.RuleSetBuilder.EndElse();
        }

        /// <summary>
        /// Emits the chosen action list in order with fresh foreach stacks, and nulls them
        /// afterwards so BuildPath knows it is outside actions. An action of an unlisted type stops
        /// generation with an exception. StartForeach and EndForeach actions must pair up in the
        /// list, since they push and pop the stacks.
        /// </summary>
        private void BuildActions(bool elseAction, bool instance) {
            _localVariables = new Stack<string>();
            _localVariableAlias = new Stack<string>();
            this._engineArgument = true;
            this._instanceArgument = instance;
            CodeGeneratorContext.ActionCollection actions = elseAction ? this._context.ElseActions : this._context.Actions;
            for (int i = 0; i < actions.Count; ++i) {
                CodeGeneratorContext.Action action = actions[i];
                switch (action.type) {
                case CodeGeneratorContext.ActionType.Path:
                    BuildPathAction(action);
                    break;
                case CodeGeneratorContext.ActionType.Setter:
                    BuildAttributeSetterAction(action);
                    break;
                case CodeGeneratorContext.ActionType.UpdateObject:
                    BuildUpdateObjectAction(action);
                    break;
                case CodeGeneratorContext.ActionType.UpdateContext:
                    BuildUpdateContextAction(action);
                    break;
                case CodeGeneratorContext.ActionType.Variable:
                    BuildVariableAction(action);
                    break;
                case CodeGeneratorContext.ActionType.StartForeach:
                    BuildStartForeachAction(action);
                    break;
                case CodeGeneratorContext.ActionType.EndForeach:
                    BuildEndForeachAction(action);
                    break;
                default:
                    throw new Exception("Unhandled action type: " + action.type);
                }
            }
            _localVariables = null;
            _localVariableAlias = null;
        }

        /// <summary>
        /// Opens a loop variable named by the alias, or by the BLX variable when the alias is
        /// empty, and records both so paths inside the loop map the variable to the alias. The
        /// collection path is emitted after StartForeach.
        /// </summary>
        private void BuildStartForeachAction(CodeGeneratorContext.Action action)
        {
          string txt = action.variableAlias;
          if(txt == "")
            txt = action.variable;
          _localVariables.Push(action.variable);
          _localVariableAlias.Push(txt);
          _env.RuleSetBuilder.StartForeach(GetVariableName(txt), GetTypeTranslation(action.patternType));
          BuildPath(action.inNode);
        }

        /// <summary>
        /// Closes the innermost loop. An EndForeach without a matching start pops an empty stack,
        /// which throws InvalidOperationException.
        /// </summary>
        private void BuildEndForeachAction(CodeGeneratorContext.Action action)
        {
          _localVariables.Pop();
          _localVariableAlias.Pop();          
          _env.RuleSetBuilder.EndForeach();
        }

        /// <summary>
        /// The action's first child element is a path, emitted as a statement.
        /// </summary>
        private void BuildPathAction(CodeGeneratorContext.Action path) {
            BuildPath(XmlUtilities.GetChildElement(path.actionPath, 0));
        }

        /// <summary>
        /// Emits an assignment whose target is chosen by the target Member's MemberType. Variables
        /// and parameters are assigned directly. The Priority property assigns the context's
        /// priority variable, and any other property name is skipped. Business-model members are
        /// assigned through their property or field, and extended properties through a static call
        /// to their extender setter instead of Assign.
        /// </summary>
        private void BuildAttributeSetterAction(CodeGeneratorContext.Action setter) {
            XmlElement mySetter = setter.setter;
            XmlElement target = XmlUtilities.GetChildElement(mySetter, "AttributeTarget");
            BomType tt = null;
            if (target != null) {
                XmlElement member = XmlUtilities.GetChildElement(target, "Member");
                if (member != null) {
                    tt = BomUtilities.FindReferencedType(_env.BusinessObjectModel, member.GetAttribute("Type", ""));
                    switch (member.GetAttribute("MemberType", "")) {
                    case "ImplicitVariable":
                    case "LocalVariable":
                    case "Variable":
                        _env.RuleSetBuilder.Variable(GetVariableIdentifier(member));
                        BuildSetterValue(tt, mySetter);
                        _env.RuleSetBuilder.Assign();
                        break;
                    case "Parameter":
                    case "ParameterIn":
                    case "ParameterOut":
                    case "ParameterInOut":
                        _env.RuleSetBuilder.Parameter(GetVariableIdentifier(member));
                        BuildSetterValue(tt, mySetter);
                        _env.RuleSetBuilder.Assign();
                        break;
                    case "Property":
                        if (member.InnerText.Trim() == "Priority") {
                            _env.RuleSetBuilder.Variable(GetVariableName(_context.PriorityName));
                            BuildSetterValue(tt, mySetter);
                            _env.RuleSetBuilder.Assign();
                        }
                        break;
                    default: {
                            BomRuntimeMember rm = _env.BusinessObjectModel.FindRuntimeMember(member.InnerText.Trim());
                            // An extended setter takes the target object and the value. With rule
                            // context it also takes the engine and the instance (or nulls) first,
                            // giving four arguments.
                            int numArgs = 2;
                            if (rm.IsExtended) {
                                BomExtendedMethod method = (BomExtendedMethod)((BomExtendedProperty)rm).SetMethod;
                                if (method.UseRuleContext) {
                                    if (_engineArgument) {
                                        _env.RuleSetBuilder.Variable("context");
                                        _env.RuleSetBuilder.Cast("ILOG.Rules.RuleEngine");
                                    } else {
                                        _env.RuleSetBuilder.Null();
                                    }

                                    if (_instanceArgument) {
                                        _env.RuleSetBuilder.Variable("instance");
                                    } else {
                                        _env.RuleSetBuilder.Null();
                                    }
                                    numArgs = 4;
                                }
                            }
                            // The target object is the Object element when present. For an
                            // instance member without one, it is the first Simple pattern variable
                            // whose type is exactly the declaring type; if none matches, no target
                            // is emitted.
                            XmlElement obj = XmlUtilities.GetChildElement(target, "Object");
                            if (obj != null) {
                                BuildArgument(obj);
                            } else if (!rm.IsStatic) {
                                BomType objTypeElement = rm.DeclaringType;
                                foreach (CodeGeneratorContext.Condition cond in _context.Conditions) {
                                    if (cond.type == CodeGeneratorContext.ConditionType.Simple && objTypeElement == cond.patternType) {
                                        _env.RuleSetBuilder.Variable(GetVariableName(cond.identifier));
                                        break;
                                    }
                                }
                            }
                            // For non-extended members, static properties and fields are addressed
                            // on the declaring type's translation, and instance ones on the target
                            // emitted above.
                            if ((rm.MemberType & BomMemberTypes.Property) != 0) {
                                if (rm.IsStatic || rm.IsExtended) {
                                    string name = rm.Name;
                                    if (rm.IsExtended) {
                                        BuildSetterValue(tt, mySetter);
                                        BomExtendedMethod method = (BomExtendedMethod)((BomExtendedProperty)rm).SetMethod;
                                        // The extender's unique name is split at the last dot
                                        // before '(': for "N.T.Set(X)", the type is "N.T" and the
                                        // name is "Set(X)". The value is emitted before the call,
                                        // and the method returns without Assign.
                                        string m2 = method.ExtenderMethod.UniqueName;
                                        int i4 = m2.IndexOf('(');
                                        i4 = m2.LastIndexOf('.', i4);
                                        name = m2.Substring(i4 + 1);
                                        _env.RuleSetBuilder.StaticMethodCall(name, numArgs, m2.Substring(0, i4));
                                        return;
                                    } else if (rm.IsStatic)
                                        _env.RuleSetBuilder.StaticProperty(name, GetTypeTranslation(rm.DeclaringType));
                                    else
                                        _env.RuleSetBuilder.Property(name);
                                } else {
                                    _env.RuleSetBuilder.Property(rm.Name);
                                }
                            } else if ((rm.MemberType & BomMemberTypes.Field) != 0) {
                                if (rm.IsStatic) {
                                    _env.RuleSetBuilder.StaticField(rm.Name, GetTypeTranslation(rm.DeclaringType));
                                } else {
                                    _env.RuleSetBuilder.Field(rm.Name);
                                }
                            }
                            BuildSetterValue(tt, mySetter);
                            _env.RuleSetBuilder.Assign();
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Emits the value under AttributeValue, which must be a Value or a Path or an exception is
        /// thrown. It then casts to the target type when that type is numeric, so an int literal
        /// assigned to a double member is converted explicitly.
        /// </summary>
        private void BuildSetterValue(BomType tt, XmlElement setterElt) {
            XmlElement expression = XmlUtilities.GetChildElement(setterElt, "AttributeValue");
            if (expression != null) {
                XmlElement opMember = XmlUtilities.GetChildElement(expression, 0);
                if (opMember != null) {
                    switch (opMember.LocalName) {
                    case "Value":
                        BuildValue(opMember);
                        break;
                    case "Path":
                        BuildPath(opMember);
                        break;
                    default:
                        throw new Exception("Invalid value: " + opMember.LocalName);
                    }
                }
            }
            if (tt != null && tt.TypeRef.IsNumericType)
                _env.RuleSetBuilder.Cast(tt.FullName);
        }

        /// <summary>
        /// Emits an Update of the object held in the action's variable.
        /// </summary>
        private void BuildUpdateObjectAction(CodeGeneratorContext.Action update) {
            _env.RuleSetBuilder.Variable(GetVariableName(update.variable));
            _env.RuleSetBuilder.Update();
        }

        /// <summary>
        /// Calls Update with no arguments on the "context" variable.
        /// </summary>
        private void BuildUpdateContextAction(CodeGeneratorContext.Action update) {
            _env.RuleSetBuilder.Variable("context");
            _env.RuleSetBuilder.MethodCall("Update", 0);
        }

        /// <summary>
        /// Evaluates the variable's defining path and binds the result to the variable name, with
        /// any leading '?' removed.
        /// </summary>
        private void BuildVariableAction(CodeGeneratorContext.Action var) {
            BuildPath(XmlUtilities.GetFirstChildElement(var.variableNode));
            _env.RuleSetBuilder.Bind(GetVariableName(var.variable));
        }

        /// <summary>
        /// Removes the first existing UpdateObject action for the same variable from the chosen
        /// list, then has the context add a new one, so an earlier update of that variable is
        /// dropped.
        /// </summary>
        private void AddUpdateObject(string varname, bool elseAction) {
            CodeGeneratorContext.ActionCollection actions = elseAction ? _context.ElseActions : _context.Actions;
            for (int i = 0; i < actions.Count; ++i) {
                CodeGeneratorContext.Action varAction = actions[i];
                if (varAction.type == CodeGeneratorContext.ActionType.UpdateObject && varAction.variable == varname) {
                    actions.RemoveAt(i);
                    break;
                }
            }
            _context.AddUpdateObjectAction(varname, elseAction);
        }

        /// <summary>
        /// Removes the first existing UpdateContext action from the chosen list before having the
        /// context add a new one.
        /// </summary>
        private void AddUpdateContext(bool elseAction) {
            CodeGeneratorContext.ActionCollection actions = elseAction ? _context.ElseActions : _context.Actions;
            for (int i = 0; i < actions.Count; ++i) {
                CodeGeneratorContext.Action updateContextAction = actions[i];
                if (updateContextAction.type == CodeGeneratorContext.ActionType.UpdateContext) {
                    actions.RemoveAt(i);
                    break;
                }
            }
            _context.AddUpdateContextAction(elseAction);
        }

        #endregion

        #region IRL generation utilities

        /// <summary>
        /// Returns the type's IRL translation string as supplied by the type.
        /// </summary>
        private static string GetTypeTranslation(BomType t) {
            return t.GetTranslation();
        }

        /// <summary>
        /// Encodes the member text as a rule-set parameter name.
        /// </summary>
        private static string GetVariableIdentifier(XmlElement var) {
            return IrlUtilities.EncodeRuleSetParameterName(var.InnerText);
        }

        /// <summary>
        /// For an extended member that uses the rule context, emits two leading arguments: the
        /// context cast to the engine type or null, then the instance variable or null, according
        /// to the flags. The extended method is the getter for properties and the member itself
        /// otherwise. Other members get nothing.
        /// </summary>
        private void BuildContextArguments(BomRuntimeMember rm) {
            if (rm.IsExtended) {
                BomExtendedMethod method;
                if ((rm.MemberType & BomMemberTypes.Property) != 0) {
                    method = (BomExtendedMethod) ((BomExtendedProperty) rm).GetMethod;
                } else {
                    method = (BomExtendedMethod) rm;
                }
                if (method.UseRuleContext) {
                    if (this._engineArgument) {
                        this._env.RuleSetBuilder.Variable("context");
                        this._env.RuleSetBuilder.Cast("ILOG.Rules.RuleEngine");
                    } else {
                        _env.RuleSetBuilder.Null();
                    }
                    if (this._instanceArgument) {
                        this._env.RuleSetBuilder.Variable("instance");
                    } else {
                        _env.RuleSetBuilder.Null();
                    }
                }
            }
        }

        /// <summary>
        /// Member call without the value-type shortcut for Equals and DoesNotEqual.
        /// </summary>
        private void BuildMemberCall(BomRuntimeMember rm) {
            BuildMemberCall(rm, false);
        }

        /// <summary>
        /// Emits the operator or call for a member whose receiver and arguments are already
        /// emitted. The member's invocation string is rendered with '$' for the receiver and `0, `1
        /// and so on for the parameters, and well-known shapes map straight to builder operators;
        /// "($ + `0)" emits Add. Anything else becomes a rule property lookup, an extender or
        /// static call, a static property, an indexer getter, a translated helper call, an instance
        /// method or a field.
        /// </summary>
        private void BuildMemberCall(BomRuntimeMember rm, bool valueArgs) {
            string[] delimiters = new string[rm.Parameters.Count];
            for (int i = 0; i < delimiters.Length; i++) {
                delimiters[i] = "`" + i;
            }
            string inv = rm.GetInvocationString(new BomInvocationContext("@", "#", "$", delimiters));
            // Some members are recognised by unique name before their invocation shape is checked.
            switch (rm.UniqueName) {
            case "System.String.DoesNotEqual(System.String)":
                _env.RuleSetBuilder.MethodCall("Equals", 1);
                _env.RuleSetBuilder.NotTest();
                return;
            case "System.Boolean.True":
                _env.RuleSetBuilder.True();
                return;
            case "System.Boolean.False":
                _env.RuleSetBuilder.False();
                return;
            case "System.Object.Equals(System.Object)":
                // Object equality becomes == only when valueArgs says both sides are value-typed;
                // otherwise it falls through to an ordinary Equals call.
                if (valueArgs) {
                    _env.RuleSetBuilder.EqualTest();
                    return;
                }
                break;
            case "System.Object.DoesNotEqual(System.Object)":
                if (valueArgs) {
                    _env.RuleSetBuilder.NotEqualTest();
                    return;
                }
                break;
            }
            switch (inv) {
            case "(+$)":
                // nothing
                return;
            case "(-$)":
                _env.RuleSetBuilder.Constant("System.Int32", -1);
                _env.RuleSetBuilder.Multiply();
                return;
            case "($ + `0)":
                // String concatenation shares the "+" shape but is excluded here, so it is emitted
                // as a method call further down.
                if (rm.UniqueName != "System.String.Concat(System.String)") {
                    _env.RuleSetBuilder.Add();
                    return;
                }
                break;
            case "($ - `0)":
                _env.RuleSetBuilder.Subtract();
                return;
            case "($ * `0)":
                _env.RuleSetBuilder.Multiply();
                return;
            case "($ / `0)":
                _env.RuleSetBuilder.Divide();
                return;
            case "($ > `0)":
                _env.RuleSetBuilder.GreaterThanTest();
                return;
            case "($ < `0)":
                _env.RuleSetBuilder.LessThanTest();
                return;
            case "($ >= `0)":
                _env.RuleSetBuilder.GreaterOrEqualTest();
                return;
            case "($ <= `0)":
                _env.RuleSetBuilder.LessOrEqualTest();
                return;
            case "($ == `0)":
                _env.RuleSetBuilder.EqualTest();
                return;
            case "($ != `0)":
                _env.RuleSetBuilder.NotEqualTest();
                return;
            case "!$.Equals(`0)":
                _env.RuleSetBuilder.MethodCall("Equals", 1);
                _env.RuleSetBuilder.Not();
                return;
            case "($ != null)":
                _env.RuleSetBuilder.Null();
                _env.RuleSetBuilder.NotEqualTest();
                return;
            case "($ == null)":
                _env.RuleSetBuilder.Null();
                _env.RuleSetBuilder.EqualTest();
                return;
            // Each of the four bound combinations of a range check maps to its own three-argument
            // helper on the utility type, taking the value and both bounds.
            case "(($ >= `0) && ($ <= `1))":
                _env.RuleSetBuilder.StaticMethodCall("IsBetween", 3, "ILOG.Rules.Compilers.IrlUtilities");
                return;
            case "(($ > `0) && ($ < `1))":
                _env.RuleSetBuilder.StaticMethodCall("IsBetweenEE", 3, "ILOG.Rules.Compilers.IrlUtilities");
                return;
            case "(($ > `0) && ($ <= `1))":
                _env.RuleSetBuilder.StaticMethodCall("IsBetweenEI", 3, "ILOG.Rules.Compilers.IrlUtilities");
                return;
            case "(($ >= `0) && ($ < `1))":
                _env.RuleSetBuilder.StaticMethodCall("IsBetweenIE", 3, "ILOG.Rules.Compilers.IrlUtilities");
                return;
            case "($ && `0)":
                _env.RuleSetBuilder.AndTest(2);
                return;
            case "($ || `0)":
                _env.RuleSetBuilder.OrTest(2);
                return;
            case "!$":
                _env.RuleSetBuilder.NotTest();
                return;
            }

            // A member declared on the Rule type with a non-empty Tag property reads that rule
            // property at run time and casts it to the member's declared type.
            if (rm.DeclaringType.UniqueName == typeof(Rule).FullName) {
                string p = (string) rm.GetProperty("Tag");
                if (!string.IsNullOrEmpty(p)) {
                    this._env.RuleSetBuilder.Constant("System.String", (object) p);
                    this._env.RuleSetBuilder.StaticMethodCall("GetRulePropertyValue", 2, "ILOG.Rules.Compilers.IrlUtilities");
                    this._env.RuleSetBuilder.Cast(rm.DeclaredType.FullName);
                    return;
                }
            }
            if ((rm.MemberType & (BomMemberTypes.Method | BomMemberTypes.Property)) != 0) {
                int paramCount = rm.Parameters.Count;
                // Extended members call their extender method statically. The argument count grows
                // by two with rule context and by one for an instance extended method, whose
                // receiver becomes an argument. For example, a one-parameter instance method that
                // uses the context gives 1 + 2 + 1 = 4.
                if (rm.IsStatic || rm.IsExtended) {
                    String name = rm.Name;
                    if (rm.IsExtended) {
                        BomExtendedMethod method;
                        if ((rm.MemberType & BomMemberTypes.Property) != 0) {
                            method = (BomExtendedMethod) ((BomExtendedProperty) rm).GetMethod;
                        } else {
                            method = (BomExtendedMethod) rm;
                        }
                        if (method.UseRuleContext)
                            paramCount += 2;
                        if (!method.IsStatic)
                            paramCount++;
                        String m2 = method.ExtenderMethod.UniqueName;
                        int i4 = m2.IndexOf('(');
                        i4 = m2.LastIndexOf('.', i4);
                        name = m2.Substring(i4 + 1);
                        _env.RuleSetBuilder.StaticMethodCall(name, paramCount, m2.Substring(0, i4));
                        return;
                    }
                    if ((rm.MemberType & (BomMemberTypes.Property)) != 0) {
                        _env.RuleSetBuilder.StaticProperty(name, GetTypeTranslation(rm.DeclaringType));
                        return;
                    }
                    // A static method whose Translation starts with '@' calls the named static
                    // method instead. When that name contains the engine type before its closing
                    // parenthesis, the context is emitted as one extra argument.
                    String p = (String) rm.GetProperty("Translation");
                    if (p != null && p.StartsWith("@")) {
                        p = p.Substring(1);
                        int i3 = p.IndexOf('(');
                        int i4 = p.LastIndexOf('.', i3);
                        String on = p.Substring(0, i4);
                        String an = p.Substring(i4 + 1);
                        if (p.IndexOf(",ILOG.Rules.RuleEngine)") != -1) {
                            paramCount++;
                            _env.RuleSetBuilder.Variable("context");
                            _env.RuleSetBuilder.Cast("ILOG.Rules.RuleEngine");
                        }
                        _env.RuleSetBuilder.StaticMethodCall(an, paramCount, on);
                        return;
                    }
                    // Otherwise the static method is called by the part of its unique name after
                    // the last dot before '(', so "N.T.M(X)" gives "M(X)" on the declaring type's
                    // translation.
                    String s2 = rm.UniqueName;
                    int i5 = s2.IndexOf('(');
                    i5 = s2.LastIndexOf('.', i5);
                    name = s2.Substring(i5 + 1);
                    _env.RuleSetBuilder.StaticMethodCall(name, paramCount, GetTypeTranslation(rm.DeclaringType));
                    return;
                }
                // Instance properties with parameters are called through their getter method;
                // plain ones become property access.
                if ((rm.MemberType & BomMemberTypes.Property) != 0) {
                    if (paramCount != 0) {
                        String p = ((BomProperty) rm).GetMethod.UniqueName;
                        int i4 = p.IndexOf('(');
                        i4 = p.LastIndexOf('.', i4);
                        String n2 = p.Substring(i4 + 1);
                        _env.RuleSetBuilder.MethodCall(n2, paramCount);
                        return;
                    }
                    _env.RuleSetBuilder.Property(rm.Name);
                    return;
                }
                // An '@' translation on an instance method calls a static method with the
                // receiver, emitted first, as an extra argument, hence paramCount + 1.
                String s = (String) rm.GetProperty("Translation");
                if (s != null && s.StartsWith("@")) {
                    s = s.Substring(1);
                    int i4 = s.IndexOf('(');
                    i4 = s.LastIndexOf('.', i4);
                    String ot = s.Substring(0, i4);
                    String an = s.Substring(i4 + 1);
                    _env.RuleSetBuilder.StaticMethodCall(an, paramCount + 1, ot);
                } else {
                    s = rm.UniqueName;
                    int i4 = s.IndexOf('(');
                    i4 = s.LastIndexOf('.', i4);
                    String n = s.Substring(i4 + 1);
                    _env.RuleSetBuilder.MethodCall(n, paramCount);
                }
            } else if ((rm.MemberType & BomMemberTypes.Field) != 0) {
                if (rm.IsStatic) {
                    _env.RuleSetBuilder.StaticField(rm.Name, GetTypeTranslation(rm.DeclaringType));
                } else {
                    _env.RuleSetBuilder.Field(rm.Name);
                }
            }
        }

        /// <summary>
        /// Drops a leading '?', so "?car" becomes "car"; other names pass through unchanged. txt is
        /// indexed at 0 without a check, so it must have at least one character.
        /// </summary>
        private string GetVariableName(string txt) {
            if (txt[0] == '?') {
                return txt.Substring(1);
            }
            return txt;
        }

        /// <summary>
        /// Returns the variable of the first Simple pattern whose type is the same object as t, so
        /// subtypes do not match. A null type, or no match, returns an empty string.
        /// </summary>
        private string GetImplicitVariableName(BomType t) {
            if (t != null) {
                foreach (CodeGeneratorContext.Condition cond in _context.Conditions) {
                    if (cond.type == CodeGeneratorContext.ConditionType.Simple && t == cond.patternType) {
                        return GetVariableName(cond.identifier);
                    }
                }
            }
            return string.Empty;
        }
        #endregion
    }
}
