using System;
using System.Collections.Generic;
using System.Xml;
using ILOG.Rules.Xml;

namespace ILOG.Rules.Dtx
{
    /// <summary>
    /// The conditions of one condition column that share a parent condition (or none, for the
    /// root partition). Each condition leads to a sub-partition of the next column or to an
    /// action set.
    /// </summary>
    public class DTPartition : DTElement, IDTNode, ILOG.Rules.Dt.Model.Common.DTPartition
    {
        private const string HasGapProperty = TransientPrefix + "HasGap";

        protected internal DTPartition(DTDocument dtDocument)
            : base(null, DTXmlConstants.PartitionEltTag, DTXmlConstants.DTNamespaceUri, dtDocument)
        {
        }

        /// <summary>
        /// The conditions of the partition, in order.
        /// </summary>
        public DTElementList<DTCondition> Conditions
        {
            get { return new DTElementList<DTCondition>(this, DTXmlConstants.ConditionEltTag); }
        }

        public DTCondition FirstCondition
        {
            get { return XmlUtilities.GetChildElement(this, DTXmlConstants.ConditionEltTag) as DTCondition; }
        }

        public DTCondition LastCondition
        {
            get
            {
                IList<DTCondition> conditions = Conditions;
                return conditions.Count == 0 ? null : conditions[conditions.Count - 1];
            }
        }

        /// <summary>
        /// The DefId attribute: the id of the condition definition (column) of the partition.
        /// </summary>
        public string DefinitionId
        {
            get { return GetAttribute(DTXmlConstants.DefIdAttrTag); }
        }

        public DTConditionDefinition Definition
        {
            get
            {
                DTDocument document = DTDocument;
                return document == null ? null : document.ConditionDefinitions[DefinitionId];
            }
        }

        /// <summary>
        /// The index of the column of the partition; -1 if it has none.
        /// </summary>
        public int DefinitionIndex
        {
            get
            {
                DTConditionDefinition definition = Definition;
                return definition == null ? -1 : definition.DefinitionIndex;
            }
        }

        /// <summary>
        /// The condition this partition hangs from; null for the root partition.
        /// </summary>
        public DTCondition ParentCondition
        {
            get { return ParentNode as DTCondition; }
        }

        public System.Collections.IList Children
        {
            get { return new List<DTCondition>(Conditions); }
        }

        /// <summary>
        /// Set by the gap checker: true if the conditions leave values uncovered.
        /// </summary>
        public bool HasGap
        {
            get { return GetTransientProperty(HasGapProperty) is bool && (bool)GetTransientProperty(HasGapProperty); }
            set { SetTransientProperty(HasGapProperty, value ? (object)true : null); }
        }

        /// <summary>
        /// Appends a new condition of the partition's column, leading to what a following
        /// condition of the partition leads to: a new empty sub-partition or action set.
        /// </summary>
        public DTCondition AddCondition(string operatorText, params string[] args)
        {
            DTDocument document = DTDocument;
            DTCondition condition = document.CreateCondition(Definition, false, operatorText, args);
            AppendChild(condition);
            DTCondition previous = condition.PreviousCondition;
            IDTNode previousTo = previous == null ? null : previous.To;
            DTPartition previousPartition = previousTo as DTPartition;
            if (previousPartition != null)
            {
                DTPartition subPartition = document.CreatePartition(previousPartition.Definition);
                subPartition.AddCondition(null, null);
                condition.AppendChild(subPartition);
            }
            else
            {
                condition.AppendChild(new DTActionSet(document));
            }
            return condition;
        }

        /// <summary>
        /// Reorders the conditions by their expressions.
        /// </summary>
        public void Sort(bool ascending)
        {
            IList<DTCondition> sorted = DTUtilities.SortConditions(this, ascending);
            List<DTCondition> current = new List<DTCondition>(Conditions);
            for (int i = 0; i < sorted.Count; i++)
            {
                if (current[i] != sorted[i])
                {
                    foreach (DTCondition condition in sorted)
                    {
                        RemoveChild(condition);
                    }
                    foreach (DTCondition condition in sorted)
                    {
                        AppendChild(condition);
                    }
                    return;
                }
            }
        }

        public IList<ILOG.Rules.Dt.Model.Common.DTCondition> GetConditionList()
        {
            List<ILOG.Rules.Dt.Model.Common.DTCondition> result = new List<ILOG.Rules.Dt.Model.Common.DTCondition>();
            foreach (DTCondition condition in Conditions)
            {
                result.Add(condition);
            }
            return result;
        }

        ILOG.Rules.Dt.Model.Common.DTCondition ILOG.Rules.Dt.Model.Common.DTStatement.GetParentCondition()
        {
            return ParentCondition;
        }

        ILOG.Rules.Dt.Model.Common.DTConditionDefinition ILOG.Rules.Dt.Model.Common.DTPartition.GetDefinition()
        {
            return Definition;
        }

        public override string ToString()
        {
            return "DTPartition (" + DefinitionId + "): " + Conditions.Count + " condition(s)";
        }
    }
}
