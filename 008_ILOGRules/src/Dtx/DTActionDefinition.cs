/*
 * Wraps an action column of a decision table as an XML-backed definition element, exposing its
 * position, default column name, lock flags and the expression instances held by each action set.
 * Its position comes from the owning document's action definition list, and both the default name
 * and the expression enumeration build on that index. When a new expression definition carries
 * placeholder defaults, each action set that lacks an action for this column receives one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ILOG.Rules.Dt.Model.Common;
using ILOG.Rules.Dt.Model.Expression;

namespace ILOG.Rules.Dtx
{
    public class DTActionDefinition : DTDefinition, ILOG.Rules.Dt.Model.Common.DTActionDefinition
    {
        /// <summary>
        /// Creates the element with no backing XML node and a fixed element name and namespace,
        /// attached to the given document.
        /// </summary>
        protected internal DTActionDefinition(DTDocument dtDocument)
            : base(null, "ActionDefinition", "http://schemas.ilog.com/Rules/7.0/DecisionTable", dtDocument)
        {
        }

        #region Dt Model API

        /**
         * Get the index of this definition
         */
        public override int DefinitionIndex
        {
            get
            {
                // A definition that is not attached to a document has no position and reports -1.
                if (this.DTDocument == null)
                    return -1;
                return this.DTDocument.ActionDefinitions.IndexOf(this);
            }
        }

        protected override String DefaultDefinitionName
        {
            get
            {
                // Action columns are numbered after all condition columns, so with 3 condition
                // definitions the action at index 1 gets the default name for column 4.
                int offset = this.DTDocument.ConditionDefinitions.Count;
                return DTUtilities.GetDefaultColumnName(offset + this.DefinitionIndex);
            }
        }

        /**
         * Whether or not the expression definition can be edited 
         */
        public override bool LockDefinitionEdition
        {
            get
            {
                // Each lock flag is stored as a persistent property under its own key and reads as
                // false when it was never set.
                return (Boolean)DTUtilities.GetPersistentProperty(this, "Lock.EditActionExpr", typeof(Boolean), false);
            }
            set
            {
                DTUtilities.SetPersistentProperty(this, "Lock.EditActionExpr", value);
            }
        }

        /**
         * Whether or not the action status can be edited
         */
        public Boolean LockStatus
        {
            get
            {
                return (Boolean)DTUtilities.GetPersistentProperty(this, "Lock.EditActionStatus", typeof(Boolean), false);
            }
            set
            {
                DTUtilities.SetPersistentProperty(this, "Lock.EditActionStatus", value);
            }
        }

        /**
         * Whether or not the action values can be edited
         */
        public override bool LockEdition
        {
            get
            {
                return (Boolean)DTUtilities.GetPersistentProperty(this, "Lock.EditActionValues", typeof(Boolean), false);
            }
            set
            {
                DTUtilities.SetPersistentProperty(this, "Lock.EditActionValues", value);
            }
        }

        /**
         * Notify that the IlrDTExpressionDefinition has changed.
         */
        protected override void OnExpressionChanging(IlrDTExpressionDefinition newBrlExprDefinition, IlrDTExpressionDefinition oldBrlExprDefinition)
        {
            // The base handling runs first; the extra step applies only when the new definition is
            // non-null.
            base.OnExpressionChanging(newBrlExprDefinition, oldBrlExprDefinition);

            if (newBrlExprDefinition != null)
            {
                // Only definitions where at least one placeholder declares a default value trigger
                // the fill.
                if (newBrlExprDefinition.GetPlaceHolders().Any(ph => ph.GetDefaultValue() != null))
                {
                    // this column definition has a value as a default one
                    // jump over all action sets where the action is still unspecified and add this value
                    foreach (DTActionSet actionSet in this.DTDocument.ActionSets)
                    {
                        // Action sets that already hold an action for this column are left
                        // unchanged.
                        if (actionSet.GetActionForDefinition(this.Id) == null)
                        {
                            actionSet.AddAction(this.DefinitionIndex, null);
                        }
                    }
                }
            }
        }

        public override IEnumerable<DTExpressionInstance> GetExpressionInstances()
        {
            // Enumeration is deferred, so the index is read when iteration begins; a detached
            // definition (-1) yields nothing.
            int definitionIndex = this.DefinitionIndex;
            if (definitionIndex != -1)
            {
                foreach (DTActionSet actionSet in this.DTDocument.ActionSets)
                {
                    DTAction action = actionSet.GetActionForDefinition(definitionIndex);
                    // Action sets without an action for this column are skipped rather than
                    // yielding null.
                    if (action == null)
                        continue;
                    yield return action.Expression;
                }
            }
        }

        public override ILOG.Rules.Dt.Model.Expression.IlrDTExpressionInstance NewExpressionInstance()
        {
            // Without an expression definition there is nothing to instantiate, so callers get
            // null.
            if (ExpressionDefinition == null)
                return null;
            // The new instance is built from the underlying BRL expression definition, not from
            // the wrapper.
            return new ILOG.Rules.Dt.Expression.ExpressionInstance(ExpressionDefinition.BrlExpressionDefinition);
        }

        #endregion
    }
}
