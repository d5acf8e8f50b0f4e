using System;
using System.Globalization;
using System.Xml;
using ILOG.J2CsMapping.Collections;
using ILOG.Rules.Dt.Model.Common;
using ILOG.Rules.Dt.Model.Expression;
using ILOG.Rules.Xml;
using IlrDTCondition = ILOG.Rules.Dt.Model.Common.DTCondition;
using IlrDTModelElement = ILOG.Rules.Dt.Model.Common.DTModelElement;
using IlrDTPartition = ILOG.Rules.Dt.Model.Common.DTPartition;
using IlrDTStatement = ILOG.Rules.Dt.Model.Common.DTStatement;
using IlrDTElement = ILOG.Rules.Dt.Model.DTElement;
using IlrDTExpression = ILOG.Rules.Dt.Model.Expression.IlrDTExpression;
using IlrDTExpressionInstance = ILOG.Rules.Dt.Model.Expression.IlrDTExpressionInstance;
using IlrDTExpressionInstanceHolder = ILOG.Rules.Dt.Model.Common.DTExpressionInstanceHolder;
using IlrDTExpressionHolder = ILOG.Rules.Dt.Model.Common.DTExpressionHolder;

namespace ILOG.Rules.Dtx
{
	/// <summary>
	/// <para>This class represents a condition in the condition columns of a decision table.
	/// </para>
	/// <para>A condition in a condition column of a decision table can be seen as a triplet
	/// (<i>parentPartition</i>, <i>conditionExpression</i>,
	/// <i>sub-partition/action</i>):</para>
	/// <para>i.e. A construction of the form:</para>
	/// <code>if &lt;<i>conditionExpression</i>&gt; then &lt;<i>sub-partition/action</i>&gt;</code>
	/// <para><i>parentPartition</i> embeds the condition: when the corresponding partition is in scope,
	/// the condition will be rendered in the proper condition row if the decision table is visible.
	/// <i>conditionExpression</i> is a BAL expression of the <CODE>Condition</CODE> kind.
	/// <i>sub-partition/action</i> can be a partition or an action:</para>
	/// <ul>
	/// <li>In the case of a partition, the <CODE>To</CODE> will be the sub-partition.</li>
	/// <li>In the case of an action, the <CODE>To</CODE> will be an action set,
	/// having the action as its single item.</li>
	/// </ul>
	/// </summary>
	/// <remarks>
	/// <para>Note that condition instances can have side effects that are expressed in BAL.
	/// The compilation of side effects is activated through the <CODE>SideEffects</CODE> property of compilation contexts.
	/// This means that compiling one rule set can produce different results depending
	/// of how SideEffects is set for this rule set.</para>
	/// <para>A <CODE>DTCondition</CODE> has the following properties:</para>
	/// <table BORDER="1">
	/// <tr valign="top">
	/// <th>Property</th>
	/// <th align="center">Kind</th>
	/// <th align="center">Types</th>
	/// <th align="center">Description</th>
	/// </tr>
	/// <tr valign="top">
	/// <td>Comment</td>
	/// <td align="center">Internal (P)</td>
	/// <td align="center">String</td>
	/// <td align="left">Comment on this decision table condition. This is optional.</td>
	/// </tr>
	/// </table>
	/// <a name="ConditionTree">
	/// <p>The condition tree is encoded using the following operations:</p>
	/// </a>
	/// <table BORDER="1" WIDTH="100%">
	/// <tr valign="top">
	/// <td align="center" WIDTH="20%">Operation</td>
	/// <td align="center" WIDTH="80%">Description</td>
	/// </tr>
	/// <tr valign="top">
	/// <td>Partition.RemoveCondition</td>
	/// <td>Removes the condition from its current parent. This destroys the condition.</td>
	/// </tr>
	/// <tr valign="top">
	/// <td>Partition.RemoveChildCondition</td>
	/// <td>Removes and destroys the first condition from its current parent.</td>
	/// </tr>
	/// <tr valign="top">
	/// <td><i>destinationPartition</i>.AddCondition</td>
	/// <td>Adds the condition to the end of the specified destination partition
	/// (implicit move operation, as the condition has a parent).
	/// (See <a href="#AddCondition">Details.</a>)</td>
	/// </tr>
	/// <tr valign="top">
	/// <td><i>destinationPartition</i>.ReplaceCondition</td>
	/// <td>Replaces an existing condition of the destination partition by this condition.
	/// The old condition is destroyed. (See <a href="#ReplaceCondition">Details.</a>)</td>
	/// </tr>
	/// </table>
	/// <a name="Details">
	/// <p><b>Details on the condition tree operations:</b></p>
	/// </a>
	/// <a name="AddCondition">
	/// <p>AddCondition</p>
	/// <blockquote>Appends this condition to the first items of the condition list.
	/// This is legal only if the condition has no parent.
	/// If the condition belonged to a partition, it is implicitly removed from this partition.</blockquote>
	/// </a>
	/// <a name="ReplaceCondition">
	/// <p>ReplaceCondition</p>
	/// <blockquote><p>The source condition must be parented. The destination condition will be replaced by the source one, that is:
	/// </p>
	/// <ol>
	/// <li>The source condition will be parented by the parent partition of the destination condition.</li>
	/// <li>The previous condition of the source condition will be the previous condition of the destination condition.</li>
	/// <li>The next condition of the source condition will be the next condition of the destination condition.</li>
	/// <li>The destination condition will be destroyed.</li>
	/// <li>The action set or partition to which the old destination condition was linked will be linked to the source condition.</li>
	/// </ol></blockquote>
	/// </a>
	/// </remarks>
	public class DTCondition : DTExpressionInstanceHolder, IlrDTCondition
	{
	    protected internal DTCondition(DTDocument dtDocument):base(null, "Condition", DTXmlConstants.DTNamespaceUri, dtDocument) { }

