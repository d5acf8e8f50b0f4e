/*
 * Builds the candidate repairs offered for ruleflow validation errors. Each public method takes
 * the editor, the offending node or transition and usually the error code, queries the editor's
 * graph model, and returns fixes. Some fixes wrap an editor command with its argument array and a
 * priority number. Others wrap a delegate run later against the editor. The private predicates
 * inspect a node's incoming and outgoing transitions, or the error codes it reports, to decide
 * which nodes qualify and how high they rank. Property fixes resolve a descriptor from the error
 * code and later open it through the editor's environment service.
 */
using System.Linq;
using System.ComponentModel;
using ILOG.Diagrammer;
using ILOG.Rules.Rfx.Forms;
using ILOG.Rules.Utilities;
using D = ILOG.Diagrammer.GraphicObject;
using ILOG.Rules.ComponentModel;
using ILOG.Rules.Office.Word.Forms.Ruleflow;
using System.Collections.Generic;
using ILOG.Diagrammer.Design;
using System.ComponentModel.Design;

namespace ILOG.Rules.Office.Word.Services {
    using System;

    internal static class RuleflowErrorFixProvider {
        /// <summary>
        /// Shared empty result, returned when an error code has no fix, so callers always get a
        /// non-null sequence.
        /// </summary>
        static readonly RuleflowErrorFix[] NoFix = new RuleflowErrorFix[0];

        public static IEnumerable<RuleflowErrorFix> NotConnectedToStartNodeFixes(
            RsoRuleflowEditor editor, RuleflowSymbol node, int errorCode) {

            // This is an iterator, so none of this runs until the caller enumerates the result.
            // The generic connect-from-start command is yielded first, before the graph is
            // examined further.
            IRFGraphModel graphModel = editor.GraphModel;
            IEnumerable<StartTaskNode> startNodes = graphModel.Nodes.OfType<StartTaskNode>();
            StartTaskNode startNode = startNodes.FirstOrDefault();

            string txt = WordAddInMessages.GetString("RF.ErrorFix.ConnectFromStartNode");
            RuleflowCommandInfo cmd = new RuleflowCommandInfo(RsoRuleflowEditorCommands.ConnectToStartNode, true);
            yield return new RuleflowCommandErrorFix(cmd, txt, 200);

            // Outgoing transitions of every start node whose End is null are offered as direct
            // targets for the node, at priority 500.
            IEnumerable<Transition> transitions = startNodes
                .SelectMany(sn => sn.GetLinks(ILOG.Diagrammer.LinkType.Outgoing).Cast<Transition>())
                .Where(t => t.End == null);
            foreach (Transition transition in transitions) {
                txt = WordAddInMessages.GetString("RF.ErrorFix.ConnectFromTransition", new object[] { transition.DisplayName });
                object[] args = new object[] { transition, node };
                cmd = new RuleflowCommandInfo(RsoRuleflowEditorCommands.ConnectTransitionEnd, args, true);
                yield return new RuleflowCommandErrorFix(cmd, txt, 500);
            }

            // Candidates are the ordinary nodes in the graph selected from the first start node,
            // excluding start and stop nodes, that themselves report no RF0040 error.
            IEnumerable<RuleflowSymbol> endNodes = graphModel.SelectGraph(startNode, false).Where(n =>
              graphModel.IsNode(n) && !(n is StartTaskNode) && !(n is StopTaskNode))
                .OfType<RuleflowSymbol>().Where(IsConnectedToStart);
            bool nodeConnectedToStop = IsConnectedToStop(node);
            foreach (RuleflowSymbol endNode in endNodes) {
                int priority = 0;
                // A candidate counts only if it lacks any outgoing transition, still needs an else
                // branch, or has an outgoing link with no end anchor. For example, a node with no
                // outgoing links gets 100, and 300 if the broken node reports no RF0041 error but
                // the candidate does.
                if (NeedOutgoingTransition(endNode) || NeedElseTransition(endNode) ||
                    HasDanglingOutgoingTransition(endNode))
                    priority = 100;
                if (priority > 0 && nodeConnectedToStop && !IsConnectedToStop(endNode))
                    priority += 200;
                if (priority > 0) {
                    txt = WordAddInMessages.GetString("RF.ErrorFix.ConnectFromNode", new object[] { endNode.DisplayName });
                    // Argument order is source then target, so the transition would run from the
                    // candidate into the broken node.
                    object[] args = new object[] { endNode, node, true };
                    cmd = new RuleflowCommandInfo(RsoRuleflowEditorCommands.ConnectNodes, args, true);
                    yield return new RuleflowCommandErrorFix(cmd, txt, priority);
                }
            }
        }

