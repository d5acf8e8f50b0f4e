using System;
using System.Collections.Generic;
using System.Linq;
using Mapping=ILOG.J2CsMapping.Collections;

using System.Xml;

using ILOG.Rules.Xml;

namespace ILOG.Rules.Dtx
{
	/// <summary>
	/// <para>This class represents a collection of condition definitions.</para>
	/// <seealso cref="DTDefinitionCollection{TDefinition}"/>
	/// </summary>
	/// <remarks>
	/// <para>For a specific <i>DTDefinitionCollection</i>, there cannot be two items with the same ID in either the
	/// <i>Items</i> collection or the <i>VisibleItems</i> collection. Items that are in the
	/// <i>Items</i> collection, but not in the <i>VisibleItems</i> collection are not shown to users.</para>
	/// <para>Note that index values of items in the <i>Items</i> collection may
	/// not be the same as the index values of these items in the <i>VisibleItems</i> list.</para>
	/// </remarks>
	public class DTConditionDefinitionCollection : DTDefinitionCollection<DTConditionDefinition>
	{
		internal DTConditionDefinitionCollection(DTDocument owner):base(owner){}

		/// <summary>Returns the item located at the specified index.</summary>
		/// <param name="index">the specified index.</param>
		/// <returns>the item located at the specified index.</returns>
		/// <exception cref="ArgumentOutOfRangeException">Exception thrown when the index is less than zero or is equal to or greater than the number of items in the list.</exception>
		public new DTConditionDefinition this[int index] => InnerList[index];

	    #region DTDefinitionCollection implementation
		public override String GenerateDefinitionId()
		{
			return GenerateId("C");
		}

		/// <summary>Returns the item with the specified ID in the condition definition collection.</summary>
		/// <param name="id">the specified item ID.</param>
		/// <returns>the item with the specified ID, or <code>null</code> if there is no item with this ID.</returns>
		public new DTConditionDefinition this[String id] => (DTConditionDefinition) Table[id];
	    #endregion

		#region Add, Insert, Remove RemoveAt operations
		/// <summary>Adds a condition definition at the end of the condition definition list.</summary>
		/// <param name="name">the name of the new condition definition. Cannot be <code>null</code>.</param>
		/// <param name="expression">the BAL expression of the new condition definition. Cannot be <code>null</code>.</param>
		public DTConditionDefinition Add(String name, String expression )
		{
			DTConditionDefinition conditionDefinition = OwnerDTDocument.CreateConditionDefinition(name, expression);
			// insert the new definition element at the end
			OwnerDTDocument.ConditionDefinitionsElement.AppendChild(conditionDefinition);
			return conditionDefinition;
		}

		/// <summary>Inserts a condition definition in the condition definition list at a given index.</summary>
		/// <param name="index">the index where the new condition definition is inserted.</param>
		/// <param name="name">the name of the new condition definition. Cannot be <code>null</code>.</param>
		/// <param name="expression">the BAL expression of the new condition definition. Cannot be <code>null</code>.</param>
		/// <exception cref="ArgumentOutOfRangeException">Exception thrown when the index is less than zero or is equal to or greater than the number of items in the list.</exception>
		public DTConditionDefinition Insert( int index, String name, String expression )
		{
			// An index at or past the end appends, so Count is a valid insert position; a negative
			// index is passed on to GetChildElement.
			if (index >= Count)
				return Add(name, expression);
			DTConditionDefinition conditionDefinition = OwnerDTDocument.CreateConditionDefinition(name, expression);
			// insert the new definition element at the specified index
			XmlElement parent = OwnerDTDocument.ConditionDefinitionsElement;
			XmlElement child = XmlUtilities.GetChildElement(parent, "ConditionDefinition", index);
			if (child == null)
				parent.AppendChild(conditionDefinition);
			else
				parent.InsertBefore(conditionDefinition, child);
			// A definition inserted first gets one empty partition when the table already has a
			// root partition, so the new first column holds a cell.
			if (index == 0 && OwnerDTDocument.RootPartition != null)
				conditionDefinition.Partitions.Add( null, null, null);
			return conditionDefinition;
		}