		/// <summary>
		/// Retrieves the ConditionDefinition that is the definition of the containing Partition. If there is no containing partition (that is, if it is not completely formed), it is the first one in the DTDocument.ConditionDefinitions, since we can't test the conditions with any reference set.
		/// If there is no ConditionDefinitions in DTDocument.ConditionDefinitions (theoretically forbidden), null is returned. Note that you can obtain the null Definition only when this condition is under construction.
		/// </summary>
		public DTConditionDefinition Definition {
			// A detached condition falls back to the first condition definition; with no
			// definitions the indexer throws for index 0 instead of returning null.
			get {
				DTPartition parentPartition = this.From;
				return parentPartition != null ? parentPartition.Definition : this.DTDocument.ConditionDefinitions[0];
			}
		}

		/// <summary>
		/// Retrieves the containing Partition for this condition. If this condition is a root one, the containing Partition is null.
		/// </summary>
		public DTPartition From
		{
			get {
				// The cast throws if the condition is parented by something other than a
				// partition, such as the contents element.
				return (DTPartition)this.ParentNode;
			}
		}

		/// <summary>
		/// Retrieves the index of this condition in its containing partition.
		/// </summary>
		/// <returns>
		/// the index of this condition in its containing partition. -1 if there is no containing partition.
		/// </returns>
		public int IndexInPartition {
			get {
				DTPartition parent = this.From;
				// The position counts sibling elements, so text or comment nodes in the partition
				// do not change the index.
				return parent != null ? XmlUtilities.GetPositionInSequence(parent, this) : -1;
			}
		}

		/// <summary>
		/// The first action set under this condition.
		/// </summary>
		public DTActionSet GetFirstActionSet() {
			return DTUtilities.GetFirstActionSet(this);
		}

		/// <summary>
		/// Get the next condition which is in the containing partition.
		/// </summary>
		public DTCondition NextCondition {
			get {
				// Null when this is the last condition of its partition; the cast assumes every
				// sibling element is a condition.
				return (DTCondition)XmlUtilities.GetNextSiblingElement(this);
			}
		}

		/// <summary>
		/// Retrieves the DTPartition containing this condition.
		/// </summary>
		public DTPartition Partition
		{
			get {
				return( (DTPartition)this.ParentNode );
			}
		}

		/// <summary>
		/// Get the previous conditon which is in the containing partition.
		/// </summary>
		public DTCondition PreviousCondition {
			get {
				return (DTCondition)XmlUtilities.GetPreviousSiblingElement(this);
			}
		}

		/// <summary>
		/// Returns the DTPartition or DTActionSet defined just after this condition or null if the condition is under constructed.
		/// Note that you cannot create an ActionSet alone in a detached Condition element, because in this case the ActionSet will be considered as a sub-Partition only. So there is no setter.
		/// </summary>
		public IDTNode To
		{
			get {
				// A Partition child wins over an ActionSet child when both are present.
				XmlElement result = XmlUtilities.GetChildElement(this, "Partition");
				if (result == null)
					result = XmlUtilities.GetChildElement(this, "ActionSet");
				return ( (IDTNode) result );
			}
			internal set
			{
				// An existing target is swapped in place so the child order stays the same;
				// assigning null removes nothing.
				XmlElement old = (XmlElement)To;
				if (old != null)
					this.ReplaceChild((XmlElement)value, old);
				else
					if (value != null)
						this.AppendChild((XmlElement)value);
			}
		}

		public override string ToString()
		{
			// Invariant culture keeps the output the same whatever the current culture.
			return String.Format(CultureInfo.InvariantCulture, "DTCondition ({0}/[{1}]): {2}", DTUtilities.PathToString( DTUtilities.GetNodePath(Partition) ), IndexInPartition, Expression);
		}


		IlrDTPartition IlrDTCondition.GetHolderPartition() {
			return From;
		}

		IlrDTStatement IlrDTCondition.GetNextStatement() {
			return To;
		}
	}
}