        /// <summary>
        /// Mirror of the start-node case for nodes that cannot reach a stop node. This is also
        /// deferred, and the generic connect-to-stop command comes first at priority 200.
        /// </summary>
        public static IEnumerable<RuleflowErrorFix> NotConnectedToStopNodeFixes(
          RsoRuleflowEditor editor, RuleflowSymbol node, int errorCode) {

            IRFGraphModel graphModel = editor.GraphModel;
            IEnumerable<StopTaskNode> stopNodes = graphModel.Nodes.OfType<StopTaskNode>();
            StopTaskNode stopNode = stopNodes.FirstOrDefault();

            string txt = WordAddInMessages.GetString("RF.ErrorFix.ConnectToStopNode");
            RuleflowCommandInfo cmd = new RuleflowCommandInfo(RsoRuleflowEditorCommands.ConnectToStopNode, true);
            yield return new RuleflowCommandErrorFix(cmd, txt, 200);

            // Incoming transitions of every stop node whose Start is null can be re-anchored to
            // begin at the broken node, at priority 500.
            IEnumerable<Transition> transitions = stopNodes
                .SelectMany(sn => sn.GetLinks(ILOG.Diagrammer.LinkType.Incoming).Cast<Transition>())
                .Where(t => t.Start == null);
            foreach (Transition transition in transitions) {
                txt = WordAddInMessages.GetString("RF.ErrorFix.ConnectToTransition", new object[] { transition.DisplayName });
                object[] args = new object[] { transition, node };
                cmd = new RuleflowCommandInfo(RsoRuleflowEditorCommands.ConnectTransitionStart, args, true);
                yield return new RuleflowCommandErrorFix(cmd, txt, 500);
            }

            IEnumerable<RuleflowSymbol> endNodes = graphModel.SelectGraph(stopNode, false).Where(n =>
              graphModel.IsNode(n) && !(n is StartTaskNode) && !(n is StopTaskNode))
                .OfType<RuleflowSymbol>().Where(IsConnectedToStop);
            bool nodeConnectedToStart = IsConnectedToStart(node);
            foreach (RuleflowSymbol endNode in endNodes) {
                int priority = 0;
                // 400 when the broken node reports no RF0040 error but the candidate does.
                // Otherwise 300 when the candidate has an incoming link without a start anchor.
                // Any other candidate is skipped.
                if (nodeConnectedToStart && !IsConnectedToStart(endNode))
                    priority = 400;
                else if (HasDanglingIncomingTransition(endNode))
                    priority = 300;
                if (priority > 0) {
                    txt = WordAddInMessages.GetString("RF.ErrorFix.ConnectToNode", new object[] { endNode.DisplayName });
                    // Here the broken node is the source and the candidate the target, the reverse
                    // of the start-node case.
                    object[] args = new object[] { node, endNode, true };
                    cmd = new RuleflowCommandInfo(RsoRuleflowEditorCommands.ConnectNodes, args, true);
                    yield return new RuleflowCommandErrorFix(cmd, txt, priority);
                }
            }
        }

        public static IEnumerable<RuleflowErrorFix> TransitionGuardFixes(
          RsoRuleflowEditor editor, Transition transition, int errorCode) {
            // RF0022 resolves to the Conditions property. RF0023 has no case in
            // GetPropertyFromErrorCode, so it ends in the empty NoFix.
            if (errorCode == RuleflowErrorCodes.RF0022 || errorCode == RuleflowErrorCodes.RF0023)
                return EditPropertyFixes(editor, transition, errorCode);
            return NoFix;
        }

