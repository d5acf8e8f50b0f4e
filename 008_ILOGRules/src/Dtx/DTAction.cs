using System.Globalization;


namespace ILOG.Rules.Dtx
{

	using XmlConvert = System.Xml.XmlConvert;

	/// <summary>
	/// Represents a decision table action. Is typically the content of an "Action" element
	/// within an action set.
	/// </summary>
	public class DTAction : DTExpressionInstanceHolder, ILOG.Rules.Dt.Model.Common.DTAction
	{

		/// <summary>
		/// This field caches the DefId attribute after the first lookup. Later changes to the
		/// attribute are not reflected.
		/// </summary>
		private string _definitionId;

		/// <summary>
		/// For internal use only.
		/// </summary>
		/// <param name="dtDocument"> the parent DT document </param>
		/// <exclude/>
		protected internal DTAction(DTDocument dtDocument) : base(null, "Action", "http://schemas.ilog.com/Rules/7.0/DecisionTable", dtDocument)
		{
		}

		/// <returns> the index of the corresponding action definition, -1 if not available
		/// 	</returns>
		public int DefinitionIndex
		{
			get
			{
				DTDefinition definition = Definition;
				return definition == null ? -1 : definition.DefinitionIndex;
			}
		}

		/// <returns> the DefId attribute's value, or NULL if not available
		/// 	</returns>
		public string DefinitionId
		{
			get
			{
				// A null result from GetAttribute is not cached, so the lookup repeats on every
				// call in that case.
				if (_definitionId == null)
				{
					_definitionId = GetAttribute("DefId");
				}
				return _definitionId;
			}
		}

		/// <returns> the action definition (<seealso cref="DTActionDefinition"/>) dedicated to this action,
		/// if any, NULL if not available </returns>
		public DTActionDefinition Definition
		{
			get
			{
				var dtDoc = DTDocument;
				if (dtDoc == null)
				{
					return null;
				}
				// The lookup is keyed by the DefId, so the actions of each definition share one
				// column.
				return dtDoc.ActionDefinitions[DefinitionId];
			}

		}

		/// <returns> the "Enabled" attribute of this action. If this attribute was omitted,
		/// returns TRUE, because the default enabled status for any action is TRUE.
		/// 	</returns>
		public bool Enabled
		{
			get
			{
				var value = GetAttribute("Enabled");
				// A missing or empty attribute means enabled. Any other value must be a valid XML
				// boolean ("true", "false", "1" or "0"), or XmlConvert throws.
				return value.Length <= 0 ? true : XmlConvert.ToBoolean(value);
			}
			set { SetAttribute("Enabled", XmlConvert.ToString(value)); }
		}

		/// <summary>
		/// Returns the DTActionSet that owns the action.
		/// </summary>
		/// <returns> the action set this action belongs to. </returns>
		/// <seealso cref="DTActionSet"/>
		public DTActionSet ActionSet
		{
			get
			{
				// Vertical interpretation: action directly within action set's body
				var parent = ParentNode;
				if (parent is DTActionSet)
				{
					return (DTActionSet) parent;
				}
				// This is the fallback when the action is not a direct child of an action set. It
				// reads a stored property instead, which may be null.
				return (DTActionSet) GetProperty("*:.ActionSet");
			}
		}

		/// <returns> a string representation of the action. </returns>
		public override string ToString()
		{
			// An index of -1 means the action has no action set.
			return string.Format(CultureInfo.InvariantCulture, "DTAction ([{0}:{1}]): {2}",
					ActionSet != null ? DTUtilities.GetIndexOfActionSet(ActionSet) : -1, DefinitionId, Expression);
		}

        #region DTAction Members

        bool ILOG.Rules.Dt.Model.Common.DTAction.IsEnabled()
        {
            return Enabled;
        }

        ILOG.Rules.Dt.Model.Common.DTActionDefinition ILOG.Rules.Dt.Model.Common.DTAction.GetDefinition()
        {
            return Definition;
        }

        ILOG.Rules.Dt.Model.Common.DTActionSet ILOG.Rules.Dt.Model.Common.DTAction.GetHolderActionSet()
        {
            return ActionSet;
        }

        #endregion
    }
}
