namespace ILOG.CoreRuleEngine.Factory
{
	using System;
	using System.Collections;
    using System.ComponentModel;

    using ILOG.J2CsMapping.Collections;

	using ILOG.CoreRuleEngine.Util.Prefs;

	/// <summary> A node to model the switch node of a flow.
	/// This node can have <code>N</code> outputs nodes for the <code>N</code>
	/// cases.</summary>

	[EditorBrowsable(EditorBrowsableState.Never)]
	public sealed class IlrTaskSwitchNodeStatement : IlrSplitNodeStatement
	{
		/// <summary>Switch value in the flow.
		/// This value is used for all cases of the switch.</summary>

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal IlrValue value_ren;

		/// <summary>The alternatives of the switch.</summary>

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal System.Collections.ArrayList alternatives;

		/// <summary>Constructs an IlrFlowSwitchStatement.</summary>
		/// <param name="name">An optional name for the node..</param>

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrTaskSwitchNodeStatement(System.String name)
            : base(name)
		{
			// Each alternative is matched by position with an entry of the output node list.
			alternatives = new System.Collections.ArrayList(5);
			kind = 1;
		}

		/// <summary>Constructs an IlrFlowSwitchStatement and set its previous node.</summary>
		/// <param name="name">An optional name for the node.</param>
		/// <param name="previousNode">An IlrFlowStatement representing the previous node.
		/// Can be <code>null</code>.</param>

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrTaskSwitchNodeStatement(System.String name, IlrFlowNodeStatement previousNode)
            : base(name, previousNode)
		{
			alternatives = new System.Collections.ArrayList(5);
			kind = 1;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal override bool IsSwitchNode()
		{
			return true;
		}

		/// <summary>Sets the switch value (of the case).</summary>
		/// <param name="value_ren">A value for the switch.</param>
		/// <seealso cref="IlrTaskSwitchNodeStatement.GetValue()">
		/// IlrTaskSwitchNodeStatement.GetValue</seealso>

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetValue(IlrValue value_ren)
		{
			this.value_ren = value_ren;
		}

		/// <summary>Gets the switch value (of the case).</summary>
		/// <returns>The value stored for this switch.</returns>
		/// <seealso cref="IlrTaskSwitchNodeStatement.SetValue(
		/// IlrValue)">IlrTaskSwitchNodeStatement.SetValue</seealso>

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrValue GetValue()
		{
			return value_ren;
		}

		/// <summary>Gets value of alternative with the specified index
		///.</summary>

		[EditorBrowsable(EditorBrowsableState.Never)]
		public IlrConstantValue GetAlternativeAt(int index)
		{
			// An index past the end gives null, and so does the slot holding the default case.
			if (index < alternatives.Count)
				return (IlrConstantValue) (alternatives[index]);
			return null;
		}

        /// <summary>Sets the node of a node. </summary>
        /// <param name="node">The node to set. </param>
        /// <seealso cref="IlrFlowNodeStatement.GetNode()">
        /// IlrFlowNodeStatement.GetNode()
        /// </seealso>

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SetNextNode(IlrFlowNodeStatement node)
        {

            // Switch branches must be tied to a case value or to the default, so an untyped next
            // node is refused.
            System.String msg = IlrMessages.GetMessage("messages.Task.17");
            throw new System.NotSupportedException(msg);
        }

		/// <summary>Sets the case node of a switch node.</summary>
		/// <param name="value_ren">The value of the case.</param>
		/// <param name="node">The case node to set.</param>
		/// <seealso cref="IlrTaskSwitchNodeStatement.SetDefaultNode(
		/// IlrFlowNodeStatement)">IlrTaskSwitchNodeStatement.SetDefaultNode</seealso>

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetCaseNode(IlrConstantValue value_ren, IlrFlowNodeStatement node)
		{
			// A case whose value equals an existing alternative replaces it. The old alternative
			// and its output are removed, and the new pair is appended at the end, so indexes in
			// alternatives and output nodes stay matched.
			System.Object vObj = value_ren.GetValue();
			int index = - 1;
			for (int i = 0; i < alternatives.Count; ++i)
			{
				IlrConstantValue alt = (IlrConstantValue) alternatives[i];
				// Null entries are the default case and are skipped when matching case values.
				if (alt != null)
				{
					System.Object altObj = alt.GetValue();
					if (altObj.Equals(vObj))
					{
						index = i;
						break;
					}
				}
			}
			if (index != - 1)
			{
				alternatives.RemoveAt(index);
                outputNodes.RemoveAt(index);
			}
			alternatives.Add(value_ren);
			base.SetNextNode(node);
		}

		/// <summary>Sets the default node.</summary>
		/// <param name="node">The default node.</param>
		/// <seealso cref="IlrTaskSwitchNodeStatement.SetCaseNode(IlrConstantValue,
		/// IlrFlowNodeStatement)">IlrTaskSwitchNodeStatement.SetCaseNode</seealso>

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetDefaultNode(IlrFlowNodeStatement node)
		{
			// The default case is stored as a null alternative; there is at most one, and setting
			// it again replaces the previous one.
			int index = alternatives.IndexOf(null);
			if (index != - 1)
			{
				alternatives.RemoveAt(index);
				outputNodes.RemoveAt(index);
			}
			alternatives.Add(null);
			base.SetNextNode(node);
		}

		/// <summary>Calls <code>ExploreStatement()</code> method of an
		/// <code>IlrFactoryExplorer</code> to explore a node.</summary>
		/// <param name="explorer">The explorer.</param>
		/// <returns>The result returned by the
		/// <code>IlrFactoryExplorer</code>.</returns>

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override System.Object ExploreStatement(IlrFactoryExplorer explorer)
		{
			return explorer.ExploreStatement(this);
		}
	}
}