        public static IEnumerable<RuleflowErrorFix> TransitionConnectionFixes(
          RsoRuleflowEditor editor, Transition transition, int errorCode) {

            IRFGraphModel graphModel = editor.GraphModel;
            // RF0020 selects the branch that offers new start nodes for the transition. Every
            // other code offers new end targets.
            bool isStart = (errorCode == RuleflowErrorCodes.RF0020);

            if (isStart) {
                GraphicObject endReference = transition.End;
                object startNode = graphModel.Nodes.FirstOrDefault(n => n is StartTaskNode);
                // Start candidates are nodes in the graph selected from the first start node, stop
                // nodes excluded.
                var candidates = graphModel.SelectGraph(startNode, false)
                    .Where(n => graphModel.IsNode(n) && !(n is StopTaskNode)).OfType<RuleflowSymbol>();

                bool isElse = CanBeElseTransition(transition);
                foreach (RuleflowSymbol endNode in candidates) {
                    // Skips the node the transition already leads into, so the fix never proposes
                    // starting the transition at its own end.
                    if (graphModel.GetLinksTo(endNode).Contains(transition))
                        continue;
                    // Priorities from highest to lowest: 1000 when an unconditioned transition can
                    // fill a node whose outgoing links all have conditions. 100 when a conditioned
                    // transition can serve a node with several unconditioned outgoing links. 10
                    // for a node with no outgoing link. 1 for a node that cannot already reach the
                    // transition's current end. Candidates left at -100 are not offered.
                    int priority = -100;
                    if (isElse && NeedElseTransition(endNode))
                        priority = 1000;
                    else if (!isElse && NeedConditionTransition(endNode))
                        priority = 100;
                    else if (NeedOutgoingTransition(endNode))
                        priority = 10;
                    else if (CanAcceptTransition(endNode, transition, ILOG.Diagrammer.LinkType.Outgoing)) {
                        if (endReference == null || !RFGraphModelHelper.IsNodeReachable(graphModel, endReference, endNode))
                            priority = 1;
                    }
                    if (priority >= 0) {
                        string txt = WordAddInMessages.GetString(
                            "RF.ErrorFix.ConnectTransitionStart", new object[] { endNode.DisplayName });
                        object[] args = new object[] { transition, endNode };
                        RuleflowCommandInfo cmd = new RuleflowCommandInfo(RsoRuleflowEditorCommands.ConnectTransitionStart, args, true);
                        yield return new RuleflowCommandErrorFix(cmd, txt, priority);
                    }
                }
            }
            else {
                object node = graphModel.Nodes.FirstOrDefault(n => n is StopTaskNode);
                // End candidates are stop nodes or nodes with no incoming link, start nodes
                // excluded, taken from a graph selection rooted at the first stop node.
                var candidates = graphModel.SelectGraph(node, false, false, true)
                    .Where(n => !(n is StartTaskNode) && (n is StopTaskNode || !graphModel.GetLinksTo(n).Any()))
                    .OfType<IRuleflowElement>();

                foreach (IRuleflowElement endNode in candidates) {
                    // Skips the node the transition already starts from.
                    if (graphModel.GetLinksFrom(endNode).Contains(transition))
                        continue;

                    string txt = WordAddInMessages.GetString(
                        "RF.ErrorFix.ConnectTransitionEnd", new object[] { endNode.DisplayName });
                    object[] args = new object[] { transition, endNode };
                    RuleflowCommandInfo cmd = new RuleflowCommandInfo(RsoRuleflowEditorCommands.ConnectTransitionEnd, args, true);
                    // These fixes use the constructor without an explicit priority.
                    yield return new RuleflowCommandErrorFix(cmd, txt);
                }
            }
        }

        public static IEnumerable<RuleflowErrorFix> DuplicatedStartNodeFixes(
                  RsoRuleflowEditor editor, D startNode) {

            string txt = WordAddInMessages.GetString("RF.ErrorFix.DeleteDuplicateStartNode");
            // Deferred action: selects the passed objects on the design surface and runs the
            // standard Delete command. The cast requires the editor to be a DiagramDesignSurface.
            Action<RuleflowEditor, object[]> del = (edt, objects) => {
                ((DiagramDesignSurface)edt).Selection.SetSelectedObjects(
                        objects.Cast<GraphicObject>());
                edt.Execute(StandardCommands.Delete, true);
            };
            RuleflowDefaultErrorFix fix = new RuleflowDefaultErrorFix(txt, del, new object[] { startNode });
            return new RuleflowDefaultErrorFix[] { fix };
        }

        static bool CanBeElseTransition(Transition transition) {
            // A transition without conditions is treated as an else candidate.
            return transition.Conditions == null;
        }

        /// <summary>
        /// True only for a node with two or more outgoing transitions that all lack conditions. One
        /// or zero outgoing links gives false.
        /// </summary>
        static bool NeedConditionTransition(D node) {
            IEnumerable<Transition> outgoingLinks = node.GetLinks(ILOG.Diagrammer.LinkType.Outgoing).Cast<Transition>();
            if (outgoingLinks.Count() > 1)
                return outgoingLinks.All(t => t.Conditions == null);
            return false;
        }

        /// <summary>
        /// True when the node has at least one outgoing transition and every one has conditions. A
        /// node with no outgoing links gives false.
        /// </summary>
        static bool NeedElseTransition(D node) {
            IEnumerable<Transition> outgoingLinks = node.GetLinks(ILOG.Diagrammer.LinkType.Outgoing).Cast<Transition>();
            if (outgoingLinks.Any())
                return outgoingLinks.All(t => t.Conditions != null);
            return false;
        }

        static bool NeedOutgoingTransition(D node) {
            return !node.GetLinks(ILOG.Diagrammer.LinkType.Outgoing).Cast<Transition>().Any();
        }

        static bool CanAcceptTransition(D node, Transition transition, LinkType linkType) {
            IEnumerable<Transition> links = node.GetLinks(linkType).Cast<Transition>();
            bool isElse = CanBeElseTransition(transition);
            if (isElse && !NeedElseTransition(transition))
                return false;
            return true;
        }