		/// <summary>Removes the condition definition located at a given index.</summary>
		/// <param name="index">the specified index.</param>
		/// <exception cref="ArgumentOutOfRangeException">Exception thrown when the index is less than zero or is equal to or greater than the number of items in the list.</exception>
		public void RemoveAt(int index)
		{
			DTConditionDefinition conditionDefinition = this[index];
			// The partitions are copied first because the loop below detaches them from the
			// document while iterating.
			List<DTPartition> partitions = new List<DTPartition>(conditionDefinition.Partitions);
			// the partitions of the last element can be removed without moving any condition
			if (index != Count-1)
			{
				foreach (DTPartition partitionToRemove in partitions)
				{
					DTCondition parentCondition = partitionToRemove.ParentCondition;
					// The lowestConditionDefinitionIndex is the index of the lowest Condition Definition that is not the one we check and the one we delete
					// at the end of iteration, if it is not the size of the Condition Definitions list, there is at least one partition containing Conditions that have to be moved to a partition of partitionToRemove.Parent.Condition.Definition
					int lowestConditionDefinitionIndex = Count;
					foreach (DTCondition condition in partitionToRemove.Conditions)
					{
						DTPartition toPartition = condition.To as DTPartition;
						if (toPartition != null)
						{
							int definitionIndex = toPartition.DefinitionIndex;
							lowestConditionDefinitionIndex = Math.Min(lowestConditionDefinitionIndex, definitionIndex);
						}
					}
					if (lowestConditionDefinitionIndex < Count) // that is: there are conditions to move
					{
						// The leftmost column that the conditions point to becomes the owner of
						// the merged partition, so the column order is kept.
						DTConditionDefinition newConditionDefinition = this[lowestConditionDefinitionIndex]; // new Condition Definition owning the moved conditions
						// A partition without a parent condition is the root partition and hangs
						// directly under the contents element.
						XmlElement parent = parentCondition ?? OwnerDTDocument.ContentsElement;
						parent.RemoveChild(partitionToRemove);
						DTPartition newPartition = OwnerDTDocument.CreatePartition(newConditionDefinition);
						// a new partition to the new Condition Definition is created. Next the conditions of the partitionToRemove are parsed and moved to the new partition
						foreach (DTCondition conditionToMove in partitionToRemove.Conditions)
						{
							IDTNode to = conditionToMove.To;
							if (to is DTPartition)
							{
								DTPartition partition = (DTPartition) to;
								// A sub-partition already in the target column has its conditions
								// moved up one by one into the new partition, flattening one
								// level.
								if (newConditionDefinition == partition.Definition)
								{
									DTCondition childCondition = partition.FirstCondition;
									while (childCondition != null)
									{
										partition.RemoveChild(childCondition);
										newPartition.AppendChild(childCondition);
										childCondition = partition.FirstCondition;
									}
								}
								else
								{
									// A sub-partition further right is wrapped in a placeholder
									// condition of the target column, so it keeps a condition at
									// each column in between.
									DTCondition tempCondition = OwnerDTDocument.CreateCondition(newConditionDefinition, false, null, null);
									tempCondition.AppendChild(partition);
									newPartition.AppendChild(tempCondition);
								}
							}
						}
						// The new partition is appended where the removed one was, so it ends up
						// after any siblings.
						parent.AppendChild(newPartition);
					}
				}
			}
			foreach ( DTPartition partitionToDelete in partitions )
			{
				// at the end of previous iteration, all remaining nodes to be removed should not have any children anymore and can be safely removed, along with their predecessors that are the conditions referencing them.
				if (partitionToDelete.ParentNode != null)
					OwnerDTDocument.RemovePartition( partitionToDelete );
			}
			// The definition element is removed last, after no partition refers to it.
			conditionDefinition.ParentNode.RemoveChild(conditionDefinition);
		}

		/// <summary>Removes a condition definition</summary>
		/// <param name="definition">condition definition to remove</param>
		/// <exception cref="ArgumentException">Exception thrown when condition definition does not belong to document.</exception>
		/// <seealso cref="DTDocument.CreateConditionDefinition(String, String)"/>
		/// <seealso cref="DTConditionDefinition"/>
		public void Remove(DTConditionDefinition definition)
		{
			// Checked before ParentNode so that a definition from another document throws even
			// when it is detached.
			if (!ReferenceEquals(definition.DTDocument,OwnerDTDocument))
				throw new ArgumentException("Condition definition not owned by this document.");
			// A definition that is already detached is ignored rather than treated as an error.
			if( definition.ParentNode == null )
				return;
			int index = IndexOf(definition);
			RemoveAt(index);
		}
		#endregion
	}

