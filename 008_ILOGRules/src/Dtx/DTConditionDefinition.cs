/*
 * Represents one condition column of a decision table document. It owns a partition collection
 * created in the constructor, reports its position among the document's condition definitions, and
 * keeps its lock and check flags as persistent properties. Invalidation and sorting are passed on
 * to the partitions, and expression enumeration walks every partition's conditions. Sorting runs
 * inside a document update bracket, so the document sees it as one SortPartitions action.
 */
using System;
using System.Collections.Generic;
using ILOG.Rules.Collections.Generic;
using ILOG.Rules.Dt.Model.Expression;
using ILOG.Rules.Dt.Model.Common;

namespace ILOG.Rules.Dtx
{
    /// <include file='Documentation/ILOG.Rules.Dtx.API.xml' path='ILOG.Rules.Dtx.DTConditionDefinition/Overview/*'/>
    public class DTConditionDefinition : DTDefinition, ILOG.Rules.Dt.Model.Common.DTConditionDefinition
    {
        /// <summary>
        /// Created once in the constructor and never replaced, so Partitions is non-null for the
        /// whole life of the definition.
        /// </summary>
        DTPartitionCollection _partitions;

        /// <include file='Documentation/ILOG.Rules.Dtx.API.xml' path='ILOG.Rules.Dtx.DTConditionDefinition/Constructor/*'/>
        protected internal DTConditionDefinition(DTDocument dtDocument)
            : base(null, "ConditionDefinition", "http://schemas.ilog.com/Rules/7.0/DecisionTable", dtDocument)
        {
            // The collection is given this definition as its owner, which is how a partition can
            // find its definition.
            _partitions = new DTPartitionCollection(this);
        }

        /// <summary>
        /// Partitions are invalidated before the base state, so the partitions are reset before the
        /// definition's own state.
        /// </summary>
        protected override void InvalidateCore()
        {
            Partitions.Invalidate();
            base.InvalidateCore();
        }
        
        /// <include file='Documentation/ILOG.Rules.Dtx.API.xml' path='ILOG.Rules.Dtx.DTConditionDefinition/Properties/Partitions/*'/>
        public DTPartitionCollection Partitions
        {
            get
            {
                return _partitions;
            }
        }

        /// <include file='Documentation/ILOG.Rules.Dtx.API.xml' path='ILOG.Rules.Dtx.DTConditionDefinition/Properties/DefinitionIndex/*'/>
        public override int DefinitionIndex
        {
            get
            {
                // A definition not attached to a document has no index and reports -1.
                if (DTDocument == null)
                    return -1;
                // The index is this definition's position in the document's ConditionDefinitions
                // list, so it shifts when an earlier definition is added or removed.
                return DTDocument.ConditionDefinitions.IndexOf(this);
            }
        }

        protected override string DefaultDefinitionName
        {
            get
            {
                // The default name follows the column position, so it can change when columns are
                // reordered; a detached definition passes -1 here.
                return DTUtilities.GetDefaultColumnName(DefinitionIndex);
            }
        }

        /// <include file='Documentation/ILOG.Rules.Dtx.API.xml' path='ILOG.Rules.Dtx.DTConditionDefinition/Properties/LockDefinitionEdition/*'/>
        public override bool LockDefinitionEdition
        {
            get
            {
                // Stored under the key "Lock.EditCondExpr" and read as false when no value has
                // been set.
                return ((bool)DTUtilities.GetPersistentProperty(this, "Lock.EditCondExpr", typeof(bool), false));
            }
            set
            {
                DTUtilities.SetPersistentProperty(this, "Lock.EditCondExpr", value);
            }
        }

        /// <include file='Documentation/ILOG.Rules.Dtx.API.xml' path='ILOG.Rules.Dtx.DTConditionDefinition/Properties/LockPartitions/*'/>
        public bool LockPartitions
        {
            get
            {
                return ((bool)DTUtilities.GetPersistentProperty(this, "Lock.EditPartitions", typeof(bool), false));
            }
            set
            {
                DTUtilities.SetPersistentProperty(this, "Lock.EditPartitions", value);
            }
        }