        /// <summary>
        /// Connectivity is read from the node's reported errors, not computed from the graph, so it
        /// reflects the last validation.
        /// </summary>
        static bool IsConnectedToStart(IRuleflowElement node) {
            return !node.GetErrors().Any(e => e.Code == RuleflowErrorCodes.RF0040);
        }

        static bool IsConnectedToStop(IRuleflowElement node) {
            return !node.GetErrors().Any(e => e.Code == RuleflowErrorCodes.RF0041);
        }

        /// <summary>
        /// A link with a null StartAnchor counts as dangling at its source end. The outgoing
        /// variant below checks EndAnchor.
        /// </summary>
        static bool HasDanglingIncomingTransition(D node) {
            return node.GetLinks(ILOG.Diagrammer.LinkType.Incoming).Any(l => l.StartAnchor == null);
        }

        static bool HasDanglingOutgoingTransition(D node) {
            return node.GetLinks(ILOG.Diagrammer.LinkType.Outgoing).Any(l => l.EndAnchor == null);
        }

        /// <summary>
        /// Maps an error code to the name of the property that holds the fix. For example, RF0011
        /// gives Actions on a start node and InitialActions elsewhere. Unmapped codes return null.
        /// </summary>
        public static PropertyDescriptor GetPropertyFromErrorCode(
            RsoRuleflowEditor editor, IRuleflowElement element, int errorCode) {
            string propertyName;
            switch (errorCode) {
                case RuleflowErrorCodes.RF0051:
                case RuleflowErrorCodes.RF0001: propertyName = "Rules"; break;
                case RuleflowErrorCodes.RF0011: propertyName = element is StartTaskNode ? "Actions" : "InitialActions"; break;
                case RuleflowErrorCodes.RF0012: propertyName = element is StopTaskNode ? "Actions" : "FinalActions"; break;
                case RuleflowErrorCodes.RF0013: propertyName = "SelectConditions"; break;
                case RuleflowErrorCodes.RF0014: propertyName = "Conditions"; break;
                case RuleflowErrorCodes.RF0002: propertyName = "Actions"; break;
                case RuleflowErrorCodes.RF0050: propertyName = "Subflow"; break;
                case RuleflowErrorCodes.RF0022: propertyName = "Conditions"; break;
                default: return null;
            }
            // Properties are read through a localized descriptor built for this element and
            // editor. The collection indexer yields null if that descriptor exposes no property
            // with the name.
            LocalizedTypeDescriptor ltd = new LocalizedTypeDescriptor(element, editor);
            PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(ltd);
            return pdc[propertyName];
        }

        public static IEnumerable<RuleflowErrorFix> EditPropertyFixes(
            RsoRuleflowEditor editor, IRuleflowElement element, int errorCode) {

            PropertyDescriptor pd = GetPropertyFromErrorCode(editor, element, errorCode);
            // No mapped or exposed property means no fix is offered.
            if (pd == null)
                return NoFix;
            string txt = WordAddInMessages.GetString(
                "RF.ErrorFix.OpenPropertyEditor", new object[] { pd.DisplayName });
            // The argument array must stay in the order element then descriptor, because
            // OpenPropertyEditor unpacks it by position.
            RuleflowDefaultErrorFix fix = new RuleflowDefaultErrorFix(txt, OpenPropertyEditor, new object[] { element, pd });
            return new RuleflowDefaultErrorFix[] { fix };
        }

        /// <summary>
        /// Same single property fix as EditPropertyFixes, but for a caller that already holds the
        /// descriptor.
        /// </summary>
        public static RuleflowErrorFix EditPropertyFix(IRuleflowElement element, PropertyDescriptor property) {
            string txt = WordAddInMessages.GetString(
              "RF.ErrorFix.OpenPropertyEditor", new object[] { property.DisplayName });
            RuleflowDefaultErrorFix fix = new RuleflowDefaultErrorFix(txt, OpenPropertyEditor, new object[] { element, property });
            return fix;
        }

        static void OpenPropertyEditor(RuleflowEditor editor, object[] args) {
            // Does nothing when the editor provides no environment service. The element is cast to
            // the graphic-object alias, so it must be one, and the property is passed by its Name
            // rather than its display name.
            IRuleflowEditorEnvironmentService svc = editor.GetService(typeof(IRuleflowEditorEnvironmentService)) as IRuleflowEditorEnvironmentService;
            if (svc == null)
                return;
            D node = (D)args[0];
            PropertyDescriptor pd = (PropertyDescriptor)args[1];
            svc.EditProperty(node, pd.Name);
        }

    }

}
