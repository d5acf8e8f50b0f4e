/*
 * Builds the parsed form of a flow node that runs a named task. The name is joined from its
 * tokens, and the node may optionally carry a label of its own. Explore resolves the name in
 * order: the default package for unqualified names when the parser requires it, then the current
 * package, then imported tasks. It reports an undefined or ambiguous name as a parser error;
 * otherwise it builds an IlrTaskInstanceStatement around an IlrTaskElementFactory, with the flow
 * index, scope and output wired the same way as the other nodes. The node has at most one output.
 */
using ILOG.CoreRuleEngine;
using ILOG.CoreRuleEngine.Data;
using ILOG.CoreRuleEngine.Factory;
using ILOG.CoreRuleEngine.Util.Prefs;
using System.Text;
using System.Collections;

namespace ILOG.CoreRuleEngine.Parser
{
    /// <summary>
    /// Expression parser class for representing an Task Instance node
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class IlrTaskInstanceExpression : IlrFlowNodeExpression
    {
        /// <summary>
        /// Tokens of the task name
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal Token[] ttask;
        /// <summary>
        /// Last token in expression
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal Token end;
        /// <summary>
        /// Name of the task
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal string taskName= null;
        /// <summary>
        /// The single successor; AddOutputNode replaces it rather than appending.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrFlowNodeExpression outputNode;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <include file='CoreRuleDoc/RuleEngine.xml' path='IlrCoreRuleParser/IlrExpression'/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrTaskInstanceExpression(IlrFlowDefinition flow, Token[] ttask_0, Token end_1)
            : base(flow, ttask_0[0])
        {
            ttask = ttask_0;
            // The local copy shadows the field and is assigned straight to it, so the result is
            // the same as assigning the field directly.
            string taskName = FormatName(ttask_0);
            this.taskName = taskName;
            end = end_1;			
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal IlrTaskInstanceExpression(IlrFlowDefinition flow, Token[] tname, Token[] ttask_0, Token end_1)
            : base(flow, tname[0], tname)
        {
            ttask = ttask_0;
            taskName = FormatName(ttask_0);			
            end = end_1;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override Token GetBeginToken()
        {
            // The source span starts at the label when there is one, and at the task name
            // otherwise.
            if (tname!=null)
                return tname[0];		
            return ttask[0];
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override Token GetEndToken()
        {
            return end;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal static string FormatName(Token[] ruleNameTokens)
        {
            // Token images are concatenated with no separator, so the tokens a, . and b give
            // "a.b". An empty array gives an empty string.
            StringBuilder n = new StringBuilder();
            for (int i = 0; i < ruleNameTokens.Length; ++i)
            {
                n.Append(ruleNameTokens[i].image);
            }
            return n.ToString();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void AddOutputNode(IlrFlowNodeExpression node)
        {
            outputNode = node;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override IlrFlowNodeExpression[] GetOutputNodes()
        {
            // Returns a one-element array when an output is set, and an empty array otherwise.
            if (outputNode != null)
            {
                IlrFlowNodeExpression[] output = { outputNode };
                return output;
            }
            else
            {
                return new IlrFlowNodeExpression[]{ };
            }
        }


        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal void MultipleTaskError(ArrayList tasks, IlrRulesetParser parser,
            IlrSourceSupport support)
        {
            // Only the first two candidates appear in the message, and the list must hold at least
            // two.
            IlrTaskElement rule0 = (IlrTaskElement)tasks[0];
            IlrTaskElement rule1 = (IlrTaskElement)tasks[1];
            IlrSourceZone zone = parser.MakeSourceZone(ttask[0], ttask[ttask.Length - 1]);

            // A task in the default package is shown with the label "default package" instead of a
            // package name.
            string package0 = (rule0.GetPackageElement().IsDefaultPackage()) ?
                "default package" : rule0.GetPackageElement().GetName();
            string package1 = (rule1.GetPackageElement().IsDefaultPackage()) ?
                "default package" : rule1.GetPackageElement().GetName();
            

            // The message arguments are the requested name, then the name and package of each of
            // the two candidates.
            string[] msgparam={taskName, rule0.GetName(), package0, rule1.GetName(), package1};
            string msg = IlrMessages.Format("messages.Task.60", msgparam);

            IlrParserError err = new IlrParserError(zone, msg,
                         support, parser.currentDefinition);

            parser.reporter.InsertError(err);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override IlrStatement Explore(IlrRuleExplorer explorer)
        {

            IlrTaskDefinition task = this.flow.task;
            IlrRulesetParser parser = explorer.parser;
            IlrSourceSupport support = parser.support;
            IlrRulesetRegistry registry = parser.GetRulesetRegistry();
            IlrTaskElement [] taskElt = new IlrTaskElement[1];
            // ImportTask returns true when it handled the lookup itself, whether or not it found
            // the task.
            bool imported = ImportTask(parser, taskName, taskElt);
            IlrTaskElement taskElement = taskElt[0];
            // A handled lookup that found nothing has already reported its error, so exploration
            // stops with null.
            if (imported && taskElement == null)
            {
                return null;
            }
            

            if (taskElement == null)
            {
                // The next place searched is the package currently being parsed.
                taskElement = registry.GetTaskFromPackage(
                    parser.currentPackageFactory, taskName);
            }
            if (taskElement == null)
            {
                // finally search in imported tasks;
                ArrayList targetTasks = registry.GetImportedTasks(
                    parser.currentPackageFactory, taskName);
                // More than one imported match reports an ambiguity and leaves taskElement null.
                // That null also triggers the undefined-task error below, so an ambiguous name
                // produces both errors.
                if (targetTasks.Count > 1)
                {
                    MultipleTaskError(targetTasks, parser, support);
                }
                else
                {
                    if (targetTasks.Count == 1)
                    {
                        taskElement = (IlrTaskElement)targetTasks[0];
                    }
                }
            }
                      
            // With no match at all, an error is reported and no new statement is created.
            if (taskElement == null) 
            {
                UndefinedTaskError(parser, support);
            } 
            else 
            {
				
                // The statement wraps a factory that is built from the parser's reflection object
                // and the task's short name.
                this.statement = new IlrTaskInstanceStatement(name,
                    new IlrTaskElementFactory(
                        parser.GetReflect(),
                        taskElement.GetShortName(),
                        taskElement));
                int index = flowIndex;
                // When the task has initial actions, the flow index is shifted the same way as on
                // the other node kinds.
                if (task.initialactions != null)
                {
                    index += task.ComputeInitialActionBlockSupport(parser,null);
                }
                ((IlrTaskInstanceStatement)statement).SetFlowIndex(index);
                ExploreScopeNode(explorer);
                statement.SetFlowLevel(flowLevel);
                ExploreOutputNodes(explorer);
            }
            return statement;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private bool ImportTask(IlrRulesetParser parser, string taskName_0,
            IlrTaskElement[] taskElt)
        {
            IlrRulesetRegistry registry = parser.GetRulesetRegistry();
            char sep = '.';
            // An index of -1 means the name has no dot, so it is not qualified by a package.
            int sindex = taskName_0.IndexOf(sep);
            // The default-package lookup applies only when package declarations are not allowed,
            // the name is unqualified, and the current package is not the default one.
            if (!parser.allowPackageDeclaration && sindex == -1 &&
                !parser.currentPackageFactory.IsDefaultPackage())
            {
                // task in default package
                IlrPackageFactory defaultPackage =
                    parser.ruleset.GetDefaultPackage();
                taskElt[0] = registry.GetTaskFromPackage(defaultPackage,
                    taskName_0);
                if (taskElt[0] != null)
                {
                    // On success, the found task is registered as imported into the current
                    // package.
                    parser.currentPackageFactory.
                    AddImportedTask(taskElt[0]);
                }
                else
                {
                    // On failure, the error is reported here and true is returned, so the caller
                    // does not search further.
                    UndefinedTaskError(parser, parser.support);
                    return true;
                }
                return true;
            }
            return false;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private void UndefinedTaskError(IlrRulesetParser parser,
            IlrSourceSupport support)
        {
            // The error zone spans the task-name tokens only, not the label or the end token.
            IlrSourceZone zone = parser.MakeSourceZone(
                ttask[0], ttask[ttask.Length - 1]);
            string msg = IlrMessages.Format("messages.Task.5",
                new object[] { FormatName(ttask) });
            IlrParserError err = new IlrParserError(zone, msg,
                             support, parser.currentDefinition);
            err.errorPlace = parser.currentParsedSection;
            parser.reporter.InsertError(err);
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override string ToString()
        {
            // Labelled nodes print their label; unlabelled ones print the task name.
            if (name == null)
            {
                return taskName;
            }
            return name;
        }

        /// <summary>
        /// Compute action zones for the Block support
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal override void BuildSupport(IlrRulesetParser parser,
            IlrBlockSourceSupport support)
        {
            // The zone runs from the label, or from the task name when there is no label, through
            // the end token.
            Token begin = GetBeginToken();

            IlrSourceZone zone = parser.MakeSourceZone(begin, GetEndToken());
            support.AddActionZone(zone);
        }
    }
}
