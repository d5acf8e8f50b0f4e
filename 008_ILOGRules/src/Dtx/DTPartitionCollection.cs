using System.Collections.Generic;
using System.Xml;

using ILOG.Rules.Xml;
using ILOG.Rules.Collections.Generic;

namespace ILOG.Rules.Dtx
{
	/// <summary>
	/// Represents all partition elements defined by a given partition definition in a decision table.
	/// </summary>
	public sealed class DTPartitionCollection : ReadOnlyListBase<DTPartition>
	{
		/// <summary>
		/// Gets the partition definition.
		/// </summary>
		public DTConditionDefinition Definition
		{
			get { return _definition; }
		}

		/// <summary>
		/// Gets the document associated to this partition collection.
		/// </summary>
		public DTDocument OwnerDTDocument
		{
			get
			{
				if (_definition == null)
				{
					return null;
				}
				return _definition.DTDocument;
			}
		}

		/// <summary>
		/// Inserts a new partition from the given parent condition and operator text.
		/// </summary>
		/// <param name="parentCondition">The parent condition or <code>null</code> if it is a root partition.</param>
		/// <param name="operatorText"> The operator text to determine the operator or <code>null</code> if not applicable.</param>
		/// <param name="args">The partition descendant expression arguments.</param>
		/// <returns>A new partition</returns>
		public DTPartition Add(DTCondition parentCondition,
			string operatorText, params string[] args)
		{
			// The definition order is checked before anything is created, so a wrong order throws
			// and leaves the document unchanged.
			CheckParentCondition(parentCondition);

			DTPartition newPartition = OwnerDTDocument.CreatePartition(Definition, operatorText, args);
			DTCondition newCondition = newPartition.FirstCondition;

			// Move the following partition under the new condition, or give it a new action set if there is none
			DTElement followingPartition;
			XmlElement parentElement;
			// A root partition goes under the contents element. With no existing root partition it
			// is the last level, and it gets its own action set.
			if (parentCondition == null)
			{
				parentElement = OwnerDTDocument.ContentsElement;
				followingPartition = (DTElement) XmlUtilities.GetChildElement(parentElement, "Partition", "http://schemas.ilog.com/Rules/7.0/DecisionTable");
				if (followingPartition == null)
				{
					newCondition.AppendChild(new DTActionSet(OwnerDTDocument));
				}
			}
			else
			{
				parentElement = parentCondition;
				followingPartition = (DTElement)parentCondition.To;
			}
			if (followingPartition != null)
			{
				// The sibling is recorded before the removal, so the new partition can take the
				// old partition's place. A null sibling makes InsertAfter put it first.
				XmlNode previousSibling = followingPartition.PreviousSibling;
				parentElement.RemoveChild(followingPartition);
				// The partition that used to follow now hangs under the new partition's first
				// condition, which keeps the definition order along the path.
				newCondition.AppendChild(followingPartition);
				parentElement.InsertAfter(newPartition, previousSibling);
			}
			else
			{
				parentElement.AppendChild(newPartition);
			}

			return newPartition;
		}

		/// <summary>
		/// Checks if the definition index of the using condition definition is strictly
		/// greater than those of the parent condition and lesser than those of
		/// the following partition definition.
		/// </summary>
		/// <param name="parentCondition">The parent condition or <code>null</code> if it is a root partition.</param>
		private void CheckParentCondition(DTCondition parentCondition)
		{
			DTDocument document = Definition.DTDocument;
			if (document != null)
			{
				int thisIndex = Definition.DefinitionIndex;
				if (parentCondition != null)
				{
					// Definition indexes must rise strictly from parent to child. For example, a
					// parent at index 2 only accepts definitions with index 3 or more.
					int parentIndex = parentCondition.From.DefinitionIndex;
					if (parentIndex >= thisIndex)
					{
						throw new DTDocumentException("Wrong order with previous partition definition (" +
							parentIndex + " >= " + thisIndex + ").");
					}
				}

				DTPartition followingPartition = (parentCondition == null) ?
					document.RootPartition :
					parentCondition.To as DTPartition;
				if (followingPartition != null)
				{
					int followingIndex = followingPartition.DefinitionIndex;
					if (thisIndex >= followingIndex)
					{
						// For a root insert at index 0, an equal or larger following index is
						// allowed. Any other insert needs an index strictly below the following
						// partition's.
						if (parentCondition != null || thisIndex != 0)
						{
							throw new DTDocumentException("Wrong order with next partition definition (" +
								 thisIndex + " >= " + followingIndex + ").");
						}
					}
				}
			}
		}

		internal void InsertInternal(int index, DTPartition partition)
		{
			InnerList.Insert(index, partition);
		}

		internal void AddInternal(DTPartition partition)
		{
			InnerList.Add(partition);
		}

		internal void RemoveInternal(DTPartition partition)
		{
			InnerList.Remove(partition);
		}

		/// <summary>
		/// Gets the partition at the specified index.
		/// </summary>
		public new DTPartition this[int index]
		{
			get { return InnerList[index]; }
		}
		#region Locals

		private readonly DTConditionDefinition _definition;
		private bool _isValid;

		/// <summary>
		/// Creates a new partition collection.
		/// </summary>
		/// <param name="definition">The partition definition.</param>
		public DTPartitionCollection(DTConditionDefinition definition)
		{
			_definition = definition;
		}

		/// <summary>
		/// Call this method when the list is out of sync with the xml tree.
		/// </summary>
		internal void Invalidate()
		{
			// The list is rebuilt lazily on the next read instead of being rebuilt right away.
			_isValid = false;
		}

		/// <summary>
		/// Called before any list read accesses method to ensure that list is correct.
		/// </summary>
		/// <param name="list">The list to rebuild if it is out of sync.</param>
		protected override void ValidateList(List<DTPartition> list)
		{
			if (!_isValid)
			{
				// The valid flag is set before the rebuild, so reads made during the rebuild do
				// not start it again.
				_isValid = true;
				list.Clear();

				// we create a new list of partitions entirely
				string defId = _definition.Id;
				XmlElement element = this.OwnerDTDocument.ContentsElement;
				if (element != null)
				{
					// All partitions at every depth are scanned, and only those with this
					// definition's Id are kept, in document order.
					foreach (DTPartition partition in element.GetElementsByTagName("Partition", "http://schemas.ilog.com/Rules/7.0/DecisionTable"))
					{
						if (partition.DefinitionId == defId)
						{
							list.Add(partition);
						}
					}
				}
			}
		}
		#endregion
	}
}
