/*
 * Turns one ruleflow XML artifact into calls on the compiler environment's RuleSetBuilder. Prepare
 * only declares the ruleflow's flow task name, which comes from the Uuid property. Generate reads
 * the ruleflow into an RF model and passes this object to IlrRFCompiler three times: as input, as
 * printer and as environment. The compiler then calls back into the Print methods, which emit task
 * declarations, goto-based flow code, rule lists or rule domains, and BAL bodies converted through
 * BLX XML. The fields are shared state that is valid only during Generate. PrintRuleflowFooter
 * prints the statement that PrintFlowTaskStatement stored, so that callback must come first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using ILOG.Rules.Brl.Parsing;
using ILOG.Rules.Brl.SyntaxTree;
using ILOG.Rules.BusinessModel;
using ILOG.Rules.Compilers.Blx;
using ILOG.Rules.Parser;
using ILOG.Rules.Rf.Compiler;
using ILOG.Rules.Rf.Compiler.Model;
using ILOG.Rules.Rf.Model;
using ILOG.Rules.Rf.Model.IO;
using ILOG.Rules.Vocabulary.Model;
using ILOG.Rules.Xml;

namespace ILOG.Rules.Compilers.Rfx
{
    /// <summary>
    /// Acts as a builder-side adapter for the RF compiler: it supplies names, locale and model as
    /// Input, emits code as Printer, and provides parsers and vocabulary as IlrRFEnvironment.
    /// </summary>
    public class RfxRuleSetGenerator : IRuleSetGenerator, IlrRFCompiler.Input, IlrRFCompiler.Printer, IlrRFEnvironment
    {
        /// <summary>
        /// The ruleflow XML element currently being generated. GetLocale reads it, so it must be
        /// set before the compiler runs.
        /// </summary>
        XmlElement _ruleflow;
        /// <summary>
        /// Flow task name derived from _ruleflowGuid. It is the same name that Prepare declares and
        /// that PrintRuleflowFooter starts.
        /// </summary>
        string _ruleflowName;
        /// <summary>
        /// GUID of the ruleflow. GetTaskName combines it with each task ID, so tasks from different
        /// ruleflows get different names.
        /// </summary>
        Guid _ruleflowGuid;
        CompilerEnvironment _env;
        /// <summary>
        /// Business object model merged with the runtime model. BuildBody uses it in place of the
        /// plain model for SELECT bodies.
        /// </summary>
        BomModel _selectModel;
        /// <summary>
        /// Set to true and not reassigned in this class. Scoped rule tasks without a body therefore
        /// get a static rule list, and BuildDomain lists rules one by one at compile time.
        /// </summary>
        bool _staticRuleTasks = true;
        IlrRFModel _rfModel;
        /// <summary>
        /// Top-level flow statement stored by PrintFlowTaskStatement and printed later by
        /// PrintRuleflowFooter. DisposeTemporaryResources does not clear it.
        /// </summary>
        IlrRFFlowTaskStatement _ruleflowStatement;
        /// <summary>
        /// Counter that gives each guard statement a unique end label. It is not reset between
        /// Generate calls, so numbering continues across ruleflows compiled by the same instance.
        /// </summary>
        private int guardLabel;

        /// <summary>
        /// First pass: declares only the flow task name, so the name exists before any body is
        /// generated. The Uuid text must parse as a Guid, otherwise the Guid constructor throws
        /// FormatException.
        /// </summary>
        public void Prepare(CompilerEnvironment env, XmlElement input)
        {
            XmlElement properties = input.Element("Properties");
            XmlElement uuidAttribute = properties.Element("Uuid", "http://schemas.ilog.com/Rules/1.1/Properties");
            string taskName = IrlUtilities.GetRuleFlowNameFromGuid(new Guid(uuidAttribute.InnerText));
            env.RuleSetBuilder.DeclareFlowTask(taskName);
        }

        /// <summary>
        /// Second pass: sets the shared fields, reads the RF model and runs the RF compiler. The
        /// compiler drives the Printer callbacks below, and each callback writes to
        /// _env.RuleSetBuilder.
        /// </summary>
        public void Generate(CompilerEnvironment env, XmlElement input)
        {
            _env = env;
            _ruleflow = input;
            // A new BomModel is built for each Generate call, so runtime-model types merged for
            // select bodies do not leak into env.BusinessObjectModel.
            _selectModel = new BomModel();
            _selectModel.MergeModel(env.BusinessObjectModel);
            _selectModel.MergeModel(RuntimeModel.GetModel(env.BusinessObjectModel, env.RuleModel));

            XmlElement properties = input.Element("Properties");
            XmlElement uuidAttribute = properties.Element("Uuid", "http://schemas.ilog.com/Rules/1.1/Properties");
            _ruleflowGuid = new Guid(uuidAttribute.InnerText);
            _ruleflowName = IrlUtilities.GetRuleFlowNameFromGuid(_ruleflowGuid);

            // Read the RF model using the xml reader of the RF component.
            IlrRFModelXmlReader reader = new IlrRFModelXmlReader();
            // Kept in _rfModel because GetRFModel returns it to the compiler, and
            // PrintRuleflowFooter reads its task list.
            _rfModel = reader.ReadRFModel(input);
            IlrRFCompiler compiler = new IlrRFCompiler();
            // This object serves as input, printer and environment, so all the emitted code comes
            // back through the interface methods below.
            compiler.Compile(this, this, this);
            // After this call _env and the other temporary fields are null, so no callback may run
            // once Generate has returned.
            DisposeTemporaryResources();
        }

        /// <summary>
        /// Clears only the per-artifact references. _rfModel, _ruleflowStatement and guardLabel
        /// keep their values.
        /// </summary>
        void DisposeTemporaryResources()
        {
            _env = null;
            _selectModel = null;
            _ruleflow = null;
            _ruleflowGuid = Guid.Empty;
            _ruleflowName = null;
        }

        #region IlrRFCompiler.Input

        /// <summary>
        /// No translation properties are supplied; null is returned. The callbacks in this region
        /// that throw NotSupportedException must not be reached by the RF compiler for this
        /// generator.
        /// </summary>
        IDictionary IlrRFCompiler.Input.GetTranslationProperties()
        {
            return null;
        }

        IList<string> IlrRFCompiler.Input.ExpansePackage(string packageName)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The filter holds only the any-category name, so rules are not filtered by category.
        /// </summary>
        ILOG.J2CsMapping.Collections.Generics.ISet<string> IlrRFCompiler.Input.GetCategoryFilter()
        {
            ILOG.J2CsMapping.Collections.Generics.ISet<string> set = new ILOG.J2CsMapping.Collections.Generics.HashedSet<string>();
            set.Add(IlrCategoryManager.ANY_CATEGORY_NAME);
            return set;
        }

        object IlrRFCompiler.Input.GetExternalProperty(string property)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Maps a referenced ruleflow UUID to its flow task name using the same scheme as Prepare
        /// and Generate, so subflow calls resolve to declared flow tasks. A null or empty UUID
        /// yields null.
        /// </summary>
        string IlrRFCompiler.Input.GetFullyQualifiedNameForUuid(string uuid)
        {
            if (!String.IsNullOrEmpty(uuid))
            {
                return IrlUtilities.GetRuleFlowNameFromGuid(new Guid(uuid));
            }
            return null;
        }

        CultureInfo IlrRFCompiler.Input.GetLocale()
        {
            // Depends on _ruleflow, so it only works while Generate is running.
            return XmlRuleUtilities.GetRuleArtifactLocale(_ruleflow);
        }

        IlrRFModel IlrRFCompiler.Input.GetRFModel()
        {
            return _rfModel;
        }

        string IlrRFCompiler.Input.GetRuleflowName()
        {
            return _ruleflowName;
        }

        string IlrRFCompiler.Input.GetRuleflowPackageName()
        {
            throw new NotSupportedException();
        }

        string IlrRFCompiler.Input.GetTaskName(IlrRFTask task)
        {
            // Example: the same task ID in two ruleflows gives two different names, because the
            // ruleflow GUID is part of the encoding.
            return IrlUtilities.EncodeTaskName(_ruleflowGuid, task.GetID());
        }

        string IlrRFCompiler.Input.GetVariableName(string variableName)
        {
            throw new NotSupportedException();
        }
        #endregion

        #region IlrRFCompiler.Printer

        IlrRFTranslationMapping IlrRFCompiler.Printer.GetTranslationMapping()
        {
            return null;
        }

        /// <summary>
        /// Emits the branch label as an empty statement only when some goto targets it, then prints
        /// the nested statements in order.
        /// </summary>
        void IlrRFCompiler.Printer.PrintBranchStatement(IlrRFBranchStatement statement)
        {
            string label = statement.GetLabel();

            if (statement.GetContext().IsReferencedLabel(label))
            {
                _env.RuleSetBuilder.EmptyStatement(label);
            }

            foreach (IlrRFPrintableStatement s in statement.GetStatements())
            {
                s.Print(this);
            }
        }

        void IlrRFCompiler.Printer.PrintFlowTaskStatement(IlrRFFlowTaskStatement statement)
        {
            // Emits nothing here. The statement is kept so PrintRuleflowFooter can print its
            // children inside the flow task body.
            _ruleflowStatement = statement;
        }

        /// <summary>
        /// The fork's branches are printed one after another in the order the statement returns
        /// them.
        /// </summary>
        void IlrRFCompiler.Printer.PrintForkStatement(IlrRFForkStatement statement)
        {
            foreach (IlrRFPrintableStatement s in statement.GetStatements())
            {
                s.Print(this);
            }
        }

        /// <summary>
        /// Emits a function task in this builder order: declare, start, initial and final actions,
        /// function block, then the matching ends. The function block stays empty when the body is
        /// missing or blank.
        /// </summary>
        void IlrRFCompiler.Printer.PrintFunctionTaskStatement(IlrRFFunctionTaskStatement statement)
        {
            IlrRFCompiler.Input input = statement.GetInput();
            IlrRFFunctionTask task = statement.GetFunctionTask();

            string taskName = input.GetTaskName(task);
            _env.RuleSetBuilder.DeclareFunctionTask(taskName);
            _env.RuleSetBuilder.StartFunctionTask(taskName);
            BuildInitialAndFinalActions(task, input, statement.GetContext());
            _env.RuleSetBuilder.StartFunction();
            IlrRFBody body = task.GetBody();
            if (body != null && !String.IsNullOrEmpty(body.GetText()))
            {
                BuildBody(body, statement.GetContext(), task, input);
            }
            _env.RuleSetBuilder.EndFunction();
            _env.RuleSetBuilder.EndFunctionTask();
        }

        void IlrRFCompiler.Printer.PrintGotoStatement(IlrRFGotoStatement statement)
        {
            _env.RuleSetBuilder.GotoStatement(statement.GetLabel());
        }

        /// <summary>
        /// Lays out an if/else chain with labels. If-statements come first, then else-statements.
        /// Each printed branch ends with a goto to a shared end label, and each non-ELSE transition
        /// is followed by its "_2" label, where the next branch starts. Example with IF transition
        /// T1 and ELSE transition T2: conditional goto T1_1, goto T1_2, T1_1:, T1 code, goto end_0,
        /// T1_2:, T2 code, goto end_0, end_0:.
        /// </summary>
        void IlrRFCompiler.Printer.PrintGuardStatement(IlrRFGuardStatement statement)
        {
            // The capacity comes from GetStatements().Count, but the list itself is filled from
            // the if-statements and else-statements.
            List<IlrRFPrintableStatement> statements = new List<IlrRFPrintableStatement>(statement.GetStatements().Count);
            statements.AddRange(statement.GetIfStatements());
            statements.AddRange(statement.GetElseStatements());

            // The counter makes end labels unique when guards are nested or repeated, e.g.
            // __guard_end_label_0, then __guard_end_label_1.
            string endLabel = "__guard_end_label_" + (guardLabel++);

            foreach (IlrRFPrintableStatement s in statements)
            {
                IlrRFTransitionStatement tstm = s as IlrRFTransitionStatement;
                if (tstm != null)
                {
                    IlrRFTransition t = tstm.GetTransition();

                    // An ELSE transition to a stop node is skipped entirely: no code, no goto.
                    // Control then reaches the end label after the last branch.
                    if (t.GetGuardKind() == IlrRFGuardKind.ELSE && IsStopNode(t.GetTarget()))
                    {
                        continue;
                    }
                }

                s.Print(this);

                _env.RuleSetBuilder.GotoStatement(endLabel);

                if (tstm != null)
                {
                    IlrRFTransition t = tstm.GetTransition();
                    if (t.GetGuardKind() != IlrRFGuardKind.ELSE)
                    {
                        // This is where the unconditional goto T_2 from PrintTransitionStatement
                        // lands when the condition does not hold, so it must follow this branch's
                        // goto to the end label.
                        _env.RuleSetBuilder.EmptyStatement(t.GetID() + "_2");
                    }
                }

            }
            _env.RuleSetBuilder.EmptyStatement(endLabel);
        }

        /// <summary>
        /// True only when the node is a task node whose task is a stop task. Any other node type
        /// gives false.
        /// </summary>
        private static bool IsStopNode(IlrRFNode node)
        {
            IlrRFTaskNode taskNode = node as IlrRFTaskNode;
            return (taskNode != null) && (taskNode.GetTask() is IlrRFStopTask);
        }

        /// <summary>
        /// Only IF transitions emit a condition. Their layout is conditional goto ID_1, goto ID_2,
        /// then label ID_1, followed by the target statements. Other guard kinds print their nested
        /// statements directly. With a null or blank body, the conditional goto is still emitted,
        /// with nothing between its start and end.
        /// </summary>
        void IlrRFCompiler.Printer.PrintTransitionStatement(IlrRFTransitionStatement statement)
        {
            IlrRFTransition trans = statement.GetTransition();
            if (trans.GetGuardKind() == IlrRFGuardKind.IF)
            {
                _env.RuleSetBuilder.StartConditionalGotoStatement(trans.GetID() + "_1");
                IlrRFBody body = trans.GetBody();
                if (body != null)
                {
                    if (!String.IsNullOrEmpty(body.GetText()))
                    {
                        BuildBody(body, statement.GetContext(), trans, statement.GetInput());
                    }
                }
                _env.RuleSetBuilder.EndConditionalGotoStatement();
                _env.RuleSetBuilder.GotoStatement(trans.GetID() + "_2");
                _env.RuleSetBuilder.EmptyStatement(trans.GetID() + "_1");
            }
            foreach (IlrRFPrintableStatement s in statement.GetStatements())
            {
                s.Print(this);
            }

        }

        /// <summary>
        /// Emits a task statement carrying the compiler's label and the encoded name of the invoked
        /// node's task.
        /// </summary>
        void IlrRFCompiler.Printer.PrintInvokeStatement(IlrRFInvokeStatement statement)
        {
            IlrRFCompiler.Input input = statement.GetInput();
            string label = statement.GetLabel();
            string taskName = input.GetTaskName(statement.GetTaskNode().GetTask());

            _env.RuleSetBuilder.TaskStatement(label, taskName);

        }

        /// <summary>
        /// Emits a rule task. Execution mode, ordering and exit criteria are mapped to builder
        /// settings first, then initial and final actions, then either a select body or a static
        /// rule list built from the scope.
        /// </summary>
        void IlrRFCompiler.Printer.PrintRuleTaskStatement(IlrRFRuleTaskStatement statement)
        {
            IlrRFCompiler.Input input = statement.GetInput();
            IlrRFRuleTask task = statement.GetRuletask();

            string taskName = input.GetTaskName(statement.GetRuletask());

            _env.RuleSetBuilder.DeclareRuleTask(taskName);
            _env.RuleSetBuilder.StartRuleTask(taskName);

            bool seqTask = false;
            IlrRFAlgorithm algo = task.GetExecutionMode();
            // FASTPATH sets both the fastpath and debug properties with the sequential algorithm.
            // SEQUENTIAL sets only debug. Any other mode sets no algorithm.
            if (algo == IlrRFAlgorithm.FASTPATH)
            {
                seqTask = true;
                _env.RuleSetBuilder.Property("ilog.rules.engine.sequential.fastpath", true);
                _env.RuleSetBuilder.Property("ilog.rules.engine.sequential.debug", true);
                _env.RuleSetBuilder.Algorithm(RuleTaskAlgorithm.Sequential);
            }
            else if (algo == IlrRFAlgorithm.SEQUENTIAL)
            {
                seqTask = true;
                _env.RuleSetBuilder.Property("ilog.rules.engine.sequential.debug", true);
                _env.RuleSetBuilder.Algorithm(RuleTaskAlgorithm.Sequential);
            }

            IlrRFOrdering ordering = task.GetOrdering();
            if (ordering == IlrRFOrdering.LITERAL)
            {
                _env.RuleSetBuilder.Ordering(RuleTaskOrdering.Explicit);
            }
            else if (ordering == IlrRFOrdering.PRIORITY)
            {
                _env.RuleSetBuilder.Ordering(RuleTaskOrdering.Priority);
            }
            else
            {
                // When no ordering is given, sequential and fastpath tasks get explicit ordering;
                // all other tasks get the default.
                if (seqTask)
                {
                    _env.RuleSetBuilder.Ordering(RuleTaskOrdering.Explicit);
                }
                else
                {
                    _env.RuleSetBuilder.Ordering(RuleTaskOrdering.Default);
                }
            }

            IlrRFExitCriteria criteria = task.GetExitCriteria();
            if (criteria == IlrRFExitCriteria.RULE)
            {
                _env.RuleSetBuilder.Firing(RuleTaskFiring.Rule);
            }
            else if (criteria == IlrRFExitCriteria.RULEINSTANCE)
            {
                _env.RuleSetBuilder.Firing(RuleTaskFiring.Rule);
                _env.RuleSetBuilder.FiringLimit(1);
            }

            BuildInitialAndFinalActions(task, input, statement.GetContext());

            IlrRFScope scope = task.GetScope();
            IlrRFBody body = task.GetBody();
            // With a non-blank body, the body becomes a select block. A domain is then added for
            // any non-null scope, even one with no entries.
            if (body != null && !String.IsNullOrEmpty(body.GetText()))
            {
                _env.RuleSetBuilder.StartSelect();
                BuildBody(body, statement.GetContext(), task, input);
                _env.RuleSetBuilder.EndSelect();
                if (scope != null)
                {
                    BuildDomain(scope,BuildRuleListInfo(scope));
                }
            }
            else
            {
                // Without a body, a scope with no entries produces no rule list and no select, so
                // the task has no rules attached.
                if ((scope != null) && (scope.GetEntries().Count > 0))
                {
                    RuleListInfo rli = BuildRuleListInfo(scope);

                    if (!_staticRuleTasks)
                    {
                        _env.RuleSetBuilder.StartSelect();
                        _env.RuleSetBuilder.Constant("System.Boolean", true);
                        _env.RuleSetBuilder.Return();
                        _env.RuleSetBuilder.EndSelect();

                        BuildDomain(scope,rli);
                    }
                    else if (rli.HasRule || rli.HasPackage || rli.HasDT)
                    {
                        _env.RuleSetBuilder.StartRuleList();

                        // Keyed by rule GUID. It stops a rule from being added twice when the
                        // scope names it both explicitly and through a package, or names it twice.
                        Hashtable introducedRuleUuids = new Hashtable();

                        foreach (IlrRFScope_Constants.ScopeEntry entry in scope.GetEntries())
                        {
                            if (entry.GetType() == "Rule")
                            {
                                string ruleUUID = entry.GetID();
                                Guid puid = new Guid(ruleUUID);

                                // A GUID naming a decision table adds every compiled row of that
                                // table, each under its decision table row name.
                                if (IsDtUuid(puid))
                                {
                                    foreach (ILOG.Rules.Rule r in _env.CompiledRules)
                                    {
                                        if (introducedRuleUuids[r.Uuid] == null && r.DecisionTable != null && r.DecisionTable.Uuid == puid)
                                        {
                                            introducedRuleUuids[r.Uuid] = r;
                                            _env.RuleSetBuilder.AddRule(IrlUtilities.GetDecisionTableRowNameFromGuid(puid, r.Uuid));
                                        }
                                    }
                                }
                                else
                                { 
                                    if (introducedRuleUuids[puid] == null)
                                    {
                                        // A non-table rule GUID is added only if BuildRuleListInfo
                                        // found a compiled rule with that GUID. Unknown GUIDs add
                                        // nothing.
                                        ILOG.Rules.Rule rule = (ILOG.Rules.Rule)rli.ExplicitRules[puid];
                                        if (rule != null)
                                        {
                                            introducedRuleUuids[puid] = rule;
                                            _env.RuleSetBuilder.AddRule(IrlUtilities.GetRuleNameFromGuid(puid));
                                        }
                                    }
                                }
                            }
                            else
                            {
                                string package = entry.GetID();
                                foreach (ILOG.Rules.Rule r in _env.CompiledRules)
                                {
                                    if (introducedRuleUuids[r.Uuid] == null)
                                    {
                                        // Package match: the package itself or a subpackage.
                                        // Example: "a.b" matches "a.b" and "a.b.c" but not "a.bc".
                                        // The index is in range because equal lengths are caught
                                        // by the first test.
                                        if (r.Package == package || (r.Package.StartsWith(package) && r.Package[package.Length] == '.'))
                                        {
                                            if (r.DecisionTable == null)
                                            {
                                                // Rules that the scope also lists explicitly are
                                                // skipped here. They are added at their explicit
                                                // entry's position, whether that entry comes before
                                                // or after the package entry.
                                                if (rli.ExplicitRules[r.Uuid] == null)
                                                {
                                                    introducedRuleUuids[r.Uuid] = r;
                                                    _env.RuleSetBuilder.AddRule(IrlUtilities.GetRuleNameFromGuid(r.Uuid));
                                                }
                                            }
                                            else
                                            {
                                                if (rli.ExplicitDTs[r.DecisionTable.Uuid] == null)
                                                {
                                                    introducedRuleUuids[r.Uuid] = r;
                                                    _env.RuleSetBuilder.AddRule(IrlUtilities.GetDecisionTableRowNameFromGuid(r.DecisionTable.Uuid, r.Uuid));
                                                }
                                            }
                                        } 
                                    }
                                }
                            }
                        }
                        _env.RuleSetBuilder.EndRuleList();
                    }
                }
            }
            _env.RuleSetBuilder.EndRuleTask();
        }

        /// <summary>
        /// Result of a pre-scan of a scope. The flags say which kinds of entries occur. The tables
        /// map explicitly listed rule GUIDs to Rule objects and decision table GUIDs to their
        /// decision table objects.
        /// </summary>
        class RuleListInfo
        {
            public bool HasDT
            {
                get
                {
                    return hasDT;
                }
                set
                {
                    hasDT = value;
                }
            }
            public bool HasRule
            {
                get
                {
                    return hasRule;
                }
                set
                {
                    hasRule = value;
                }
            }
            public bool HasPackage
            {
                get
                {
                    return hasPackage;
                }
                set
                {
                    hasPackage = value;
                }
            }
            public Hashtable ExplicitRules
            {
                get
                {
                    return explicitRules;
                }
            }
            public Hashtable ExplicitDTs
            {
                get
                {
                    return explicitDTs;
                }
            }
            Hashtable explicitRules = new Hashtable();
            Hashtable explicitDTs = new Hashtable();

            bool hasDT = false;
            bool hasRule = false;
            bool hasPackage = false;
        }

        /// <summary>
        /// Scans the scope in two passes. The first pass classifies entries and collects explicit
        /// GUIDs. The second pass walks the compiled rules and fills ExplicitRules and ExplicitDTs
        /// only for GUIDs that a compiled rule actually matches.
        /// </summary>
        RuleListInfo BuildRuleListInfo(IlrRFScope scope)
        {
            RuleListInfo rli = new RuleListInfo();


            ArrayList ruleUuids = new ArrayList();
            ArrayList dtUuids = new ArrayList();

            foreach (IlrRFScope_Constants.ScopeEntry entry in scope.GetEntries())
            {
                if (entry.GetType() == "Rule")
                {
                    string ruleUUID = entry.GetID();
                    Guid puid = new Guid(ruleUUID);

                    if (IsDtUuid(puid))
                    {
                        rli.HasDT = true;
                        dtUuids.Add(puid);
                    }
                    else
                    {
                        // Duplicate rule entries are recorded once. HasRule is set even when no
                        // compiled rule has the GUID.
                        if (!ruleUuids.Contains(puid))
                        {
                            rli.HasRule = true;
                            ruleUuids.Add(puid);
                        }
                    }
                }
                else
                {
                    // Any entry whose type is not "Rule" counts as a package. HasDT is also set if
                    // that package or a subpackage contains a decision table row.
                    rli.HasPackage = true;
                    string package = entry.GetID();
                    foreach (ILOG.Rules.Rule r in _env.CompiledRules)
                    {
                        if (r.DecisionTable != null)
                        {
                            if (r.Package == package || (r.Package.StartsWith(package) && r.Package[package.Length] == '.'))
                            {
                                rli.HasDT = true;
                            }
                        }
                    }
                }
            }

            foreach (ILOG.Rules.Rule r in _env.CompiledRules)
            {
                if (r.DecisionTable != null)
                {
                    foreach (Guid puid in dtUuids)
                    {
                        if (r.DecisionTable.Uuid == puid)
                        {
                            // Repeated writes for the same GUID store the same table, so
                            // duplicates in dtUuids are harmless.
                            rli.ExplicitDTs[puid] = r.DecisionTable;
                        }
                    }
                }
                else
                {
                    foreach (Guid puid in ruleUuids)
                    {
                        if (r.Uuid == puid)
                        {
                            rli.ExplicitRules[puid] = r;
                        }
                    }
                }
            }

            return rli;
        }

        /// <summary>
        /// A GUID counts as a decision table when some compiled rule belongs to a table with that
        /// GUID. Each call is a linear scan of all compiled rules.
        /// </summary>
        bool IsDtUuid(Guid uuid)
        {
            foreach (ILOG.Rules.Rule r in _env.CompiledRules)
            {
                if (r.DecisionTable != null && r.DecisionTable.Uuid == uuid)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Emits an expression that yields one RuleBase array. count is the number of pending
        /// single-rule values not yet packed into an array. mergeNeeded means an array is already
        /// pending. Before each whole-table or whole-package call, the pending rules are packed
        /// with Array(count) and merged into the earlier array, then the call's result is merged in
        /// as well.
        /// </summary>
        void BuildDomain(IlrRFScope scope,RuleListInfo rli)
        {
            _env.RuleSetBuilder.StartDomain();

            Hashtable introducedRuleUuids = new Hashtable();
            Hashtable introducedDtUuids = new Hashtable();
            bool mergeNeeded = false;
            int count = 0;

            foreach (IlrRFScope_Constants.ScopeEntry entry in scope.GetEntries())
            {
                if (entry.GetType() == "Rule")
                {
                    string ruleUUID = entry.GetID();
                    Guid puid = new Guid(ruleUUID);

                    if (IsDtUuid(puid))
                    {
                        if (introducedDtUuids[puid] == null)
                        {
                            introducedDtUuids[puid] = rli.ExplicitDTs[puid];

                            // In static mode, each row of an explicit table is fetched by its row
                            // name and counted as a pending single rule. Otherwise, the whole
                            // table is fetched by a single call.
                            if (_staticRuleTasks)
                            {
                                foreach (ILOG.Rules.Rule r in _env.CompiledRules)
                                {
                                    if (introducedRuleUuids[r.Uuid] == null && r.DecisionTable != null && r.DecisionTable.Uuid == puid)
                                    {
                                        introducedRuleUuids[r.Uuid] = r;
                                        BuildGetRuleCall(puid, r.Uuid);
                                        count++;
                                    }
                                }
                            }
                            else
                            {

                                // Packs the pending single rules before the table call. If an
                                // array is already pending, it merges the two first, so at most
                                // one array waits beneath the new call.
                                if (count > 0)
                                {
                                    _env.RuleSetBuilder.Array("ILOG.Rules.RuleBase", count);
                                    if (mergeNeeded)
                                    {
                                        _env.RuleSetBuilder.StaticMethodCall("MergeArrays(ILOG.Rules.RuleBase[],ILOG.Rules.RuleBase[])", 2, "ILOG.Rules.Compilers.IrlUtilities");
                                    }
                                    count = 0;
                                    mergeNeeded = true;
                                }

                                BuildGetRulesFromDTCall(puid);
                                if (mergeNeeded)
                                {
                                    _env.RuleSetBuilder.StaticMethodCall("MergeArrays(ILOG.Rules.RuleBase[],ILOG.Rules.RuleBase[])", 2, "ILOG.Rules.Compilers.IrlUtilities");
                                }
                                mergeNeeded = true;
                            }
                        }
                    }
                    else 
                    {
                        if (introducedRuleUuids[puid] == null)
                        {
                            ILOG.Rules.Rule rule = (ILOG.Rules.Rule)rli.ExplicitRules[puid];
                            if (rule != null)
                            {
                                introducedRuleUuids[puid] = rule;
                                BuildGetRuleCall(puid);
                                count++;
                            }
                        }
                    }
                }
                else
                {
                    string package = entry.GetID();

                    if (_staticRuleTasks)
                    {
                        foreach (ILOG.Rules.Rule r in _env.CompiledRules)
                        {
                            // Same package test as in the rule list. Example: package "p" covers
                            // "p" and "p.q" but not "pq".
                            if (r.Package == package || (r.Package.StartsWith(package) && r.Package[package.Length] == '.'))
                            {
                                if (r.DecisionTable != null)
                                {
                                    // In static mode, decision tables reached through a package
                                    // are still fetched by a single whole-table call, unless the
                                    // scope also names that table explicitly.
                                    if (introducedDtUuids[r.DecisionTable.Uuid] == null && rli.ExplicitDTs[r.DecisionTable.Uuid] == null)
                                    {
                                        introducedDtUuids[r.DecisionTable.Uuid] = r.DecisionTable;

                                        if (count > 0)
                                        {
                                            _env.RuleSetBuilder.Array("ILOG.Rules.RuleBase", count);
                                            if (mergeNeeded)
                                            {
                                                _env.RuleSetBuilder.StaticMethodCall("MergeArrays(ILOG.Rules.RuleBase[],ILOG.Rules.RuleBase[])", 2, "ILOG.Rules.Compilers.IrlUtilities");
                                            }
                                            count = 0;
                                            mergeNeeded = true;
                                        }

                                        BuildGetRulesFromDTCall(r.DecisionTable.Uuid);
                                        if (mergeNeeded)
                                        {
                                            _env.RuleSetBuilder.StaticMethodCall("MergeArrays(ILOG.Rules.RuleBase[],ILOG.Rules.RuleBase[])", 2, "ILOG.Rules.Compilers.IrlUtilities");
                                        }
                                        mergeNeeded = true;
                                    }
                                }
                                else
                                {
                                    if (introducedRuleUuids[r.Uuid] == null && rli.ExplicitRules[r.Uuid] == null)
                                    {
                                        introducedRuleUuids[r.Uuid] = r;
                                        BuildGetRuleCall(r.Uuid);
                                        count++;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // In non-static mode, the whole package is fetched at run time instead of
                        // listing its rules.
                        if (count > 0)
                        {
                            _env.RuleSetBuilder.Array("ILOG.Rules.RuleBase", count);
                            if (mergeNeeded)
                            {
                                _env.RuleSetBuilder.StaticMethodCall("MergeArrays(ILOG.Rules.RuleBase[],ILOG.Rules.RuleBase[])", 2, "ILOG.Rules.Compilers.IrlUtilities");
                            }
                            count = 0;
                            mergeNeeded = true;
                        }

                        BuildGetRulesFromPackageCall(package);
                        if (mergeNeeded)
                        {
                            _env.RuleSetBuilder.StaticMethodCall("MergeArrays(ILOG.Rules.RuleBase[],ILOG.Rules.RuleBase[])", 2, "ILOG.Rules.Compilers.IrlUtilities");
                        }
                        mergeNeeded = true;
                    }
                }
            }
            // Always packs the remaining count, even when it is zero. Example: rule R1 then
            // package P holding table D and rule R2 (D first in the compiled rules) gives GetRule
            // R1, Array(1), GetRulesFromDecisionTable D, merge, GetRule R2, Array(1), merge.
            _env.RuleSetBuilder.Array("ILOG.Rules.RuleBase", count);
            if (mergeNeeded)
            {
                _env.RuleSetBuilder.StaticMethodCall("MergeArrays(ILOG.Rules.RuleBase[],ILOG.Rules.RuleBase[])", 2, "ILOG.Rules.Compilers.IrlUtilities");
            }

            _env.RuleSetBuilder.EndDomain();
        }

        /// <summary>
        /// Emits ((RuleEngine)context).RuleSet.GetRule(name) for a plain rule. It relies on a
        /// variable named context being in scope in the generated code.
        /// </summary>
        void BuildGetRuleCall(Guid ruuid)
        {
            _env.RuleSetBuilder.Variable("context");
            _env.RuleSetBuilder.Cast("ILOG.Rules.RuleEngine");
            _env.RuleSetBuilder.Property("RuleSet");
            _env.RuleSetBuilder.Constant("System.String", IrlUtilities.GetRuleNameFromGuid(ruuid));
            _env.RuleSetBuilder.MethodCall("GetRule", 1);
        }

        /// <summary>
        /// Same call as above, but names a decision table row by its table GUID and row GUID.
        /// </summary>
        void BuildGetRuleCall(Guid dtuuid, Guid ruuid)
        {
            _env.RuleSetBuilder.Variable("context");
            _env.RuleSetBuilder.Cast("ILOG.Rules.RuleEngine");
            _env.RuleSetBuilder.Property("RuleSet");
            _env.RuleSetBuilder.Constant("System.String", IrlUtilities.GetDecisionTableRowNameFromGuid(dtuuid, ruuid));
            _env.RuleSetBuilder.MethodCall("GetRule", 1);
        }

        void BuildGetRulesFromDTCall(Guid dtuuid)
        {
            _env.RuleSetBuilder.Variable("context");
            _env.RuleSetBuilder.Cast("ILOG.Rules.RuleEngine");
            _env.RuleSetBuilder.Property("RuleSet");
            // Unlike single rows, the table is looked up by the GUID's default string form.
            _env.RuleSetBuilder.Constant("System.String", dtuuid.ToString());
            _env.RuleSetBuilder.MethodCall("GetRulesFromDecisionTable", 1);
        }

        void BuildGetRulesFromPackageCall(string pname)
        {
            _env.RuleSetBuilder.Variable("context");
            _env.RuleSetBuilder.Cast("ILOG.Rules.RuleEngine");
            _env.RuleSetBuilder.Property("RuleSet");
            _env.RuleSetBuilder.Constant("System.String", pname);
            _env.RuleSetBuilder.MethodCall("GetRulesFromPackage", 1);
        }

        /// <summary>
        /// Compiles a BAL body: the compiler context supplies the syntax tree, BlxConverter turns
        /// it into BLX XML, and BlxRuleSetGenerator emits builder calls. SELECT bodies use the
        /// merged select model and the select grammar. Condition and action bodies use the plain
        /// model and the BAL grammar.
        /// </summary>
        void BuildBody(IlrRFBody body,IlrRFCompiler.Context context,IlrRFElement element, IlrRFCompiler.Input input)
        {
            body.GetText();
            IlrSyntaxTree tree = context.GetSyntaxTree(body, element, input);
            BomModel model = _env.BusinessObjectModel;
            if (body.GetKind() == IlrRFBodyKind.SELECT)
            {
                model = _selectModel;
            }
            IlrBRLEarleyParser parser = GetParser(body.GetKind(), input.GetLocale()).BrlParser;
            BlxConverter conv = ILOG.Rules.Xml.BlxConverter.Create(model, _env.RuleModel, parser.GetVocabulary());
            XmlDocument doc = new XmlDocument();
            BlxRuleSetGenerator gen = new BlxRuleSetGenerator();

            switch(body.GetKind())
            {
                case IlrRFBodyKind.ACTION:
                    XmlElement ae = doc.CreateElement("", "Actions", "http://schemas.ilog.com/Rules/7.0/RuleLanguage");
                    conv.FromStandardActions(tree, ae);
                    gen.GenerateActions(_env, ae);
                    break;
                case IlrRFBodyKind.CONDITION:
                    XmlElement ce = doc.CreateElement("", "Conditions", "http://schemas.ilog.com/Rules/7.0/RuleLanguage");
                    conv.FromCondition(tree, ce);
                    gen.GenerateConditions(_env, ce);
                    break;
                case IlrRFBodyKind.SELECT:
                    // Select conditions are placed inside a throwaway Rule element, so
                    // CodeGeneratorContextBuilder can analyse their patterns as if they belonged
                    // to a rule.
                    XmlElement se = doc.CreateElement("", "Conditions", "http://schemas.ilog.com/Rules/7.0/RuleLanguage");

                    conv.FromSelect(tree, se);

                    XmlDocument dummyDoc = new XmlDocument();
                    dummyDoc.LoadXml("<Rule xmlns='http://schemas.ilog.com/Rules/7.0/RuleLanguage'/>");
                    XmlElement dummyRule = (XmlElement)dummyDoc.DocumentElement;
                    dummyRule.AppendChild((XmlElement)dummyDoc.ImportNode(se, true));

                    CodeGeneratorContextBuilder cgcBuilder = new CodeGeneratorContextBuilder();
                    CodeGeneratorContext cgc = cgcBuilder.BuildContext(dummyRule, model);

                    string firstPattern = null;

                    // Binds each simple pattern of type ILOG.Rules.Rule to
                    // IrlUtilities.GetRule(ruleBase.Name, context), with the leading '?' removed.
                    // With several such patterns, firstPattern ends up holding the last one's
                    // name.
                    foreach (CodeGeneratorContext.Condition c in cgc.Conditions)
                    {
                        CodeGeneratorContext.ConditionType ct = c.type;
                        switch (ct)
                        {
                            case CodeGeneratorContext.ConditionType.Simple:
                                if (c.patternType.FullName == "ILOG.Rules.Rule")
                                {
                                    _env.RuleSetBuilder.Variable("ruleBase");
                                    _env.RuleSetBuilder.Property("Name");
                                    _env.RuleSetBuilder.Variable("context");
                                    _env.RuleSetBuilder.StaticMethodCall("GetRule(System.String,ILOG.Rules.RuleEngineBase)", 2, "ILOG.Rules.Compilers.IrlUtilities");
                                    firstPattern = c.identifier;
                                    if (firstPattern[0] == '?')
                                    {
                                        firstPattern = firstPattern.Substring(1);
                                    }
                                    _env.RuleSetBuilder.Bind(firstPattern);
                                }
                                break;
                        }
                    }
                    // Every other simple pattern is bound to the same value as the rule pattern,
                    // so all of them refer to the rule being selected.
                    foreach (CodeGeneratorContext.Condition c in cgc.Conditions)
                    {
                        CodeGeneratorContext.ConditionType ct = c.type;
                        switch (ct)
                        {
                            case CodeGeneratorContext.ConditionType.Simple:
                                if (c.patternType.FullName != "ILOG.Rules.Rule")
                                {
                                    _env.RuleSetBuilder.Variable(firstPattern);
                                    string bindingName = c.identifier;
                                    if (bindingName[0] == '?')
                                    {
                                        bindingName = bindingName.Substring(1);
                                    }
                                    _env.RuleSetBuilder.Bind(bindingName);
                                }
                                break;
                        }
                    }

                    // The conditions are generated against the select model, and the result is
                    // returned as the select's value.
                    gen.GenerateConditions(new CompilerEnvironment(model, _env), se);

                    _env.RuleSetBuilder.Return();
                    break;
            }
        }

        /// <summary>
        /// Initial actions are emitted before final actions. Each block appears only when its body
        /// exists and has non-blank text.
        /// </summary>
        void BuildInitialAndFinalActions(IlrRFGenericTask task, IlrRFCompiler.Input input, IlrRFCompiler.Context context)
        {
            IlrRFBody initialActions = task.GetInitialActions();
            IlrRFBody finalActions = task.GetFinalActions();

            if (initialActions != null)
            {
                if (!String.IsNullOrEmpty(initialActions.GetText()))
                {
                    _env.RuleSetBuilder.StartInitialActions();
                    BuildBody(initialActions, context, task, input);
                    _env.RuleSetBuilder.EndInitialActions();
                }
            }
            if (finalActions != null)
            {
                if (!String.IsNullOrEmpty(finalActions.GetText()))
                {
                    _env.RuleSetBuilder.StartFinalActions();
                    BuildBody(finalActions, context, task, input);
                    _env.RuleSetBuilder.EndFinalActions();
                }
            }
        }

        /// <summary>
        /// Emits the main flow task. Start task actions become its initial actions and stop task
        /// actions its final actions. Then the stored top-level statements are printed between
        /// StartFlow and EndFlow.
        /// </summary>
        void IlrRFCompiler.Printer.PrintRuleflowFooter(IlrRFCompiler.Input input, IlrRFCompiler.Context context)
        {
            _env.RuleSetBuilder.StartFlowTask(_ruleflowName);

            IlrRFStartTask start = null;
            IlrRFStopTask stop = null;
            // Keeps the first start task and the first stop task found, and stops scanning once
            // both are known.
            foreach (IlrRFTask task in input.GetRFModel().GetTaskList())
            {
                if (start == null)
                {
                    start = task as IlrRFStartTask;
                }
                if (stop == null)
                {
                    stop = task as IlrRFStopTask;
                }
                if (start != null && stop != null)
                {
                    break;
                }
            }
            if (start != null)
            {
                IlrRFBody body = start.GetBody();
                if (body != null && !String.IsNullOrEmpty(body.GetText()))
                {
                    _env.RuleSetBuilder.StartInitialActions();
                    BuildBody(body, context, start, input);
                    _env.RuleSetBuilder.EndInitialActions();
                }
            }
            if (stop != null)
            {
                IlrRFBody body = stop.GetBody();
                if (body != null && !String.IsNullOrEmpty(body.GetText()))
                {
                    _env.RuleSetBuilder.StartFinalActions();
                    BuildBody(body, context, stop, input);
                    _env.RuleSetBuilder.EndFinalActions();
                }
            }

            // PrintFlowTaskStatement must already have stored this statement; otherwise this
            // dereference fails.
            IList<IlrRFPrintableStatement> stms = _ruleflowStatement.GetStatements();
            _env.RuleSetBuilder.StartFlow();
            if (stms.Count > 0)
            {
                foreach (IlrRFPrintableStatement s in stms)
                {
                    s.Print(this);
                }
            }
            else
            {
                // An empty ruleflow still gets one labelled empty statement, so the flow body is
                // never empty.
                _env.RuleSetBuilder.EmptyStatement("_empty_");
            }
            _env.RuleSetBuilder.EndFlow();
            _env.RuleSetBuilder.EndFlowTask();
        }

        void IlrRFCompiler.Printer.PrintRuleflowHeader(IlrRFCompiler.Input input, IlrRFCompiler.Context context)
        {
        }

        /// <summary>
        /// Declares a flow task for the subflow node. Its flow holds a single task statement
        /// labelled "label" that runs the referenced ruleflow's flow task. That task's name comes
        /// from the same UUID-to-name scheme as Prepare. A blank UUID leaves the flow empty.
        /// </summary>
        void IlrRFCompiler.Printer.PrintSubflowTaskStatement(IlrRFSubflowTaskStatement statement)
        {
            IlrRFCompiler.Input input = statement.GetInput();
            IlrRFSubflowTask task = statement.GetSubflowTask();

            string taskName = input.GetTaskName(task);
            _env.RuleSetBuilder.DeclareFlowTask(taskName);

            _env.RuleSetBuilder.StartFlowTask(taskName);
            BuildInitialAndFinalActions(task, input, statement.GetContext());
            _env.RuleSetBuilder.StartFlow();
            string uuid = task.GetUuid();
           
            if (!String.IsNullOrEmpty(uuid))
            {
                string fqn = input.GetFullyQualifiedNameForUuid(uuid);
                _env.RuleSetBuilder.TaskStatement("label",fqn);
            }
            _env.RuleSetBuilder.EndFlow();
            _env.RuleSetBuilder.EndFlowTask();
        }

        void IlrRFCompiler.Printer.StartPrint(IlrRFElement element)
        {
        }

        void IlrRFCompiler.Printer.StopPrint(IlrRFElement element)
        {
        }

        #endregion

        #region IlrRFEnvironment
        string IlrRFEnvironment.GetDisplayName(string str)
        {
            throw new NotSupportedException();
        }

        string IlrRFEnvironment.GetLabelFromUUID(string uuid)
        {
            throw new NotSupportedException();
        }

        string IlrRFEnvironment.GetFQNFromUUID(string uuid)
        {
            throw new NotSupportedException();
        }

        object IlrRFEnvironment.GetLock()
        {
            // No lock object is provided; null is returned.
            return null;
        }

        ILOG.J2CsMapping.Util.Logging.Logger IlrRFEnvironment.GetLogger()
        {
            throw new NotSupportedException();
        }

        IlrBRLEarleyParser IlrRFEnvironment.GetParser(IlrRFBodyKind kind, CultureInfo locale)
        {
            // Both this callback and GetVariableProvider pick their parser by body kind through
            // GetParser.
            return GetParser(kind, locale).BrlParser;
        }

        IlrRFModel IlrRFEnvironment.GetRFModelFromUUID(string ruleflowUUID)
        {
            throw new NotSupportedException();
        }

        ILOG.Rules.Brl.Brldf.IlrBRLVariableProvider IlrRFEnvironment.GetVariableProvider(
            IlrRFBodyKind kind,
            CultureInfo locale)
        {
            return GetParser(kind, locale).VariableProvider;
        }

        IlrVocabulary IlrRFEnvironment.GetVocabulary(
            CultureInfo locale)
        {
            // The vocabulary always comes from the BAL grammar, whatever kind of body is being
            // compiled.
            return _env.GetRuleParser(locale, "ILOG/Rules/Brl/Bal60/bal").BrlParser.GetVocabulary();
        }

        bool IlrRFEnvironment.IsValidScopeReference(string uuid)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Maps a body kind to a parser ID. SELECT uses the select grammar; CONDITION and ACTION
        /// share the BAL grammar. Any other kind leaves the ID null and passes it on as is.
        /// </summary>
        RuleParser GetParser(
            IlrRFBodyKind kind,
            CultureInfo locale)
        {
            string parserId = null;
            switch (kind)
            {
                case IlrRFBodyKind.SELECT:
                    parserId = "ILOG/Rules/Rf/Balselect/select";
                    break;
                case IlrRFBodyKind.CONDITION:
                    parserId = "ILOG/Rules/Brl/Bal60/bal";
                    break;
                case IlrRFBodyKind.ACTION:
                    parserId = "ILOG/Rules/Brl/Bal60/bal";
                    break;
            }
            return _env.GetRuleParser(locale, parserId);
        }
        #endregion

        /// <summary>
        /// Walks the Body/TaskList children of the ruleflow XML and returns the first element whose
        /// Identifier attribute equals the task's ID, or null if none matches.
        /// </summary>
        XmlElement GetTaskElement(IlrRFTask task)
        {
            XmlElement body = XmlUtilities.GetChildElement(_ruleflow, "Body");
            XmlElement taskList = XmlUtilities.GetChildElement(body, "TaskList");
            for (XmlElement taskEle = XmlUtilities.GetFirstChildElement(taskList); taskEle != null; taskEle = XmlUtilities.GetNextSiblingElement(taskEle))
            {
                string id = taskEle.GetAttribute("Identifier", "");
                if (task.GetID() == id)
                {
                    return taskEle;
                }
            }
            return null;
        }
    }
}