	/// <summary>
	/// <para>This class represents a collection of action definitions.</para>
	/// <seealso cref="DTDefinitionCollection{TDefinition}"/>
	/// </summary>
	/// <remarks>
	/// <para>For a specific <i>DTActionDefinitionCollection</i>, there cannot be two items with the same ID in either the
	/// <i>Items</i> collection or the <i>VisibleItems</i> collection. Items that are in the
	/// <i>Items</i> collection, but not in the <i>VisibleItems</i> collection are not shown to users.</para>
	/// <para>Note that index values of items in the <i>Items</i> collection may
	/// not be the same as the index values of these items in the <i>VisibleItems</i> list.</para>
	/// </remarks>
	public class DTActionDefinitionCollection : DTDefinitionCollection<DTActionDefinition>
	{
		internal DTActionDefinitionCollection(DTDocument owner):base(owner){}

		#region DTDefinitionCollection implementation
		public override String GenerateDefinitionId()
		{
			return GenerateId("A");
		}

		/// <summary>Returns the item located at the specified index.</summary>
		/// <param name="index">the specified index.</param>
		/// <returns>the item located at the specified index.</returns>
		/// <exception cref="ArgumentOutOfRangeException">Exception thrown when the index is less than zero or is equal to or greater than the number of items in the list.</exception>
		public new DTActionDefinition this[int index] => InnerList[index];

	    /// <summary>Returns the item with the specified ID in the action definition collection.</summary>
		/// <param name="id">the specified item ID.</param>
		/// <returns>the item with the specified ID, or <code>null</code> if there is no item with this ID.</returns>
		public new DTActionDefinition this[String id] => (DTActionDefinition) Table[id];
	    #endregion


		#region Add, Insert, Remove RemoveAt operations
		/// <summary>Adds an action definition at the end of the action definition list.</summary>
		/// <param name="name">the name of the new action definition.</param>
		/// <param name="expression">the BAL expression of the new action definition.</param>
		public DTActionDefinition Add(String name, String expression)
		{
			DTActionDefinition actionDefinition = OwnerDTDocument.CreateActionDefinition(name, expression);
			// insert the new definition element at the end
			OwnerDTDocument.ActionDefinitionsElement.AppendChild(actionDefinition);
			return actionDefinition;
		}

		/// <summary>Inserts an action definition in the action definition list at a given index.</summary>
		/// <param name="index">the index where the new action definition is inserted.</param>
		/// <param name="name">the name of the new action definition.</param>
		/// <param name="expression">the BAL expression of the new action definition.</param>
		/// <exception cref="ArgumentOutOfRangeException">Exception thrown when the index is less than zero or is equal to or greater than the number of items in the list.</exception>
		public DTActionDefinition Insert( int index, String name, String expression )
		{
			DTActionDefinition actionDefinition = OwnerDTDocument.CreateActionDefinition(name, expression);
			// insert the new definition element at the specified index
			XmlElement parent = OwnerDTDocument.ActionDefinitionsElement;
			// Unlike conditions, no partition work is needed here; an index past the last action
			// definition makes GetChildElement return null and the element is appended.
			XmlElement child = XmlUtilities.GetChildElement(parent, "ActionDefinition", index);
			if (child == null)
				parent.AppendChild(actionDefinition);
			else
				parent.InsertBefore(actionDefinition, child);
			return actionDefinition;
		}

		/// <summary>Removes the action definition located at a given index.</summary>
		/// <param name="index">the specified index.</param>
		/// <exception cref="ArgumentOutOfRangeException">Exception thrown when the index is less than zero or is equal to or greater than the number of items in the list.</exception>
		public void RemoveAt(int index)
		{
			DTActionDefinition actionDefinition = this[index];
			// Every action set loses its action for this column before the definition goes, so no
			// action refers to a removed definition.
			foreach (DTActionSet actionSet in OwnerDTDocument.ActionSets)
				actionSet.RemoveActionForDefinition(actionDefinition);
			actionDefinition.ParentNode.RemoveChild(actionDefinition);
		}
		#endregion
	}
}