        /// <include file='Documentation/ILOG.Rules.Dtx.API.xml' path='ILOG.Rules.Dtx.DTConditionDefinition/Properties/LockEdition/*'/>
        public override bool LockEdition
        {
            get
            {
                // LockEdition reads and writes the "Lock.EditPartitionValues" key, which is
                // separate from the LockPartitions key.
                return ((bool)DTUtilities.GetPersistentProperty(this, "Lock.EditPartitionValues", typeof(bool), false));
            }
            set
            {
                DTUtilities.SetPersistentProperty(this, "Lock.EditPartitionValues", value);
            }
        }

        /// <summary>
        /// Per-definition overlap switch; DTOverlapChecker checks a definition only when both this
        /// flag and the document's CheckOverlap are true.
        /// </summary>
        public bool CheckOverlap
        {
            get
            {
                return (bool)DTUtilities.GetPersistentProperty(this, "Check.Overlap", typeof(bool), true);
            }
            set
            {
                // Setting true writes null, and setting false writes a boxed false, so false is
                // the only value stored as a boolean; reads supply true as the default.
                DTUtilities.SetPersistentProperty(this, "Check.Overlap", value ? null : (object)value);
            }
        }

        public bool CheckGap
        {
            get
            {
                return (bool)DTUtilities.GetPersistentProperty(this, "Check.Gap", typeof(bool), true);
            }
            set
            {
                // Works like CheckOverlap: true is written as null and false as a boxed false,
                // with true as the read default.
                DTUtilities.SetPersistentProperty(this, "Check.Gap", value ? null : (object)false);
            }
        }

        /// <include file='Documentation/ILOG.Rules.Dtx.API.xml' path='ILOG.Rules.Dtx.DTConditionDefinition/Methods/GetExpressionInstances/*'/>
        public override IEnumerable<DTExpressionInstance> GetExpressionInstances()
        {
            // Lazily yields one expression per condition, partition by partition in collection
            // order, so an empty partition adds nothing.
            foreach (DTPartition partition in Partitions)
            {
                foreach (DTCondition condition in partition.Conditions)
                {
                    yield return condition.Expression;
                }

            }
        }

        /// <include file='Documentation/ILOG.Rules.Dtx.API.xml' path='ILOG.Rules.Dtx.DTConditionDefinition/Methods/Sort/*'/>
        public void Sort(bool ascending)
        {
            try
            {
                // The finally block pairs every BeginUpdate with EndUpdate, even if a partition's
                // sort throws part way through.
                DTDocument.BeginUpdate(DTDocumentAction.SortPartitions, true);
                foreach (DTPartition partition in this._partitions)
                {
                    partition.Sort(ascending);
                }
            }
            finally
            {
                DTDocument.EndUpdate();
            }
        }

        public override ILOG.Rules.Dt.Model.Expression.IlrDTExpressionInstance NewExpressionInstance()
        {
            // Returns null when no expression definition is set, so callers must handle null.
            if (ExpressionDefinition == null)
                return null;
            return new ILOG.Rules.Dt.Expression.ExpressionInstance(ExpressionDefinition.BrlExpressionDefinition);
        }

        /// <summary>
        /// Explicit interface implementation that exposes the partitions as the model's base
        /// DTPartition type.
        /// </summary>
        ICollection<ILOG.Rules.Dt.Model.Common.DTPartition> ILOG.Rules.Dt.Model.Common.DTConditionDefinition.GetAllPartitions()
        {
            // The adapter wraps the live Partitions collection rather than a snapshot.
            return new DerivedCollectionAdapter<ILOG.Rules.Dt.Model.Common.DTPartition, DTPartition>(Partitions);
        }

    }
}
