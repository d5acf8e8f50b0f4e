/*
 * Represents one action set of a decision table as an element whose Action children are kept in
 * definition-index order. The constructor seeds an action for each definition whose expression has
 * a default value, using AddAction, which inserts in order and refuses duplicates. Lookups by
 * index go through the document's definition list to an id, then scan the Action children. The
 * executable list walks definitions and actions side by side and fills gaps with default actions
 * that are built but never inserted. SortActions restores index order after children have been
 * moved.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Linq;
using ILOG.Rules.Collections.Generic;

namespace ILOG.Rules.Dtx
{
    public class DTActionSet: DTElement, IDTNode, ILOG.Rules.Dt.Model.Common.DTActionSet
    {
        protected internal DTActionSet(DTDocument dtDocument)
            :base(null, "ActionSet", "http://schemas.ilog.com/Rules/7.0/DecisionTable", dtDocument){
            // Actions are added with null arguments, so their values come from whatever
            // CreateAction does for a definition with a default.
            foreach (DTActionDefinition defn in dtDocument.ActionDefinitions) {
                if (defn.ExpressionDefinition.HasDefaultValue) {
                    this.AddAction(defn.DefinitionIndex, null);
                }
            }
            
        }
        
        public IList<DTAction> Actions{
            get{
                // A new DTElementList over the children named "Action" is created on each get, so
                // the loops below see the children as they are at that moment.
                return new DTElementList<DTAction>(this, "Action"); 
            }
        }
        
        public DTActionSet NextActionSet {
            get {
                // The XPath following axis selects elements after this one in document order,
                // excluding descendants; the first match is returned, or null when there is none
                // or it is not a DTActionSet.
                return SelectSingleNode("following::dt:ActionSet", DTDocument.NamespaceManager) as DTActionSet;
            }
        }
        
        [System.ComponentModel.DefaultValue(null)]
        public string Comment{
            get{
                return (string) GetProperty("*:Comment");
            }
            set{
                SetProperty("*:Comment", value);
            }
        }
        
        public DTAction this[int definitionIndex] {
            get {
                return GetActionForDefinition(definitionIndex);
            }
        }
        
        public DTAction this[string definitionId] {
            get {
                return GetActionForDefinition(definitionId);
            }
        }
        
        /// <summary>
        /// Retrieves ActionSet perceived Action from a given action definition.
        /// </summary>
        /// <param name="definitionIndex">Action definition index</param>
        /// <seealso cref = "G:ILOG.Rules.Dtx.DTActionDefinition.DefinitionIndex" />
        public DTAction GetActionForDefinition(int definitionIndex){
            // A null entry in the definition list yields null; otherwise the lookup continues by
            // the definition's id.
            DTActionDefinition definition = DTDocument.ActionDefinitions[definitionIndex];
            if (definition == null){
                return null;
            }
            return GetActionForDefinition(definition.Id);
        }

        /// <summary>
        /// Retrieves ActionSet perceived Action from a given action definition id.
        /// </summary>
        /// <param name="definitionId">Action definition id</param>
        /// <seealso cref = "DTActionDefinition.Id" />
        public DTAction GetActionForDefinition(string definitionId){
            // Linear scan where the first action with a matching id wins; null means this set has
            // no action for that definition.
            foreach (DTAction act in Actions){
                if (act.DefinitionId == definitionId){
                    return act;
                }
            }
            return null;
        }
        
        /// <summary>
        /// Remove action for definition.
        /// </summary>
        /// <param name="definition">action definition</param>
        public DTAction RemoveActionForDefinition(DTActionDefinition definition){
            String def = definition.Id;
            // Only the first matching action is detached and returned; null means nothing was
            // removed.
            foreach (DTAction act in Actions){
                if (act.DefinitionId == def){
                    act.ParentNode.RemoveChild(act);
                    return act;
                }
            }
            return null;
        }
        /// <summary>
        /// Add action for definition
        /// </summary>
        /// <param name="definitionIndex">action definition index</param>
        /// <param name="args">action args</param>
        public DTAction AddAction(int definitionIndex, params string[] args){
            DTActionDefinition definition = DTDocument.ActionDefinitions[definitionIndex];
            DTAction nextAction = null;
            // The scan relies on the children already being in index order. It returns null
            // without creating anything if the index already has an action, and otherwise stops at
            // the first higher index. Example: with existing indexes 0, 2 and 5, adding 3 sets
            // nextAction to 5, so the new action lands between 2 and 5. nextAction stays null when
            // no later index exists, which is the case that belongs at the end.
            foreach (DTAction act in Actions){
                if (act.DefinitionIndex == definitionIndex){
                    return null;
                } else if( act.DefinitionIndex > definitionIndex ){
                    nextAction = act;
                    break;
                }
            }
            DTAction action = DTDocument.CreateAction(definition, args);
            this.InsertBefore(action, nextAction);
            return action;
        }

        DTAction GetDefaultAction(DTActionDefinition definition){
			// Builds a stand-alone action with null arguments for a definition that has no action
			// in this set. The action is not inserted; it only gets an ".ActionSet" property
			// pointing back here. The action manager is switched off during creation, and the
			// finally block restores its previous state even if CreateAction throws.
			bool oldEnabled = false;
			if(DTDocument != null)
			{
				oldEnabled = DTDocument.ActionManager.Enabled;
				DTDocument.ActionManager.Enabled = false;
			}
            DTAction action;
			try
			{
				action = DTDocument.CreateAction(definition, null);
				action.SetProperty("*:.ActionSet", this);
			}
			finally
			{
				if(DTDocument != null)
				{
					DTDocument.ActionManager.Enabled = oldEnabled;
				}
            }
			return action;
        }

        public DTCondition ParentCondition
        {
            get
            {
                // Null when the parent node is not a DTCondition.
                return ParentNode as DTCondition;
            }
        }
        public System.Collections.IList Children
        {
            get
            {
                return null;
            }
        }
        internal void SortActions()
        {
            // Sorts a copy by definition index. If that copy already matches the current child
            // order, the method returns without touching the tree; otherwise every action is
            // removed and appended again in sorted order. Example: indexes 3, 1, 2 become 1, 2, 3.
            // List.Sort is not stable, so two actions with the same index may swap.
            List<DTAction> list = new List<DTAction>(Actions);
            list.Sort( (x,y) => x.DefinitionIndex - y.DefinitionIndex );
            if( Actions.SequenceEqual( list ) ) return;

            foreach( DTAction action in list)
                this.RemoveChild(action);
            foreach( DTAction action in list)
                this.AppendChild(action);
        }
        
        #region ToString
        public override string ToString()
        {
            System.Text.StringBuilder buf = new System.Text.StringBuilder(128);
            buf.Append(GetType().Name);
            buf.Append(": ");
            // The first flag keeps a separator from preceding the first item, giving e.g.
            // "DTActionSet: [a], [b]"; an empty set gives "DTActionSet: ".
            bool first = true;
            foreach (DTAction action in Actions)
            {
                if (first) first = false;
                else buf.Append(", ");
                buf.Append('[');
                buf.Append(action);
                buf.Append("]");
            }
            return buf.ToString();
        }
        #endregion
        #region Dt.Model methods
        ILOG.Rules.Dt.Model.Common.DTCondition ILOG.Rules.Dt.Model.Common.DTStatement.GetParentCondition() {
            return ParentCondition;
        }
        IList<ILOG.Rules.Dt.Model.Common.DTAction> ILOG.Rules.Dt.Model.Common.DTActionSet.GetActionList() {
            // The adapter exposes the same Actions list under the common model's action type.
            return new ILOG.Rules.Collections.Generic.DerivedListAdapter<ILOG.Rules.Dt.Model.Common.DTAction, DTAction>(Actions);
        }
        public System.Collections.Generic.IList<ILOG.Rules.Dt.Model.Common.DTAction> GetExecutableActionList() {
            // Pairs the definitions, in document order, with the actions, which must follow that
            // same order. An action is pulled only when none is pending, and it is used only when
            // its Definition matches the current one. Otherwise, a complete definition gets a
            // freshly built default action, while an incomplete one contributes nothing. Example:
            // definitions D0, D1, D2 with actions for D0 and D2, where D1 is complete, yields the
            // D0 action, a default for D1, then the D2 action.
            List<ILOG.Rules.Dt.Model.Common.DTAction> actions = new List<ILOG.Rules.Dt.Model.Common.DTAction>();
            IEnumerator<DTAction> actionsEnumerator = Actions.GetEnumerator();
            DTAction currentAction = null;
            foreach (DTActionDefinition actionDefinition in DTDocument.ActionDefinitions) {
                if (currentAction == null && actionsEnumerator.MoveNext()) {
                    currentAction = actionsEnumerator.Current;
                }
                if (currentAction != null && currentAction.Definition == actionDefinition) {
                    actions.Add(currentAction);
                    currentAction = null;
                } else if (actionDefinition.ExpressionDefinition.IsComplete) {
                    actions.Add(GetDefaultAction(actionDefinition));
                }
            }
            return actions;
        }
        ILOG.Rules.Dt.Model.Common.DTAction ILOG.Rules.Dt.Model.Common.DTActionSet.GetActionForDefinition(ILOG.Rules.Dt.Model.Common.DTActionDefinition definition) {
            // Matches on the Definition object with == rather than on the id, and returns null
            // when no action uses it.
            foreach (DTAction act in Actions) {
                if (act.Definition == definition) {
                    return act;
                }
            }
            return null;
        }
        #endregion

    }
}
