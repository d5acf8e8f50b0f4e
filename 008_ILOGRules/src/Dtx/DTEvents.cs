using System;

namespace ILOG.Rules.Dtx
{
    /// <summary>
    /// Event arguments that describe document manipulation event.
    /// </summary>
    public class DTEventArgs : EventArgs
    {
        readonly DTDocumentAction _action;
        readonly DTElement _element;
        readonly DTElement _parentElement;

        /// <summary>
        /// Constructor.
        /// </summary>
        public DTEventArgs() : this(DTDocumentAction.None) { }

        /// <summary>
        /// Constructor.
        /// </summary>
        public DTEventArgs(DTDocumentAction action)
        {
            _action = action;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public DTEventArgs(DTDocumentAction action, DTElement parentElement, DTElement element)
        {
            _action = action;
            _parentElement = parentElement;
            _element = element;
        }

        /// <summary>
        /// The manipulated element.
        /// </summary>
        public DTElement Element
        {
            get { return _element; }
        }
        /// <summary>
        /// The parent for the context where this event occurs.
        /// </summary>
        public DTElement ParentElement
        {
            get { return _parentElement; }
        }
        /// <summary>
        /// The #DTDocumentAction for the event.
        /// </summary>
        public DTDocumentAction DocumentAction
        {
            get { return _action; }
        }

        /// <summary>
        /// Print this object.
        /// </summary>
        /// <returns>A printable representation for this object.</returns>
        public override string ToString()
        {
            // Only the type name and action are printed; the elements are left out.
            return this.GetType().Name + "(" + _action + ")";
        }
    }

    /// <summary>
    /// Specialized #DTEventArgs for definitions.
    /// </summary>
    public class DTDefinitionEventArgs : DTEventArgs
    {
        readonly int _index;

        /// <summary>
        /// Constructor.
        /// </summary>
        public DTDefinitionEventArgs(DTDocumentAction action, DTDefinition definition, int index)
            : base(action, null, definition)
        {
            _index = index;
        }

        /// <summary>
        /// First index of definition in the table
        /// </summary>
        public int Index
        {
            get { return _index; }
        }

        /// <summary>
        /// The manipulated definition.
        /// </summary>
        public DTDefinition Definition
        {
            // This cast cannot fail, because the constructor only accepts a DTDefinition as the
            // element.
            get { return (DTDefinition)Element; }
        }
    }

    /// <summary>
    /// Specialized #DTEventArgs for conditions.
    /// </summary>
    public class DTConditionEventArgs : DTEventArgs
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public DTConditionEventArgs(DTDocumentAction action, DTPartition partition, DTCondition condition) 
            : base(action, partition, condition)
        {
        }

        /// <summary>
        /// The partition that contains the manipulared condition.
        /// </summary>
        public DTPartition Partition
        {
            // The parent stored by the constructor is always a DTPartition, so this cast holds.
            get { return (DTPartition)ParentElement; }
        }

        /// <summary>
        /// The #DTPartition's #Condition manipulated by this event.
        /// </summary>
        public DTCondition Condition
        {
            // The constructor stores a DTCondition as the element, so this cast holds.
            get { return (DTCondition)Element; }
        }
    }

    /// <summary>
    /// Specialized #DTEventArgs for partitions.
    /// </summary>
    public class DTPartitionEventArgs : DTEventArgs
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public DTPartitionEventArgs(DTCondition parentCondition, DTPartition partition) 
            : base(DTDocumentAction.None, parentCondition, partition)
        {
        }

        /// <summary>
        /// The parent condition for the context.
        /// </summary>
        public DTCondition ParentCondition
        {
            // The constructor stores the condition as the parent, so this cast holds.
            get { return (DTCondition)ParentElement; }
        }

        /// <summary>
        /// The manipulated partition.
        /// </summary>
        public DTPartition Partition
        {
            // The constructor stores the partition as the element, so this cast holds.
            get { return (DTPartition)Element; }
        }
    }

    /// <summary>
    /// Specialized #DTEventArgs for expressions.
    /// </summary>
    public class DTExpressionEventArgs : EventArgs
    {
        readonly DTElement _element;

        /// <summary>
        /// Constructor.
        /// </summary>
        public DTExpressionEventArgs(DTElement element)
        {
            _element = element;
        }

        /// <summary>
        /// The element involved in the change in #DTExpressionInstance.
        /// </summary>
        public DTElement Element
        {
            get { return _element; }
        }
    }

    /// <summary>
    /// Specialized #DTEventArgs for action added event concerns.
    /// </summary>
    public class DTActionEventArgs : DTEventArgs
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public DTActionEventArgs(DTAction action) : this(action.ActionSet, action) { }

        /// <summary>
        /// Constructor.
        /// </summary>
        public DTActionEventArgs(DTActionSet actionSet, DTAction action)
            : base(DTDocumentAction.None, actionSet, action)
        {

        }

        /// <summary>
        /// The action added.
        /// </summary>
        public DTAction Action
        {
            // The constructor stores the action as the element, so this cast holds.
            get { return (DTAction)Element; }
        }

        /// <summary>
        /// The action set to which the new action is added.
        /// </summary>
        public DTActionSet ActionSet
        {
            // The constructor stores the action set as the parent, so this cast holds.
            get { return (DTActionSet)ParentElement; }
        }
    }

    /// <summary>
    /// Specialized #DTEventArgs for attribute value modification event concerns.
    /// </summary>
    public class DTAttributeChangedEventArgs : EventArgs
    {
        readonly DTElement _element;
        readonly string _attributeName;

        /// <summary>
        /// Constructor.
        /// </summary>
        public DTAttributeChangedEventArgs(DTElement element, string attributeName)
        {
            _element = element;
            _attributeName = attributeName;
        }

        /// <summary>
        /// The changed element.
        /// </summary>
        public DTElement Element
        {
            get { return _element; }
        }

        /// <summary>
        /// The changed attribute.
        /// </summary>
        public string AttributeName
        {
            get { return _attributeName; }
        }
    }

    /// <summary>
    /// Specialized #DTEventArgs for BOM property value modification event concerns.
    /// </summary>
    public class DTPropertyChangedEventArgs : EventArgs
    {
        readonly DTElement _element;
        readonly string _propertyName;

        /// <summary>
        /// Constructor.
        /// </summary>
        public DTPropertyChangedEventArgs(DTElement element, string propertyName)
        {
            _element = element;
            _propertyName = propertyName;
        }

        /// <summary>
        /// The changed element.
        /// </summary>
        public DTElement Element
        {
            get { return _element; }
        }

        /// <summary>
        /// The #BomProperty that has been changed.
        /// </summary>
        public string PropertyName
        {
            get { return _propertyName; }
        }
    }


    /// <summary>
    /// Specialized #DTEventArgs for error resolved or ignored event concerns.
    /// </summary>
    public class DTCheckedEventArgs : EventArgs
    {
        readonly DTElement _element;

        /// <summary>
        /// Constructor.
        /// </summary>
        public DTCheckedEventArgs(DTElement element)
        {
            _element = element;
        }

        /// <summary>
        /// The modified element.
        /// </summary>
        public DTElement Element
        {
            get { return _element; }
        }
    }

}
